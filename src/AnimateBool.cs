/*
 * Turns off the "active" bool on the assigned Animator when Disable is called.
 */
using UnityEngine;
public class AnimateBool : MonoBehaviour
{
    public Animator anim;
    public void Disable()
    {
        anim.SetBool("active", false);
    }
}

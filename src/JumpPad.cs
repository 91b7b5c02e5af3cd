/*
 * When a collider tagged Ball enters, this plays the pad sound and sets the animator's "active"
 * flag. Nothing here sets the flag back.
 */
using UnityEngine;

public class JumpPad : MonoBehaviour
{
    public AudioSource snd;
    public Animator anim;
    private void OnTriggerEnter(Collider other) {
        if(other.CompareTag("Ball")) {
            snd.Play();
            anim.SetBool("active", true);
        }
    }
}

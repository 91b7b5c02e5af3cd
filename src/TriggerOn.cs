/*
 * When a collider tagged detector enters, sets the animator bool named by function to true and, if
 * sound is set, plays audScr. Nothing here sets the bool back to false.
 */
using UnityEngine;

public class TriggerOn : MonoBehaviour
{
    [SerializeField]
    string detector;
    [SerializeField]
    Animator Controller;
    [SerializeField]
    string function;
    public AudioSource audScr;
    public bool sound;

    private void OnTriggerEnter(Collider other) 
    {
        if(other.CompareTag(detector))
        {
            Controller.SetBool(function, true);
            if(sound){
                audScr.Play();
            }
        }    
    }
}

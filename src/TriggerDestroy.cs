/*
 * Destroys its game object when a collider whose tag equals activator enters its trigger.
 */
using UnityEngine;

public class TriggerDestroy : MonoBehaviour
{
    public string activator;

    private void OnTriggerEnter(Collider other) 
    {
        if(other.CompareTag(activator))
        {
            Destroy(gameObject);
        }    
    }
}

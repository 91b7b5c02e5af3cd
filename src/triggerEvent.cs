/*
 * Invokes execEvent each time a collider tagged activator enters this object's trigger.
 */
using UnityEngine;

public class triggerEvent : MonoBehaviour
{
    public string activator;
    public UnityEngine.Events.UnityEvent execEvent;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(activator)){
            execEvent.Invoke();
        }
    }
}

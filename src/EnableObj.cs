/*
 * Fires the configured eventStart UnityEvent once, when the object starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnableObj : MonoBehaviour
{
    public UnityEvent eventStart;

    private void Start()
    {
        eventStart.Invoke();
    }

}

/*
 * Invokes the event once, on the frame the configured key goes down.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyPressEvent : MonoBehaviour
{
    public UnityEvent m_MainEvent;
    public KeyCode key;
    void Update()
    {
        if(Input.GetKeyDown(key)) {
            m_MainEvent.Invoke();
        }
    }
}

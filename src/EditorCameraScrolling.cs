/*
 * Scrolls the editor camera along its own forward axis at Speed units per second while a UI
 * element is held. Moving backward past z -3 snaps it to (0, 0, -3.01), which also zeroes x and y.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EditorCameraScrolling : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{
    public Transform cameraPos;

    public float Speed;

    private bool pressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (pressed)
        { 
            if (cameraPos.position.z < -3f && Speed < 0)
            {
                cameraPos.position = new Vector3(0f, 0f, -3.01f);
            }
            else
            {
                cameraPos.Translate(Vector3.forward * Time.deltaTime * Speed);

            }
        }
    }
}

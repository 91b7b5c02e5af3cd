using UnityEngine;

public class MouseTracking : MonoBehaviour
{
    Vector3 mousePos;
    // Update is called once per frame
    void Update()
    {
        // Keeps the object under the pointer, flattened onto the y = 0 plane.
        mousePos = utils.GetMouseWorldPostion();
        mousePos.y = 0;
        transform.position = mousePos;
    }
}

/*
 * Pans the object on its local x and z axes opposite to a dragging first touch, at 0.1 units per
 * pixel moved.
 */
using UnityEngine;

public class TapPressScroll : MonoBehaviour
{
    private void Update() 
    {
        if(Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 pos = Input.GetTouch(0).deltaPosition;
                transform.Translate(-pos.x * 0.1f, 0, -pos.y * 0.1f);
            }
        }
    }
}

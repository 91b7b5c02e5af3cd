/*
 * Turns the mouse position into a world point through the main camera.
 */
using UnityEngine;

public class utils
{
    public static Vector3 GetMouseWorldPostion() {
        // Input.mousePosition has z 0, so the point lies in the camera's own plane; pass a screen
        // z to the second method for another depth.
        return GetMouseWorldPostionWithZ(Input.mousePosition, Camera.main);
    }

    public static Vector3 GetMouseWorldPostionWithZ(Vector3 screenPosition, Camera worldCamera) {
        return worldCamera.ScreenToWorldPoint(screenPosition);
    }
}

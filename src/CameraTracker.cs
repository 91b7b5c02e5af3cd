/*
 * Eases the camera toward a point at height 4 whose x follows the ball at 1/1.25 of its offset, so
 * a ball x of 5 gives 4; after reset it eases back to x 0 instead.
 */
using UnityEngine;

public class CameraTracker : MonoBehaviour
{
    public Transform Ball;

    public float rollSpeed = 3f;

    private float targetX;

    private bool win;


    // Update is called once per frame
    void Update()
    {
        if (!win)
        {
            targetX = Ball.position.x / 1.25f;
            transform.position = Vector3.Lerp(transform.position, new Vector3(targetX, 4f, 0f), rollSpeed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(0f, 4f, 0f), rollSpeed * Time.deltaTime);
        }
    }



    public void reset()
    {
        win = true;
    }
}

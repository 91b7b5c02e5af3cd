/*
 * Moves the ball sideways to follow the pointer's horizontal position while tracking is on, and
 * after Win glides it to the centre point (0, 0, 7).
 */
using UnityEngine;

public class BallTracker : MonoBehaviour
{
    public float rollSpeed = 5f;

    public float sense = 3f;

    private float posX;

    private float swidth;

    public bool canTrack;

    private bool win = false;

    public GameObject jumpTrigger;

    void Awake()
    {
        swidth = Screen.width;
        // Portrait screens use sense 1, which narrows the reach to about ±3.
        if(Screen.width < Screen.height)
        {
            sense = 1f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (canTrack)
        {
            // Pointer x becomes an offset from screen centre scaled by 6 * sense. With a width of
            // 1920 and sense 3, a pointer at 1921 gives (1 - 0.5) * 18 = 9, and a pointer at 961
            // gives 0.
            posX = Input.mousePosition.x - 1f;
            posX /= swidth;
            posX -= 0.5f;
            posX = posX * 4f * 1.5f * sense;
            transform.position = Vector3.Lerp(transform.position, new Vector3(posX, 0f, 0f), rollSpeed * Time.deltaTime);
        }

        if (win)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(0f, 0f, 7f), 4f * Time.deltaTime);
        }
    }

    public void Win()
    {
        canTrack = false;
        win = true;
        jumpTrigger.SetActive(false);
    }
    
    

}

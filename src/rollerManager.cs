/*
 * Sets the animation's time_adition and the offset child's local position at start from this
 * object's x, which must be exactly -2, -1, 0, 1 or 2; any other x changes nothing.
 */
using UnityEngine;

public class rollerManager : MonoBehaviour
{
    public bool left;
    public GameObject offset;

    private Animation anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();

        // Not left: time_adition is -0.25 - 0.1 × x, so x -2 gives -0.05 and x 2 gives -0.45, and
        // offset x is -x; lane 0 leaves offset where it is.
        if (left == false)
        {
            if (transform.position.x == 0)
            {
                anim.time_adition = -0.25f;
            }
            else if (transform.position.x == -2)
            {
                anim.time_adition = -0.05f;
                offset.transform.localPosition = new Vector3(2,0.5f,0);
            }
            else if (transform.position.x == -1)
            {
                anim.time_adition = -0.15f;
                offset.transform.localPosition = new Vector3(1,0.5f,0);
            }
            else if (transform.position.x == 1)
            {
                anim.time_adition = -0.35f;
                offset.transform.localPosition = new Vector3(-1,0.5f,0);
            }
            else if (transform.position.x == 2)
            {
                anim.time_adition = -0.45f;
                offset.transform.localPosition = new Vector3(-2,0.5f,0);
            }
        }
        else
        {
            // Left mirrors this: time_adition is -0.25 + 0.1 × x and offset x equals x, so x -2
            // gives -0.45 and an offset of -2.
            if (transform.position.x == 0)
            {
                anim.time_adition = -0.25f;
            }
            else if (transform.position.x == -2)
            {
                anim.time_adition = -0.45f;
                offset.transform.localPosition = new Vector3(-2,0.5f,0);
            }
            else if (transform.position.x == -1)
            {
                anim.time_adition = -0.35f;
                offset.transform.localPosition = new Vector3(-1,0.5f,0);
            }
            else if (transform.position.x == 1)
            {
                anim.time_adition = -0.15f;
                offset.transform.localPosition = new Vector3(1,0.5f,0);
            }
            else if (transform.position.x == 2)
            {
                anim.time_adition = -0.05f;
                offset.transform.localPosition = new Vector3(2,0.5f,0);
            }
        }
    }
}

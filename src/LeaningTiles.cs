/*
 * Moves the object's x offset onto the child tile and zeroes its own x. The tile's animation runs
 * only while the tile sits at that offset.
 */
using UnityEngine;

public class LeaningTiles : MonoBehaviour
{
    public Transform tileTransform;

    public Animator anim;

    private float x;

    void Start()
    {   
        x = transform.position.x;
        tileTransform.localPosition = new Vector3(x, 0f, 0f);
        transform.position = new Vector3(0f, transform.position.y, transform.position.z);
    }

    void Update()
    {
        if(tileTransform.localPosition.x == x) {
            anim.enabled = true;
        } else {
            // If anything moves the tile, the animator is stopped and the tile snapped back, and
            // animation resumes on the next frame.
            anim.enabled = false;
            tileTransform.localPosition = new Vector3(x, 0f, 0f);
        }
    }
}

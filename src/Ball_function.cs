/*
 * Runs one of three collision roles picked by identIdx and reports the outcome to LevelManager.
 * Role 1 replays the jump animation on jump pads. Role 2 counts overlapping ground colliders and
 * ends the game with code 1 when none remain. Role 3 ends it with code 0 on either damage tag.
 */
using UnityEngine;

public class Ball_function : MonoBehaviour
{
    public GameObject endCollider;
    public LevelManager lvlMng;

    public Animator ball;
    public int identIdx;

    public bool canFall = true;

    private int tCount;
    public bool started;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("jumpPad") && identIdx == 1)//identIdx - 1=jump/pass 2=fall_trigger 3=dmg_trigger
        {
            ball.Play("Ball_Jump", 0, 0f);
        }

        if (other.CompareTag("Ground") && identIdx == 2)
        {
            tCount += 1;
        }
        if(other.CompareTag("Damage") && identIdx == 3)
        {
            endCollider.SetActive(false);
            lvlMng.endGame(0);
        }
        if (other.CompareTag("ExpDamage") && identIdx == 3)
        {
            endCollider.SetActive(false);
            lvlMng.endGame(0);
        }


    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Ground") && identIdx == 2)
        {
            tCount -= 1;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Falling needs started and canFall as well as a zero ground count, so the ball cannot
        // fail before it has been started.
        if (tCount < 1 && identIdx == 2 && canFall && started)
        {
            endCollider.SetActive(false);
            ball.Play("Fall", 0, 0f);
            lvlMng.endGame(1);
        }
    }
}

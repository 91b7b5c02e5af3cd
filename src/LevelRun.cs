/*
 * Moves this transform toward negative z at the level speed and shows progress as a percentage of
 * the distance to the finish. Stop eases the speed to zero, and Win slides it to the finish. In
 * editor mode the vertical axis drives it instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRun : MonoBehaviour
{
    public float baseSpeed = 6.5f;
    public float levelSpeed;
    public bool IsEditor;
    public AudioSource Music;
    public int end;

    public Text percentage;
    public Animator anim;
    public Animator ctr;

    private float currentPercentage;
    private float VetInput;

    private bool canRun;
    private bool win;

    public ResultScreen rS;

    private float finalValue;
    private bool stops;
    private float lastBaseSpeed;
    private float time;  
    private float finalPerc;

    void Start() {
        // With end 100, end becomes 98, so the finish is at z = -97.
        end -= 2;
        // finalValue is still 0 here unless SetSpeed has already run.
        lastBaseSpeed = finalValue;
    }

    public void SetSpeed(float spd) {
        levelSpeed = spd;
        // Speed 4 gives 4 * 0.5 + 6.5 = 8.5, and an animator speed of 8.5 / 7.5, about 1.13.
        finalValue = (levelSpeed * 0.5f) + baseSpeed;
        ctr.speed = finalValue / 7.5f; 
        lastBaseSpeed = finalValue;
    }

    public void StartPlay() {
        canRun = true;
    }

    void Update()
    {
        if (canRun) {
            if (!IsEditor) {
                // Each frame's step is capped at 0.125 s of movement, so a long frame cannot jump
                // far ahead.
                if (Time.deltaTime < 0.125f) {
                    transform.Translate(Vector3.forward * Time.deltaTime * -finalValue); 
                } else {
                    transform.Translate(Vector3.forward * (0.125f) * -finalValue); 
                }
                // At z = -48.5 with a finish at -97, this gives 50%.
                currentPercentage = ((gameObject.transform.position.z / (-end + 1)) * 100);
                if(currentPercentage <= 100 && !stops && !win) {
                    percentage.text = currentPercentage.ToString("0") + "%"; 
                    finalPerc = currentPercentage;
                }
            } else {
                VetInput = Input.GetAxisRaw("Vertical");
                transform.Translate(Vector3.forward * Time.deltaTime * baseSpeed * -VetInput * levelSpeed);
             }
        }
        if(stops) {
            // time grows by 0.75 per second, so the slowdown takes about 1.33 s before canRun is
            // cleared.
            if(time < 1.0f) {
                time += 0.75f * Time.deltaTime;
            } else {
                canRun = false;
                stops = false;
            }
            finalValue = Mathf.Lerp(lastBaseSpeed, 0, time);
        }

        if(win) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, 0, -end + 1), Time.deltaTime * 8);
        }

        // MoveTowards lands exactly on its target, so this equality does become true at the
        // finish.
        if(transform.position.z == -end + 1) {
            anim.SetTrigger("Rest");
        }
    }

    public void Win() {
        canRun = false;
        win = true;
        rS.finalPercentage = 100;
        percentage.text = "100%";
    }

    /// <summary>
    /// A stopped run never reports 100; reaching the end without a win records 99.
    /// </summary>
    public void Stop() {
        stops = true;
        if(finalPerc < 100)
        {
            rS.finalPercentage = finalPerc;
        } else {
            rS.finalPercentage = 99;
        }
    }
}

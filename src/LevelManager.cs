/*
 * Starts the run on a click and handles the end of a run by loss or win. losed blocks further
 * clicks once either has happened.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public LevelRun level;
    public AudioSource audScr;
    public AudioSource lose;
    public GameObject ball;
    public GameObject particle;
    public BallTracker tracker;
    public CameraTracker camTraker;
    public Animator ctr;
    public Animator cameractr;
    public Ball_function fallIdent;


    private bool mus;
    private bool losed;


    void Update()
    {
        // Every click before a loss or a win calls StartPlay, but music, tracking and the fall
        // check start on the first click only.
        if(!losed && Input.GetMouseButtonDown (0)) {
            ctr.SetTrigger("Start");
            level.StartPlay();
            if(!mus) {
                fallIdent.started = true;
                tracker.canTrack = true;
                audScr.Play();
                mus = true;
            }
        }
    }

    /// <summary>
    /// modIndx 0 is a crash: the ball is hidden, the lose sound and particles play, and the camera
    /// gets trigger "3". Other values only stop the run.
    /// </summary>
    public void endGame(int modIndx) {
        audScr.Stop();
        level.Stop();
        losed = true;
        if(modIndx == 0) {
            ball.SetActive(false);
            lose.Play();
            particle.SetActive(true);
            cameractr.SetTrigger("3");
        }
        tracker.canTrack = false;
        ctr.SetTrigger("Die");
    }

    public void Win() {
        losed = true;
        level.Win();
        camTraker.reset();
        tracker.Win();
        ctr.SetTrigger("Win");
    }
}

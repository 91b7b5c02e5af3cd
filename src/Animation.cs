/*
 * Scrubs an Animator by the object's z position instead of by time, and fires one-shot sounds and
 * camera shakes at set points of that progress. Awake freezes the Animator and gives every trigger
 * time a flag set to true. Each Update maps z to a normalized time y, plays the clip at y, then
 * scans the sound and shake sets for any time whose window contains y. A trigger fires once and
 * stays spent, since nothing sets its flag back to true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class Animation : MonoBehaviour
{
    public Animator con;

    public string anim;

    public float time_adition;

    public float time_adjustment = 1f;
    
    public objTriggerSet[] soundSetup;

    public shakeTriggerSet[] shakeSetup;

    public bool once;

    private float y;

    private GameObject camera;

    private Animator ctr;

    /// <summary>
    /// Speed 0 stops the Animator from advancing by itself, so only the Play calls in Update move
    /// it. An object tagged "CameraModifier" with an Animator must exist, or the lookup that
    /// follows fails.
    /// </summary>
    private void Awake()
    {
        if(con != null)
            con.speed = 0f;
        camera = GameObject.FindGameObjectWithTag("CameraModifier");
        ctr = camera.GetComponent<Animator>();
        if (soundSetup.Length > 0)
        {
            for(int i = 0;i < soundSetup.Length; i++)
            {
                for(int j = 0; j < soundSetup[i].time.Length; j++)
                {
                    soundSetup[i].play = new bool[soundSetup[i].time.Length];

                    for(int h = 0; h < soundSetup[i].play.Length; h++)
                    {
                        soundSetup[i].play[h] = true;
                    }
                }
            }
        }
        if(shakeSetup.Length > 0)
        {
            for (int i = 0; i < shakeSetup.Length; i++)
            {
                for (int j = 0; j < shakeSetup[i].time.Length; j++)
                {
                    shakeSetup[i].play = new bool[shakeSetup[i].time.Length];

                    for (int h = 0; h < shakeSetup[i].play.Length; h++)
                    {
                        shakeSetup[i].play[h] = true;
                    }
                }
            }
        }
    }

    private void Update()
    {
        // Maps z to progress as (23 - z) / 23 * time_adjustment - time_adition. With an adjustment
        // of 1 and an addition of 0, z = 23 gives 0, z = 11.5 gives 0.5 and z = 0 gives 1.
        y = transform.position.z;
        y = y * -1f + 23;
        y = y / 23f * time_adjustment;
        y -= time_adition;
        if (con != null)
        {
            if (!once)
            {
                con.Play(anim, 0, y);
            }
            else
            {
                // With once set, negative progress is never played, so the clip waits until the
                // object passes the start point.
                if (y >= 0f)
                    con.Play(anim, 0, y);
            }
            
        }

        if (soundSetup.Length > 0)
        {
            for (int i = 0; i < soundSetup.Length; i++)
            {
                for (int j = 0; j < soundSetup[i].time.Length; j++)
                {
                    // The window is 0.05 wide and open at both ends, so a time of 0.3 fires only
                    // for y strictly between 0.3 and 0.35; a frame that jumps past the window does
                    // not fire.
                    if (y > soundSetup[i].time[j] && y < soundSetup[i].time[j] + 0.05 && soundSetup[i].play[j])
                    {
                        soundSetup[i].activator.GetComponent<AudioSource>().Play();
                        soundSetup[i].play[j] = false;
                    }
                }
            }
        }

        if (shakeSetup.Length > 0)
        {
            for (int i = 0; i < shakeSetup.Length; i++)
            {
                for (int j = 0; j < shakeSetup[i].time.Length; j++)
                {
                    if (y > shakeSetup[i].time[j] && y < shakeSetup[i].time[j] + 0.05 && shakeSetup[i].play[j])
                    {
                        ctr.SetBool(shakeSetup[i].intese.ToString(), true);
                        shakeSetup[i].play[j] = false;
                    }
                }
            }
        }
    }

}

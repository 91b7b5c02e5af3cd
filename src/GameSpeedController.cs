/*
 * Pause freezes scaled time and pauses the music; Resume sets the time scale back to 1 and plays
 * it again.
 */
using UnityEngine;

public class GameSpeedController : MonoBehaviour
{

    public AudioSource audsc;
    public void Pause() {
        Time.timeScale = 0.0f;
        audsc.Pause();
    }

    public void Resume() {
        Time.timeScale = 1.0f;
        audsc.Play();
    }
}

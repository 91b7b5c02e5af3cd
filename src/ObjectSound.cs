/*
 * Plays the audio source at a given index in Source.
 */
using UnityEngine;

public class ObjectSound : MonoBehaviour
{
    public AudioSource[] Source;

    void playsound(int speaker)
    {
        Source[speaker].Play();
    }
}

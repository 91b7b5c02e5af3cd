/*
 * Serializable inspector entry holding intese plus time and play arrays.
 */
using UnityEngine;

[System.Serializable]
public class shakeTriggerSet
{
    public int intese;
    public float[] time; 
    public bool[] play;
}

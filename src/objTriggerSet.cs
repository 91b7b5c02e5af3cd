/*
 * Serializable inspector entry: an activator object with time values and hidden play flags.
 */
using UnityEngine;

[System.Serializable]
public class objTriggerSet
{
    public GameObject activator;
    public float[] time; 
    [HideInInspector]public bool[] play;
}

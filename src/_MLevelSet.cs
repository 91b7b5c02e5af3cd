/*
 * Theme and music that LevelSelector applies when this entry is selected.
 */
using UnityEngine;

[System.Serializable]
public class _MLevelSet
{
    public int themeId;
    public AudioClip music;
    public string LevelPath;
}

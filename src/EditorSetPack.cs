/*
 * Serializable inspector data: an editor item's texture colour, its prefab and its allowed floor
 * colours, plus enemy button labels.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class EditorSetPack
{
    public Color color;

    public Transform visualization;

    public Color[] canPlaceOn;
}

[System.Serializable]
public class EnemySet
{
    public Text text;

    public int[] id;

    public string[] name;
}

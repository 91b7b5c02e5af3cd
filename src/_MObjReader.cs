/*
 * Pairs an exact pixel color with the prefab _MEnemyBuilder spawns for it.
 */
using UnityEngine;

[System.Serializable]
public class _MObjReader
{
    public Color color;
    public GameObject prefab;
}

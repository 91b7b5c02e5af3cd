/*
 * Fixed colours that the level texture's pixels are compared with to pick tile and enemy prefabs.
 * Each is built through Assets.Bytes, so it equals a colour stored in a texture and read back.
 */
using UnityEngine;

public static class Palette
{
    public static readonly Color Floor = Assets.Bytes(255, 255, 255);
    public static readonly Color JumpPad = Assets.Bytes(0, 255, 0);
    public static readonly Color Leaning = Assets.Bytes(255, 255, 0);
    public static readonly Color TriggerTile = Assets.Bytes(128, 128, 128);
    public static readonly Color Crusher = Assets.Bytes(255, 0, 0);
    public static readonly Color Roller = Assets.Bytes(0, 0, 255);
    public static readonly Color Portal = Assets.Bytes(255, 0, 255);
    public static readonly Color Spikes = Assets.Bytes(255, 128, 0);
    public static readonly Color Gem = Assets.Bytes(0, 255, 255);
}

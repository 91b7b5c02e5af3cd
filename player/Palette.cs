using UnityEngine;

public static class Palette
{
    public static readonly Color Floor = C(255, 255, 255, 255);
    public static readonly Color JumpPad = C(0, 255, 0, 255);
    public static readonly Color Leaning = C(255, 255, 0, 255);
    public static readonly Color TriggerTile = C(128, 128, 128, 255);
    public static readonly Color Crusher = C(255, 0, 0, 255);
    public static readonly Color Roller = C(0, 0, 255, 255);
    public static readonly Color Portal = C(255, 0, 255, 255);
    public static readonly Color Spikes = C(255, 128, 0, 255);
    public static readonly Color Gem = C(0, 255, 255, 255);

    static Color C(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
}

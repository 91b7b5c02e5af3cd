using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The assets every scene shares, made once as the engine's assets are, and the helpers that
/// build the objects each scene has: the main camera, the midground and the system theme changer.
/// </summary>
public static class Assets
{
    public const int ThemeCount = 21;

    public static Texture2D Level;
    public static Shader Transparent, Opaque;
    public static Material Mat0, Mat6, General, Fragile, FragileActive, Enemy, BackGround, Tile;
    public static Color[] Fog, FogM, Tex0;
    public static Texture2D[] ThemeTex;
    public static Sprite On, Off, QuickLink;
    public static Sprite[] ThemeSprites;
    public static AudioClip[] Music, PageClips;
    public static Texture2D[] BuiltIn;

    static bool loaded;

    public static void Load()
    {
        if (loaded)
            return;
        loaded = true;
        Level = new Texture2D(10, 2002);
        Level.name = "Level";
        Transparent = new Shader("Transparent");
        Opaque = new Shader("Opaque");
        Mat0 = Mat("Mat0");
        Mat6 = Mat("Mat6");
        General = Mat("General");
        Fragile = Mat("Fragile");
        FragileActive = Mat("FragileActive");
        Enemy = Mat("Enemy");
        BackGround = Mat("BackGround");
        Tile = Mat("Tile");

        Fog = new Color[ThemeCount];
        FogM = new Color[ThemeCount];
        Tex0 = new Color[ThemeCount];
        ThemeTex = new Texture2D[ThemeCount];
        ThemeSprites = new Sprite[ThemeCount];
        for (int i = 0; i < ThemeCount; i++)
        {
            // Bytes / 255 so that every colour round-trips exactly through a texture.
            Fog[i] = Bytes(10 * i, 100, 250 - 10 * i);
            FogM[i] = Bytes(250 - 10 * i, 50, 10 * i);
            Tex0[i] = Bytes(10 * i, 200, 10 * i);
            ThemeTex[i] = new Texture2D(1, 1);
            ThemeTex[i].name = "Theme" + (i + 1);
            ThemeTex[i].SetPixel(0, 0, Bytes(12 * i, 255 - 12 * i, 40));
            ThemeSprites[i] = new Sprite("Theme" + (i + 1));
        }
        On = new Sprite("On");
        Off = new Sprite("Off");
        QuickLink = new Sprite("QuickLink");

        Music = new AudioClip[5];
        for (int i = 0; i < 5; i++)
            Music[i] = new AudioClip("Music" + (i + 1));
        PageClips = new AudioClip[6];
        for (int i = 0; i < 6; i++)
            PageClips[i] = new AudioClip("Page" + (i + 1));

        string dir = LevelsFolder();
        BuiltIn = new Texture2D[6];
        for (int i = 0; i < 6; i++)
        {
            BuiltIn[i] = new Texture2D(10, 2002);
            BuiltIn[i].name = "level" + i;
            string file = dir == null ? null : Path.Combine(dir, "level" + i + ".png");
            if (file != null && File.Exists(file))
                BuiltIn[i].LoadImage(File.ReadAllBytes(file));
        }
    }

    static string LevelsFolder()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string levels = Path.Combine(d.FullName, "levels");
            if (File.Exists(Path.Combine(levels, "level0.png")))
                return levels;
        }
        return null;
    }

    static Material Mat(string name)
    {
        Material m = new Material(Opaque);
        m.name = name;
        return m;
    }

    public static Color Bytes(int r, int g, int b, int a = 255)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary>
    /// A new active object, optionally under a parent (local position zero).
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// A new object under parent with a Text showing text.
    /// </summary>
    public static Text Label(string name, Transform parent, string text)
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// An inactive holder for a scene's prefabs, so they never run.
    /// </summary>
    public static Transform PrefabHolder()
    {
        GameObject go = new GameObject("Prefabs");
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>
    /// The main camera (tag MainCamera) at a world position.
    /// </summary>
    public static GameObject MainCamera(Vector3 position)
    {
        GameObject go = new GameObject("MainCamera");
        go.tag = "MainCamera";
        go.transform.position = position;
        go.AddComponent<Camera>();
        return go;
    }

    /// <summary>
    /// The MidGround object (tag MidGround) with its 8 variants as children.
    /// </summary>
    public static MidGround MidGround()
    {
        GameObject go = new GameObject("MidGround");
        go.tag = "MidGround";
        MidGround mid = go.AddComponent<MidGround>();
        mid.MidGrounds = new GameObject[8];
        for (int i = 0; i < 8; i++)
            mid.MidGrounds[i] = Obj("Mid" + i, go.transform);
        return mid;
    }

    /// <summary>
    /// A system ThemeChanger on the given object, over every theme and material.
    /// </summary>
    public static ThemeChanger Themes(GameObject on, MidGround mid)
    {
        ThemeChanger t = on.AddComponent<ThemeChanger>();
        t.isSystem = true;
        t.imediateChange = false;
        t.hasMidground = true;
        t.midG = mid;
        Fill(t);
        return t;
    }

    /// <summary>
    /// Fills a ThemeChanger's materials and theme arrays (for system and track changers alike).
    /// </summary>
    public static void Fill(ThemeChanger t)
    {
        t.Mat0 = Mat0;
        t.Mat6 = Mat6;
        t.General = General;
        t.Fragile = Fragile;
        t.FragileActive = FragileActive;
        t.Enemy = new Material[] { Enemy };
        t.BackGround = BackGround;
        t.fog = Fog;
        t.fog_m = FogM;
        t.tex0 = Tex0;
        t.generalS = ThemeTex;
        t.enemyS = ThemeTex;
        t.backgroundS = ThemeTex;
        t.fragileS = ThemeTex;
        t.fragileActiveS = ThemeTex;
    }
}

/*
 * Builds the menu scene's objects and sets their fields directly: a camera, a midground and a
 * system theme changer, then the volume controls, the graphics toggles, the rare-event display,
 * the level carousel, the level loader and the import screen. Most menu controls are children of
 * MenuPanel, and the carousel pages sit under LevelPanel, which starts inactive. Several
 * components share objects: the rare-event display reuses the menu's VFX label and the theme
 * changer, and both the loader and the importer are given the shared level texture.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the menu: volumes, graphics options, rare events, the level carousel, the level
/// loader and the PNG import screen.
/// </summary>
public static class Scene0
{
    public static void Build()
    {
        Assets.MainCamera(new Vector3(0, 1, -10));
        MidGround mid = Assets.MidGround();
        ThemeChanger themes = Assets.Themes(new GameObject("ThemeChanger"), mid);

        GameObject menuPanel = new GameObject("MenuPanel");
        MenuScript menu = new GameObject("MenuScript").AddComponent<MenuScript>();
        menu.audMix = new AudioMixer();
        menu.musMix = new AudioMixer();
        menu.audSld = Assets.Obj("AudSlider", menuPanel.transform).AddComponent<Slider>();
        menu.musSld = Assets.Obj("MusSlider", menuPanel.transform).AddComponent<Slider>();
        // The sliders' change events call chgAud and chgMus directly, so setting a slider value
        // runs the matching handler.
        menu.audSld.onValueChanged.AddListener(menu.chgAud);
        menu.musSld.onValueChanged.AddListener(menu.chgMus);
        menu.audInd = Assets.Obj("AudInd", menuPanel.transform);
        menu.musInd = Assets.Obj("MusInd", menuPanel.transform);
        menu.audText = Assets.Label("AudText", menuPanel.transform, "100%");
        menu.musText = Assets.Label("MusText", menuPanel.transform, "100%");
        menu.vfxInd = Assets.Label("VfxInd", menuPanel.transform, "Medium");
        menu.rotInd = Assets.Label("RotInd", menuPanel.transform, "Auto");
        menu.color = Assets.Bytes(255, 200, 0);

        Graphics graphics = new GameObject("Graphics").AddComponent<Graphics>();
        graphics.state = new Sprite[] { Assets.On, Assets.Off };
        graphics.vSync = Assets.Obj("VSyncIcon", menuPanel.transform).AddComponent<Image>();
        graphics.transparency = Assets.Obj("TransparencyIcon", menuPanel.transform).AddComponent<Image>();
        graphics.imageQuality = Assets.Obj("ImageQuality", menuPanel.transform).AddComponent<Dropdown>();
        graphics.tile = Assets.Tile;
        graphics.transparentShader = Assets.Transparent;
        graphics.nonTransparentShader = Assets.Opaque;

        RareEvents rare = new GameObject("RareEvents").AddComponent<RareEvents>();
        rare.extra = new Texture2D(1, 1);
        rare.img = Assets.Obj("Background", menuPanel.transform).AddComponent<RawImage>();
        // Both components hold the same Text object.
        rare.vfxInd = menu.vfxInd;
        rare.versionInfo = Assets.Label("VersionInfo", menuPanel.transform, "Version 1.0");
        rare.themChg = themes;
        rare.color = new Color[] { Assets.Bytes(255, 105, 180) };

        GameObject levelPanel = new GameObject("LevelPanel");
        LevelSelector selector = new GameObject("LevelSelector").AddComponent<LevelSelector>();
        selector.LevelList = Assets.Obj("LevelList", levelPanel.transform).AddComponent<RectTransform>();
        selector.LevelList.localPosition = new Vector3(0, 0, 0);
        selector.levelList = new _MLevelSet[6];
        // Six pages under LevelList, one per built-in level texture, spaced 1000 apart on x. Set i
        // gets theme i + 1 and page clip i, and its LevelPath stays empty.
        for (int i = 0; i < 6; i++)
        {
            Assets.Obj("Page" + (i + 1), selector.LevelList).transform.localPosition = new Vector3(1000 * i, 0, 0);
            selector.levelList[i] = new _MLevelSet { themeId = i + 1, music = Assets.PageClips[i], LevelPath = "" };
        }
        selector.LevelG = levelPanel;
        selector.MenuG = menuPanel;
        selector.themChg = themes;
        selector.audSoc = selector.gameObject.AddComponent<AudioSource>();
        selector.nextButton = Assets.Obj("NextButton", levelPanel.transform);
        // The level panel starts hidden while the menu panel shows.
        levelPanel.SetActive(false);

        LevelLoader loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        loader.icon = Assets.QuickLink;
        loader.outputTex = Assets.Level;
        loader.browse = Assets.Label("Browse", menuPanel.transform, "Browse");
        loader.tex = Assets.BuiltIn;
        loader.panel = Assets.Obj("LoadingPanel", menuPanel.transform);
        loader.panel.SetActive(false);

        // The screen is deactivated before ImportLevels is added, so the component waits for the
        // object to be activated, for example by the activate command.
        GameObject import = new GameObject("ImportScreen");
        import.SetActive(false);
        import.AddComponent<ImportLevels>().level = Assets.Level;

        loader.scnChg = new GameObject("SceneChanger").AddComponent<SceneChanger>();
    }
}

/*
 * Builds the level-editor scene in code: a camera rig with the camera as its child, three editors
 * over one shared holder, Assets.Level, and the UI and managers wired to them. Every object is
 * made first and its fields are filled after, so PauseEditing, FileManager and the toggle's
 * listeners all point at the same three editor instances. Pack and Group build the palette entries
 * and the enemy button groups.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 2, the level editor: floor, enemy and background editors over the level texture, the
/// settings and file widgets, and the camera controls.
/// </summary>
public static class Scene2
{
    public static void Build()
    {
        // Screen x 640 is world x 2 (lane 2) and screen y 360 is the rig's z.
        GameObject rig = new GameObject("CameraRig");
        rig.AddComponent<TapPressScroll>();
        GameObject cam = Assets.MainCamera(new Vector3(2, 10, 0));
        // With worldPositionStays false, MainCamera's position becomes the camera's offset from
        // the rig, so the camera moves with the rig that the scroll widgets are given.
        cam.transform.SetParent(rig.transform, false);
        MidGround mid = Assets.MidGround();
        ThemeChanger themes = Assets.Themes(new GameObject("ThemeChanger"), mid);

        Transform prefabs = Assets.PrefabHolder();
        GameObject ui = new GameObject("Canvas");

        FileManager files = new GameObject("FileManager").AddComponent<FileManager>();
        Editor floor = new GameObject("Editor").AddComponent<Editor>();
        EditorEnemy enemies = new GameObject("EditorEnemy").AddComponent<EditorEnemy>();
        EditorBackground backgrounds = new GameObject("EditorBackground").AddComponent<EditorBackground>();
        EditorSettings settings = new GameObject("EditorSettings").AddComponent<EditorSettings>();

        // One array serves both the floor and the enemy editors, so they use the same two particle
        // systems.
        ParticleSystem[] particles =
        {
            Assets.Obj("Particle0").AddComponent<ParticleSystem>(),
            Assets.Obj("Particle1").AddComponent<ParticleSystem>()
        };
        floor.holder = Assets.Level;
        // Only the floor editor starts with canBuild set; the enemy and background editors start
        // with it cleared.
        floor.canBuild = true;
        floor.particle = particles;
        floor.Objs = new EditorSetPack[]
        {
            Pack(Palette.Floor, "FloorTile", prefabs),
            Pack(Palette.JumpPad, "JumpPadTile", prefabs),
            Pack(Palette.Leaning, "LeaningTile", prefabs),
            Pack(Palette.TriggerTile, "TriggerTile", prefabs)
        };
        enemies.holder = Assets.Level;
        enemies.canBuild = false;
        enemies.particle = particles;
        // Every enemy entry may sit on Palette.Floor and the portal also on Palette.JumpPad; the
        // floor tiles above pass no colours, so each gets an empty array.
        enemies.Objs = new EditorSetPack[]
        {
            Pack(Palette.Crusher, "Crusher", prefabs, Palette.Floor),
            Pack(Palette.Roller, "Roller", prefabs, Palette.Floor),
            Pack(Palette.Portal, "Portal", prefabs, Palette.Floor, Palette.JumpPad),
            Pack(Palette.Spikes, "Spikes", prefabs, Palette.Floor),
            Pack(Palette.Gem, "Gem", prefabs, Palette.Floor)
        };
        backgrounds.holder = Assets.Level;
        backgrounds.canBuild = false;
        backgrounds.sprites = Assets.ThemeSprites;
        GameObject bg = Assets.Obj("BackgroundSprite", prefabs);
        bg.AddComponent<SpriteRenderer>();
        backgrounds.mainTransform = bg.transform;

        PauseEditing pause = new GameObject("PauseEditing").AddComponent<PauseEditing>();
        pause.scr1 = floor;
        pause.scr2 = enemies;
        pause.scr3 = backgrounds;

        EnemyChooser chooser = new GameObject("EnemyChooser").AddComponent<EnemyChooser>();
        chooser.eEditor = enemies;
        // Each group pairs its id and name arrays by position and labels its button with its first
        // name, e.g. group 1 shows Crusher for ids 1 and 2.
        chooser.eSet = new EnemySet[]
        {
            Group(ui.transform, 1, new[] { 1, 2 }, new[] { "Crusher", "Roller" }),
            Group(ui.transform, 2, new[] { 3 }, new[] { "Portal" }),
            Group(ui.transform, 3, new[] { 4, 5 }, new[] { "Spikes", "Gem" })
        };

        EditorCameraScrolling up = Assets.Obj("ScrollUp", ui.transform).AddComponent<EditorCameraScrolling>();
        up.cameraPos = rig.transform;
        up.Speed = 10;
        EditorCameraScrolling down = Assets.Obj("ScrollDown", ui.transform).AddComponent<EditorCameraScrolling>();
        down.cameraPos = rig.transform;
        down.Speed = -10;

        new GameObject("Cursor").AddComponent<MouseTracking>();

        GameObject toggleObj = Assets.Obj("ToggleButton", ui.transform);
        toggleObj.AddComponent<Image>();
        ToggleButton toggle = toggleObj.AddComponent<ToggleButton>();
        // Turning the toggle on calls SetBool(false) on all three editors and turning it off calls
        // SetBool(true), each in floor, enemy, background order.
        toggle.ToggleOn.AddListener(() => floor.SetBool(false));
        toggle.ToggleOn.AddListener(() => enemies.SetBool(false));
        toggle.ToggleOn.AddListener(() => backgrounds.SetBool(false));
        toggle.ToggleOff.AddListener(() => floor.SetBool(true));
        toggle.ToggleOff.AddListener(() => enemies.SetBool(true));
        toggle.ToggleOff.AddListener(() => backgrounds.SetBool(true));

        LevelRunInManager preview = new GameObject("LevelRunInManager").AddComponent<LevelRunInManager>();
        preview.isLoad = false;
        preview.Ball = Assets.Obj("Ball", prefabs);
        preview.Credits = Assets.Obj("Credits", prefabs);
        preview.scnC = new GameObject("SceneChanger").AddComponent<SceneChanger>();

        files.PE = pause;
        files.holder = Assets.Level;
        files.GEditor = floor;
        files.EEditor = enemies;
        files.BEditor = backgrounds;
        files.inputName = Assets.Obj("NameInput", ui.transform).AddComponent<InputField>();
        files.inputAuthor = Assets.Obj("AuthorInput", ui.transform).AddComponent<InputField>();
        files.passwordPanel = Assets.Obj("PasswordPanel", ui.transform);
        // The password panel and music button start hidden; the same button object is given to
        // EditorSettings below.
        files.passwordPanel.SetActive(false);
        files.levelSpeed = Assets.Obj("SpeedSlider", ui.transform).AddComponent<Slider>();
        files.musicSelecion = Assets.Obj("MusicDropdown", ui.transform).AddComponent<Dropdown>();
        files.chooseButton = Assets.Obj("ChooseMusic", ui.transform);
        files.chooseButton.SetActive(false);
        files.themeChanger = themes;

        settings.holder = Assets.Level;
        settings.them = themes;
        settings.speedText = Assets.Label("SpeedText", ui.transform, "Level Speed:3");
        settings.themeSpr = Assets.ThemeSprites;
        settings.imgSpr = Assets.Obj("ThemeImage", ui.transform).AddComponent<Image>();
        // Indexing the first theme sprite needs Assets.ThemeSprites to hold at least one sprite.
        settings.imgSpr.sprite = Assets.ThemeSprites[0];
        settings.chooseButton = files.chooseButton;
        // The slider and dropdown belong to FileManager but their changes go to EditorSettings, so
        // SetSpeed must take a float and SetMusic an int, as these events pass.
        files.levelSpeed.onValueChanged.AddListener(settings.SetSpeed);
        files.musicSelecion.onValueChanged.AddListener(settings.SetMusic);
    }

    static EditorSetPack Pack(Color color, string name, Transform prefabs, params Color[] canPlaceOn)
    {
        // Each call makes a new visualization object under the prefab holder.
        return new EditorSetPack { color = color, visualization = Assets.Obj(name, prefabs).transform, canPlaceOn = canPlaceOn };
    }

    static EnemySet Group(Transform ui, int n, int[] ids, string[] names)
    {
        // names must have at least one element, since its first is the button's text.
        return new EnemySet { text = Assets.Label("EnemyButton" + n, ui, names[0]), id = ids, name = names };
    }
}

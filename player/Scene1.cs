/*
 * Builds the level scene: a midground and system theme changer, the level run, a ball with three
 * trigger boxes, the manager, result screen, HUD, camera and debug tools, then links the
 * references between them. Prefabs for tiles, enemies, themes, the finish and lawn decor go under
 * an inactive holder. Two tile builders map pixel colours of the shared level texture to those
 * prefabs through the Palette colours. The floor, jump pad and trigger tile prefabs carry their
 * own enemy builders over the same texture. Objects are created first and fields are filled
 * afterwards, so each reference exists before it is assigned.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the level: the track built from the level texture, the ball, the run, its HUD and
/// result screen, and the debug tools. Prefabs sit under the scene's inactive holder.
/// </summary>
public static class Scene1
{
    public static void Build()
    {
        MidGround mid = Assets.MidGround();
        Assets.Themes(new GameObject("ThemeChanger"), mid);
        Transform holder = Assets.PrefabHolder();
        AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
        GameObject hud = new GameObject("HUD");
        // The HUD starts inactive. Only EnableObj's start event, further down, turns it on.
        hud.SetActive(false);

        LevelSetting setting = new GameObject("LevelSetting").AddComponent<LevelSetting>();

        GameObject level = new GameObject("Level");
        LevelRun run = level.AddComponent<LevelRun>();
        Animator levelAnim = level.AddComponent<Animator>();
        _MTileBuilder tiles = Assets.Obj("Tiles", level.transform).AddComponent<_MTileBuilder>();
        _FTileBuilder decor = Assets.Obj("Decor", level.transform).AddComponent<_FTileBuilder>();
        Transform endParent = Assets.Obj("EndParent", level.transform).transform;
        // The box is 5 wide, 0.2 high and 5.5 deep, centred at z -2.25, so it spans z -5 to 0.5.
        Box(Assets.Obj("Ground", level.transform), "Ground", new Vector3(0, 0, -2.25f), new Vector3(5, 0.2f, 5.5f));

        GameObject ball = new GameObject("Ball");
        ball.tag = "Ball";
        BallTracker tracker = ball.AddComponent<BallTracker>();
        Animator ballAnim = ball.AddComponent<Animator>();
        // Three child triggers are told apart by identIdx: 1 on Jump, the box tagged Ball; 2 on
        // Ground, a zero-size box 0.25 back on z, with colisionFix; 3 on Hit, which also carries
        // EndTrigger.
        GameObject jump = Assets.Obj("Jump", ball.transform);
        Box(jump, "Ball", Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        Ball_function jumpF = jump.AddComponent<Ball_function>();
        jumpF.identIdx = 1;
        GameObject ground = Assets.Obj("Ground", ball.transform);
        Box(ground, null, new Vector3(0, 0, -0.25f), Vector3.zero);
        Ball_function groundF = ground.AddComponent<Ball_function>();
        groundF.identIdx = 2;
        ground.AddComponent<colisionFix>();
        GameObject hit = Assets.Obj("Hit", ball.transform);
        Box(hit, null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        Ball_function hitF = hit.AddComponent<Ball_function>();
        hitF.identIdx = 3;
        EndTrigger endTrigger = hit.AddComponent<EndTrigger>();

        LevelManager manager = new GameObject("LevelManager").AddComponent<LevelManager>();
        manager.lose = Sound(manager.gameObject, "Lose");
        manager.particle = Assets.Obj("Particles", manager.transform);
        manager.particle.AddComponent<ParticleSystem>();
        manager.particle.SetActive(false);

        ResultScreen result = new GameObject("ResultScreen").AddComponent<ResultScreen>();
        result.percentage = Assets.Label("ResultText", result.transform, "0%");
        result.percentageSlider = Assets.Obj("ResultSlider", result.transform).AddComponent<Slider>();
        result.button = new Button[] { Assets.Obj("Retry", result.transform).AddComponent<Button>(), Assets.Obj("Menu", result.transform).AddComponent<Button>() };
        foreach (Button b in result.button)
            b.interactable = false;

        GameSpeedController speed = new GameObject("GameSpeedController").AddComponent<GameSpeedController>();
        speed.audsc = music;

        GameObject names = new GameObject("nameReader");
        names.AddComponent<TextMesh>();
        nameReader reader = names.AddComponent<nameReader>();
        reader.cName = Assets.Label("LevelName", hud.transform, "");
        reader.cAuthor = Assets.Label("LevelAuthor", hud.transform, "");

        GameObject cam = Assets.MainCamera(new Vector3(0, 4, 0));
        CameraTracker camTracker = cam.AddComponent<CameraTracker>();
        camTracker.Ball = ball.transform;
        cam.AddComponent<ScreenShot>().FileName = "shot";

        GameObject camMod = new GameObject("CameraModifier");
        camMod.tag = "CameraModifier";
        Animator camAnim = camMod.AddComponent<Animator>();

        // Three filter objects, all starting inactive, shared by every theme prefab's
        // Filter_Trigger.
        GameObject[] filters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            filters[i] = new GameObject("Filter" + (i + 1));
            filters[i].SetActive(false);
        }

        KeyPressEvent escape = new GameObject("KeyPressEvent").AddComponent<KeyPressEvent>();
        escape.key = KeyCode.Escape;
        // Escape reaches the speed controller's Pause through this event.
        escape.m_MainEvent.AddListener(speed.Pause);

        EnableObj enable = new GameObject("EnableObj").AddComponent<EnableObj>();
        enable.eventStart.AddListener(() => hud.SetActive(true));

        LevelRunInManager inManager = new GameObject("LevelRunInManager").AddComponent<LevelRunInManager>();
        inManager.isLoad = true;
        inManager.Ball = ball;
        inManager.Credits = Assets.Obj("Credits", hud.transform);
        inManager.scnC = new GameObject("SceneChanger").AddComponent<SceneChanger>();

        GameObject debug = new GameObject("Debug");
        // tileChecker and Express point at the same level texture that the tile builders read.
        debug.AddComponent<tileChecker>().tiles = Assets.Level;
        Express express = debug.AddComponent<Express>();
        express.outFloorTexture = Assets.Level;
        express.outEnemyTexture = Assets.Level;
        express.mus = Assets.Music[0];

        AudioSource gemSound = Sound(new GameObject("GemSound"), "Gem");

        // Wiring.
        GameObject end = EndPrefab(holder);
        setting.level = Assets.Level;
        setting.audScr = music;
        setting.audlist = Assets.Music;
        setting.endPos = endParent;
        setting.lvlRun = run;
        setting.End = new GameObject[] { end };
        setting.mid = mid;

        run.percentage = Assets.Label("Percentage", hud.transform, "0%");
        run.anim = levelAnim;
        run.ctr = ballAnim;
        run.rS = result;
        run.Music = music;

        tracker.jumpTrigger = jump;
        // All three ball triggers share the Hit object as end collider, plus the manager and the
        // ball's animator.
        foreach (Ball_function f in new Ball_function[] { jumpF, groundF, hitF })
        {
            f.endCollider = hit;
            f.lvlMng = manager;
            f.ball = ballAnim;
        }
        endTrigger.mng = manager;

        manager.level = run;
        manager.audScr = music;
        manager.ball = ball;
        manager.tracker = tracker;
        manager.camTraker = camTracker;
        manager.ctr = ballAnim;
        manager.cameractr = camAnim;
        // fallIdent is the Ground trigger, identIdx 2.
        manager.fallIdent = groundF;

        // Built before the floors and jump pad, which take these mappings.
        _MObjReader[] enemies = EnemyMappings(holder, gemSound);
        tiles.tiles = Assets.Level;
        // One theme prefab per theme: index k - 1 holds theme k, so indices 0 to 20 hold themes 1
        // to 21.
        tiles.themeChg = new GameObject[Assets.ThemeCount];
        for (int k = 1; k <= Assets.ThemeCount; k++)
            tiles.themeChg[k - 1] = ThemePrefab(holder, k, filters);
        // The Floor mapping lists all 15 variants for white pixels.
        GameObject[] floors = new GameObject[15];
        for (int i = 0; i < 15; i++)
            floors[i] = FloorPrefab(holder, "Floor" + i, enemies);
        // Only the first four palette colours map to tiles here; enemy colours are read by the
        // enemy builders inside each tile prefab.
        tiles.colorMappings = new _MTileReader[]
        {
            new _MTileReader { color = Palette.Floor, prefab = floors },
            new _MTileReader { color = Palette.JumpPad, prefab = new GameObject[] { JumpPadPrefab(holder, enemies) } },
            new _MTileReader { color = Palette.Leaning, prefab = new GameObject[] { LeaningPrefab(holder) } },
            new _MTileReader { color = Palette.TriggerTile, prefab = new GameObject[] { TriggerTilePrefab(holder) } },
        };

        decor.tiles = Assets.Level;
        // Decor reads the same texture: floor pixels get the lawn builder, and jump pad pixels get
        // a bare Bush object.
        decor.colorMappings = new _MTileReader[]
        {
            new _MTileReader { color = Palette.Floor, prefab = new GameObject[] { LawnPrefab(holder) } },
            new _MTileReader { color = Palette.JumpPad, prefab = new GameObject[] { Assets.Obj("Bush", holder) } },
        };
    }

    /// <summary>
    /// A null tag leaves the object's tag unchanged.
    /// </summary>
    static void Box(GameObject go, string tag, Vector3 center, Vector3 size)
    {
        if (tag != null)
            go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
    }

    // A Ground box covering one cell; a little deeper than a row so adjacent rows always meet.
    static void CellGround(GameObject go)
    {
        Box(go, "Ground", Vector3.zero, new Vector3(1, 0.2f, 1.02f));
    }

    static AudioSource Sound(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    /// <summary>
    /// Sets a non-public instance field by name. It must be declared on the object's own type,
    /// because private fields of base types are not searched.
    /// </summary>
    static void SetPrivate(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // The wide finish box, with ground from just before it to well past where the ball glides after a win.
    static GameObject EndPrefab(Transform holder)
    {
        GameObject end = Assets.Obj("End", holder);
        // Reaching back over the last row, so the ball is met at the finish (z -end + 1) and stays
        // inside while the level winds back to it.
        Box(end, "EndLvl", new Vector3(0, 0.5f, 5.25f), new Vector3(7, 1, 14.5f));
        // In the end object's space, the ground spans z -2 to 13.5, one unit past the finish box's
        // far edge at 12.5.
        Box(Assets.Obj("Ground", end.transform), "Ground", new Vector3(0, 0, 5.75f), new Vector3(7, 0.2f, 15.5f));
        return end;
    }

    static GameObject ThemePrefab(Transform holder, int k, GameObject[] filters)
    {
        GameObject go = Assets.Obj("Theme" + k, holder);
        ThemeChanger changer = go.AddComponent<ThemeChanger>();
        Assets.Fill(changer);
        // Theme prefabs change at once and are not system changers. Only themes 1 to 3 pass their
        // own number to the filter: k 2 gives 2, while k 5 gives 0.
        changer.theme = k;
        changer.isSystem = false;
        changer.imediateChange = true;
        Filter_Trigger filter = go.AddComponent<Filter_Trigger>();
        filter.gameObj = filters;
        filter.theme = k <= 3 ? k : 0;
        return go;
    }

    static GameObject FloorPrefab(Transform holder, string name, _MObjReader[] enemies)
    {
        GameObject floor = Assets.Obj(name, holder);
        CellGround(floor);
        EnemyBuilder(floor, enemies);
        return floor;
    }

    static void EnemyBuilder(GameObject on, _MObjReader[] mappings)
    {
        _MEnemyBuilder builder = Assets.Obj("Enemies", on.transform).AddComponent<_MEnemyBuilder>();
        builder.tiles = Assets.Level;
        builder.colorMappings = mappings;
    }

    static GameObject JumpPadPrefab(Transform holder, _MObjReader[] enemies)
    {
        GameObject pad = Assets.Obj("JumpPad", holder);
        Box(pad, "jumpPad", Vector3.zero, new Vector3(1, 0.2f, 1));
        Animator anim = pad.AddComponent<Animator>();
        JumpPad jump = pad.AddComponent<JumpPad>();
        jump.snd = Sound(pad, "JumpPad");
        jump.anim = anim;
        pad.AddComponent<AnimateBool>().anim = anim;
        CellGround(Assets.Obj("Ground", pad.transform));
        // Only the portal may stand on a jump pad.
        EnemyBuilder(pad, new _MObjReader[] { enemies[2] });
        return pad;
    }

    static GameObject LeaningPrefab(Transform holder)
    {
        GameObject lean = Assets.Obj("LeaningTile", holder);
        GameObject tile = Assets.Obj("Tile", lean.transform);
        // LeaningTiles moves itself to x 0 and its tile onto the lane, so the ground rides on the tile.
        CellGround(tile);
        LeaningTiles leaning = lean.AddComponent<LeaningTiles>();
        leaning.tileTransform = tile.transform;
        leaning.anim = lean.AddComponent<Animator>();
        return lean;
    }

    static GameObject TriggerTilePrefab(Transform holder)
    {
        GameObject go = Assets.Obj("TriggerTile", holder);
        Box(go, "Tile", Vector3.zero, new Vector3(1, 0.2f, 1));
        TileSelector selector = go.AddComponent<TileSelector>();
        // Fifteen shape children, all inactive, held by the selector.
        selector.Tiles = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            selector.Tiles[i] = Assets.Obj("Shape" + i, go.transform);
            selector.Tiles[i].SetActive(false);
        }
        // 1 2 3: row above, left to right; 4 5: left and right; 6 7 8: row below.
        Vector3[] cells =
        {
            new Vector3(-1, 0, 1), new Vector3(0, 0, 1), new Vector3(1, 0, 1),
            new Vector3(-1, 0, 0), new Vector3(1, 0, 0),
            new Vector3(-1, 0, -1), new Vector3(0, 0, -1), new Vector3(1, 0, -1),
        };
        // Trigger i + 1 sits at offset cells[i], one cell away, and is linked to the selector with
        // that number.
        for (int i = 0; i < 8; i++)
        {
            GameObject t = Assets.Obj("Trigger" + (i + 1), go.transform);
            t.transform.localPosition = cells[i];
            Box(t, null, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
            TileTrigger trigger = t.AddComponent<TileTrigger>();
            trigger.Ts = selector;
            trigger.Trigger = i + 1;
        }
        CellGround(Assets.Obj("Ground", go.transform));
        return go;
    }

    // Crusher, roller, portal, spikes and gem, in the palette's order.
    static _MObjReader[] EnemyMappings(Transform holder, AudioSource gemSound)
    {
        GameObject crusher = Assets.Obj("Crusher", holder);
        Box(crusher, "Damage", new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f));
        crusher.AddComponent<crusherBlades>().blade = Assets.Obj("Blade", crusher.transform).transform;

        GameObject roller = Assets.Obj("Roller", holder);
        Box(roller, "Damage", new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f));
        Animator rollAnim = roller.AddComponent<Animator>();
        AudioSource rollSound = Sound(roller, "Roller");
        GameObject activator = Assets.Obj("RollSound", roller.transform);
        Sound(activator, "Roll");
        Animation animation = roller.AddComponent<Animation>();
        animation.con = rollAnim;
        animation.anim = "roll";
        animation.soundSetup = new objTriggerSet[] { new objTriggerSet { activator = activator, time = new float[] { 0.5f } } };
        animation.shakeSetup = new shakeTriggerSet[] { new shakeTriggerSet { intese = 1, time = new float[] { 0.6f } } };
        roller.AddComponent<rollerManager>().offset = Assets.Obj("Offset", roller.transform);
        roller.AddComponent<ObjectSound>().Source = new AudioSource[] { rollSound };

        GameObject portalGo = Assets.Obj("Portal", holder);
        portalGo.AddComponent<Animator>();
        portal p = portalGo.AddComponent<portal>();
        p.start = 0;
        p.end = 1;

        GameObject spikes = Assets.Obj("Spikes", holder);
        Box(spikes, null, Vector3.zero, new Vector3(0.8f, 0.2f, 0.8f));
        TriggerOn on = spikes.AddComponent<TriggerOn>();
        // These TriggerOn fields are non-public, so they go through SetPrivate. "Ball" is the tag
        // given to the ball's Jump box.
        SetPrivate(on, "detector", "Ball");
        SetPrivate(on, "Controller", spikes.AddComponent<Animator>());
        SetPrivate(on, "function", "active");
        on.sound = true;
        on.audScr = Sound(spikes, "Spikes");

        GameObject gem = Assets.Obj("Gem", holder);
        Box(gem, null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        gem.AddComponent<TriggerDestroy>().activator = "Ball";
        triggerEvent te = gem.AddComponent<triggerEvent>();
        te.activator = "Ball";
        // Each gem copy plays the one GemSound source, which is not a child of the gem.
        te.execEvent.AddListener(gemSound.Play);

        // The order matters, because the jump pad takes index 2, the portal.
        return new _MObjReader[]
        {
            new _MObjReader { color = Palette.Crusher, prefab = crusher },
            new _MObjReader { color = Palette.Roller, prefab = roller },
            new _MObjReader { color = Palette.Portal, prefab = portalGo },
            new _MObjReader { color = Palette.Spikes, prefab = spikes },
            new _MObjReader { color = Palette.Gem, prefab = gem },
        };
    }

    // A lawn-mode builder over three pieces; the middle one mirrors at random and sorts by theme.
    static GameObject LawnPrefab(Transform holder)
    {
        GameObject solo = Assets.Obj("LawnSolo", holder);
        GameObject middle = Assets.Obj("LawnMiddle", holder);
        GameObject endPiece = Assets.Obj("LawnEnd", holder);
        // Only the middle piece gets random x scaling and a Sorter.
        middle.AddComponent<randomScale>().x = true;
        Sorter sorter = middle.AddComponent<Sorter>();
        sorter.mat = Assets.General;
        sorter.pixelType = new Color[3];
        sorter.set = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The pixel types are the first three theme colours read back from their 1x1 textures,
            // paired with Set1 to Set3.
            sorter.pixelType[i] = Assets.ThemeTex[i].GetPixel(0, 0);
            sorter.set[i] = Assets.Obj("Set" + (i + 1), middle.transform);
        }

        GameObject lawn = Assets.Obj("Lawn", holder);
        _FTileBuilder builder = lawn.AddComponent<_FTileBuilder>();
        // In lawn mode, floor pixels map to the solo, middle and end pieces, listed in that order.
        builder.generateLawn = true;
        builder.tiles = Assets.Level;
        builder.colorMappings = new _MTileReader[] { new _MTileReader { color = Palette.Floor, prefab = new GameObject[] { solo, middle, endPiece } } };
        return lawn;
    }
}

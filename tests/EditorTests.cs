/*
 * Drives the editor scene through text commands given to Run, such as calls into editor scripts,
 * mouse positions, clicks, holds, touches and frame steps. It then checks the pixels of
 * Assets.Level, counts of cloned tiles, widget values and files under Data. The constructor moves
 * each test into scene 2 first. Saving, music choice, import and PNG loading all go through
 * FileManager.OpenWindow with a number followed by a path. A refused placement shows up as a rise
 * in the emission count of Particle0 or Particle1.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 2, the editor.</summary>
public class EditorTests : PlayerTest
{
    public EditorTests()
    {
        // xUnit makes a new instance for each test, so each one starts right after a change to
        // scene 2 with two frames stepped.
        Run("call SceneChanger.change 2", "frames 2");
    }

    /// <summary>Clicks the cell at lane x, row z, with the camera rig at z 0.</summary>
    void Click(int x, int z)
    {
        // Lane 2, row 0 is at the screen centre 640, 360, and each cell is 72 pixels. That is one
        // world unit when the screen is 720 high and orthographicSize is the default 5 (720 / (2 ×
        // 5)). So Click(1, 2) moves the mouse to 568, 504.
        Run("mouse " + (640 + (x - 2) * 72) + " " + (360 + z * 72), "click");
    }

    static int Emitted(int i)
    {
        // The count is cumulative within a test, so the asserts compare running totals.
        return Find<ParticleSystem>("Particle" + i).emitted;
    }

    [Fact]
    public void NewLevelIsBlankWithDefaultHeaderAndComesBackAfterPreview()
    {
        // Rows 1 and 2 hold header values and the grid starts at pixel row 3. Later tests expect
        // lane x, row z at pixel (x, z + 3) for tiles and (x + 5, z + 3) for enemies, so the empty
        // cell (3, 10) is transparent.
        Assert.Equal(10, Assets.Level.width);
        Assert.Equal(2002, Assets.Level.height);
        Assert.Equal(new Color32Bytes(1, 3, 0, 255), Pixel(Assets.Level, 0, 1));
        Assert.Equal(new Color32Bytes(0, 0, 255, 254), Pixel(Assets.Level, 2, 2));
        Assert.Equal(new Color32Bytes(0, 0, 0, 0), Pixel(Assets.Level, 3, 10));

        // One floor is placed so the level is not blank; the preview round trip through scenes 1
        // and 0 must then come back without an exception.
        Run("call Editor.SelectObject 1");
        Click(1, 2);
        Run("call LevelRunInManager.PlayPreview", "call SceneChanger.change 1", "frames 3");
        Assert.DoesNotContain("Exception", Run("call SceneChanger.change 0", "frames 3"));
        // The second round trip sets theme, music, name and author and saves to hill.rsr before
        // previewing. The checks below show that these settings and the single floor survive the
        // return to the editor.
        Run("call EditorSettings.SetDefaultTheme 4", "call EditorSettings.SetMusic 1", "call FileManager.SetName Hill", "call FileManager.SetAuthor Ann",
            "call FileManager.OpenWindow 1", Data + "/hill.rsr", "call LevelRunInManager.PlayPreview", "call SceneChanger.change 1", "frames 3");
        Assert.False(Named("Ball").activeSelf);
        Run("call SceneChanger.change 0", "frames 3");

        Assert.Equal(new[] { 2 }, Runtime.LoadedScenes);
        Assert.Equal(1, Count("FloorTile(Clone)"));
        Assert.Equal(Assets.Fog[3], RenderSettings.fogColor);
        Assert.Equal("Hill", Find<InputField>("NameInput").text);
        Assert.Equal("Ann", Find<InputField>("AuthorInput").text);
        Assert.Equal(1, Find<Dropdown>("MusicDropdown").value);
    }

    [Fact]
    public void FloorIsPlacedErasedAndPaintedWhileHeld()
    {
        Run("call Editor.SelectObject 2");
        Click(3, 1);
        // Lane 3, row 1 lands in pixel (3, 4), three rows up, while the clone sits at world (3, 0,
        // 1).
        Assert.Equal(new Color32Bytes(Palette.JumpPad), Pixel(Assets.Level, 3, 4));
        Assert.Equal(new Vector3(3, 0, 1), Named("JumpPadTile(Clone)").transform.position);

        // Object 0 erases: the same click clears the pixel to transparent and removes the clone.
        Run("call Editor.SelectObject 0");
        Click(3, 1);
        Assert.Equal(new Color32Bytes(0, 0, 0, 0), Pixel(Assets.Level, 3, 4));
        Assert.Equal(0, Count("JumpPadTile(Clone)"));

        // After SetBool false, held mouse positions 568 and 640 at y 432 map to lanes 1 and 2 of
        // row 1. Both become floor without any emission.
        Run("call Editor.SelectObject 1", "call Editor.SetBool false", "mouse 568 432", "hold", "mouse 640 432", "hold", "release");
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 1, 4));
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 2, 4));
        Assert.Equal(0, Emitted(0));
    }

    [Fact]
    public void ClicksRoundToTheNearestCellWithinTheLanes()
    {
        // Off-grid clicks round to the nearest cell. 468 is 2.39 cells left of 640 and gives lane
        // 0; 539 is 1.40 left and gives lane 1; y 392 is 0.44 rows up and gives row 0 (pixel row
        // 3). 816, 400 is 2.44 lanes right and 0.56 rows up, giving lane 4, row 1.
        Run("call Editor.SelectObject 1", "mouse 468 392", "click", "mouse 539 392", "click", "mouse 816 400", "click");
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 0, 3));
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 1, 3));
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 4, 4));

        // 828 is 2.61 lanes right, which rounds past lane 4. No floor is added and nothing is
        // emitted.
        Run("mouse 828 360", "click");
        Assert.Equal(3, Count("FloorTile(Clone)"));
        Assert.Equal(0, Emitted(0));
        // y 315 is 0.63 rows below centre and rounds to row -1. That click counts as a refusal,
        // and Particle0 emits once.
        Run("mouse 640 315", "click");
        Assert.Equal(1, Emitted(0));
    }

    [Fact]
    public void EditorsRefuseOccupiedCellsEnemiesUnderTilesAndWrongFloors()
    {
        Run("call Editor.SelectObject 1");
        Click(0, 0);
        // The second click on the now occupied cell is refused.
        Click(0, 0);
        Assert.Equal(1, Emitted(0));

        Run("call Editor.SelectObject 2");
        Click(4, 0);
        Run("call Editor.Build false", "call EnemyChooser.ChangeEnemy 1", "call EditorEnemy.Build true");
        // An enemy on the jump pad at lane 4, row 0 is refused: Particle1 emits and enemy pixel
        // (9, 3) stays clear.
        Click(4, 0);
        Assert.Equal(1, Emitted(1));
        Assert.Equal(new Color32Bytes(0, 0, 0, 0), Pixel(Assets.Level, 9, 3));

        // The enemy at lane 0 over the floor is accepted. Erasing that floor afterwards is refused
        // with a second Particle1 emission, and the floor pixel stays.
        Click(0, 0);
        Run("call EditorEnemy.Build false", "call Editor.Build true", "call Editor.SelectObject 0");
        Click(0, 0);
        Assert.Equal(2, Emitted(1));
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 0, 3));
    }

    [Fact]
    public void EnemyChooserCyclesVariantsAndEnemyIsPlacedOnFloor()
    {
        Run("call Editor.SelectObject 1");
        Click(2, 3);
        Run("call Editor.Build false", "call EnemyChooser.ChangeEnemy 1", "call EnemyChooser.ChangeEnemy 1");
        // Two ChangeEnemy 1 calls give selectedObj 2, labelled Roller. A third call brings it back
        // to 1, and ChangeEnemy 3 gives 4 while the same label EnemyButton1 reads Crusher.
        Assert.Equal(2, Find<EditorEnemy>().selectedObj);
        Assert.Equal("Roller", Find<Text>("EnemyButton1").text);

        Run("call EditorEnemy.Build true");
        Click(2, 3);
        // Lane 2, row 3 lands in pixel (7, 6): the enemy column is the lane plus 5.
        Assert.Equal(new Color32Bytes(Palette.Roller), Pixel(Assets.Level, 7, 6));
        Assert.Equal(1, Count("Roller(Clone)"));

        Run("call EnemyChooser.ChangeEnemy 1");
        Assert.Equal(1, Find<EditorEnemy>().selectedObj);
        Run("call EnemyChooser.ChangeEnemy 3");
        Assert.Equal("Crusher", Find<Text>("EnemyButton1").text);
        Assert.Equal(4, Find<EditorEnemy>().selectedObj);
    }

    [Fact]
    public void BackgroundIsPlacedWithItsSpriteAndAlpha()
    {
        Run("call Editor.Build false", "call EditorBackground.SelectObject 4", "call EditorBackground.Build true");
        Click(3, 5);
        // Background 4 clicked in lane 3, row 5 writes pixel (0, 8) in column 0. Its alpha is 251,
        // and it uses the sprite at index 3.
        Assert.Equal(new Color32Bytes(0, 0, 0, 251), Pixel(Assets.Level, 0, 8));
        Assert.Same(Assets.ThemeSprites[3], Named("BackgroundSprite(Clone)").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void SettingsWriteTheHeaderAndKeepTheSpeed()
    {
        Run("call EditorSettings.SetSpeed 10", "call EditorSettings.SetMusic 2", "call EditorSettings.SetDefaultTheme 4", "call EditorSettings.Portal true");
        // Speed 10 reads back in the green byte of header pixel (0, 1), music 2 as red byte 3, and
        // Portal true as blue 255. Theme 4 shows as alpha 251 of (2, 2) and selects Fog[3] and
        // ThemeSprites[3].
        Assert.Equal(new Color32Bytes(3, 10, 255, 255), Pixel(Assets.Level, 0, 1));
        Assert.Equal(new Color32Bytes(0, 0, 255, 251), Pixel(Assets.Level, 2, 2));
        Assert.Equal("Level Speed:10", Find<Text>("SpeedText").text);
        Assert.Same(Assets.ThemeSprites[3], Find<Image>("ThemeImage").sprite);
        Assert.Equal(Assets.Fog[3], RenderSettings.fogColor);

        Run("call EditorSettings.SetMusic 5");
        // Music 5 writes red byte 0 and shows ChooseMusic, while the speed and portal bytes keep
        // their values.
        Assert.Equal(new Color32Bytes(0, 10, 255, 255), Pixel(Assets.Level, 0, 1));
        Assert.True(Named("ChooseMusic").activeSelf);
    }

    [Fact]
    public void SaveWritesTheFiveBlocks()
    {
        // OpenWindow 1 followed by a path saves the level to that path.
        Run("call FileManager.SetName Long Hill", "call FileManager.SetAuthor Ann", "call FileManager.SetDescription pw", "call FileManager.OpenWindow 1", Data + "/out.rsr");

        using BinaryReader reader = new BinaryReader(File.OpenRead(Data + "/out.rsr"));
        string[] texts = { "Long Hill", "Ann", "pw" };
        // Each block is a little-endian 32-bit length from BinaryReader followed by that many
        // bytes. Name, author and description come first as ASCII.
        foreach (string text in texts)
            Assert.Equal(text, Encoding.ASCII.GetString(reader.ReadBytes(reader.ReadInt32())));
        Texture2D png = new Texture2D(1, 1);
        png.LoadImage(reader.ReadBytes(reader.ReadInt32()));
        // The fourth block is a PNG that decodes to exactly the pixels of Assets.Level.
        Assert.Equal(Assets.Level.GetPixels(), png.GetPixels());
        // The fifth block here is the same two bytes that the level files built by these tests
        // use.
        Assert.Equal(new byte[] { 1, 1 }, reader.ReadBytes(reader.ReadInt32()));
    }

    [Fact]
    public void ChosenMusicBecomesTheMusicFileAndIsSaved()
    {
        File.WriteAllBytes(Data + "/song.mp3", new byte[] { 5, 6, 7, 8, 9, 10 });
        // OpenWindow 2 copies the chosen file's bytes into Holders/MusicBase.musicholder, and a
        // later save ends with those six bytes as its last block.
        Run("call FileManager.OpenWindow 2", Data + "/song.mp3", "call FileManager.OpenWindow 1", Data + "/out.rsr");

        Assert.Equal(new byte[] { 5, 6, 7, 8, 9, 10 }, File.ReadAllBytes(Data + "/Holders/MusicBase.musicholder"));
        Assert.Equal(new byte[] { 5, 6, 7, 8, 9, 10 }, File.ReadAllBytes(Data + "/out.rsr").TakeLast(6));
    }

    [Fact]
    public void ImportRebuildsGridsAndWidgets()
    {
        string path = LevelFile("Hill", "Ann", "0", Layout(2, 7, "W....R....2", "J...."), new byte[] { 1, 1 });
        // OpenWindow 3 imports a level file. Layout's first value 2 reads back as music dropdown 1
        // and the second, 7, as the speed.
        Run("call FileManager.OpenWindow 3", path, "frames 1");

        Assert.Equal("Hill", Find<InputField>("NameInput").text);
        Assert.Equal(7f, Find<Slider>("SpeedSlider").value);
        Assert.Equal("Level Speed:7", Find<Text>("SpeedText").text);
        Assert.Equal(1, Find<Dropdown>("MusicDropdown").value);
        Assert.False(Named("ChooseMusic").activeSelf);
        Assert.Equal(1, Count("FloorTile(Clone)"));
        Assert.Equal(1, Count("JumpPadTile(Clone)"));
        Assert.Equal(1, Count("Roller(Clone)"));
        Assert.Equal(1, Count("BackgroundSprite(Clone)"));

        path = LevelFile("Own", "Bo", "0", Layout(0, 255, "W....R...."), new byte[] { 1, 1 });
        Run("call FileManager.OpenWindow 3", path, "frames 1");
        // Music value 0 selects entry 5 and shows ChooseMusic. The earlier jump pad is gone and
        // only one floor remains, so an import clears the grid rather than adding to it.
        Assert.Equal(5, Find<Dropdown>("MusicDropdown").value);
        Assert.True(Named("ChooseMusic").activeSelf);
        Assert.Equal(1, Count("FloorTile(Clone)"));
        Assert.Equal(0, Count("JumpPadTile(Clone)"));
        Assert.Equal(1, Count("Roller(Clone)"));

        Texture2D narrow = new Texture2D(5, 6);
        narrow.SetPixel(0, 1, Assets.Bytes(2, 7, 0));
        narrow.SetPixel(2, 2, Assets.Bytes(0, 0, 255, 254));
        narrow.SetPixel(4, 4, Palette.Floor);
        // A 5 by 6 texture, narrower than the 10-wide default, still imports. Its header gives
        // speed 7, and the floor at (4, 4) reappears at the same pixel of Assets.Level.
        Run("call FileManager.OpenWindow 3", LevelFile("Narrow", "Bo", "0", narrow, new byte[] { 1, 1 }), "frames 1");
        Assert.Equal(7f, Find<Slider>("SpeedSlider").value);
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 4, 4));
        Assert.Equal(1, Count("FloorTile(Clone)"));
    }

    [Fact]
    public void PasswordLevelLoadsOnlyWithTheRightPassword()
    {
        byte[] before = File.ReadAllBytes(Data + "/Holders/LevelBase.rsr");
        string path = LevelFile("Locked", "Ann", "pw", Layout(2, 7, "WWWWW"), new byte[] { 1, 1 });
        Run("call FileManager.OpenWindow 3", path, "frames 1");
        Assert.True(Named("PasswordPanel").activeSelf);
        Run("call FileManager.SetPassWord nope", "call FileManager.Confirm", "frames 2");
        // A wrong password leaves Holders/LevelBase.rsr byte for byte as it was and places no
        // floors.
        Assert.Equal(before, File.ReadAllBytes(Data + "/Holders/LevelBase.rsr"));
        Assert.Equal(0, Count("FloorTile(Clone)"));

        Run("call FileManager.OpenWindow 3", path, "call FileManager.SetPassWord pw", "call FileManager.Confirm", "frames 2");
        Assert.False(Named("PasswordPanel").activeSelf);
        // The right password copies the chosen file unchanged into LevelBase.rsr and builds the
        // five floors of the WWWWW row.
        Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Data + "/Holders/LevelBase.rsr"));
        Assert.Equal(5, Count("FloorTile(Clone)"));
    }

    [Fact]
    public void OldPngReplacesTheLayout()
    {
        File.WriteAllBytes(Data + "/old.png", Layout(1, 3, "WW...", "W....").EncodeToPNG());
        Run("call FileManager.OpenWindow 4", Data + "/old.png", "frames 1");
        // OpenWindow 4 takes a bare PNG. The floor at (1, 3), where only the first row has a W in
        // column 1, shows that this row sits at pixel row 3.
        Assert.Equal(3, Count("FloorTile(Clone)"));
        Assert.Equal(new Color32Bytes(Palette.Floor), Pixel(Assets.Level, 1, 3));
    }

    [Fact]
    public void NavigationPausesScrollsTracksAndToggles()
    {
        Run("call Editor.SelectObject 1", "call PauseEditing.SetEditingActive false");
        Click(2, 0);
        Assert.Equal(0, Count("FloorTile(Clone)"));
        Run("call PauseEditing.SetEditingActive true");

        Transform rig = Named("CameraRig").transform;
        Run("call ScrollUp.OnPointerDown null", "frames 6", "call ScrollUp.OnPointerUp null", "frames 6");
        // Holding ScrollUp for six frames moves the rig to z 1; the assert compares to three
        // decimal places.
        Assert.Equal(1f, rig.position.z, 3);
        Run("touch 0 -50");
        // A touch drag of -50 moves the rig five more units, to z 6.
        Assert.Equal(6f, rig.position.z, 3);
        Run("mouse 712 432", "frames 1");
        // 712 is one lane right of centre and 432 one row up, so with the rig at z 6 the cursor
        // snaps to lane 3, row 7.
        Assert.True(new Vector3(3, 0, 7) == Named("Cursor").transform.position);

        Run("call ToggleButton.click", "hold", "mouse 712 504", "hold", "release");
        // After the toggle, holding at 432 and then 504 paints rows 7 and 8 of lane 3, and the
        // toggle image takes the asserted colour.
        Assert.Equal(2, Count("FloorTile(Clone)"));
        Assert.Equal(new Color(0.2392157f, 1, 0.2392157f), Find<Image>("ToggleButton").color);
    }
}

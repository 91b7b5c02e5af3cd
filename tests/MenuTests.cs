/*
 * Exercises the menu scene: volume and graphics settings, the level carousel, the special-day
 * message, and every way a level reaches the level scene, from a built-in texture, a five-block
 * level file or an imported PNG. Tests call menu methods through Run, restart the player on the
 * same data folder to check what survives a new start, and inspect PlayerPrefs, QualitySettings,
 * the audio mixers, the scene list and files under the data folder. The crash test alone starts
 * the player as a separate process, since it must observe the program ending.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 0, the menu.</summary>
public class MenuTests : PlayerTest
{
    [Fact]
    public void StartMakesWritableHoldersAndShowsSavedVolumes()
    {
        // Stored values are set before a restart so the checks below see what a fresh start keeps
        // and what it resets.
        PlayerPrefs.SetInt("pm", 1);
        Run("call MenuScript.chgAud -40");
        Restart();

        // Overwriting both holder files must succeed once the player has started.
        File.WriteAllBytes(Data + "/Holders/LevelBase.rsr", new byte[] { 1 });
        File.WriteAllBytes(Data + "/Holders/MusicBase.musicholder", new byte[] { 1 });
        // The start resets pm and spec to 0 but keeps the saved sound volume: -40 dB shows 50%,
        // consistent with a linear 0% to 100% span over -80 to 0 dB.
        Assert.Equal(0, PlayerPrefs.GetInt("pm"));
        Assert.Equal(0, PlayerPrefs.GetInt("spec"));
        Assert.Equal(-40f, Find<Slider>("AudSlider").value);
        Assert.Equal(0f, Find<Slider>("MusSlider").value);
        Assert.Equal("50%", Find<MenuScript>().audText.text);
        Assert.True(Find<MenuScript>().audMix.GetFloat("volume", out float aud) && aud == -40f);
    }

    [Fact]
    public void VolumesShowPercentSetMixerAndHideIndicatorWhenMuted()
    {
        // Music -20 reads 75% and sound -80 reads 0%, the same linear scale; at -80 the sound
        // indicator is hidden while music keeps its indicator.
        Run("call MenuScript.chgMus -20", "call MenuScript.chgAud -80");
        MenuScript menu = Find<MenuScript>();

        Assert.Equal("75%", menu.musText.text);
        Assert.True(menu.musMix.GetFloat("volume", out float mus) && mus == -20f);
        Assert.Equal(-20f, PlayerPrefs.GetFloat("mus"));
        Assert.True(menu.musInd.activeSelf);
        Assert.Equal("0%", menu.audText.text);
        Assert.True(menu.audMix.GetFloat("volume", out float aud) && aud == -80f);
        Assert.False(menu.audInd.activeSelf);
    }

    [Fact]
    public void GraphicsLevelStepsWrapsAndIsAppliedAtNextStart()
    {
        // One call gives Medium at quality level 1; four calls in all bring the label back to Low,
        // and two more leave level 2.
        Run("call MenuScript.chgGraph");
        Assert.Equal("Medium", Find<MenuScript>().vfxInd.text);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Run("call MenuScript.chgGraph", "call MenuScript.chgGraph", "call MenuScript.chgGraph");
        Assert.Equal("Low", Find<MenuScript>().vfxInd.text);
        Run("call MenuScript.chgGraph", "call MenuScript.chgGraph");

        // Quality is forced to 0 before the restart, so reading 2 afterwards shows the start
        // reapplies the saved choice.
        QualitySettings.SetQualityLevel(0);
        Restart();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void GraphicsOptionsChangeIconsShaderAndAreKept()
    {
        // Each option applies at once: the tile shader changes, vSync turns on and the texture
        // limit becomes 2.
        Run("call Graphics.ToggleTransparency", "call Graphics.ToggleVSync", "call Graphics.ImageQuality 2");
        Assert.Same(Assets.Transparent, Assets.Tile.shader);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(2, QualitySettings.masterTextureLimit);

        // The texture limit is cleared before restarting so the check after it shows the saved
        // value being restored along with the On icons.
        QualitySettings.masterTextureLimit = 0;
        Restart();
        Graphics graphics = Find<Graphics>();
        Assert.Same(Assets.On, graphics.transparency.sprite);
        Assert.Same(Assets.On, graphics.vSync.sprite);
        Assert.Equal(2, graphics.imageQuality.value);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        // Toggling again switches back to the opaque shader and the Off icon.
        Run("call Graphics.ToggleTransparency");
        Assert.Same(Assets.Opaque, Assets.Tile.shader);
        Assert.Same(Assets.Off, graphics.transparency.sprite);
    }

    [Fact]
    public void RareEventsShowBirthdayAndApplyThemeOneOrFive()
    {
        // Setting the day field and rerunning Start shows one message on the special day and
        // another on the day after.
        Run("set RareEvents.day 03/14", "call RareEvents.Start");
        Assert.Equal("Today is my birthday :)", Find<Text>("VersionInfo").text);
        Run("set RareEvents.day 03/15", "call RareEvents.Start");
        Assert.Equal("Yesterday was my birthday :o", Find<Text>("VersionInfo").text);
        // The theme applied here is one of two, checked through the fog colour at index 0 or 4.
        Assert.Contains(RenderSettings.fogColor, new[] { Assets.Fog[0], Assets.Fog[4] });
    }

    [Fact]
    public void CarouselSlidesPagesAppliesThemeAndReturnsToMenu()
    {
        LevelSelector selector = Find<LevelSelector>();
        // Each step slides the list 1000 units left, applies the matching theme's fog and plays
        // that page's clip.
        Run("call LevelSelector.switchLevel false", "frames 40");
        Assert.Equal(-1000f, selector.LevelList.localPosition.x);
        Assert.Equal(Assets.Fog[1], RenderSettings.fogColor);
        Assert.Same(Assets.PageClips[1], selector.audSoc.lastOneShot);
        Assert.True(selector.nextButton.activeSelf);

        // Four more steps reach -5000, the last page, where the next button is hidden.
        for (int i = 0; i < 4; i++)
            Run("call LevelSelector.switchLevel false", "frames 40");
        Assert.Equal(-5000f, selector.LevelList.localPosition.x);
        Assert.False(selector.nextButton.activeSelf);

        // Five steps back return to the first page; one further step back leaves the carousel for
        // the menu.
        for (int i = 0; i < 5; i++)
            Run("call LevelSelector.switchLevel true", "frames 40");
        Run("call LevelSelector.switchLevel true");
        Assert.True(selector.MenuG.activeSelf);
        Assert.False(selector.LevelG.activeSelf);
    }

    [Fact]
    public void BuiltInLevelIsCopiedAndOpensTheLevel()
    {
        // Built-in level 3 is copied into the shared level texture and takes music 3 % 5, here 3.
        Run("call LevelLoader.LoadLevel 3", "frames 2");
        Assert.Equal(new[] { 1 }, Runtime.LoadedScenes);
        Assert.Equal(Assets.BuiltIn[3].GetPixels(), Assets.Level.GetPixels());
        Assert.Equal(Assets.Music[3 % 5], Find<LevelSetting>().audScr.clip);

        // Its gap lies in lanes 2 to 4, so the ball keeps to lane 1 and rolls on to the end.
        Run("mouse 569 360", "click", "frames 480");
        Assert.Equal("100%", Find<Text>("Percentage").text);
        Assert.Contains("Win", Named("Ball").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void LevelNotTenWideShowsTheFailure()
    {
        // A five-wide texture in place of the built-ins makes loading fail, so the message shows
        // and scene 0 stays loaded.
        Find<LevelLoader>().tex = new[] { new Texture2D(5, 70) };
        Run("call LevelLoader.LoadLevel 0", "frames 2");
        Assert.Equal("Fail: Something went wrong", Find<Text>("Browse").text);
        Assert.Equal(new[] { 0 }, Runtime.LoadedScenes);
    }

    [Fact]
    public void LevelFileBecomesWorkingFileWithMusicAndPlays()
    {
        // The file holds name, author, description, the layout PNG and six music bytes; choose
        // takes its path as the dialog's answer.
        string path = LevelFile("Hill", "Ann", "0", Layout(0, 3, "WWWWW"), new byte[] { 9, 8, 7, 6, 5, 4 });
        Run("call LevelLoader.choose", path, "frames 3");

        // The whole file becomes the working level file and its music block the working music
        // file, both of which the opened level then uses.
        Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Data + "/Holders/LevelBase.rsr"));
        Assert.Equal(new byte[] { 9, 8, 7, 6, 5, 4 }, File.ReadAllBytes(Data + "/Holders/MusicBase.musicholder"));
        Assert.Equal(new[] { 1 }, Runtime.LoadedScenes);
        Assert.Equal(new byte[] { 9, 8, 7, 6, 5, 4 }, Find<LevelSetting>().audScr.clip.bytes);
        Assert.Equal("Hill", Find<nameReader>().cName.text);
        Assert.Equal("Ann", Find<nameReader>().cAuthor.text);
    }

    [Fact]
    public void CancelledLevelDialogHidesThePanel()
    {
        // An empty answer acts as a cancelled dialog: the panel closes and no scene changes.
        Run("call LevelLoader.choose", "");
        Assert.False(Find<LevelLoader>().panel.activeSelf);
        Assert.Equal(new[] { 0 }, Runtime.LoadedScenes);
    }

    [Fact]
    public void ShortMusicBlockKeepsThePreviousMusicFile()
    {
        // A five-byte music block leaves the seven-byte file in place, whereas the six-byte blocks
        // in the other tests are written.
        File.WriteAllBytes(Data + "/Holders/MusicBase.musicholder", new byte[] { 1, 2, 3, 4, 5, 6, 7 });
        string path = LevelFile("Flat", "Bo", "0", Layout(0, 3, "WWWWW"), new byte[] { 1, 1, 1, 1, 1 });
        Run("call LevelLoader.choose", path, "frames 3");
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7 }, File.ReadAllBytes(Data + "/Holders/MusicBase.musicholder"));
    }

    [Fact]
    public void BlockReaderRefusesNegativeLengthsAndCutsTruncatedBlocks()
    {
        // A file holding only a length of -1 raises the invalid block length error and the menu
        // stays loaded.
        File.WriteAllBytes(Data + "/bad.rsr", System.BitConverter.GetBytes(-1));
        Assert.Contains("InvalidDataException: Invalid block length in level file.", Run("call LevelLoader.choose", Data + "/bad.rsr", "frames 2"));
        Assert.Equal(new[] { 0 }, Runtime.LoadedScenes);

        string path = LevelFile("Cut", "Bo", "0", Layout(0, 3, "WWWWW"), new byte[] { 3, 3, 3, 3, 3, 3 });
        byte[] file = File.ReadAllBytes(path);
        // The music block's length prefix sits 10 bytes from the end, before its six bytes;
        // claiming 100 makes the block run past the file, yet the reader keeps the six bytes that
        // are there and still opens the level.
        System.BitConverter.GetBytes(100).CopyTo(file, file.Length - 10);
        File.WriteAllBytes(path, file);
        Run("call LevelLoader.choose", path, "frames 3");
        Assert.Equal(new byte[] { 3, 3, 3, 3, 3, 3 }, File.ReadAllBytes(Data + "/Holders/MusicBase.musicholder"));
        Assert.Equal(new[] { 1 }, Runtime.LoadedScenes);
    }

    [Fact]
    public void PngImportLoadsTheLevelAndCopiesTheFile()
    {
        Texture2D layout = Layout(1, 3, "WW.WW", "WWWWW");
        string path = Path.Combine(Directory.CreateTempSubdirectory("import").FullName, "mine.png");
        File.WriteAllBytes(path, layout.EncodeToPNG());
        // activate opens the import dialog, which takes the path as its answer; the image becomes
        // the level and is copied into the data folder under its own name.
        Run("activate ImportScreen", path);

        Assert.Equal(layout.GetPixels(), Assets.Level.GetPixels());
        Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(Path.Combine(Data, "mine.png")));
    }

    [Fact]
    public void CrashEndsTheProgramAtOnce()
    {
        // A separate process is used because the crash must end the whole program; its output is
        // read to the end after input closes.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { typeof(Program).Assembly.Location, Data });
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        using Process player = Process.Start(start);
        player.StandardInput.Write("call MenuScript.crash\nshow\n");
        player.StandardInput.Close();
        string printed = player.StandardOutput.ReadToEnd();
        player.WaitForExit();

        // A non-zero exit with no scene list printed shows the program stopped before running
        // show.
        Assert.NotEqual(0, player.ExitCode);
        Assert.DoesNotContain("scenes:", printed);
    }
}

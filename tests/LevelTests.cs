/*
 * Exercises the level scene end to end: each test draws a track with Layout, loads it through
 * Play, drives input and frames through Run, then checks the objects, animator states, audio and
 * text that result. Small helpers find the ball's animator, an object at an exact grid position,
 * and the distinct rows holding active objects of a name prefix. In the asserted positions, column
 * c of a row lands at x = c - 2 and the first listed row sits at z 1.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 1, the level, and its tools.</summary>
public class LevelTests : PlayerTest
{
    /// <summary>
    /// Repeats row count times and appends the extras, so Rows(2, "W", "J") gives W, W, J; since
    /// Layout lists rows bottom first, the extras come right after the repeats along z.
    /// </summary>
    static string[] Rows(int count, string row, params string[] more)
    {
        return Enumerable.Repeat(row, count).Concat(more).ToArray();
    }

    static Animator BallAnimator()
    {
        // Named ignores whether the object is active, so this still reaches the animator after an
        // obstacle has switched the ball off.
        return Named("Ball").GetComponent<Animator>();
    }

    /// <summary>
    /// Uses exact float equality on x and z, so it only matches objects placed on whole grid
    /// positions and returns null otherwise.
    /// </summary>
    static GameObject At(string name, float x, float z)
    {
        return Runtime.Objects.FirstOrDefault(o => o.name == name && o.transform.position.x == x && o.transform.position.z == z);
    }

    [Fact]
    public void HeaderPicksMusicAndSpeedAndTheEndFollowsTheLastRow()
    {
        // Header music 2 picks Assets.Music[1] and speed 5 reaches levelSpeed; five rows fill z 1
        // to 5, so the end marker stands one past them at z 6.
        Play(Layout(2, 5, Rows(5, "WWWWW")));
        Assert.Same(Assets.Music[1], Find<AudioSource>("Music").clip);
        Assert.Equal(5f, Find<LevelRun>().levelSpeed);
        Assert.Equal(6f, Named("End(Clone)").transform.position.z);

        // With the working music file written and header music 0, the level plays those bytes
        // rather than a bundled clip.
        File.WriteAllBytes(Data + "/Holders/MusicBase.musicholder", new byte[] { 4, 4, 4, 4, 4, 4 });
        Play(Layout(0, 5, Rows(5, "WWWWW")));
        Assert.Equal(new byte[] { 4, 4, 4, 4, 4, 4 }, Find<AudioSource>("Music").clip.bytes);
    }

    [Fact]
    public void TrackIsBuiltFromPixelsAndGrowsAsTheLevelMoves()
    {
        // Rows run z 1 and 2 floor, z 3 with a crusher in column 5, z 4 jump pads, z 5 carrying
        // theme 3, then 40 floor rows to travel along.
        Play(Layout(1, 3, Rows(2, "WWWWW", "WWWWWC", "JJJJJ", "WWWWW3").Concat(Rows(40, "WWWWW")).ToArray()));
        Assert.NotNull(At("Crusher(Clone)", -2, 3));
        Assert.NotNull(At("JumpPad(Clone)", 0, 4));
        Assert.Single(Runtime.Objects, o => o.GetComponent<ThemeChanger>()?.theme == 3 && o.transform.position.z == 5);
        Assert.Contains(Runtime.Objects, o => o.name == "Lawn(Clone)");
        Assert.Contains(Runtime.Objects, o => o.name == "Bush(Clone)");
        int floors = Count("Floor");

        // After the click and 60 frames more floors are active than at load, so the track is
        // extended as the level travels.
        Run("click", "frames 60");
        Assert.True(Count("Floor") > floors);

        // At speed 200 on a one-lane track, ten frames give active floors on every row from 1 to
        // 45 and lawns on every row from 1 to 43, with no gaps or repeats.
        Play(Layout(1, 200, Rows(60, "..W..")));
        Run("click", "frames 10");
        Assert.Equal(Enumerable.Range(1, 45), BuiltRows("Floor"));
        Assert.Equal(Enumerable.Range(1, 43), BuiltRows("Lawn("));
    }

    /// <summary>
    /// Rounding local z, dropping duplicates and sorting makes each row count once however many
    /// objects stand on it; the prefix "Lawn(" leaves LawnMiddle out.
    /// </summary>
    static int[] BuiltRows(string prefix)
    {
        return Runtime.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix)).Select(o => Mathf.RoundToInt(o.transform.localPosition.z)).Distinct().OrderBy(z => z).ToArray();
    }

    [Fact]
    public void FloorShapeFollowsTheNeighbours()
    {
        // Row 1 has a lone floor in column 0 and rows 2 and 3 fill columns 2 to 4; the checks
        // expect Floor1 at x -2, Floor0 in column 3 of row 2, Floor3 at x 0 on row 1 and Floor2 on
        // the right edge turned 270 degrees about z.
        Play(Layout(1, 3, "W.WWW", "..WWW", "..WWW"));
        Assert.NotNull(At("Floor1(Clone)", -2, 1));
        Assert.NotNull(At("Floor0(Clone)", 1, 2));
        Assert.NotNull(At("Floor3(Clone)", 0, 1));
        GameObject edge = At("Floor2(Clone)", 2, 2);
        Assert.Equal(270f, edge.transform.eulerAngles.z);
    }

    [Fact]
    public void RunStartsSteersAndWinsAtTheEnd()
    {
        Play(Layout(1, 3, Rows(20, "WWWWW")));
        // The mouse position steers the ball to the right during the run; the camera follows along
        // x while the level itself moves towards negative z.
        Run("mouse 740 360", "click", "frames 30");
        Assert.True(Find<AudioSource>("Music").isPlaying);
        Assert.True(Named("Ball").transform.position.x > 1);
        Assert.True(Named("MainCamera").transform.position.x > 0.2f);
        Assert.True(Find<LevelRun>().transform.position.z < -3);
        // The pattern accepts one or two digits with no leading zero, so the mid-run readout must
        // lie between 1% and 99%.
        Assert.Matches("^[1-9][0-9]?%$", Find<Text>("Percentage").text);

        // 300 more frames carry the ball past the end: the readout hits 100% and a Win trigger is
        // set without any Die.
        Run("frames 300");
        Assert.Equal("100%", Find<Text>("Percentage").text);
        Assert.Contains("Win", BallAnimator().triggers);
        Assert.DoesNotContain("Die", BallAnimator().triggers);
        // A click after winning must leave Win as the last trigger.
        Run("click", "frames 10");
        Assert.Equal("Win", BallAnimator().triggers.Last());
    }

    [Fact]
    public void GapGivesAFall()
    {
        // Two empty rows after eight floor rows make a gap across every column.
        Play(Layout(1, 3, Rows(8, "WWWWW", ".....", ".....").Concat(Rows(8, "WWWWW")).ToArray()));
        Run("click", "frames 120");
        Assert.Equal("Fall", BallAnimator().state);
        Assert.Contains("Die", BallAnimator().triggers);
        // Unlike an obstacle hit, a fall leaves the ball object active.
        Assert.True(Named("Ball").activeSelf);
    }

    [Fact]
    public void ObstacleKillsAndResultCountsUp()
    {
        // Row 7 carries a crusher in column 7, which the ball reaches within 90 frames of the
        // click.
        Play(Layout(1, 3, Rows(6, "WWWWW", "WWWWW..C").Concat(Rows(10, "WWWWW")).ToArray()));
        Run("click", "frames 90");
        Assert.False(Named("Ball").activeSelf);
        Assert.True(Find<LevelManager>().lose.isPlaying);
        Assert.True(Named("Particles").activeSelf);
        // The hit switches the ball off, plays the lose sound, shows particles and fires trigger
        // "3" on the camera modifier.
        Assert.Contains("3", Find<Animator>("CameraModifier").triggers);

        ResultScreen result = Find<ResultScreen>();
        // Ten frames after Finish the buttons are still locked; twenty more let the shown text
        // settle on the rounded final value, which for this crusher lies between 20% and 60%.
        Run("call ResultScreen.Finish", "frames 10");
        Assert.False(result.button[0].interactable);
        Run("frames 20");
        Assert.Equal(result.finalPercentage.ToString("0") + "%", result.percentage.text);
        Assert.True(result.finalPercentage > 20 && result.finalPercentage < 60);
        Assert.All(result.button, b => Assert.True(b.interactable));
    }

    [Fact]
    public void PercentageFollowsTheFinishAndStopCapsAtNinetyNine()
    {
        Play(Layout(1, 3, Rows(20, "WWWWW")));
        Run("click", "frames 60", "call LevelRun.Stop");
        // The readout is the level's z over -19, the full travel for 20 rows: z -9.5 would read
        // 50%.
        float percent = Find<LevelRun>().transform.position.z / -19 * 100;
        Assert.Equal(percent.ToString("0") + "%", Find<Text>("Percentage").text);
        Assert.Equal(percent, Find<ResultScreen>().finalPercentage, 2);
        // Even a final value of 100 is reported as 99 after Stop, so stopping never shows a full
        // clear.
        Run("set LevelRun.finalPerc 100", "call LevelRun.Stop");
        Assert.Equal(99f, Find<ResultScreen>().finalPercentage);
    }

    [Fact]
    public void JumpPadJumpsTheBallAndSetsItsBool()
    {
        // Row 4 has a jump pad in the middle column, reached within 40 frames of the click.
        Play(Layout(1, 3, Rows(3, "WWWWW", "WWJWW").Concat(Rows(6, "WWWWW")).ToArray()));
        Run("click", "frames 40");
        Assert.Equal("Ball_Jump", BallAnimator().state);
        GameObject pad = Named("JumpPad(Clone)");
        Assert.True(pad.GetComponent<Animator>().GetBool("active"));
        Assert.True(pad.GetComponent<AudioSource>().isPlaying);

        // Disable clears the pad's active bool that the jump set.
        Run("call AnimateBool.Disable");
        Assert.False(pad.GetComponent<Animator>().GetBool("active"));
    }

    [Fact]
    public void EnemiesMoveAndSound()
    {
        // Row 15 holds a roller, a crusher and a portal in columns 5, 6 and 9, with 30 rows after
        // it so the run does not end early.
        Play(Layout(1, 3, Rows(14, "WWWWW", "WWWWWRC..P").Concat(Rows(30, "WWWWW")).ToArray()));
        GameObject roller = Named("Roller(Clone)");
        // The roller's animation offset is read before the run starts.
        Assert.Equal(-0.05f, roller.GetComponent<Animation>().time_adition);
        // Editor mode replaces the click: StartPlay starts the run and the Vertical axis moves the
        // level for 20 frames before it is released.
        Run("set LevelRun.IsEditor true", "call LevelRun.StartPlay", "axis Vertical 1", "frames 20", "axis Vertical 0", "frames 30");

        Assert.True(Active("Blade").transform.eulerAngles.y > 0);
        Assert.Equal("idle", Named("Portal(Clone)").GetComponent<Animator>().state);
        Assert.Equal("roll", roller.GetComponent<Animator>().state);
        Assert.True(Active("RollSound").GetComponent<AudioSource>().isPlaying);
        // Camera bool "1" is set during this run, and playsound 0 separately starts the roller's
        // own audio source.
        Assert.True(Find<Animator>("CameraModifier").GetBool("1"));
        Run("call ObjectSound.playsound 0");
        Assert.True(roller.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BallSetsOffSpikesAndTakesGems()
    {
        // Spikes in row 4 and a gem in row 6 both sit in column 7.
        Play(Layout(1, 3, Rows(3, "WWWWW", "WWWWW..S", "WWWWW", "WWWWW..G").Concat(Rows(6, "WWWWW")).ToArray()));
        Run("click", "frames 60");
        GameObject spikes = Named("Spikes(Clone)");
        Assert.True(spikes.GetComponent<Animator>().GetBool("active"));
        Assert.True(spikes.GetComponent<AudioSource>().isPlaying);
        // The gem object is removed entirely, so Named finds nothing, while its sound plays and
        // the ball survives the spikes.
        Assert.Null(Named("Gem(Clone)"));
        Assert.True(Find<AudioSource>("GemSound").isPlaying);
        Assert.True(Named("Ball").activeSelf);
    }

    [Fact]
    public void TilesDecorAndCollidersSettle()
    {
        // Trigger tiles fill columns 0 to 2 of rows 1 to 3 with a leaning tile at column 3 of row
        // 2; no click is given, so these checks cover the state after 70 idle frames.
        Play(Layout(1, 3, "TTT..", "TTTY.", "TTT..", "WWWWW", "WWWWW", "WWWWW", "WWWWW"));
        Run("frames 70");
        // Shape14 is hidden on a trigger tile and exactly one Shape0 stays active across all
        // tiles.
        Assert.True(Named("TriggerTile(Clone)").transform.Find("Shape14").gameObject.activeSelf == false);
        Assert.Equal(1, Runtime.Objects.Count(o => o.name == "Shape0" && o.activeSelf));
        GameObject lean = Named("LeaningTile(Clone)");
        // The leaning tile's root stays at x 0 while its Tile child is offset by 1, matching
        // column 3's x of 1.
        Assert.Equal(0f, lean.transform.position.x);
        Assert.Equal(1f, lean.transform.Find("Tile").localPosition.x);
        // Before the run the ball's Ground collider has zero size.
        Assert.Equal(Vector3.zero, Named("Ball").transform.Find("Ground").GetComponent<BoxCollider>().size);

        GameObject middle = Named("LawnMiddle(Clone)");
        // Scale x is taken absolute so a mirrored lawn piece passes too; only Set1 is shown.
        Assert.Equal(1f, System.Math.Abs(middle.transform.localScale.x));
        Assert.True(middle.transform.Find("Set1").gameObject.activeSelf);
        Assert.False(middle.transform.Find("Set2").gameObject.activeSelf);
    }

    [Fact]
    public void ThemeChangesMidLevelWithItsFilter()
    {
        // Row 11 carries theme marker 2, which maps to index 1 of the fog and texture arrays and
        // to Filter2.
        Play(Layout(1, 3, Rows(10, "WWWWW", "WWWWW2").Concat(Rows(10, "WWWWW")).ToArray()));
        Run("frames 1");
        Assert.Equal(Assets.Fog[0], RenderSettings.fogColor);
        Assert.True(Named("Filter1").activeSelf);

        Run("click", "frames 60");
        Assert.Equal(Assets.Fog[1], RenderSettings.fogColor);
        Assert.Same(Assets.ThemeTex[1], Assets.General.GetTexture("_MainTex"));
        Assert.True(Named("Filter2").activeSelf);
        Assert.False(Named("Filter1").activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumeGoesOn()
    {
        Play(Layout(1, 3, Rows(30, "WWWWW")));
        // z is sampled after Escape, so the next ten paused frames must leave it unchanged.
        Run("click", "frames 10", "key Escape");
        float z = Find<LevelRun>().transform.position.z;
        Run("frames 10");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find<AudioSource>("Music").isPlaying);
        Assert.Equal(z, Find<LevelRun>().transform.position.z);

        // Resume restarts the music and the level moves on past the sampled z.
        Run("call GameSpeedController.Resume", "frames 10");
        Assert.True(Find<AudioSource>("Music").isPlaying);
        Assert.True(Find<LevelRun>().transform.position.z < z);
    }

    [Fact]
    public void SceneChangerRestartsLoadsUnloadsAndQuits()
    {
        Play(Layout(1, 3, Rows(30, "WWWWW")));
        // restart reloads the level, putting its z back to 0 even mid-run.
        Run("click", "frames 10", "call SceneChanger.restart", "frames 2");
        Assert.Equal(0f, Find<LevelRun>().transform.position.z);
        // ExtraLoad adds scene 0 beside scene 1, Unload removes it again, and change replaces
        // everything with scene 0.
        Run("call SceneChanger.ExtraLoad 0", "frames 2");
        Assert.Equal(new[] { 1, 0 }, Runtime.LoadedScenes);
        Run("call SceneChanger.Unload 0", "frames 1");
        Assert.Equal(new[] { 1 }, Runtime.LoadedScenes);
        Run("call SceneChanger.change 0", "frames 1");
        Assert.Equal(new[] { 0 }, Runtime.LoadedScenes);
        // Execute returns false for quit, which is also what ends the Run loop early.
        Assert.False(Program.Execute("call SceneChanger.quit"));
    }

    [Fact]
    public void EditorModeRunMovesWithTheAxis()
    {
        Play(Layout(1, 3, Rows(30, "WWWWW")));
        Run("set LevelRun.IsEditor true", "call LevelRun.StartPlay", "frames 10");
        // In editor mode StartPlay alone does not move the level; only the Vertical axis does,
        // reaching z -19.5 after 60 frames.
        Assert.Equal(0f, Find<LevelRun>().transform.position.z);
        Run("axis Vertical 1", "frames 60");
        Assert.Equal(-19.5f, Find<LevelRun>().transform.position.z, 3);
    }

    [Fact]
    public void ScreenshotWritesA127SquarePng()
    {
        Play(Layout(1, 3, Rows(5, "WWWWW")));
        // The screenshot is written to StreamingAssets in the data folder.
        Run("set ScreenShot.shot true", "frames 2");
        Texture2D shot = new Texture2D(1, 1);
        shot.LoadImage(File.ReadAllBytes(Data + "/StreamingAssets/shot.png"));
        Assert.Equal(127, shot.width);
        Assert.Equal(127, shot.height);
    }

    [Fact]
    public void TileCheckerLogsNeighboursAndFollowsFrames()
    {
        Play(Layout(1, 3, "WWWWW", "WWWWW", "WWWWW"));
        // The checker looks at the cell at x 4, y 2 of a three-row all-floor layout and logs each
        // of its eight numbered neighbours as True or False.
        string log = Run("set tileChecker.x 4", "set tileChecker.y 2", "set tileChecker.check true", "frames 1");
        Assert.Contains(" 1 Is: True 2 Is: True 3 Is: False 4 Is: True 5 Is: False 6 Is: True 7 Is: True 8 Is: False", log);
        // FPS is compared against 60 to two decimals.
        Assert.Equal(60f, Find<tileChecker>().FPS, 2);
    }

    [Fact]
    public void ExpressLogsTheJsonOnce()
    {
        Play(Layout(1, 3, Rows(5, "WWWWW")));
        // tryM must produce exactly one log line starting with the JSON whose floor field names
        // the shared level texture by instance ID.
        string log = Run("set Express.tryM true", "frames 2");
        Assert.Single(log.Split('\n'), l => l.StartsWith("{\"floor\":{\"instanceID\":" + Assets.Level.GetInstanceID() + "}"));
    }
}

/*
 * Drives the game's scene through a simulated engine under xUnit and checks each job the scene
 * joins: level generation, dropping and turning, cutting, the bonus, losing, winning, retry,
 * settings, audio, colours, block culling, level length and splat. The Test base constructor
 * clears the engine, the saved preferences and the static score, and sends Console output into a
 * StringWriter so printed ad and vibration calls can be asserted. Parallel runs are turned off
 * because that state is static and shared. Tests call StartGame, then BladeDown or BladeUp, and
 * advance time with Engine.Step, Engine.Run or RunUntil before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and no saved settings, and keeps what the stand-ins print.
public abstract class Test
{
    /// <summary>
    /// Vibration and the ad services print through Console.WriteLine, so tests read which of them
    /// were called from this text.
    /// </summary>
    protected StringWriter printed = new StringWriter();

    protected Test()
    {
        // A fresh writer per test means each test sees only its own prints; with parallelization
        // off, no two tests swap the global Console writer at the same time.
        Console.SetOut(printed);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // scoreValue is static and would carry over from an earlier test, and several tests
        // compare it with 0 or wait for it to rise.
        ScoreScript.scoreValue = 0;
    }

    // The example's scene with one block type (1 holds uncutable lines), after its first frame.
    protected static void StartGame(int blockType = 0)
    {
        Scene.Build();
        LevelGenerator2 generator = Object.FindObjectOfType<LevelGenerator2>();
        // The array is cut down before the first Engine.Step, so the level generated in that frame
        // uses only the chosen block type.
        generator.blockTypes = new[] { generator.blockTypes[blockType] };
        Engine.Step();
    }

    protected static BladeController Controller => Object.FindObjectOfType<BladeController>();

    /// <summary>
    /// Steps frame by frame, adding Time.deltaTime to t, until done is true or t reaches seconds;
    /// done is checked once more on return so a condition met on the final step still counts. For
    /// example, with a 0.02 s frame and 2 seconds, it takes at most 100 steps.
    /// </summary>
    protected static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Time.deltaTime)
            Engine.Step();
        return done();
    }

    /// <summary>
    /// Reads a private instance field by reflection; a wrong name makes GetField return null and
    /// the call throws.
    /// </summary>
    protected static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}

// The game's jobs through the example's scene, as the program joins them.
public class GameTests : Test
{
    UIManager UI => UIManager.instance;
    Blade Blade => GameManager.instance.blade;
    AudioManager Audio => AudioManager.instance;

    /// <summary>
    /// Returns the first object with the tag whose Rigidbody is no longer kinematic, which these
    /// tests take as a blop knocked off its line, or null when there is none.
    /// </summary>
    static GameObject Broken(string tag) => GameObject.FindGameObjectsWithTag(tag).FirstOrDefault(b => !b.GetComponent<Rigidbody>().isKinematic);

    [Fact]
    public void SceneStartGeneratesTheLevelAndTheProgressFollowsThePlayer()
    {
        StartGame();
        // 400 blocks with the finish at 0 and the start at 3200 means 8 height units per block;
        // the pillar's height of 401 spans them.
        Assert.Equal(400, GameObject.FindGameObjectWithTag("Level").GetComponent<Optimization>().list.Count);
        Assert.Equal(0, GameObject.Find("Finish(Clone)").transform.position.y);
        Assert.Equal(3200, GameObject.Find("Start(Clone)").transform.position.y);
        Assert.Equal(401, GameObject.Find("Pillar(Clone)").transform.localScale.y);
        Assert.InRange(Blade.transform.position.y, 3200, 3201.2f);
        Assert.False(Field<GameObject>(GameManager.instance, "savedLevel").activeSelf);
        Assert.Equal("2", UI.nextLevel.text);
        Controller.BladeDown();
        Engine.Run(2);
        // Progress is 1 minus the player's height over 3200.35, so at y = 1600 the bar is about
        // half full; it is compared to 3 decimals.
        Assert.Equal(1 - Blade.transform.position.y / 3200.35f, UI.progressBar.fillAmount, 3);
    }

    [Fact]
    public void PressDropsAndTurnsThePlayerAndReleaseStopsIt()
    {
        StartGame();
        Quaternion turn = Controller.transform.rotation;
        Controller.BladeDown();
        Assert.True(!UI.menuPanel.activeSelf && GameManager.instance.bladeCollider.enabled);
        Engine.Run(1);
        Assert.True(Controller.transform.position.y < 3195);
        // Only the y component of the quaternion is compared, which is enough to show the player
        // turned.
        Assert.NotEqual(turn.y, Controller.transform.rotation.y);
        Controller.BladeUp();
        float y = Controller.transform.position.y;
        Engine.Run(1);
        // After release the height stays the same to 3 decimals for a whole second.
        Assert.Equal(y, Controller.transform.position.y, 3);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void BladeCutsALineAndVibratesUnlessTurnedOff(int vibration)
    {
        PlayerPrefs.SetInt("Vibration", vibration);
        StartGame();
        Controller.BladeDown();
        // Waits up to 2 simulated seconds for the first cut.
        RunUntil(() => ScoreScript.scoreValue > 0, 2);
        Assert.Equal("1", GameObject.Find("Score").GetComponent<Text>().text);
        Line line = Broken("Cutable").transform.parent.GetComponent<Line>();
        Assert.All(line.colliders, c => Assert.False(c.enabled));
        // Every blop of the cut line must fly off faster than 5 units a second.
        Assert.All(line.blops, b => Assert.True(Vector3.Distance(b.velocity, Vector3.zero) > 5));
        Assert.Contains(Audio.cutSound, Audio.cutAudio.played);
        Audio.mixer.GetFloat("CutPitch", out float pitch);
        // The pitch after the first cut is 0.74.
        Assert.Equal(0.74f, pitch, 4);
        // The 10 ms vibration is printed only when the Vibration setting is 1.
        Assert.Equal(vibration == 1, printed.ToString().Contains("vibrate 10 ms"));
    }

    [Fact]
    public void QuickCutsTurnTheBonusOnWhichBreaksUncutableLinesUntilItsTimerRunsOutAndAZeroTimerKeepsTheBar()
    {
        StartGame(1);
        Controller.BladeDown();
        Assert.True(RunUntil(() => Blade.bonus, 10));
        Assert.Contains(Audio.bonusActivatedSound, Audio.mainAudio.played);
        // While the bonus is on, a zero timer still leaves the combo bar shown, as the next
        // assertion checks.
        UI.UpdateBonus(0);
        Assert.True(Blade.bonusEffect.isPlaying && UI.bonusEffect.activeSelf && UI.comboBar.activeSelf);
        Assert.True(RunUntil(() => Broken("Uncutable") != null, 5));
        // During the bonus the circle is over half full and the blade's green channel is below
        // 0.9.
        Assert.True(Blade.bonus && UI.bonusCircle.fillAmount > 0.5f && Blade.myMaterial.color.g < 0.9f);
        Controller.BladeUp();
        // After release the bonus timer runs out within 6 seconds.
        Assert.True(RunUntil(() => !Blade.bonus, 6));
        Assert.False(Blade.bonusEffect.isPlaying || UI.bonusEffect.activeSelf);
        Engine.Step();
        // One frame after the bonus ends, the same zero-timer call hides the combo bar.
        UI.UpdateBonus(0);
        Assert.False(UI.comboBar.activeSelf);
    }

    [Fact]
    public void HittingAnUncutableLineLosesAndKeepsTheLostPanelUntilRetry()
    {
        StartGame(1);
        Controller.BladeDown();
        // The return value is ignored; the assertions that follow show whether the loss happened.
        RunUntil(() => UI.lostPanel.activeSelf, 60);
        Assert.Equal(0, ScoreScript.scoreValue);
        Assert.True(Blade.hitEffect.isPlaying && !Controller.ballAnim.GetBool("Cut"));
        Assert.Contains(Audio.loseSound, Audio.mainAudio.played);
        Assert.Contains("ads: video or interstitial", printed.ToString());
        float y = Controller.transform.position.y;
        Engine.Run(1);
        Assert.True(UI.lostPanel.activeSelf && !UI.wonPanel.activeSelf);
        // The player stays at the same height once lost, and the level counter does not advance.
        Assert.Equal(y, Controller.transform.position.y, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("Last Level", 0));
        GameManager.instance.ReloadLevel();
        // Half a second after ReloadLevel the lost panel is gone.
        Engine.Run(0.5f);
        Assert.False(UI.lostPanel.activeSelf);
    }

    [Fact]
    public void ReachingTheFinishWinsAndTheNextRunStartsAtTheNextLevel()
    {
        StartGame();
        // The finish sits at y = 0, so starting 1.5 units above it lets the drop reach it within 2
        // seconds.
        Controller.transform.position = new Vector3(0, 1.5f, 0);
        Controller.BladeDown();
        Assert.True(RunUntil(() => UI.wonPanel.activeSelf, 2));
        Assert.NotNull(GameObject.Find("Finish Effect(Clone)"));
        Assert.Equal(0, Controller.rotationSpeed);
        Assert.Contains(Audio.winSound, Audio.mainAudio.played);
        Assert.Contains("ads: Admob interstitial", printed.ToString());
        // The preferences are kept across this reset, so the saved level makes the new scene show
        // level 2.
        Engine.Reset();
        StartGame();
        Assert.Equal("2", UI.currentLevel.text);
    }

    [Fact]
    public void RetryPutsTheSavedLevelBackWholeAndThePlayerOnTheStart()
    {
        StartGame();
        Controller.BladeDown();
        // More than three cuts leave broken blops behind, so the next checks show retry restores
        // them.
        RunUntil(() => ScoreScript.scoreValue > 3, 2);
        Controller.BladeUp();
        GameObject saved = Field<GameObject>(GameManager.instance, "savedLevel");
        GameManager.instance.ReloadLevel();
        // The Close transition starts as soon as ReloadLevel is called; 0.4 s later the same saved
        // Level object is back, and by 1.1 s the Open transition is running.
        Assert.Equal("Close", GameManager.instance.transition.trigger);
        Engine.Run(0.4f);
        Assert.Same(saved, GameObject.FindGameObjectWithTag("Level"));
        Assert.Null(Broken("Cutable"));
        Assert.InRange(Blade.transform.position.y, 3200, 3201.2f);
        Assert.True(UI.menuPanel.activeSelf && !GameManager.instance.bladeCollider.enabled);
        Engine.Run(0.7f);
        Assert.Equal("Open", GameManager.instance.transition.trigger);
    }

    [Fact]
    public void SettingsButtonOpensThenCloses()
    {
        StartGame();
        UISettings settings = Object.FindObjectOfType<UISettings>();
        // Each press toggles the panel, first to Open and then to Close.
        foreach (string trigger in new[] { "Open", "Close" })
        {
            settings.SettingsPanel();
            Assert.Equal(trigger, settings.settings.trigger);
        }
    }

    [Fact]
    public void AudioSettingMutesAndRestoresBothSourcesAndCutPitchStopsAtTwoUntilChangePitch()
    {
        StartGame();
        foreach (int audio in new[] { 0, 1 })
        {
            PlayerPrefs.SetInt("Audio", audio);
            Audio.AudioSettings();
            // The two volumes average 0 when both are muted and 1 when both are restored.
            Assert.Equal(audio, (Audio.cutAudio.volume + Audio.mainAudio.volume) / 2);
        }
        // Forty cuts push the cut pitch to its cap of 2; ChangePitch then lets the next cut start
        // again at 0.74.
        for (int i = 0; i < 40; i++)
            Audio.CutSound();
        Audio.mixer.GetFloat("CutPitch", out float pitch);
        Assert.Equal(2, pitch);
        Audio.ChangePitch();
        Audio.CutSound();
        Audio.mixer.GetFloat("CutPitch", out pitch);
        Assert.Equal(0.74f, pitch, 4);
    }

    [Fact]
    public void MeshLevelHasTwoBlocksALevelWithTheChosenMeshAndColours()
    {
        StartGame();
        // Level 3 with two blocks a level gives the six blocks checked below.
        PlayerPrefs.SetInt("Last Level", 3);
        LevelGenerator2 current = Object.FindObjectOfType<LevelGenerator2>();
        LevelGenerator generator = current.gameObject.AddComponent<LevelGenerator>();
        generator.meshes = new[] { new Mesh(), new Mesh() };
        (generator.pillarPrefab, generator.finishPrefab, generator.startPrefab) = (current.pillarPrefab, current.finishPrefab, current.startPrefab);
        generator.blocks = current.blockTypes[0].blocks;
        generator.GenerateLevel();
        Engine.Step();
        var blocks = GameObject.Find("Level").GetComponent<Optimization>().list;
        Assert.Equal(6, blocks.Count);
        Assert.All(blocks.SelectMany(b => b.GetComponent<Block>().lines).SelectMany(l => l.filters), f => Assert.Same(generator.meshType, f.mesh));
        Assert.All(GameObject.FindGameObjectsWithTag("Cutable"), b => Assert.NotNull(b.GetComponent<MeshRenderer>().material));
    }

    [Fact]
    public void ChangeColorsSetsTheBackgroundAndEveryCutableBlop()
    {
        StartGame();
        LevelColors colors = Object.FindObjectOfType<LevelColors>();
        foreach (int i in new[] { 0, 1 })
        {
            // The first argument picks the blop material and the second the background gradient,
            // each tried both ways.
            colors.ChangeColors(i, 1 - i);
            Assert.Same(colors.backgroundGradients[1 - i], GameObject.Find("Background").GetComponent<LineRenderer>().colorGradient);
            Assert.All(GameObject.FindGameObjectsWithTag("Cutable"), b => Assert.Same(colors.blopMaterials[i], b.GetComponent<MeshRenderer>().material));
        }
    }

    [Fact]
    public void OptimizationTurnsFarBlocksOffAndNearOnesOn()
    {
        StartGame();
        var blocks = GameObject.FindGameObjectWithTag("Level").GetComponent<Optimization>().list;
        foreach (float height in new[] { 3200f, 10f })
        {
            GameManager.instance.playerTarget.position = new Vector3(0, height, 0);
            Engine.Run(0.5f);
            // A block is active only when it is less than 20 units above or below the player
            // target.
            Assert.All(blocks, b => Assert.Equal(b.transform.position.y > height - 20 && b.transform.position.y < height + 20, b.activeSelf));
        }
    }

    [Fact]
    public void LevelLengthStopsGrowingFromLevel500()
    {
        StartGame();
        // A saved level of 2000 still gives a level length of 500.
        PlayerPrefs.SetInt("Last Level", 2000);
        Object.FindObjectOfType<LevelGenerator2>().GenerateLevel();
        Assert.Equal(500, Object.FindObjectOfType<LevelGenerator2>().levelLength);
    }

    [Fact]
    public void SplatPlaysTheEffectAndTheSplashSound()
    {
        StartGame();
        BallEffects effects = Object.FindObjectOfType<BallEffects>();
        effects.Splat();
        Assert.True(effects.splatEffect.isPlaying);
        Assert.Contains(Audio.ballSplash, Audio.mainAudio.played);
    }
}

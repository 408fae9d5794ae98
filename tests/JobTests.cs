/*
 * Drives the game through a static engine from xUnit: every test starts from a reset engine and a
 * started game, then feeds Game.Run text commands such as click, wait, axis, hold, press and
 * slider, and checks scenes, positions, audio, prefs and the log. Begin has to come before Play,
 * because Play clicks the main menu's Play button and seeds Random just before that click so the
 * Level's rolls come out the same each run. All shared state lives in statics: Engine.objects,
 * Engine.log, Engine.prefs, Time.timeScale and the cursor. Because of that, the tests run one at a
 * time and each one rebuilds everything from Engine.Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game from the example's scenes, through the engine's frames, the input and the
/// clicks of Game.Run; then the rules that the jobs rest on.
/// </summary>
public class JobTests
{
    // Random seeds for the Level's two rolls, the door choice's and then the wall's: with Anomaly both
    // find an anomaly (and Kutu1 and Kutu2 swap), with NoAnomaly neither does.
    const int Anomaly = 1, NoAnomaly = 4;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts on default controls; a theory
    /// that needs other controls calls Begin again, which resets a second time.
    /// </summary>
    public JobTests() { Begin(""); }

    static void Begin(string controls)
    {
        Engine.Reset();
        // These statics are cleared as well, so a fader or a paused flag left by an earlier test
        // cannot carry into this one.
        FadeScene.instance = null;
        PauseGame.GameIsPaused = false;
        Game.Start(controls);
        // Lets the engine step its first frames before any lookup or click.
        Run("wait 0.1");
    }

    static void Play(int seed)
    {
        // Seeding before the click fixes the rolls that the Level makes as it loads.
        Random.InitState(seed);
        Run("click MainMenu.Play", "wait 0.1");
    }

    /// <summary>
    /// Lines run strictly in order, and wait lines advance game time, so the order of axis, hold
    /// and wait lines decides where the player ends up.
    /// </summary>
    static void Run(params string[] lines) { foreach (string line in lines) Game.Run(line); }
    /// <summary>
    /// Looks the object up by name on each call, so it reflects whatever scene is loaded at that
    /// moment.
    /// </summary>
    static T Get<T>(string name) => Game.Find(name).GetComponent<T>();
    static Vector3 At(string name) => Game.Find(name).transform.position;
    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    static bool Active(string name) => Game.Find(name).activeInHierarchy;
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>One panel of a swap is shown and the other hidden.</summary>
    static void Swapped(string shown, string hidden)
    {
        Assert.True(Active(shown));
        Assert.False(Active(hidden));
    }

    /// <summary>From the spawn through StartPoint to just past the walls, in line with a door.</summary>
    static void PastTheWalls(int door) => Run("axis Vertical 1", "wait 0.9", "axis Vertical 0",
        "axis Horizontal " + (door == 1 ? -1 : 1), "wait 0.34", "axis Horizontal 0", "axis Vertical 1", "wait 0.7");

    /// <summary>On into the door, then still while its fade moves the player.</summary>
    static void IntoTheDoor() => Run("wait 1.1", "axis Vertical 0", "wait 0.6");

    [Fact]
    public void Menu_FreesCursor_PlaysMusic_SwapsPanels_PlaysAndQuits()
    {
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Get<AudioSource>("Music").isPlaying);
        Assert.Equal("background", Get<AudioSource>("Music").clip.name);
        Run("click MainMenuController.ShowOptionsMenu");
        Swapped("OptionsPanel", "MainMenuPanel");
        Run("click MainMenuController.ShowMainMenu");
        Swapped("MainMenuPanel", "OptionsPanel");
        // Quit only sets Engine.quit, and the load asked for by Play shows only after the engine
        // steps one more frame, which is why a single FrameTime step runs before build index 1 is
        // checked.
        Run("click MainMenu.Play", "click MainMenu.Quit");
        Assert.True(Engine.quit);
        Engine.Step(Game.FrameTime);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ChangeScene_FadesMusicOut_ThenFadesToBlack_LoadsLevel_AndBackToClear()
    {
        AudioSource music = Get<AudioSource>("Music");
        Image fade = Get<Image>("Fader");
        // The checks expect the music to be about halfway down after 1 s and stopped, with its
        // volume put back to 1, by 2.04 s. After that the fader is about half dark at 2.54 s, the
        // Level is loaded by 3.14 s, and the screen is clear 1.1 s later.
        Run("click SceneController.ChangeScene Level", "wait 1");
        Assert.InRange(music.volume, 0.45f, 0.55f);
        Run("wait 1.04");
        Assert.False(music.isPlaying);
        Assert.Equal(1f, music.volume);
        Run("wait 0.5");
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Assert.Equal("GameBegin", Scene);
        Run("wait 0.6");
        Assert.Equal("Level", Scene);
        // Exactly one Fader after the load means the fader came through the scene change without a
        // second copy.
        Assert.Single(Engine.objects, o => o.name == "Fader");
        Run("wait 1.1");
        Assert.Equal(Color.clear, fade.color);
    }

    [Fact]
    public void VolumeOptions_StartAtHalf_SetMixerPrefsAndSources_AndComeBackNextTime()
    {
        Run("click MainMenuController.ShowOptionsMenu", "wait 0.04");
        foreach (string slider in new[] { "MasterSlider", "MusicSlider", "SFXSlider" })
            Assert.Equal(0.5f, Get<Slider>(slider).value);
        // A slider at 0.5 maps to 20 × log10(0.5) ≈ −6.02 dB on the mixer.
        Assert.Equal(-6.02f, Game.mixer.values["Master"], 0.01f);
        Run("slider MusicSlider 0.8");
        Assert.Equal(0.8f, Engine.prefs["musicVolume"]);
        // The expected 0.4 equals the new 0.8 times the master's 0.5.
        Assert.Equal(0.4f, Get<AudioSource>("Music").volume, 0.001f);
        Play(Anomaly);
        // The saved pref must show up again on the pause menu's options inside the Level.
        Run("press Escape", "click PauseGame.LoadOptions", "wait 0.04");
        Assert.Equal(0.8f, Get<Slider>("MusicSlider").value);
    }

    [Fact]
    public void VolumeSlider_AtZero_IsClampedToMinus80Decibels_AndSfxIsSavedUnderItsKey()
    {
        Run("click MainMenuController.ShowOptionsMenu", "wait 0.04", "slider SFXSlider 0");
        // Zero is stored as 0.0001, and 20 × log10(0.0001) gives exactly −80 dB, which keeps the
        // logarithm finite. The SFX key is spelled SFXVolume, unlike musicVolume.
        Assert.Equal(-80f, Game.mixer.values["SFX"], 0.01f);
        Assert.Equal(0.0001f, Engine.prefs["SFXVolume"]);
    }

    [Fact]
    public void Sound_PlaysSfxOnce_AndFadeOutStopsTheMusicAndPutsItsVolumeBack()
    {
        AudioManager manager = Get<AudioManager>("AudioManager");
        AudioSource music = Get<AudioSource>("Music");
        manager.PlaySFX(manager.door);
        Assert.Same(manager.door, Get<AudioSource>("SFX").lastOneShot);
        // At 0.3 s into a 0.5 s fade from volume 1, the volume is about 0.4 and the music is still
        // playing.
        Run("click AudioManager.FadeOutMusic 0.5", "wait 0.3");
        Assert.True(music.isPlaying);
        Assert.InRange(music.volume, 0.3f, 0.5f);
        Run("wait 0.3");
        Assert.False(music.isPlaying);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void Movement_Walks_Sprints_Jumps_FallsBack_AndKeepsSpeedInTheAir()
    {
        Play(Anomaly);
        // About 3 units in 0.5 s is roughly 6 units per second walking; sprinting for 0.5 s then
        // adds about 6 more, which is roughly 12 per second.
        Run("axis Horizontal 1", "wait 0.5");
        Assert.InRange(At("Player").x, 2.8f, 3.1f);
        Run("hold LeftShift", "wait 0.5", "release LeftShift");
        Assert.InRange(At("Player").x, 8.7f, 9.2f);
        // The horizontal axis is released during the jump, yet x still gains 1.1 to 1.3 in 0.2 s.
        // That is walking speed carried through the air.
        Run("hold Space", "wait 0.1", "release Space", "axis Horizontal 0", "wait 0.2");
        float x = At("Player").x;
        Assert.InRange(At("Player").y, 1f, 2f);
        Run("wait 0.2");
        Assert.InRange(At("Player").x - x, 1.1f, 1.3f);
        Run("wait 1");
        Assert.Equal(0f, At("Player").y);
        Assert.True(Get<CharacterController>("Player").isGrounded);
    }

    [Theory]
    [InlineData("", 270f)]
    [InlineData("MouseLook", 280f)]
    public void Looking_PitchesTheCameraUpToItsClamp_AndTurnsTheBody(string controls, float pitch)
    {
        Begin(controls);
        Play(Anomaly);
        // A pitch of 270 is −90, straight up, and 280 is −80; each control set stops at its own
        // clamp while the body yaws to 90.
        Run("axis Mouse Y 1", "wait 2", "axis Mouse Y 0", "axis Mouse X 1", "wait 0.9", "axis Mouse X 0");
        Assert.Equal(pitch, Game.Find("Camera").transform.eulerAngles.x, 0.5f);
        Assert.Equal(90f, Game.Find("Player").transform.eulerAngles.y, 0.5f);
    }

    [Fact]
    public void KarakterKontrol_StaysOnTheFloor_WalksJumpsLands_AndTurnsItsCamera()
    {
        Begin("KarakterKontrol");
        Play(Anomaly);
        // Half a second forward should give z about 5 while y stays exactly 0, so this controller
        // keeps the player on the floor.
        Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Assert.Equal(0f, At("Player").y);
        Assert.InRange(At("Player").z, 4.9f, 5.1f);
        Run("hold Space", "wait 0.1", "release Space");
        Assert.InRange(At("Player").y, 0.5f, 1f);
        Run("wait 1.5");
        Assert.Equal(0f, At("Player").y);
        Run("axis Mouse X 1", "wait 0.5");
        // Half a second of Mouse X should turn this camera's yaw to 5 degrees.
        Assert.Equal(5f, Game.Find("Camera").transform.eulerAngles.y, 0.1f);
    }

    [Fact]
    public void EndGameSequence_FadesToYouWin_HoldsIt_ThenFadesToTheMenu()
    {
        Play(Anomaly);
        // Timeline: YouWin is loaded by 1.1 s and still shown at 5.5 s, the menu is back by 6.2 s,
        // and the fader is clear by 7.3 s.
        Run("click SceneTransitionManager.EndGameSequence", "wait 1.1");
        Assert.Equal("YouWin", Scene);
        Run("wait 4.4");
        Assert.Equal("YouWin", Scene);
        Run("wait 0.7");
        Assert.Equal("GameBegin", Scene);
        Run("wait 1.1");
        Assert.Equal(Color.clear, Get<Image>("Fader").color);
    }

    [Fact]
    public void Footsteps_WalkingPlaysFootsteps_SprintingSprintInstead_StoppingSilencesBoth()
    {
        Play(Anomaly);
        AudioSource walk = Get<AudioSource>("Footsteps"), sprint = Get<AudioSource>("Sprint");
        // Moving sideways starts the walking source; after holding shift, only the sprint source
        // plays, and stopping silences both.
        Run("wait 1.4", "axis Horizontal 1", "wait 0.1");
        Assert.True(walk.isPlaying);
        Assert.False(sprint.isPlaying);
        Run("hold LeftShift", "wait 1.6");
        Assert.False(walk.isPlaying);
        Assert.True(sprint.isPlaying);
        Run("axis Horizontal 0", "wait 0.1");
        Assert.False(walk.isPlaying || sprint.isPlaying);
    }

    [Fact]
    public void CursorInPlay_IsLockedAndHidden_EscapeFreesIt_EscapeLocksItAgain()
    {
        Play(Anomaly);
        // Play locks and hides the cursor, and each Escape toggles between that state and a free,
        // visible cursor.
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("press Escape");
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("press Escape");
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void Pause_StopsTime_SwapsPanels_Resumes_AndGoesToTheMenuWithTimeBack()
    {
        Play(Anomaly);
        Run("press Escape");
        Assert.True(Active("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Run("click PauseGame.LoadOptions");
        Swapped("PauseOptions", "PausePanel");
        Run("click PauseGame.BackToPauseMenu");
        Swapped("PausePanel", "PauseOptions");
        // Escape on the pause panel unpauses directly and puts timeScale back to 1, the same as
        // the Resume button.
        Run("press Escape");
        Assert.False(Active("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Run("press Escape", "click PauseGame.Resume");
        Assert.False(Active("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        // LoadMainMenu has to put timeScale back to 1, or the menu would open frozen; Quit again
        // only takes effect once the engine steps a frame.
        Run("press Escape", "click PauseGame.LoadMainMenu", "click PauseGame.QuitGame");
        Assert.True(Engine.quit);
        Engine.Step(Game.FrameTime);
        Assert.Equal("GameBegin", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData(Anomaly, "Correct")]
    [InlineData(NoAnomaly, "Incorrect")]
    public void Corridor_Wall1RollsAndSwitchesBothWallsOff_Door1SendsOnOnlyAfterAnAnomaly(int seed, string destination)
    {
        Play(seed);
        PastTheWalls(1);
        // Passing the walls toward door 1 must switch both walls off. Wall1's flag and Kutu1's x
        // (2 after a swap, −2 otherwise) show whether the roll found an anomaly.
        Assert.False(Active("Wall1") || Active("Wall2"));
        Assert.Equal(seed == Anomaly, Get<Wall>("Wall1").AnomalyDetected);
        Assert.Equal(seed == Anomaly ? 2f : -2f, At("Kutu1").x);
        IntoTheDoor();
        // After the door the player lands within 0.6 of Correct only when there was an anomaly,
        // and of Incorrect otherwise. The fader is still midway, and both walls and both gates are
        // active again.
        Assert.InRange(Vector3.Distance(At("Player"), At(destination)), 0f, 0.6f);
        Assert.InRange(Get<Image>("Fader").color.a, 0.1f, 0.9f);
        Assert.True(Active("Wall1") && Active("Wall2") && Active("Gate1") && Active("Gate2"));
    }

    [Fact]
    public void Door2_NeverCounts_AndPutsEveryKutuBack_AfterWallsThatRolledOnce()
    {
        Play(Anomaly);
        PastTheWalls(2);
        // A single Anomali line shows the walls rolled only once for this pass.
        Assert.Single(Engine.log, line => line.StartsWith("Anomali"));
        IntoTheDoor();
        Assert.InRange(Vector3.Distance(At("Player"), At("Incorrect")), 0f, 0.6f);
        // Door 2 goes to Incorrect even after an anomaly, and every kutu is put back at its
        // initialPosition, so Kutu1 returns to (−2, 0, 12).
        foreach (Kutu kutu in Get<Wall>("Wall1").kutular)
            Assert.Equal(kutu.initialPosition, kutu.transform.position);
        Assert.Equal(new Vector3(-2, 0, 12), At("Kutu1"));
    }

    [Theory]
    [InlineData(NoAnomaly, true)]
    [InlineData(Anomaly, false)]
    public void DoorChoice_WrongChoiceSendsThePlayerToSpawn_AndBothDoorsHideAgain(int seed, bool sentBack)
    {
        Play(seed);
        Run("axis Horizontal -1", "wait 0.9", "axis Horizontal 0");
        // Walking left for 0.9 s reaches the door choice. With NoAnomaly the player is sent back
        // to x above −1; with Anomaly the player stays. Both doors are hidden in either case.
        Assert.Equal(sentBack, At("Player").x > -1);
        Assert.False(Active("TrueDoor") || Active("FalseDoor"));
    }

    [Fact]
    public void Teleporter_LandsThePlayerOnTeleportTarget()
    {
        Play(Anomaly);
        // Walking left for 1.9 s carries the player onto the teleporter, which sets z to exactly
        // −10 at a spot where x is between −13 and −12.
        Run("axis Horizontal -1", "wait 1.9", "axis Horizontal 0");
        Assert.Equal(-10f, At("Player").z);
        Assert.InRange(At("Player").x, -13f, -12f);
    }

    [Fact]
    public void Exit_LoadsTheMenu()
    {
        Play(Anomaly);
        PastTheWalls(1);
        IntoTheDoor();
        // From Correct, walking forward reaches the exit, which loads the menu scene.
        Run("axis Vertical 1", "wait 1.5");
        Assert.Equal("GameBegin", Scene);
    }

    [Fact]
    public void LevelCounter_StartPointAdvances_EndPointCompletes_AndAfterAnAnomalyResetsTheGame()
    {
        Play(Anomaly);
        PastTheWalls(1);
        // Crossing StartPoint logs one Next level line, and reaching EndPoint logs one completion.
        // After a triggered anomaly, stepping back and crossing EndPoint again logs a game reset
        // as the last line.
        Assert.Single(Engine.log, line => line.StartsWith("Next level"));
        IntoTheDoor();
        Run("axis Vertical 1", "wait 0.6", "axis Vertical 0");
        Assert.Single(Engine.log, line => line.StartsWith("Level completed successfully."));
        Run("click AnomalyGameController.TriggerAnomaly", "axis Vertical -1", "wait 0.4", "axis Vertical 1", "wait 0.4");
        Assert.Equal("Game reset due to anomaly at the end point.", Engine.log.Last());
    }

    [Fact]
    public void LevelCounter_AfterAnAnomaly_StartPointResetsTheLevelOnce_ThenAdvancesAgain()
    {
        Play(Anomaly);
        Run("click AnomalyGameController.TriggerAnomaly", "axis Vertical 1", "wait 0.9");
        // With an anomaly set, the first StartPoint crossing resets the level instead of advancing
        // it, and the next crossing logs level 1.
        Assert.Single(Engine.log, line => line.StartsWith("Resetting level"));
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Next level"));
        Run("axis Vertical -1", "wait 0.6");
        Assert.Equal("Next level started. Level: 1", Engine.log.Last());
    }

    [Fact]
    public void Statue_FacesTheCamera_AndComesCloserOnlyWhileBehindTheView()
    {
        Play(Anomaly);
        Run("wait 0.5");
        Transform statue = Game.Find("Statue").transform;
        // The statue starts near z −17 facing +z, toward the camera. After the view turns for 1.8
        // s, its position is recorded, and it must not move over the following 0.5 s while it is
        // in view.
        Assert.InRange(statue.position.z, -17.5f, -16.5f);
        Assert.InRange(statue.forward.z, 0.99f, 1f);
        Run("axis Mouse X 1", "wait 1.8", "axis Mouse X 0");
        Vector3 seen = statue.position;
        Run("wait 0.5");
        Assert.Equal(seen, statue.position);
    }

    [Fact]
    public void SwapPositions_SwapsTwoDifferentKutu()
    {
        Play(Anomaly);
        List<Kutu> kutular = Get<Wall>("Wall1").kutular;
        Vector3[] before = kutular.Select(kutu => kutu.transform.position).ToArray();
        Kutu.SwapPositions(kutular);
        // Exactly two of the four kutular change position, and they take each other's old places.
        int[] moved = Enumerable.Range(0, 4).Where(i => !before[i].Equals(kutular[i].transform.position)).ToArray();
        Assert.Equal(2, moved.Length);
        Assert.Equal(before[moved[0]], kutular[moved[1]].transform.position);
        Assert.Equal(before[moved[1]], kutular[moved[0]].transform.position);
    }
}

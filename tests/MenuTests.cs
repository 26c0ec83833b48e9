/*
 * Runs the main menu scene, scene 0, through the Play helpers and checks its intro timing,
 * settings commands, level loading and audio manager. Each test starts a scene, advances time by
 * stepping frames or issuing typed commands, then checks objects that it finds by name. Until
 * waits for an absolute Time.time, while Seconds and wait count fixed steps.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Looked up again on each access, so it follows whichever Main Menu is in the current scene,
    /// or is null if none exists.
    /// </summary>
    static Main_Menu Menu => Get<Main_Menu>("Main Menu");

    static AudioSource Source(string sound) => Array.Find(AudioManager.instance.sounds, s => s.name == sound).source;

    /// <summary>
    /// Steps whole frames, so it can pass time by up to one step; each check is bracketed 0.05 s
    /// either side, e.g. Drums is silent at 1.45 and playing at 1.55.
    /// </summary>
    static void Until(float time)
    {
        while (Time.time < time) Host.Frame();
    }

    [Fact]
    public void IntroPlaysDrumsShowsTheMenuThenLoops()
    {
        Scene(0);
        var triHead = Get<Animator>("TriHead");
        Assert.False(Menu.Menu.activeSelf);
        Assert.Equal(new[] { "Start" }, Menu.transition.triggers);
        Until(1.45f);
        Assert.False(Source("Drums").isPlaying);
        Until(1.55f);
        Assert.True(Source("Drums").isPlaying);
        Until(7.45f);
        Assert.Empty(triHead.triggers);
        Until(7.55f);
        Assert.Equal(new[] { "First" }, triHead.triggers);
        Until(8.45f);
        Assert.False(Menu.Menu.activeSelf);
        Until(8.55f);
        Assert.True(Menu.Menu.activeSelf);
        Until(10.45f);
        Assert.True(Source("Drums").isPlaying && !Source("DrumLoop").isPlaying);
        Until(10.55f);
        Assert.True(!Source("Drums").isPlaying && Source("DrumLoop").isPlaying);
    }

    [Fact]
    public void ResolutionsListTheDisplaysAndSetResKeepsFullScreen()
    {
        Scenes.Register();
        Host.Start(0);
        // The current resolution goes last; it also reads 1920x1080, and the dropdown is expected
        // to select it at index 2.
        Screen.resolutions = new[] { new Resolution { width = 1920, height = 1080 }, new Resolution { width = 1280, height = 720 }, Screen.currentResolution };
        Host.Frame();
        Assert.Equal(new[] { "1920x1080", "1280x720", "1920x1080" }, Menu.ResDrop.options);
        Assert.Equal(2, Menu.ResDrop.value);
        Assert.Equal(2, Menu.GraphicsDrop.value);
        // Fullscreen is turned off first, so the last check shows that res keeps the current
        // fullscreen setting.
        Do("fullscreen false");
        Do("res 1");
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    [Fact]
    public void QualitySetsTheLevel()
    {
        Scene(0);
        Do("quality 4");
        Assert.Equal(4, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void SetFullScreenSetsIt()
    {
        Scene(0);
        Do("fullscreen false");
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void VolumesGoToTheirMixers()
    {
        Scene(0);
        Do("music -20");
        Do("sound -5");
        Menu.Music.GetFloat("Volume", out float music);
        Menu.Sounds.GetFloat("Volume", out float sound);
        Assert.Equal((-20f, -5f), (music, sound));
    }

    [Fact]
    public void EnterStopsTheSoundsAndLoadsTheLevelASecondLater()
    {
        Scene(0);
        Until(11);
        Menu.transition.triggers.Clear();
        // Time is paused before Enter, and the test later expects the scale back at 1 after the
        // load.
        Time.timeScale = 0;
        Do("hold KeypadEnter 1");
        Assert.Equal(new[] { "Start" }, Menu.transition.triggers);
        Assert.False(Source("Drums").isPlaying || Source("DrumLoop").isPlaying);
        // After 47 steps the menu is still active; the loop then gives the load up to five more
        // frames.
        Do("wait 47");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        for (int i = 0; i < 5 && SceneManager.GetActiveScene().buildIndex == 0; i++) Host.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        // Loaded once: the level's objects stay.
        var zappi = GameObject.Find("Zappi");
        // Unity's == treats a destroyed object as null, so a second load would fail this check.
        Do("wait 1");
        Assert.True(zappi != null);
    }

    [Fact]
    public void LoadNextLevelLeavesTheLevelOnlyWhenItIsDone()
    {
        Scene(0);
        var menu = Menu;
        // Kept across loads so the same menu can call LoadNextLevel from inside the level.
        UnityEngine.Object.DontDestroyOnLoad(menu.gameObject);
        SceneManager.LoadScene(1);
        Host.Frame();
        // Without level1Done, scene 1 stays active; with it set, the game moves to 2, and a
        // further call from 2 stays there.
        menu.LoadNextLevel();
        Seconds(1.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        menu.level1Done = true;
        menu.LoadNextLevel();
        Seconds(1.5f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        menu.LoadNextLevel();
        Seconds(1.5f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ButtonsLoadSceneOneAndQuit()
    {
        Scene(0);
        // Nine seconds puts the intro past the point, about 8.5 s, where the menu shows.
        Seconds(9);
        Do("start");
        Assert.Equal("Scene1", SceneManager.GetActiveScene().name);
        Scene(0);
        Seconds(9);
        Do("exit");
        Assert.True(Host.QuitCalled);
        Scene(0);
        Do("quit");
        Assert.True(Host.QuitCalled);
        Assert.Contains("Game Ended", Host.Logs);
    }

    [Fact]
    public void TheFirstAudioManagerStaysAndServesItsSounds()
    {
        Scene(0);
        var first = AudioManager.instance;
        // A second AudioManager must be gone within one frame, and Unity's == then reports it as
        // null.
        var later = new GameObject("audio manager").AddComponent<AudioManager>();
        Host.Frame();
        Assert.True(later == null);

        var speaker = new GameObject("Speaker");
        var created = first.Create("DrumLoop", speaker);
        Assert.Same(created, speaker.GetComponent<AudioSource>());
        Assert.Equal(("DrumLoop", 1f, 1f, true), (created.clip.name, created.volume, created.pitch, created.loop));
        Assert.Same(first.BackGround, created.outputAudioMixerGroup);
        Assert.False(created.isPlaying);
        // Changing the first entry's soundType to Sound sends newly created sources to SoundFX
        // instead of BackGround.
        first.sounds[0].soundType = "Sound";
        Assert.Same(first.SoundFX, first.Create("Drums", speaker).outputAudioMixerGroup);

        first.Play("Drums");
        var played = Source("Drums");
        // Playing again reuses the source that sits on the Camera object.
        first.Play("Drums");
        Assert.Same(played, Source("Drums"));
        Assert.Same(first.Camera, played.gameObject);
        first.Stop("Drums");
        Assert.False(played.isPlaying);
        // Bells is not among the sounds, so Play and Stop each log nullBells instead of throwing.
        first.Play("Bells");
        first.Stop("Bells");
        Assert.Equal(new[] { "nullBells", "nullBells" }, Host.Logs);

        // The first manager must stay the instance and stay alive after scene 1 loads.
        SceneManager.LoadScene(1);
        Host.Frame();
        Assert.True(AudioManager.instance == first && first != null);
    }
}

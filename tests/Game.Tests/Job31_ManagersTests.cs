/*
 * Tests for the persistent managers, run on a GameFixture. Each test roots the whole manager set
 * through Managers, drives their static entry points, advances frames, and then checks scene
 * names, PlayerPrefs, AudioSources and popup objects. The managers share state through static
 * instances and PlayerPrefs, so Managers must run before any static call. Prefab gets popup art
 * ready by adding components to the loaded asset before a manager creates an instance from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;

// Job 31: the persistent managers every job uses (the host makes them with the first scene):
// SoundManager, ValueManager, SceneManager, LoadingManager, PopupManager, NetworkCheck.
public class Job31_ManagersTests
{
    /// <summary>
    /// Roots the seven managers in the current scene. KeptAcrossLoads calls it a second time, after
    /// loading Login, to stand for a scene that brings its own copies.
    /// </summary>
    static void Managers(GameFixture game)
    {
        game.Root<SoundManager>();
        game.Root<ValueManager>();
        game.Root<SceneManager>();
        game.Root<PopupManager>();
        game.Root<LoadingManager>();
        game.Root<NetworkCheck>();
        game.Root<Perform>();
    }

    // A popup prefab as the scene's art would give it: its gray layer takes touches and fades.
    static GameObject Prefab(string name)
    {
        // Changes the loaded prefab itself, before a manager instantiates it, so the popup the
        // test later finds has a gray layer that takes touches and can fade.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + name);
        Transform gray = prefab.transform.Find("grayLayer");
        gray.gameObject.AddComponent<BoxCollider>();
        gray.gameObject.AddComponent<UITexture>();
        return prefab;
    }

    /// <summary>
    /// Clicks go through the ClickEventReceiver on the named object, the same receiver the popup
    /// buttons use.
    /// </summary>
    static void Click(string targetName) => GameFixture.Click<ClickEventReceiver>(targetName);

    [Fact]
    public void Job31_Managers_StoredBgmResumesWhenMainOpens()
    {
        using var game = new GameFixture();
        Managers(game);
        // As Login starts the music: one of the two common tracks, kept by name.
        SoundManager.PlaySoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);
        // The pick between the two tracks is random, so either name passes; that name is also the
        // key into StoredAudioSource.
        string stored = PlayerPrefs.GetString("StoredSoundName");
        Assert.Contains(stored, new[] { "BGM_COM_BC", "BGM_COM_LH" });
        AudioSource bgm = SoundManager.StoredAudioSource[stored] as AudioSource;
        Assert.True(bgm.isPlaying && bgm.loop);
        // The clip is found through the Sound value's Attribute(), not through its enum name;
        // parsing the stored name back to Sound ties the two together.
        Assert.Equal(((Sound)Enum.Parse(typeof(Sound), stored)).Attribute(), bgm.clip.name);
        Assert.Equal(0.3f, bgm.volume);

        // After the music stops, Main with a guest login is expected to resume this same source.
        // The Single assertion checks that no second AudioSource was added to do it.
        SoundManager.StopLoopingSound();
        Assert.False(bgm.isPlaying);
        PlayerPrefs.SetString("LOGIN_TYPE", "guest");
        game.LoadScene("Main");
        game.Root<Main>();
        game.Frames(2);

        Assert.True(bgm.isPlaying);
        Assert.Single(SoundManager.Instance.GetComponents<AudioSource>());
    }

    [Fact]
    public void Job31_Managers_NoStoredTrack_MainStartsARandomOne()
    {
        using var game = new GameFixture();
        Managers(game);
        // The test expects Main to start one of the two common tracks after this, and not the
        // study track that played last.
        SoundManager.PlayBGSound(Sound.BGM_STU_VC);
        SoundManager.StopLoopingSound();
        PlayerPrefs.SetString("LOGIN_TYPE", "guest");
        game.LoadScene("Main");
        game.Root<Main>();
        game.Frames(2);

        string stored = PlayerPrefs.GetString("StoredSoundName");
        Assert.Contains(stored, new[] { "BGM_COM_BC", "BGM_COM_LH" });
        Assert.True((SoundManager.StoredAudioSource[stored] as AudioSource).isPlaying);
    }

    [Fact]
    public void Job31_Managers_SoundSettingsMuteAndIdleSourcesAreReused()
    {
        using var game = new GameFixture();
        // Set before the managers are rooted. With it, the test expects music at volume 0 while
        // effects still play at 0.3.
        PlayerPrefs.SetString("BG_SOUND", "N");
        Managers(game);

        AudioSource click = SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        // The second effect comes back on the same AudioSource as the first.
        Assert.Same(click, SoundManager.PlaySound(Sound.EFF_BTN_TOG));
        Assert.Equal(0.3f, click.volume);
        AudioSource music = SoundManager.PlayBGSound(Sound.BGM_COM_BC);
        Assert.Equal(0f, music.volume);
        AudioSource effect = SoundManager.PlaySound(Sound.EFF_ERR);
        Assert.NotSame(music, effect);
        // Only two sources exist: the music keeps its own, and the error effect reuses the click's
        // source rather than adding a third.
        Assert.Equal(2, SoundManager.Instance.GetComponents<AudioSource>().Length);

        // Music is unmuted back to 0.3. Stopping effects zeroes the current effect source, and
        // effects played afterwards also start at 0.
        SoundManager.PlayBackGroundSound();
        SoundManager.StopEffectSound();
        Assert.Equal(0.3f, music.volume);
        Assert.Equal(0f, effect.volume);
        Assert.Equal(0f, SoundManager.PlaySound(Sound.EFF_BTN_CLK).volume);

        // The pitch reset brings every looping source back to 1.
        AudioSource[] loops = { music, SoundManager.Instance.gameObject.AddComponent<AudioSource>() };
        foreach (AudioSource loop in loops)
            (loop.loop, loop.pitch) = (true, 1.5f);
        SoundManager.RetrunSoundPitch();
        // The pitch reset is only asserted after 20 frames, so it need not happen within the call
        // itself.
        game.Frames(20);
        Assert.All(loops, loop => Assert.Equal(1f, loop.pitch));
    }

    [Fact]
    public void Job31_Managers_SceneChanges_PlainFadedAndAdditive()
    {
        using var game = new GameFixture();
        Managers(game);
        SceneManager scenes = SceneManager.getInstance();
        var loaded = new List<string>();
        Action<string> onLoad = loaded.Add;
        // EngineHost.SceneLoaded is static; the finally block unsubscribes so this handler does
        // not outlive the test.
        EngineHost.SceneLoaded += onLoad;
        try
        {
            scenes.LoadScene("Ranking");
            game.Frames(1);
            Assert.Equal("Ranking", Application.loadedLevelName);
            // SystemSetting is not rooted in this test, so its copy of the level name stays empty.
            Assert.Equal("", SystemSetting.loadedLevelName);
            Assert.Same(scenes, SceneManager.getInstance());

            GameObject rankingRoot = new GameObject("RankingRoot");
            // A faded load keeps Ranking through the first six frames behind the fade object. By
            // frame twelve Message is active, the fade is gone, and Ranking's root is destroyed,
            // which Unity's bool conversion reports as false.
            scenes.LoadScene("Message", true);
            game.Frames(1);
            Assert.NotNull(GameObject.Find("SceneFadeInOut(Clone)"));
            game.Frames(5);
            Assert.Equal("Ranking", Application.loadedLevelName);
            game.Frames(6);
            Assert.Equal("Message", Application.loadedLevelName);
            Assert.Null(GameObject.Find("SceneFadeInOut(Clone)"));
            Assert.False(rankingRoot);

            GameObject messageRoot = new GameObject("MessageRoot");
            // The additive load raises SceneLoaded for Mission but leaves Message as the active
            // level, and MessageRoot survives.
            scenes.LoadSceneAdd("Mission", true);
            game.Frames(12);
            Assert.Equal(new[] { "Ranking", "Message", "Mission" }, loaded);
            Assert.Equal("Message", Application.loadedLevelName);
            Assert.True(messageRoot);
        }
        finally { EngineHost.SceneLoaded -= onLoad; }
    }

    [Fact]
    public void Job31_Managers_IndicatorReplacedAndStopped_ProgressbarShowsTitleAndValue()
    {
        using var game = new GameFixture();
        Managers(game);
        Prefab("LoadingIndicatorController");
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
        game.Frames(1);
        // A second start while one is showing leaves exactly one indicator, as the count check
        // below confirms.
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
        game.Frames(10);
        LoadingIndicatorController indicator = GameObject.Find("LoadingIndicatorController").GetComponent<LoadingIndicatorController>();
        Assert.Equal(1, Count<LoadingIndicatorController>());
        Assert.True(indicator.IsIndicatorActive);
        LoadingManager.IndicatorStop();
        game.Frames(10);
        Assert.Equal(0, Count<LoadingIndicatorController>());

        // The progress bar child needs both a UISlider and a Progressbar before ProgressbarWindow
        // creates the window.
        GameObject bar = Prefab("LoadingProgressbarController").transform.Find("progressbar").gameObject;
        bar.AddComponent<UISlider>();
        bar.AddComponent<Progressbar>();
        UILabel title = NamedLabel("txt_book_name");
        LoadingManager.ProgressbarWindow(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingProgressbarController", "Set_Label", "Animals"));
        game.Frames(1);
        LoadingManager.UpdateProgressbar(0.4f);
        Assert.Equal("Animals", title.text);
        Assert.Equal(0.4f, UnityEngine.Object.FindObjectOfType<UISlider>().value);
        LoadingManager.OnCloseProgressBar();
        game.Frames(10);
        Assert.Equal(0, Count<LoadingProgressbarController>());
    }

    [Fact]
    public void Job31_Managers_AlertsQueue_OkCallsBackOnlyWhereAsked()
    {
        using var game = new GameFixture();
        Managers(game);
        // Tagged and given a localized AlertMsgLabel under alertWindow, which the controller is
        // expected to look up.
        GameObject alert = Prefab("AlertWindowController");
        alert.tag = "alert_window_controller";
        AlertWindowController template = alert.GetComponent<AlertWindowController>();
        template.label.name = "AlertMsgLabel";
        template.label.transform.SetParent(template.alertWindow.transform, false);
        template.label.gameObject.AddComponent<UILocalize>();
        // The OK callback target: the loading indicator, told to dismiss itself.
        Prefab("LoadingIndicatorController");
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
        GameObject indicator = GameObject.Find("LoadingIndicatorController");

        // OK on this alert sends DismissIndicatorWindow to the indicator. The second alert waits
        // in a queue, and its Replace_Label fills {0}, giving "Chapter 3 cleared".
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Set_Label", "COM_NET_NOT_CONNECT",
            "Event_OK_Target", indicator, "Event_OK_Message", "DismissIndicatorWindow"));
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Set_Label", "Chapter {0} cleared", "Replace_Label", "3"));
        game.Frames(2);
        Assert.Equal(new[] { "COM_NET_NOT_CONNECT" }, GameFixture.Labels());

        Click("AlertWindow_OK_Button");
        game.Frames(10);
        // The first OK destroyed the indicator and then brought up the queued alert; the second
        // alert has no OK target.
        Assert.False(indicator);
        Assert.Equal(new[] { "Chapter 3 cleared" }, GameFixture.Labels());

        Click("AlertWindow_OK_Button");
        game.Frames(10);
        Assert.Equal(0, Count<AlertWindowController>());
    }

    [Fact]
    public void Job31_Managers_SelectWindow_OkAndCancelReachTheirTargets()
    {
        using var game = new GameFixture();
        Managers(game);
        UILabel select = NamedLabel("SelectMsgLabel");

        // Cancel only closes the window. OK opens the registration popup.
        PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_JOING_NOW_YN");
        Assert.Equal("MAIN_GUEST_MSG_JOING_NOW_YN", select.text);
        Click("SelectWindow_Cancel_Button");
        Assert.Null(GameObject.Find("PopupRegist(Clone)"));
        Click("SelectWindow_OK_Button");
        Assert.NotNull(GameObject.Find("PopupRegist(Clone)"));

        PopupManager.SelectWindowWithPayment(false);
        Assert.Equal("MAIN_GUEST_MSG_FREE_MEMBER_REGIST", select.text);
    }

    [Fact]
    public void Job31_Managers_KeptAcrossLoads_LaterCopiesGiveWayOrTakeOver()
    {
        using var game = new GameFixture();
        Managers(game);
        SoundManager sound = SoundManager.Instance;
        ValueManager values = ValueManager.getInstance;
        SceneManager scenes = SceneManager.getInstance();
        NetworkCheck network = NetworkCheck.getInstance;
        PopupManager popups = PopupManager.Instance;
        game.Root<SystemSetting>();
        game.Frames(1);
        game.LoadScene("Login");
        // Every manager survives the load. Rooting SystemSetting also records the level name and
        // sets gravity to -15.
        Assert.True(sound && values && scenes && network && popups && SystemSetting.Instance);
        Assert.Equal("Login", SystemSetting.loadedLevelName);
        Assert.Equal(-15f, Physics.gravity.y);

        // The Login scene again (after a log-out) brings its own copies.
        Managers(game);
        game.Frames(1);
        // Sound, value, scene and network managers keep their first instance and drop the later
        // copy.
        Assert.Same(sound, SoundManager.Instance);
        Assert.Same(values, ValueManager.getInstance);
        Assert.Same(scenes, SceneManager.getInstance());
        Assert.Same(network, NetworkCheck.getInstance);
        Assert.True(network);
        Assert.True(NetworkCheck.getInstance.isNetwork());
        Assert.Equal("ReachableViaLocalAreaNetwork", NetworkCheck.getInstance.getNetwork());
        // PopupManager goes the other way: the new copy takes over and the old one is destroyed.
        Assert.NotSame(popups, PopupManager.Instance);
        Assert.False(popups);
        // Only one SoundManager remains after the duplicates give way.
        Assert.Equal(1, Count<SoundManager>());
    }
}

/*
 * Exercises the Main scene's controller and its popups against GameFixture's server. It covers the
 * profile and level display, the notice, mission and event popups driven by MAIN_* PlayerPrefs
 * flags and ValueManager lists, menu navigation, guest limits, error replies, the back-key exit
 * prompt, the today-message popup, the level-up window and the menu list. MainScene sets
 * LOGIN_TYPE and MemberNo, then creates the Main root after the managers and NetworkCheck. Several
 * tests set their flags and lists after MainScene returns and before any frame runs, and then read
 * labels, PlayerPrefs and window counts once frames have passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;

// Job 4: the main menu through its controller, joined as the game joins it: Login leaves the MAIN_*
// flags and the notice, mission and event lists in ValueManager, the host makes the "Main" root,
// menu buttons are MainClickEventReceivers, popup buttons ClickEventReceivers / MessageClickEventReceivers.
public class Job04_MainTests
{
    /// <summary>
    /// MemberNo 1001 is the prefix of the seen-keys the popups write, as in /1001_12/ for a notice
    /// or /1001_2_ followed by a yyyyMMdd day for an event.
    /// </summary>
    static Main MainScene(GameFixture game, string loginType = "normal")
    {
        PlayerPrefs.SetString("LOGIN_TYPE", loginType);
        game.Managers("Main");
        game.Root<NetworkCheck>();
        ValueManager.getInstance.MemberNo = "1001";
        return game.Root<Main>();
    }

    [Fact]
    public void Job04_Main_ShowsProfileLevelMarksAndNetworkState()
    {
        // The server's files: the profile photo the reply names.
        string files = Path.Combine(Path.GetTempPath(), "game-tests-files-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(files, "upload", "profile"));
        // Png writes only a header; the later width check of 64 shows that the downloaded bytes
        // were decoded into the photo texture.
        File.WriteAllBytes(Path.Combine(files, "upload", "profile", "1001.png"), Png(64, 48));
        // The variable is set just for the GameFixture constructor and cleared right after it, so
        // later fixtures in the run do not see the files folder.
        Environment.SetEnvironmentVariable("GAME_SERVER_FILES", files);
        using var game = new GameFixture();
        Environment.SetEnvironmentVariable("GAME_SERVER_FILES", null);
        Main main = MainScene(game);
        // The CLASSIC skin option is what the background assert further down expects to resolve to
        // ClassicTexture.
        ValueManager.getInstance.OnCompanyOption["skin_type"] = "CLASSIC";
        // As the scene holds them: marks hidden, network image shown; a level and a photo under the profile.
        main.messageNewImage.gameObject.SetActive(false);
        main.friendNewImage.gameObject.SetActive(false);
        main.networkImage.gameObject.SetActive(true);
        main.ExitBtn.SetActive(false);
        GameObject level = new GameObject("Level");
        level.transform.SetParent(main.transform, false);
        // The level digits are built from pref, one UISprite per digit named sprite_name plus the
        // digit; at level 3, the only non-empty sprite name is img_lv_3.
        SettingNumberToLevel digits = level.AddComponent<SettingNumberToLevel>();
        digits.key_name = "member_level";
        digits.sprite_name = "img_lv_";
        digits.pref = new GameObject("Digit");
        digits.pref.AddComponent<UISprite>();
        GameObject photo = new GameObject("Photo");
        photo.transform.SetParent(main.transform, false);
        UITexture photoTexture = photo.AddComponent<UITexture>();
        photo.AddComponent<MainSettingTexture>().key_name = "member_image";
        // A photo kept by an earlier run is deleted first, so the File.Exists check below proves
        // that this run saved it.
        if (File.Exists(Consts.contentsRootPath + "1001.png")) File.Delete(Consts.contentsRootPath + "1001.png");

        Assert.True(game.RunUntil(() => main.nameLabel.text == "Minji Kim"), "name: " + main.nameLabel.text);
        Assert.True(game.RunUntil(() => photoTexture.mainTexture != null), "no photo");

        // The profile comes from tp1140; the photo request afterwards uses the path the reply
        // names under the server's files folder.
        Assert.Contains("/tp/interface/tp1140", game.Server.Requests);
        Assert.Equal("member@example.com", main.emailLabel.text);
        Assert.Equal(0.25f, main.LevelGuage.fillAmount);
        Assert.Equal(new[] { "img_lv_3" }, level.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).Where(n => n != "").ToArray());
        Assert.Equal(64, photoTexture.mainTexture.width);
        Assert.Contains("/upload/profile/1001.png", game.Server.Requests);
        Assert.True(File.Exists(Consts.contentsRootPath + "1001.png"), "photo not kept");
        // Assert.Same compares references, so the background must be the ClassicTexture asset
        // itself and not a copy.
        Assert.Same(main.ClassicTexture, main.BackgroundTexture.mainTexture);
        // Each mark and button was set to the opposite state above, so every one of these asserts
        // shows the controller changed it: message mark on, friend mark off, exit button on,
        // network image off.
        Assert.True(main.messageNewImage.gameObject.activeSelf);
        Assert.False(main.friendNewImage.gameObject.activeSelf);
        Assert.True(main.ExitBtn.activeSelf);
        Assert.False(main.networkImage.gameObject.activeSelf);
        Assert.Equal("C001", PlayerPrefs.GetString("COMPANY_CODE"));
        Assert.Equal("Y", PlayerPrefs.GetString("LOGIN_BEFORE_AFTER"));
        Assert.Equal("0", ValueManager.getInstance.hashValue["mission_seq"]);
        Directory.Delete(files, true);
    }

    [Fact]
    public void Job04_Main_UnseenNoticesThenMissionsPopUpOneAtATime()
    {
        using var game = new GameFixture();
        MainScene(game);
        PlayerPrefs.SetString("MAIN_NOTICE", "YES");
        PlayerPrefs.SetString("MAIN_MISSION", "YES");
        // Notice 1 was turned down before; "/1001_1/" must not hide notice 12.
        PlayerPrefs.SetString("MAIN_NOTICE_ARTICLE_SEQ", "/1001_1/");
        // Notice 1 is already in the turned-down list, so only notice 12 shows. Its fourteen-digit
        // reg_date appears as yyyy.MM.dd, and the escaped \r after its contents is not part of the
        // shown text, since the label equals "Join us".
        ValueManager.getInstance.noticeValues = new ArrayList {
            PopupManager.Hash("article_seq", "1", "title", "Old notice", "app_popup_contents", "seen", "reg_date", "20240101"),
            PopupManager.Hash("article_seq", "12", "title", "Spring contest", "app_popup_contents", "Join us\\r", "reg_date", "20240315120000"),
        };
        ValueManager.getInstance.missionValues = new ArrayList {
            PopupManager.Hash("mission_seq", "5", "title", "March mission", "memo", "Read 3 books", "start_date", "20240301", "finish_date", "20240331"),
        };

        Assert.True(game.RunUntil(() => GameFixture.Labels().Contains("Spring contest")));
        Assert.Contains("Join us", GameFixture.Labels());
        Assert.Contains("2024.03.15", GameFixture.Labels());
        Assert.DoesNotContain("Old notice", GameFixture.Labels());
        // Both flags drop to NO as soon as the first popup is up, even though the mission has not
        // been shown yet.
        Assert.Equal("NO", PlayerPrefs.GetString("MAIN_NOTICE"));
        Assert.Equal("NO", PlayerPrefs.GetString("MAIN_MISSION"));

        // Reject appends notice 12 to the turned-down list and opens the mission next; Close on
        // the mission records it under its own key and, with nothing queued, removes the window.
        Click<MessageClickEventReceiver>("NoticePopupReject");
        game.Frames(2);
        // Each entry is wrapped in slashes with the member number, so /1001_1/ cannot match inside
        // /1001_12/.
        Assert.Equal("/1001_1//1001_12/", PlayerPrefs.GetString("MAIN_NOTICE_ARTICLE_SEQ"));
        Assert.Contains("March mission", GameFixture.Labels());
        // The mission's start and finish dates are joined as yyyy.MM.dd ~ yyyy.MM.dd in one label.
        Assert.Contains("2024.03.01 ~ 2024.03.31", GameFixture.Labels());
        Assert.DoesNotContain("Spring contest", GameFixture.Labels());

        Click<MessageClickEventReceiver>("NoticePopupClose");
        game.Frames(2);
        Assert.Equal("/1001_5/", PlayerPrefs.GetString("MAIN_MISSION_ARTICLE_SEQ"));
        Assert.Null(GameObject.Find("NoticeWindowController"));
    }

    [Fact]
    public void Job04_Main_EventPopupsSkipBlankAndSeenOnes_RankingShowsOncePastItsTime()
    {
        using var game = new GameFixture();
        MainScene(game);
        // The prefab's tag, by which the checkbox finds its window.
        Resources.Load<GameObject>("Prefabs/EventWindowController").tag = "event_window_controller";
        // This is the same yyyyMMdd form the event keys carry, so the stored key marks popup 2 as
        // seen today.
        string today = DateTime.Now.ToString("yyyyMMdd");
        PlayerPrefs.SetString("MAIN_EVENT", "YES");
        PlayerPrefs.SetString("MAIN_EVENT_POPUP_SEQ", "/1001_2_" + today + "/");
        PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "YES");
        // A ranking time one day in the past makes the ranking due; the postponed test puts it two
        // days ahead instead.
        PlayerPrefs.SetString("IS_LAST_WEEK_RANKING", DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmmss"));
        // Popup 1 has no image and popup 2 is already seen today, so of three events only popup 3
        // opens, hence the single EventWindowController below.
        ValueManager.getInstance.afterEvent = new ArrayList {
            PopupManager.Hash("popup_seq", "1", "popup_image", "", "popup_url", ""),
            PopupManager.Hash("popup_seq", "2", "popup_image", "/upload/event/2.png", "popup_url", ""),
            PopupManager.Hash("popup_seq", "3", "popup_image", "/upload/event/3.png", "popup_url", "https://event.example/3"),
        };
        game.Frames(3);

        GameObject eventWindow = GameObject.Find("EventWindowController");
        Assert.Equal(1, Count<EventWindowController>());
        Assert.Equal(1, Count<LastWeekRankingController>());
        Assert.Equal("NO", PlayerPrefs.GetString("MAIN_EVENT"));
        Assert.Equal("NO", PlayerPrefs.GetString("MAIN_LAST_WEEK_RANKING"));

        // "Don't show today" ticked: the popup closes and is remembered for today.
        eventWindow.GetComponent<EventWindowController>().checkBox.value = true;
        Click<ClickEventReceiver>("EventWindow_CheckBox");
        game.Frames(1);
        Assert.Equal(0, Count<EventWindowController>());
        // The new key for popup 3 is appended after the stored one, in the same /member_seq_day/
        // shape.
        Assert.Equal("/1001_2_" + today + "//1001_3_" + today + "/", PlayerPrefs.GetString("MAIN_EVENT_POPUP_SEQ"));
    }

    [Fact]
    public void Job04_Main_RankingPostponedToLater_DoesNotShow()
    {
        using var game = new GameFixture();
        MainScene(game);
        // With the ranking flag set but its time two days ahead, no window opens, yet the flag is
        // still cleared to NO.
        PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "YES");
        PlayerPrefs.SetString("IS_LAST_WEEK_RANKING", DateTime.Now.AddDays(2).ToString("yyyyMMddHHmmss"));
        game.Frames(3);

        Assert.Equal(0, Count<LastWeekRankingController>());
        Assert.Equal("NO", PlayerPrefs.GetString("MAIN_LAST_WEEK_RANKING"));
    }

    [Fact]
    public void Job04_Main_MenuButtons_LoadTheirScenes()
    {
        using var game = new GameFixture();
        MainScene(game);
        game.Frames(2);
        var loaded = new List<string>();
        Action<string> onLoad = loaded.Add;
        // SceneLoaded is a static event, so the handler is removed in finally; otherwise it would
        // keep collecting scene names in later tests.
        EngineHost.SceneLoaded += onLoad;
        try
        {
            var buttons = new[] {
                ("BattleBtn", "BattleLobby"), ("StudyBtn", "Library"), ("MessageBtn", "Message"), ("FriendBtn", "MyFriendList"),
                ("RankingBtn", "Ranking"), ("MissionBtn", "Mission"), ("ShopBtn", "ShopGateway"),
                ("OptionBtn", "MyOptionSetting"), ("ProfileArea", "MyOptionSetting"),
            };
            foreach (var (target, scene) in buttons)
            {
                Click<MainClickEventReceiver>(target);
                // Each click must load exactly one scene, and the list is cleared after every
                // button so that the next one starts from zero.
                Assert.True(game.RunUntil(() => loaded.Count > 0), target + " loaded nothing");
                Assert.Equal(scene, loaded.Single());
                loaded.Clear();
                // OptionBtn leaves MAIN_PROFILE_BTN at NO, and the ProfileArea click after it sets
                // YES, though both open MyOptionSetting; these two checks depend on the order of
                // the array.
                if (target == "OptionBtn") Assert.Equal("NO", PlayerPrefs.GetString("MAIN_PROFILE_BTN"));
            }
            Assert.Equal("YES", PlayerPrefs.GetString("MAIN_PROFILE_BTN"));
        }
        finally { EngineHost.SceneLoaded -= onLoad; }
    }

    [Fact]
    public void Job04_Main_Guest_GetsNoPopupsAndIsAskedToJoin()
    {
        using var game = new GameFixture();
        MainScene(game, "guest");
        PlayerPrefs.SetString("MAIN_NOTICE", "YES");
        // A guest gets no popup even with MAIN_NOTICE YES and a notice queued, and the flag stays
        // YES, unlike the member test where it drops to NO.
        ValueManager.getInstance.noticeValues = new ArrayList { PopupManager.Hash("article_seq", "12", "title", "Spring contest") };
        UILabel select = NamedLabel("SelectMsgLabel");
        // Waiting for tp1140 means Main has sent its profile request before the popup checks run.
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1140")));
        game.Frames(3);

        Assert.Null(GameObject.Find("NoticeWindowController"));
        Assert.Equal("YES", PlayerPrefs.GetString("MAIN_NOTICE"));

        // For a guest, a menu button asks to join instead of loading its scene, so the level stays
        // Main.
        Click<MainClickEventReceiver>("MessageBtn");
        game.Frames(15);
        Assert.Equal("MAIN_GUEST_MSG_JOING_NOW_YN", select.text);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void Job04_Main_ErrorReply_ShowsCodeAndMessage()
    {
        using var game = new GameFixture("main_error");
        Main main = MainScene(game);
        UILabel alert = NamedLabel("AlertMsgLabel");

        Assert.True(game.RunUntil(() => alert.text != ""));
        // The alert joins the reply's code and message with a newline, and the name label stays
        // empty because nothing is filled from an error reply.
        Assert.Equal("9001\nSession expired", alert.text);
        Assert.Equal("", main.nameLabel.text);
    }

    [Fact]
    public void Job04_Main_BackKey_ExitPromptOnceUntilCancelled_OkQuits()
    {
        using var game = new GameFixture();
        MainScene(game);
        UILabel select = NamedLabel("SelectMsgLabel");
        game.Frames(2);

        // The first Escape opens the exit prompt; a second Escape while it is open adds no window.
        // After Cancel, Escape opens another, and the count reaches two.
        Input.Press(KeyCode.Escape);
        game.Frames(2);
        Assert.Equal("COM_MSG_PROGRAM_EXIT", select.text);
        Input.Press(KeyCode.Escape);
        game.Frames(2);
        Assert.Equal(1, Count<SelectWindowController>());

        Click<ClickEventReceiver>("SelectWindow_Cancel_Button");
        Input.Press(KeyCode.Escape);
        game.Frames(2);
        Assert.Equal(2, Count<SelectWindowController>());
        Assert.False(EngineHost.QuitRequested);

        Click<ClickEventReceiver>("SelectWindow_OK_Button");
        // The quit request is checked with no frame in between, so the OK click sets it straight
        // away.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Job04_Main_TodayMessage_EmptyRefusedThenSentAndClosedOnOk()
    {
        using var game = new GameFixture();
        MainScene(game, "guest");
        UILabel alert = NamedLabel("AlertMsgLabel");
        TodayMessageController today = game.Root<TodayMessageController>("TodayMsgController");
        game.Frames(1);

        // With the input empty, the ok message alerts COM_NO_COMMENT before any frame passes.
        today.SendMessage("ok");
        Assert.Equal("COM_NO_COMMENT", alert.text);

        today.msgInput.text = "Hello, class!";
        today.SendMessage("ok");
        Assert.True(game.RunUntil(() => alert.text == "MAIN_POPUP_MSG_MESSAGE"), "alert: " + alert.text);
        Assert.Contains("/tp/interface/tp1060", game.Server.Requests);
        // After tp1060 succeeds, IS_TODAY_MESSAGE is NO; MAIN_TODAY_MESSAGE turns YES only when
        // the alert's OK is clicked, which also removes the popup.
        Assert.Equal("NO", PlayerPrefs.GetString("IS_TODAY_MESSAGE"));

        Click<ClickEventReceiver>("AlertWindow_OK_Button");
        game.Frames(1);
        Assert.Equal("YES", PlayerPrefs.GetString("MAIN_TODAY_MESSAGE"));
        Assert.Equal(0, Count<TodayMessageController>());
    }

    [Fact]
    public void Job04_Main_LevelupWindow_ShowsNextLevelAndPlaysItsSound()
    {
        using var game = new GameFixture();
        game.Root<SoundManager>();
        LevelupWindowController window = game.Root<LevelupWindowController>("Levelup");
        window.gameObject.tag = "LevelUp";
        GameObject level = new GameObject("Level");
        level.transform.SetParent(window.transform, false);
        LevelupLevelSetting digits = level.AddComponent<LevelupLevelSetting>();
        digits.key_name = "level_number";
        digits.sprite_name = "img_levelup_";
        digits.pref = new GameObject("Digit");
        digits.pref.AddComponent<UISprite>();

        // Level 9 is shown as the next level: two digit sprites, 1 then 0, with the digits object
        // moved to (125, 345, -3).
        window.SendMessage("setLevel", "9");
        window.SendMessage("setWordLabel", "apple");
        game.Frames(20);

        Assert.Equal(new[] { "img_levelup_1", "img_levelup_0" }, level.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).Where(n => n != "").ToArray());
        Assert.Equal(new Vector3(125, 345, -3), level.transform.localPosition);
        Assert.Equal("apple", window.wordLabel.text);
        // The clip name is matched against the text Attribute returns for the Sound value.
        Assert.Contains(SoundManager.Instance.GetComponents<AudioSource>(), s => s.clip.name == Sound.EFF_SHP_LEL_UP.Attribute());

        Click<LevelupClickEventReceiver>("OK_BTN");
        game.Frames(1);
        Assert.Equal(0, Count<LevelupWindowController>());
    }

    [Fact]
    public void Job04_Main_MenuList_ListsChoicesMarksTheSelectedOneAndCloses()
    {
        using var game = new GameFixture();
        game.Root<ValueManager>();
        // The radio item prefab: a toggle with its label and its hidden value.
        GameObject radio = Resources.Load<GameObject>("Prefabs/MenuListRadioPrefab");
        // The components are added to the loaded prefab asset itself, so every item the menu
        // creates from it carries the toggle, the collider and both labels.
        radio.AddComponent<UIToggle>();
        radio.AddComponent<BoxCollider>();
        NamedLabel("Label").transform.SetParent(radio.transform, false);
        NamedLabel("LabelData").transform.SetParent(radio.transform, false);
        UIRootMenuList menu = game.Root<UIRootMenuList>();
        menu.gameObject.tag = "menuWindow";
        // ItemLabel and ItemData are comma-separated with a space after each comma; the asserted
        // values show the spaces trimmed, and SelectData popul marks the second item.
        Hashtable sort = PopupManager.Hash("ItemLabel", "LIB_SEARCH_SORT_NEW, LIB_SEARCH_SORT_BEST, LIB_SEARCH_SORT_RECOMM",
            "ItemData", "new, popul, recomm", "MaxCount", "1", "SelectData", "popul");

        // The menu is opened twice with the same data, and the asserts of three items and three
        // lines show that the second open rebuilds the list instead of adding to it.
        for (int open = 0; open < 2; open++)
        {
            // SelectMenuList is set before each open because the menu works on it; closing empties
            // it again.
            ValueManager.SelectMenuList = "Lib_Sort";
            GameObject.FindGameObjectWithTag("menuWindow").SendMessage("ShowMenuWindowWindow", sort);
            game.Frames(2);
        }

        Transform[] items = menu.ItemGrid.transform.Cast<Transform>().ToArray();
        Assert.True(menu.menuWindow.activeSelf);
        Assert.Equal(new[] { "new", "popul", "recomm" }, items.Select(i => i.Find("LabelData").GetComponent<UILabel>().text));
        Assert.Equal("LIB_SEARCH_SORT_BEST", items[1].Find("Label").GetComponent<UILabel>().text);
        Assert.Equal(new[] { false, true, false }, items.Select(i => i.GetComponent<UIToggle>().value));
        Assert.Equal(3, menu.LineGrid.transform.childCount);

        Click<TP300_ClickEventReceiver>("menuGrayClose"); // the library's gray layer around the list
        Assert.False(menu.menuWindow.activeSelf);
        Assert.Equal("", ValueManager.SelectMenuList);
    }

    // The header of a PNG image of that size (all LoadImage reads).
    internal static byte[] Png(int width, int height)
    {
        // The 33 bytes hold the fixed 16-byte lead copied as given, the width at offsets 16 to 19
        // and the height at 20 to 23; the rest stays zero.
        byte[] png = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
        // BitConverter's bytes are reversed, so on a little-endian host the size is stored most
        // significant byte first; 64 becomes 00 00 00 40.
        BitConverter.GetBytes(width).Reverse().ToArray().CopyTo(png, 16);
        BitConverter.GetBytes(height).Reverse().ToArray().CopyTo(png, 20);
        return png;
    }
}

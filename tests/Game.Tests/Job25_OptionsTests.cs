/*
 * Exercises the MyOptionSetting scene, the first-run nation popup and a friend's profile card
 * inside GameFixture. Every test goes through Run, which restores the static server addresses,
 * request URL and language afterwards, because language changes rewrite them. Scene builds the
 * profile list, number displays, tab buttons and the Option panel, with its language grid and
 * toggle buttons, before any frame runs. Each option button is tagged with its own target name, so
 * Marked can find it and read its Background check mark. Tests click through the event receivers
 * or send OnClick directly, then check labels, PlayerPrefs, audio volumes, server requests and the
 * loaded level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 25: the MyOptionSetting scene. Its root btnMySettingEvent (tag MyoptSetting) shows the My tab (tp1050) or the
// Option panel, which carries OptionsController (tag option_window_controller) and its language list
// (OptionsGridController); buttons are MyoptButtonEvent / OptionsClickEventReceiver. The nation popup of the first
// run (NationController) and a friend's profile card (ProfileWindowController) are here too.
public class Job25_OptionsTests
{
    /// <summary>
    /// Ordered as ON/OFF pairs for music, effects and MP3. The bool arrays in the sound test follow
    /// this order.
    /// </summary>
    static readonly string[] SoundButtons = { "BG_SOUND_ON_BTN", "BG_SOUND_OFF_BTN", "EFFECT_SOUND_ON_BTN", "EFFECT_SOUND_OFF_BTN", "MP3_ON_BTN", "MP3_OFF_BTN" };

    // Consts, the request address and the language are static: put them back for the tests that follow.
    static void Run(string repliesCase, Action<GameFixture> test)
    {
        // Captured before the fixture is made, so the finally block restores them even when the
        // fixture or the test throws.
        string domain = Consts.domain_url, baseUrl = Consts.server_base_url, root = Consts.server_root, url = WWWFactory._url, language = Localization.language;
        try
        {
            using var game = new GameFixture(repliesCase);
            test(game);
        }
        finally
        {
            (Consts.domain_url, Consts.server_base_url, Consts.server_root, WWWFactory._url, Localization.language) = (domain, baseUrl, root, url, language);
            // The company phone and email are static too; one test sets the phone, and clearing
            // both keeps later tests from seeing it.
            ValueManager.MySetting_Company_Phone = ValueManager.MySetting_Company_Email = "";
        }
    }

    /// <summary>
    /// The tag equals the target name, so FindGameObjectWithTag finds the button. Background starts
    /// hidden, so a check mark shows only when the controller turns it on. The receiver's
    /// targetName routes the click.
    /// </summary>
    static GameObject OptionButton(GameObject button, string target)
    {
        button.tag = target;
        Part(button, "Background", typeof(UISprite)).SetActive(false);
        Part(button, null, typeof(BoxCollider), typeof(UIButton)).AddComponent<OptionsClickEventReceiver>().targetName = target;
        return button;
    }

    /// <summary>
    /// Throws if no object carries the tag, so it is only used for buttons Scene made.
    /// </summary>
    static bool Marked(string tag) => GameObject.FindGameObjectWithTag(tag).transform.Find("Background").gameObject.activeSelf;

    // The scene as it is built: the profile list's labels and numbers, the tab buttons, and the Option panel.
    static btnMySettingEvent Scene(GameFixture game, string loginType = "normal", string loggedIn = "Y", string firstTab = "YES")
    {
        Job23_ShopTests.Managers(game, "MyOptionSetting", loginType);
        SoundManager.PlaySoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH); // Main's music plays on
        // LOGIN_BEFORE_AFTER "N" counts as logged out; the guest test expects hidden tabs and an
        // exit to Login. MAIN_PROFILE_BTN "YES" starts on the My tab with its tp1050 fetch; tests
        // passing "NO" work with the Option panel.
        PlayerPrefs.SetString("LOGIN_BEFORE_AFTER", loggedIn);
        PlayerPrefs.SetString("MAIN_PROFILE_BTN", firstTab);
        GameObject root = new GameObject("MySetting") { tag = "MyoptSetting" };
        btnMySettingEvent my = root.AddComponent<btnMySettingEvent>();
        foreach (string label in new[] { "CompanyHomepage", "CompanyName", "LabelName", "LabelEmail", "btnTodayMessage/Label", "Dday/CompanyExpireDay", "BattlePercent" })
            Part(my.ListItem, label, typeof(UILabel));
        Part(my.ListItem, "NationIcon");
        Part(my.ListItem, "btnLevelCard/levelCard");
        // Each number display gets these settings and a Value label. Number reads that label, e.g.
        // "1,500" for points.
        foreach (GameObject number in new[] { my.pointvalue, my.levelValue, my.mybookValue, my.friendValue, my.cardValue, my.battleValue })
        {
            CommonNumberToSprite digits = number.AddComponent<CommonNumberToSprite>();
            (digits.isSystemStatus, digits.strSpriteName) = ("1", "Value");
            Part(number, "Value", typeof(UILabel));
        }
        Part(my.LevelGauge, null, typeof(UISprite));
        Part(my.btnTodayMessage, null, typeof(BoxCollider), typeof(UIButton));
        Part(my.battleBtn.gameObject, null, typeof(BoxCollider));
        // The card list and today's message prefabs are opened by btn_mycard and btn_todaymessage.
        my.CardList = Job29_CollectionTests.CollectionPrefab(typeof(CollectionUIGridInitialization));
        my.Todaymsg = Prefab("TodayMessageController");
        Part(my.Todaymsg.GetComponent<TodayMessageController>().grayLayer, null, typeof(BoxCollider), typeof(UITexture));

        GameObject panel = my.Option;
        panel.tag = "option_window_controller";
        OptionsController options = panel.AddComponent<OptionsController>();
        // SelectBtn starts hidden; the language button shows it, and choosing a language hides it
        // again.
        Part(options.menuPanel, "SelectBtn").SetActive(false);
        Part(options.grayLayer, null, typeof(UITexture));
        OptionsGridController list = options.menuWindow.AddComponent<OptionsGridController>();
        (list.NationParent, list.LineParent) = (Part(options.menuWindow, "RadioRoot", typeof(UIGrid)), Part(options.menuWindow, "RadioLines", typeof(UIGrid)));
        Part(options.menuWindow, "MenuBG");
        OptionButton(options.BattleInvationBtnOn, "BATTLE_INVATION_ON_BTN");
        OptionButton(options.BattleInvationBtnOff, "BATTLE_INVATION_OFF_BTN");
        foreach (string target in SoundButtons)
            OptionButton(Part(panel, target), target);
        // Template for one language row, with a label and a toggle whose receiver target is
        // Check1. The grid names the rows Checkbox<index>_<language>.
        GameObject row = Prefab("NationPrefab");
        Part(row, "Label", typeof(UILabel));
        Part(row, null, typeof(BoxCollider), typeof(UIToggle)).AddComponent<OptionsClickEventReceiver>().targetName = "Check1";
        return my;
    }

    static string Number(GameObject number) => number.transform.Find("Value").GetComponent<UILabel>().text;

    static string Item(btnMySettingEvent my, string path) => my.ListItem.transform.Find(path).GetComponent<UILabel>().text;

    [Fact]
    public void Job25_Options_ProfileTab_ShowsMemberStatsDdayAndButtons() => Run(null, game =>
    {
        ValueManager.MySetting_Company_Phone = "02-555-0100";
        btnMySettingEvent my = Scene(game);
        // Set after Scene but before any frame runs, so the battle button comes out disabled.
        ValueManager.getInstance.OnCompanyOption["use_battle_yn"] = "N";

        // The profile fills only after the tp1050 reply, so the test waits for the name.
        Assert.True(game.RunUntil(() => Item(my, "LabelName") == "Minji Kim"), "name: " + Item(my, "LabelName"));
        Assert.Equal("member@example.com", Item(my, "LabelEmail"));
        Assert.Equal("Sunny Academy", Item(my, "CompanyName"));
        Assert.Equal("www.sunny-academy.example", Item(my, "CompanyHomepage"));
        Assert.Equal("Hello, class!", Item(my, "btnTodayMessage/Label"));
        Assert.Equal("D-0", Item(my, "Dday/CompanyExpireDay"));
        Assert.Equal("75%", Item(my, "BattlePercent"));
        // The 75% label and the gauge's fillAmount of 0.75 come from the same reply.
        Assert.Equal(0.75f, my.LevelGauge.GetComponent<UISprite>().fillAmount);
        Assert.Equal(new[] { "1,500", "3", "7", "4", "12", "3" },
            new[] { my.pointvalue, my.levelValue, my.mybookValue, my.friendValue, my.cardValue, my.battleValue }.Select(Number));
        Assert.Equal("02-555-0100", my.CompanyPhone.text);
        Assert.Equal(("menu_my_on", true, false), (my.mySprite.spriteName, my.MY.activeSelf, my.Option.activeSelf));
        Assert.True(my.LogOutBtn.activeSelf);
        Assert.True(my.btnTodayMessage.GetComponent<UIButton>().isEnabled);
        Assert.False(my.battleBtn.isEnabled);

        // Today's message, edited here, is sent (tp1060) and the tab shows it again (tp1050).
        Click<MyoptButtonEvent>("btn_todaymessage");
        TodayMessageController today = UnityEngine.Object.FindObjectOfType<TodayMessageController>();
        Assert.Equal("Hello, class!", today.msgInput.text);
        today.msgInput.text = "Good morning!";
        // ok sends tp1060, then refetches tp1050 (the second count), and destroys the controller;
        // Unity's null overload makes the destroyed object compare false.
        today.SendMessage("ok");
        Assert.True(game.RunUntil(() => game.Server.Requests.Count(r => r == "/tp/interface/tp1050") == 2), "not refreshed");
        Assert.Contains("/tp/interface/tp1060", game.Server.Requests);
        Assert.False(today);

        // The tabs: My again fetches nothing; Option shows the panel.
        Click<MyoptButtonEvent>("MY_BTN");
        Click<MyoptButtonEvent>("OPT_BTN");
        game.Frames(2);
        // Still two fetches: returning to My does not request tp1050 again.
        Assert.Equal(2, game.Server.Requests.Count(r => r == "/tp/interface/tp1050"));
        Assert.Equal(("menu_options_on", false, true), (my.optSpite.spriteName, my.MY.activeSelf, my.Option.activeSelf));

        // The card button opens the collection popup.
        Click<MyoptButtonEvent>("btn_mycard");
        Assert.NotNull(GameObject.Find("ShopCollection"));
        // The card count button leaves for ShopDetail.
        Click<MyoptButtonEvent>("btn_cardcount");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ShopDetail"), "shop did not load");
    });

    [Fact]
    public void Job25_Options_GuestAndLoggedOut_HideTabsFetchNothingAndExitBack()
    {
        // A logged-in guest keeps the logout button and exits to Main. A logged-out normal member
        // has no logout and exits to Login.
        foreach (var (type, loggedIn, logout, back) in new[] { ("guest", "Y", true, "Main"), ("normal", "N", false, "Login") })
            Run(null, game =>
            {
                btnMySettingEvent my = Scene(game, type, loggedIn);
                // The second checkbox component must hide the same buttons as the scene root.
                MyAndSettingCheckbox checkbox = game.Root<MyAndSettingCheckbox>();
                game.Frames(2);
                Assert.Equal((false, false, logout), (my.myBtn.activeSelf, my.OptBtn.activeSelf, my.LogOutBtn.activeSelf));
                Assert.Equal((false, false, logout), (checkbox.myBtn.activeSelf, checkbox.OptBtn.activeSelf, checkbox.LogOutBtn.activeSelf));
                // Neither case fetches the profile.
                Assert.DoesNotContain("/tp/interface/tp1050", game.Server.Requests);
                Click<MyoptButtonEvent>("btn_exit");
                Assert.True(game.RunUntil(() => Application.loadedLevelName == back), back + " did not load");
            });
    }

    [Fact]
    public void Job25_Options_Sound_ShowsSavedChoicesAndSavesNewOnes() => Run(null, game =>
    {
        // Music saved as off while the other two keys are unset. The marks come out as music OFF
        // and effects ON, with neither MP3 button marked.
        PlayerPrefs.SetString("BG_SOUND", "N");
        Scene(game, firstTab: "NO");
        game.Frames(2);
        Assert.Equal(new[] { false, true, true, false, false, false }, SoundButtons.Select(Marked));
        Assert.Equal("1.6.4", GameFixture.Label("ProgramVersion"));

        foreach (string target in new[] { "BG_SOUND_ON_BTN", "EFFECT_SOUND_OFF_BTN", "MP3_ON_BTN" })
            GameObject.FindGameObjectWithTag(target).SendMessage("OnClick");

        Assert.Equal(("Y", "N", "Y"), (PlayerPrefs.GetString("BG_SOUND"), PlayerPrefs.GetString("EFFECT_SOUND"), PlayerPrefs.GetString("MP3_SOUND")));
        Assert.Equal(new[] { true, false, false, true, true, false }, SoundButtons.Select(Marked));
        // Looping sources play at 0.3 and all others at 0.
        Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), s => Assert.Equal(s.loop ? 0.3f : 0f, s.volume));

        GameObject.FindGameObjectWithTag("BG_SOUND_OFF_BTN").SendMessage("OnClick");
        Assert.Equal("N", PlayerPrefs.GetString("BG_SOUND"));
        // Turning music off again silences only the looping sources.
        Assert.All(SoundManager.Instance.GetComponents<AudioSource>().Where(s => s.loop), s => Assert.Equal(0f, s.volume));
    });

    /// <summary>
    /// Only the rows named Checkbox, in child order, so index 4 is English and index 3 is Thai.
    /// </summary>
    static GameObject[] Rows() => GameObject.Find("RadioRoot").transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith("Checkbox")).ToArray();

    [Fact]
    public void Job25_Options_Language_ListsNationsAndSwitchesLanguageAndAddress() => Run(null, game =>
    {
        PlayerPrefs.SetString("Language", "Korean");
        // The domain is set before Scene so the language change has a known base to rebuild
        // addresses from.
        Consts.domain_url = "https://www.learnapp.example";
        Scene(game, firstTab: "NO");
        game.Frames(2);
        Assert.Equal(new[] { "Checkbox0_Korean", "Checkbox1_Chinese", "Checkbox2_Japanese", "Checkbox3_Thai", "Checkbox4_English", "Checkbox5_Vietnamese" }, Rows().Select(r => r.name));
        Assert.Equal("中國語", Rows()[1].transform.Find("Label").GetComponent<UILabel>().text);
        Assert.Equal("한국어", GameFixture.Label("ProgramLabel"));

        // Opening the language menu shows SelectBtn and checks only the saved Korean row.
        Click<OptionsClickEventReceiver>("PROGRAM_LAN_BTN");
        Assert.True(GameObject.Find("SelectBtn"));
        Assert.Equal(new[] { true, false, false, false, false, false }, Rows().Select(r => r.GetComponent<UIToggle>().value));

        // Choosing English saves it as both app and study language and updates Localization. It
        // also rebuilds server_base_url as domain + "/tp/interface/" and server_root as domain +
        // "/tp", and WWWFactory._url follows. The domain is unchanged here, so there is no logout
        // request and the scene stays.
        Rows()[4].SendMessage("OnClick");
        Assert.Equal(("English", "English", "English"), (PlayerPrefs.GetString("Language"), PlayerPrefs.GetString("STUDY_LANGUAGE"), Localization.language));
        Assert.Equal("English", GameFixture.Label("ProgramLabel"));
        Assert.Equal(new[] { false, false, false, false, true, false }, Rows().Select(r => r.GetComponent<UIToggle>().value));
        Assert.Null(GameObject.Find("SelectBtn"));
        Assert.Equal(("https://www.learnapp.example/tp/interface/", "https://www.learnapp.example/tp"), (Consts.server_base_url, Consts.server_root));
        Assert.Equal(Consts.server_base_url, WWWFactory._url);
        game.Frames(20);
        Assert.Equal("MyOptionSetting", Application.loadedLevelName);
        Assert.DoesNotContain("/tp/interface/tp1052", game.Server.Requests);
    });

    [Fact]
    public void Job25_Options_LanguageMovingToAnotherDomain_LogsOutToLogin() => Run(null, game =>
    {
        PlayerPrefs.SetString("LOGIN_TOKEN", "login-token-1001");
        // With this domain, choosing Thai ends in a logout: tp1052, cleared token, password-save
        // flag N and the Login scene.
        Consts.domain_url = "https://www.eduservice.example"; // as TodoCheck leaves it
        Scene(game, firstTab: "NO");
        game.Frames(2);

        Rows()[3].SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Login"), "Login did not load");
        Assert.Contains("/tp/interface/tp1052", game.Server.Requests);
        Assert.Equal(("Thai", "", "N"), (PlayerPrefs.GetString("Language"), PlayerPrefs.GetString("LOGIN_TOKEN"), PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK")));
        Assert.False(ValueManager.isLoggedIn);
    });

    [Fact]
    public void Job25_Options_BattleInvitation_ShownSavedAndSent() => Run(null, game =>
    {
        Scene(game, firstTab: "NO");
        // Set after Scene but before any frame runs, so the panel marks ON.
        ValueManager.getInstance.OnBattleInvationOption = "Y";
        game.Frames(2);
        Assert.Equal((true, false), (Marked("BATTLE_INVATION_ON_BTN"), Marked("BATTLE_INVATION_OFF_BTN")));

        // The OFF button sends tp1053 and stores N, moving the mark.
        GameObject.FindGameObjectWithTag("BATTLE_INVATION_OFF_BTN").SendMessage("OnClick");

        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1053")), "not sent");
        Assert.Equal("N", ValueManager.getInstance.OnBattleInvationOption);
        Assert.Equal((false, true), (Marked("BATTLE_INVATION_ON_BTN"), Marked("BATTLE_INVATION_OFF_BTN")));
    });

    [Fact]
    public void Job25_Options_BattleInvitation_GuestAndLoggedOutCannotChange() => Run(null, game =>
    {
        // A guest who is logged out gets both battle buttons disabled and neither one marked; the
        // panel is activated by hand.
        btnMySettingEvent my = Scene(game, "guest", "N", "NO");
        my.Option.SetActive(true);
        game.Frames(2);

        OptionsController options = my.Option.GetComponent<OptionsController>();
        Assert.False(options.BattleInvationBtnOn.GetComponent<UIButton>().isEnabled);
        Assert.False(options.BattleInvationBtnOff.GetComponent<BoxCollider>().enabled);
        Assert.Equal((false, false), (Marked("BATTLE_INVATION_ON_BTN"), Marked("BATTLE_INVATION_OFF_BTN")));
    });

    [Fact]
    public void Job25_Options_Logout_ClearsTokensAndReturnsToLogin() => Run(null, game =>
    {
        PlayerPrefs.SetString("LOGIN_TOKEN", "login-token-1001");
        PlayerPrefs.SetString("SECURE_TOKEN", "secure-token-1001");
        // Logout must clear both tokens, set the password-save flag to N and reset isLoggedIn
        // before loading Login.
        ValueManager.isLoggedIn = true;
        Scene(game);
        game.Frames(2);

        Click<MyoptButtonEvent>("btn_logout");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Login"), "Login did not load");
        Assert.Contains("/tp/interface/tp1052", game.Server.Requests);
        Assert.Equal(("", "", "N"), (PlayerPrefs.GetString("LOGIN_TOKEN"), PlayerPrefs.GetString("SECURE_TOKEN"), PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK")));
        Assert.False(ValueManager.isLoggedIn);
    });

    [Fact]
    public void Job25_Options_Logout_RefusedShowsMessageAndStays() => Run("logout_refused", game =>
    {
        PlayerPrefs.SetString("LOGIN_TOKEN", "login-token-1001");
        Scene(game);
        game.Frames(2);

        Click<MyoptButtonEvent>("btn_logout");

        Assert.True(game.RunUntil(() => Job23_ShopTests.Alert == "Logout failed, try again."), "alert: " + Job23_ShopTests.Alert);
        game.Frames(20);
        Assert.Equal("MyOptionSetting", Application.loadedLevelName);
        Assert.Equal("login-token-1001", PlayerPrefs.GetString("LOGIN_TOKEN"));
    });

    [Fact]
    public void Job25_Options_Photo_PickedPngIsShownAndUploaded() => Run(null, game =>
    {
        btnMySettingEvent my = Scene(game);
        game.Frames(2);
        // The photo button hands the profile texture to PhotoGalleryManager for the picked image.
        Click<MyoptButtonEvent>("btn_profile");
        Assert.Same(my.myProfileTexture, PhotoGalleryManager.texture);
        string photo = Path.Combine(game.DataPath, "photo.png");
        // A 64 x 48 PNG lets the shown texture be checked by its size.
        File.WriteAllBytes(photo, Job04_MainTests.Png(64, 48));
        Environment.SetEnvironmentVariable("GAME_GALLERY_IMAGE", photo);
        try
        {
            my.PickImage(); // the photo button's picker; the device's gallery stand-in picks the file set above
            Assert.True(game.RunUntil(() => game.Requests("tp1051") == 1), "photo not sent");
            Assert.True(my.myProfileTexture.mainTexture is Texture2D { width: 64, height: 48 }, "photo not shown");
            Assert.Equal(photo, my.imagePath);
        }
        finally { Environment.SetEnvironmentVariable("GAME_GALLERY_IMAGE", null); }
    });

    // The first run's nation popup (Prefabs/UserNationChoice, tag nationPopup), made by TodoCheck before any request.
    [Fact]
    public void Job25_Options_FirstRunNation_PickRequiredThenLanguageSavedAndVersionChecked() => Run(null, game =>
    {
        Job23_ShopTests.Managers(game, "TodoCheck");
        game.Root<NetworkCheck>();
        GameObject popup = Prefab("UserNationChoice");
        popup.tag = "nationPopup";
        NationController nation = popup.AddComponent<NationController>();
        Part(nation.grayLayer, null, typeof(BoxCollider), typeof(UITexture));
        Part(popup, "PopupBG");
        Part(popup, "NationList");
        popup.AddComponent<NationFlagList>().NationFlagParent = Part(popup, "NationList/GridRoot", typeof(UIGrid));
        GameObject flag = Prefab("NationFlagItem");
        Part(flag, null, typeof(UIToggle), typeof(BoxCollider)).AddComponent<NationClickEventReceiver>().targetName = "NationFlag";
        Part(flag, "NationBG", typeof(UISprite));
        Part(flag, "NationLabelImg", typeof(UISprite));
        // The guide finger prefab's root, the parent of FingerSprite, carries the mover.
        Part(Prefab("GuideFinger"), "FingerSprite", typeof(UISprite)).transform.parent.gameObject.AddComponent<GuideFingerMove>();
        new GameObject("TodoCheck") { tag = "TodoCheck" }.AddComponent<TodoCheck>();

        // Six flags, one per language, fill the grid.
        Assert.True(game.RunUntil(() => GameObject.Find("NationPopup/NationList/GridRoot")?.transform.childCount == 6), "no nation list");
        // Finishing with no flag chosen shows the guide finger and saves no language.
        Click<NationClickEventReceiver>("FINISH");
        Assert.NotNull(GameObject.Find("NationList/GuideFinger(Clone)"));
        Assert.Equal("", PlayerPrefs.GetString("Language"));

        // The fifth flag is English; finishing now saves it for the app and for study and shows
        // the NATION_FINISH alert. The version check tp1000 waits for that alert's OK.
        GameObject.Find("GridRoot").transform.GetChild(4).SendMessage("OnClick");
        Click<NationClickEventReceiver>("FINISH");
        Assert.Equal(("English", "English"), (PlayerPrefs.GetString("Language"), PlayerPrefs.GetString("STUDY_LANGUAGE")));
        Assert.Equal("NATION_FINISH", Job23_ShopTests.Alert);
        Assert.DoesNotContain("/tp/interface/tp1000", game.Server.Requests);

        PopupManager.AlertWindowOKEvent();
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1000")), "no version check");
        Assert.Null(GameObject.Find("NationPopup"));
    });

    // A friend's profile card (Prefabs/ProfileWindowController), as the friend list opens it.
    static ProfileWindowController ProfileCard(GameFixture game, System.Collections.Hashtable friend)
    {
        Job23_ShopTests.Managers(game, "MyFriendList");
        // The tag is set on the prefab, so the instantiated card carries it.
        Prefab("ProfileWindowController").tag = "profile_window_controller";
        var card = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ProfileWindowController"))).GetComponent<ProfileWindowController>();
        // Assigned after Instantiate; the card shows these values within the two frames that
        // follow.
        ValueManager.getInstance.letterHashValues = friend;
        game.Frames(2);
        return card;
    }

    [Fact]
    public void Job25_Options_ProfileCard_ShowsFriendAddsAndCloses() => Run(null, game =>
    {
        ProfileWindowController card = ProfileCard(game, PopupManager.Hash("member_no", "1002", "member_name", "Jisoo Park", "member_email", "jisoo@example.com"));
        Assert.Equal(("Jisoo Park", "jisoo@example.com"), (card.nameLabel.text, card.emailLabel.text));

        // Adding the friend sends tp2073 and alerts that the friend was added.
        Click<ClickEventReceiver>("ProfileWindow_Add_Button");
        Assert.True(game.RunUntil(() => Job23_ShopTests.Alert == "FRIEND_POPUP_DEF_ADDED_FRIEND"), "alert: " + Job23_ShopTests.Alert);
        Assert.Contains("/tp/interface/tp2073", game.Server.Requests);

        // The message window opens, with the friend's member_no still in letterHashValues.
        Click<ClickEventReceiver>("ProfileWindow_Message_Button");
        Assert.NotNull(GameObject.Find("FriendSendMessageWindowController"));
        Assert.Equal("1002", ValueManager.getInstance.letterHashValues["member_no"]);

        Click<ClickEventReceiver>("ProfileWindow_Close_Button");
        // Closing destroys the card at the end of the frame.
        game.Frames(1);
        Assert.False(card);
    });
}

using UnityEngine;
using Xunit;
using static GameFixture;

// Job 1: the Login scene's controllers, joined as the game joins them: the title's buttons (MainClickEventReceiver
// "LoginBtn"/"GuestBtn") send initLogin/GuestLogin to the "Login" object; the login popup's LoginButton sends tp1010.
public class Job01_LoginTests
{
    /// <summary>
    /// Returns the title button after its first frame, so Start has already run for the managers,
    /// Login and the button; callers click it with SendMessage("OnClick").
    /// </summary>
    static MainClickEventReceiver LoginScene(GameFixture game, string buttonName = "LoginBtn")
    {
        // The saved e-mail, token and save choice "Y" send the title button down the stored-token
        // route (tp1011) in the first test; tests that want another route overwrite
        // LOGIN_PW_SAVE_CHECK after this helper returns.
        PlayerPrefs.SetString("LOGIN_EMAIL", "member@example.com");
        PlayerPrefs.SetString("LOGIN_TOKEN", "login-token-old");
        PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "Y");
        // A static flag, so it is set here rather than left as an earlier test wrote it; the tests
        // expect it true after success or the consent route and false after a rejected token.
        ValueManager.isLoggedIn = false;
        game.Managers("Login");
        game.Root<Login>();
        // The receiver picks its action from targetName, so the object's name and targetName are
        // both the button name, "LoginBtn" or "GuestBtn".
        MainClickEventReceiver button = game.Root<MainClickEventReceiver>(buttonName);
        button.targetName = buttonName;
        game.Frames(1);
        return button;
    }

    // The login popup (Prefabs/PopupLogin) as LoginButton looks it up: e-mail and password inputs, the save checkbox.
    static LoginButton LoginPopup(GameFixture game, bool saveChecked = true)
    {
        // Awake has already made the popup's child objects, so their input, toggle and label
        // components are added before the frame below runs Start, which restores the saved e-mail
        // and save choice.
        LoginButton popup = game.Root<LoginButton>();
        popup.goEmailInput.AddComponent<UIInput>();
        popup.goPasswordInput.AddComponent<UIInput>();
        // startsActive is only the checkbox's default: when LOGIN_PW_SAVE_CHECK already holds a
        // choice, that choice wins, as the saved-email test shows.
        popup.checkboxState.AddComponent<UIToggle>().startsActive = saveChecked;
        popup.CapsLockLabel.AddComponent<UILabel>();
        game.Frames(1);
        return popup;
    }

    /// <summary>
    /// No frame runs here, so callers run frames or RunUntil before asserting.
    /// </summary>
    static void TypeAndClick(LoginButton popup, string email, string password)
    {
        popup.goEmailInput.GetComponent<UIInput>().value = email;
        popup.pwdInput.value = password;
        popup.SendMessage("OnClick");
    }

    [Fact]
    public void Job01_Login_StoredToken_AutoLoginSavesTokensAndLoadsMain()
    {
        using var game = new GameFixture();
        MainClickEventReceiver button = LoginScene(game);

        button.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main"), "Main did not load");
        Assert.Contains("/tp/interface/tp1011", game.Server.Requests);
        // The old token written by LoginScene is replaced by the renewed one.
        Assert.Equal("login-token-1001-renewed", PlayerPrefs.GetString("LOGIN_TOKEN"));
        Assert.Equal("secure-token-1001", PlayerPrefs.GetString("SECURE_TOKEN"));
        Assert.Equal(game.Server.Url.Replace("http://", "ws://") + "/battle", PlayerPrefs.GetString("SESSION_SERVER"));
        Assert.Equal("normal", PlayerPrefs.GetString("LOGIN_TYPE"));
        Assert.True(ValueManager.isLoggedIn);
    }

    [Fact]
    public void Job01_Login_RejectedToken_ShowsServerMessageAndStaysOnLogin()
    {
        using var game = new GameFixture("login_rejected");
        MainClickEventReceiver button = LoginScene(game);
        PopupLabels();

        button.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "This login token is no longer valid."),
            "alert shows: " + GameFixture.Label("AlertMsgLabel"));
        // Thirty more frames give any late scene load time to happen before checking that the game
        // stayed on Login and kept the old token.
        game.Frames(30);
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.Equal("login-token-old", PlayerPrefs.GetString("LOGIN_TOKEN"));
        Assert.False(ValueManager.isLoggedIn);
    }

    [Fact]
    public void Job01_Login_Email_SavesMemberOptionsAndLoadsMain()
    {
        using var game = new GameFixture("login_email");
        LoginScene(game);
        LoginButton popup = LoginPopup(game);

        // Enter in the password field adds a newline, which is dropped.
        TypeAndClick(popup, " member@example.com\t", "secret!1\n");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main"), "Main did not load");
        Assert.Contains("/tp/interface/tp1010", game.Server.Requests);
        Assert.Equal("member@example.com", PlayerPrefs.GetString("LOGIN_EMAIL"));
        Assert.Equal("login-token-1001", PlayerPrefs.GetString("LOGIN_TOKEN"));
        Assert.Equal("Y", PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK"));
        Assert.Equal("EXPERT", PlayerPrefs.GetString("SENTENCE_MODE"));
        Assert.Equal("Y", PlayerPrefs.GetString("VOCA_BASIC_TUTORIAL_PLAYED"));
        Assert.Equal("BASIC", PlayerPrefs.GetString("DICTATION_MODE"));
        Assert.Equal("N", PlayerPrefs.GetString("CHECK_UPDATE_YN"));
        Assert.Equal("N", ValueManager.getInstance.OnBattleInvationOption);
        Assert.Equal(2, ValueManager.getInstance.noticeValues.Count);
        Assert.True(ValueManager.isLoggedIn);
    }

    [Fact]
    public void Job01_Login_Email_TermsNotAcceptedOpensConsentPopup()
    {
        using var game = new GameFixture("login_terms");
        LoginScene(game);
        LoginButton popup = LoginPopup(game);

        TypeAndClick(popup, "member@example.com", "secret!1");

        // Terms not yet accepted open the consent popup (ConditionSetting) instead of loading
        // Main, while the player already counts as logged in.
        Assert.True(game.RunUntil(() => Object.FindObjectOfType<ConditionSetting>() != null), "no consent popup");
        game.Frames(10);
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.True(ValueManager.isLoggedIn);
    }

    [Fact]
    public void Job01_Login_Email_EmptyEmailOrUnsupportedPasswordAlertsWithoutRequest()
    {
        using var game = new GameFixture();
        LoginScene(game);
        PopupLabels();
        LoginButton popup = LoginPopup(game);

        // An e-mail of only a space and a tab counts as empty; the expected alert texts are
        // localization keys.
        TypeAndClick(popup, " \t", "secret!1");
        game.Frames(2);
        Assert.Equal("MAIN_BTN_LOGIN_ENTER_EMAIL", GameFixture.Label("AlertMsgLabel"));

        // A password with Hangul characters fails the keyboard-type check, and neither refused
        // attempt reaches the server.
        TypeAndClick(popup, "member@example.com", "비밀번호1");
        game.Frames(2);
        Assert.Equal("MAIN_BTN_LOGIN_KEYBOARD_TYPE_ERROR", GameFixture.Label("AlertMsgLabel"));
        Assert.DoesNotContain("/tp/interface/tp1010", game.Server.Requests);
    }

    [Fact]
    public void Job01_Login_SavedEmail_RestoredAndUncheckedChoiceKept()
    {
        using var game = new GameFixture();
        LoginScene(game);
        // Set after the title button's first frame but before the popup exists, so the popup's
        // Start sees "N" and unchecks the box despite its checked default.
        PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");

        LoginButton popup = LoginPopup(game);

        Assert.Equal("member@example.com", popup.goEmailInput.GetComponent<UIInput>().value);
        Assert.False(popup.checkboxState.GetComponent<UIToggle>().value);
        Assert.Equal("", GameFixture.Label("LoginButton/CapsLockLabel"));

        // No saved choice yet: the checkbox's default becomes the saved choice.
        PlayerPrefs.DeleteKey("LOGIN_PW_SAVE_CHECK");
        // A second popup in the same scene: with the key deleted, its Start stores the checkbox
        // default, so saveChecked true yields "Y".
        LoginPopup(game, saveChecked: true);
        Assert.Equal("Y", PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK"));
    }

    [Fact]
    public void Job01_Login_SaveUnchecked_TitleButtonOpensLoginPopupAndDropsToken()
    {
        using var game = new GameFixture();
        MainClickEventReceiver button = LoginScene(game);
        // With "N", the title button skips the stored-token login: it opens the login popup and
        // clears the token but keeps the e-mail.
        PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");

        button.SendMessage("OnClick");
        game.Frames(2);

        Assert.NotNull(GameObject.Find("PopupLogin(Clone)"));
        Assert.Equal("", PlayerPrefs.GetString("LOGIN_TOKEN"));
        Assert.Equal("member@example.com", PlayerPrefs.GetString("LOGIN_EMAIL"));
        Assert.DoesNotContain("/tp/interface/tp1011", game.Server.Requests);
    }

    // The title's guest button, with the guest reply of the given case; the popups' labels are made.
    static GameFixture GuestLogin(string repliesCase)
    {
        // The caller's using disposes this fixture. The click is sent without running frames, so
        // callers wait with RunUntil.
        var game = new GameFixture(repliesCase);
        MainClickEventReceiver button = LoginScene(game, "GuestBtn");
        PopupLabels();
        button.SendMessage("OnClick");
        return game;
    }

    [Fact]
    public void Job01_Login_Guest_NewGuestSavesGuestKeysAndLoadsMain()
    {
        using var game = GuestLogin("guest_ok");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main"), "Main did not load");
        Assert.Contains("/tp/interface/tp1010", game.Server.Requests);
        Assert.Equal("guest-token-7", PlayerPrefs.GetString("GUEST_LOGIN_TOKEN"));
        Assert.Equal("guest-secure-7", PlayerPrefs.GetString("GUEST_SECURE_TOKEN"));
        Assert.Equal("guest7@guest", PlayerPrefs.GetString("GUEST_LOGIN_EMAIL"));
        Assert.Equal("guest", PlayerPrefs.GetString("LOGIN_TYPE"));
        Assert.Equal("", PlayerPrefs.GetString("SECURE_TOKEN"));
    }

    [Fact]
    public void Job01_Login_Guest_1008AsksToJoinAndOkOpensSignUp()
    {
        using var game = GuestLogin("guest_1008");

        // Code 1008 brings a select popup with the server's message; its OK opens the sign-up
        // popup.
        Assert.True(game.RunUntil(() => GameFixture.Label("SelectMsgLabel") == "Guest seats are full."), GameFixture.Label("SelectMsgLabel"));
        PopupManager.ForwardOKEvent();
        Assert.NotNull(GameObject.Find("PopupRegist(Clone)"));
    }

    [Fact]
    public void Job01_Login_Guest_1001ShowsExpiredAlertWhoseOkOpensSignUp()
    {
        using var game = GuestLogin("guest_1001");

        // Code 1001 shows the expiry key rather than the server text, and the alert's OK also
        // opens sign-up.
        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_EXCEP_MSG_GUEST_USE_EXPIRE"), GameFixture.Label("AlertMsgLabel"));
        PopupManager.AlertWindowOKEvent();
        Assert.NotNull(GameObject.Find("PopupRegist(Clone)"));
    }

    [Fact]
    public void Job01_Login_Guest_OtherCodeShowsCodeAndMessage()
    {
        using var game = GuestLogin("guest_other");

        // Any other code shows the code and the server's message joined by a newline, and the game
        // stays on Login.
        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "9000\nService is under maintenance."), GameFixture.Label("AlertMsgLabel"));
        Assert.Equal("Login", Application.loadedLevelName);
    }

    [Fact]
    public void Job01_Login_BackKey_AsksBeforeQuittingOnceUntilCancelled()
    {
        using var game = new GameFixture();
        LoginScene(game);
        PopupLabels();

        Input.Press(KeyCode.Escape);
        game.Frames(1);
        Assert.Equal("COM_MSG_PROGRAM_EXIT", GameFixture.Label("SelectMsgLabel"));
        // The count after the first question is kept rather than assumed to be one.
        int windows = Object.FindObjectsOfType<SelectWindowController>().Length;

        Input.Press(KeyCode.Escape);
        game.Frames(1);
        Assert.Equal(windows, Object.FindObjectsOfType<SelectWindowController>().Length);

        // After cancel, Escape asks again and the count rises by one, so a new window is made;
        // quitting waits for OK.
        PopupManager.ForwardCancelEvent();
        Input.Press(KeyCode.Escape);
        game.Frames(1);
        Assert.Equal(windows + 1, Object.FindObjectsOfType<SelectWindowController>().Length);
        Assert.False(EngineHost.QuitRequested);

        PopupManager.ForwardOKEvent();
        Assert.True(EngineHost.QuitRequested);
    }
}

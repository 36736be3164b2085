using UnityEngine;
using Xunit;

// Job 1: token auto-login through the Login scene's controller, joined as the game joins it:
// the title's login button (MainClickEventReceiver "LoginBtn") sends initLogin to the "Login" object.
public class Job01_LoginTests
{
    static MainClickEventReceiver LoginScene(GameFixture game)
    {
        PlayerPrefs.SetString("LOGIN_EMAIL", "member@example.com");
        PlayerPrefs.SetString("LOGIN_TOKEN", "login-token-old");
        PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "Y");
        ValueManager.isLoggedIn = false;
        game.LoadScene("Login");
        game.Root<SoundManager>();
        game.Root<ValueManager>();
        game.Root<SceneManager>();
        game.Root<PopupManager>();
        game.Root<LoadingManager>();
        game.Root<Login>();
        MainClickEventReceiver button = game.Root<MainClickEventReceiver>("LoginBtn");
        button.targetName = "LoginBtn";
        game.Frames(1);
        return button;
    }

    [Fact]
    public void Job01_Login_StoredToken_AutoLoginSavesTokensAndLoadsMain()
    {
        using var game = new GameFixture();
        MainClickEventReceiver button = LoginScene(game);

        button.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main"), "Main did not load");
        Assert.Contains("/tp/interface/tp1011", game.Server.Requests);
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
        // The alert prefab's message label, which PopupManager looks up by name.
        GameObject alertLabel = new GameObject("AlertMsgLabel");
        alertLabel.AddComponent<UILabel>();
        alertLabel.AddComponent<UILocalize>();

        button.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "This login token is no longer valid."),
            "alert shows: " + GameFixture.Label("AlertMsgLabel"));
        game.Frames(30);
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.Equal("login-token-old", PlayerPrefs.GetString("LOGIN_TOKEN"));
        Assert.False(ValueManager.isLoggedIn);
    }
}

using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;

// Job 3: the TodoCheck scene picks the service domain, rebuilds Consts and WWWFactory's address, checks the version
// (tp1000), then loads Login.
public class Job03_TodoCheckTests
{
    static TodoCheck TodoScene(GameFixture game, string email = "member@example.com")
    {
        PlayerPrefs.SetString("LOGIN_EMAIL", email);
        game.Managers("TodoCheck");
        game.Root<NetworkCheck>();
        PopupLabels();
        return game.Root<TodoCheck>();
    }

    // The domain is static: put it back for the tests that follow.
    static void Run(string repliesCase, System.Action<GameFixture> test)
    {
        // All four fields are read before the fixture is created, because the scene rewrites them
        // while the test runs, as the first test's asserts show.
        string domain = Consts.domain_url, baseUrl = Consts.server_base_url, root = Consts.server_root, url = WWWFactory._url;
        try
        {
            using var game = new GameFixture(repliesCase);
            test(game);
        }
        finally
        {
            Consts.domain_url = domain; Consts.server_base_url = baseUrl; Consts.server_root = root; WWWFactory._url = url;
        }
    }

    [Fact]
    public void Job03_TodoCheck_PicksServiceDomainChecksVersionThenLoadsLogin() => Run(null, game =>
    {
        TodoCheck todo = TodoScene(game);

        // The loading message is also the failure text, so a timeout reports what the scene was
        // showing instead.
        Assert.True(game.RunUntil(() => todo.LoadingMessage.text == "Version Check ..."), todo.LoadingMessage.text);
        Assert.Equal("https://www.eduservice.example", Consts.domain_url);
        Assert.Equal("https://www.eduservice.example/tp/interface/", Consts.server_base_url);
        Assert.Equal("https://www.eduservice.example/tp", Consts.server_root);
        // WWWFactory's address must be the rebuilt base URL itself, not just any URL on the same
        // domain.
        Assert.Equal(Consts.server_base_url, WWWFactory._url);
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Login"), "Login did not load");
        Assert.Contains("/tp/interface/tp1000", game.Server.Requests);
        Assert.Equal("1.6.4", PlayerPrefs.GetString("PROGRAM_VERSION"));
        // Only popup_seq is compared, in order, so the event list must hold exactly two
        // hashtables, 21 then 22.
        Assert.Equal(new[] { "21", "22" }, ValueManager.getInstance.beforeEvent.Cast<System.Collections.Hashtable>().Select(e => e["popup_seq"]));
        Assert.False(ValueManager.isLoggedIn);
    });

    [Fact]
    public void Job03_TodoCheck_UpdateOffered_CancelGoesOnToLogin() => Run("todo_update", game =>
    {
        TodoScene(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("SelectMsgLabel") == "COM_MSG_LATEST_VERSION"), "no update offer");
        // Thirty frames with the offer up show that the scene does not move on by itself; only the
        // cancel sends it to Login.
        game.Frames(30);
        Assert.Equal("TodoCheck", Application.loadedLevelName);
        PopupManager.ForwardCancelEvent();
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Login"), "Login did not load");
    });

    [Fact]
    public void Job03_TodoCheck_UpdatesSwitchedOff_NoOffer() => Run("todo_update", game =>
    {
        // With CHECK_UPDATE_YN at N, the update replies pass without an offer, and the stored
        // version comes from those replies rather than from the plain path's.
        PlayerPrefs.SetString("CHECK_UPDATE_YN", "N");
        TodoScene(game);

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Login"), "Login did not load");
        Assert.NotEqual("COM_MSG_LATEST_VERSION", GameFixture.Label("SelectMsgLabel"));
        Assert.Equal("1.7.0", PlayerPrefs.GetString("PROGRAM_VERSION"));
    });

    [Fact]
    public void Job03_TodoCheck_FirstRun_AsksStudyNationBeforeAnyRequest() => Run(null, game =>
    {
        TodoScene(game, email: "");

        Assert.True(game.RunUntil(() => GameObject.Find("NationPopup") != null), "no nation popup");
        // The extra thirty frames give the scene time to send a request, so the tp1000 check below
        // proves that nothing was sent while the popup waits.
        game.Frames(30);
        Assert.DoesNotContain("/tp/interface/tp1000", game.Server.Requests);
        Assert.Equal("TodoCheck", Application.loadedLevelName);
    });

    [Fact]
    public void Job03_TodoCheck_ServiceRefused_AlertsAndStays() => Run("todo_closed", game =>
    {
        TodoScene(game);

        // A refused service shows COM_MSG_PROVIDE_SERVICE, and the following frames confirm that
        // the scene stays put.
        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_PROVIDE_SERVICE"), "no alert");
        game.Frames(30);
        Assert.Equal("TodoCheck", Application.loadedLevelName);
    });
}

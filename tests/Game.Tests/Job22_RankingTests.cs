/*
 * Builds a ranking scene by hand and checks what the ranking controllers list, title and send. Row
 * makes tagged row prefabs whose labels are bound to reply fields, and RowPrefabs puts one in each
 * prefab field of a grid initializer. Ranking and LastWeek add the objects each controller looks
 * up by name, then start the controller. The tests run frames until labels or row counts settle
 * and count requests to tp2130. Replies are changed with game.Reply, or by deleting a reply file,
 * to reach the paging, error and network cases.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;
using Object = UnityEngine.Object;

// Job 22: the Ranking scene through WeekRankingController (found by name; tab and menu buttons are
// WeekRankingClickEventReceiver / MenuClickEventReceiver), last week's popup (Prefabs/LastWeekRankingController,
// tagged last_ranking_controller, as Main opens it) and the ranking-change popup after a chapter clear.
public class Job22_RankingTests
{
    // A ranking row prefab: name and e-mail labels found by tag, rank and score labels, and a mark of its kind.
    static GameObject Row(string kind)
    {
        // Every row carries the RankingItem tag, so Rows() counts rows from all grids in the scene
        // at once.
        GameObject row = StudyScene.Prefab(kind);
        row.tag = "RankingItem";
        // The mark is named after the prefab field, for example "myItemPrefabsMark", so a test can
        // tell which prefab built a row by finding "<row>/<field>Mark".
        Obj(kind + "Mark", row);
        Obj("Name", row, typeof(UILabel), typeof(SettingText)).tag = "name_label";
        Obj("Email", row, typeof(UILabel), typeof(SettingText4Email)).tag = "email_label";
        Obj("Rank", row, typeof(UILabel), typeof(SettingText));
        Obj("Score", row, typeof(UILabel), typeof(SettingText));
        // key_name ties each label to a field of a reply entry; the many-rows test builds entries
        // with exactly these fields: rank, member_name and member_email.
        foreach (var (label, key) in new[] { ("Name", "member_name"), ("Rank", "rank"), ("Score", "score") })
            row.transform.Find(label).GetComponent<SettingText>().key_name = key;
        row.transform.Find("Email").GetComponent<SettingText4Email>().key_name = "member_email";
        // The width of 120 is the base of the e-mail offsets asserted later: 120 + 6 + 10 in the
        // weekly list and 120 + 10 in last week's list.
        row.transform.Find("Name").GetComponent<UILabel>().width = 120;
        return row;
    }

    static void RowPrefabs(MonoBehaviour grid)
    {
        // Fields are found by name through reflection, so this works for both the weekly and
        // last-week grid initializers as long as both declare these four public fields.
        foreach (string field in new[] { "itemPrefabs", "myItemPrefabs", "itemBattlePrefabs", "myItemBattlePrefabs" })
        {
            var f = grid.GetType().GetField(field);
            // The prefab the grid already holds is destroyed before its replacement is set, so
            // only the tagged rows built here can be instantiated.
            Object.DestroyImmediate((GameObject)f.GetValue(grid));
            f.SetValue(grid, Row(field));
        }
    }

    // The scene's menus and title, found by name; the radio roots with their "all" checkbox.
    static void Menus(params string[] menus)
    {
        GameObject window = Obj("MainWindow", null);
        Obj("NODATA", window);
        Obj("SelectBtn", Obj("MenuPanel", null)).SetActive(false);
        foreach (string name in menus)
        {
            // Each menu root gets a background sprite and a RadioLines/Line sprite.
            GameObject menu = Obj(name, null);
            Obj("MenuBG", menu, typeof(UISprite));
            Obj("Line", Obj("RadioLines", menu), typeof(UISprite));
        }
        Obj("MainTitle", null, typeof(UISprite));
    }

    static WeekRankingController Ranking(GameFixture game)
    {
        Job05_LibraryTests.Managers(game, "Ranking");
        Menus("Menu", "Menu_Battle");
        Obj("MenuWindow", null);
        Obj("Label", Obj("DdayBtn", null, typeof(UIButton)), typeof(UILabel));
        StudyScene.Prefab("RankingPaging").AddComponent<PageController>();
        GameObject go = new GameObject("WeekRankingController");
        // The object is inactive while components are added, so the controller's Awake and Start
        // wait until SetActive(true) below. By then its scroll view, sprites, checkboxes and row
        // prefabs are in place.
        go.SetActive(false);
        WeekRankingController ranking = go.AddComponent<WeekRankingController>();
        ranking.scrollPanel.gameObject.AddComponent<UIScrollView>();
        ranking.scrollPanel.tag = "scroll_panel";
        ranking.BackGround.AddComponent<UISprite>();
        ranking.grayLayer.AddComponent<UITexture>();
        // Both radio roots need a Checkbox_ALL toggle; the weekly test expects the world radio's
        // one to be on.
        foreach (GameObject radio in new[] { ranking.RadioRoot, ranking.RadioRoot_battle }) Obj("Checkbox_ALL", radio, typeof(UIToggle));
        RowPrefabs(ranking._uigrid.gameObject.AddComponent<WeekRankingUIGridInitialization>());
        go.SetActive(true);
        return ranking;
    }

    static int Rows() => GameObject.FindGameObjectsWithTag("RankingItem").Length;

    [Fact]
    public void Job22_Ranking_WorldWeek_MyRowFirstThenTopThree_AndCountdown()
    {
        using var game = new GameFixture();
        WeekRankingController ranking = Ranking(game);

        Assert.True(game.RunUntil(() => Rows() == 4), "ranking not listed");
        Assert.Equal("Minji Kim", GameFixture.Label("_uigrid/0/Name"));
        Assert.Equal("member", GameFixture.Label("_uigrid/0/Email"));
        Assert.Equal("7", GameFixture.Label("_uigrid/0/Rank"));
        Assert.NotNull(GameObject.Find("_uigrid/0/myItemPrefabsMark"));
        Assert.NotNull(GameObject.Find("_uigrid/1/itemPrefabsMark"));
        Assert.Equal("3400", GameFixture.Label("_uigrid/1/Score"));
        // Row 1 is another player's row, and its e-mail label sits right of the name label's 120
        // width plus 6 and 10.
        Assert.Equal(120 + 6 + 10, GameObject.Find("_uigrid/1/Email").transform.localPosition.x);
        Assert.Equal("ranking_title_weekly", GameObject.Find("MainTitle").GetComponent<UISprite>().spriteName);
        Assert.Equal("menu_world_on", ranking.worldBtnSprite.spriteName);
        Assert.True(ranking.RadioRoot.transform.Find("Checkbox_ALL").GetComponent<UIToggle>().value);
        Assert.Null(GameObject.Find("MoreButton"));
        Assert.Null(GameObject.Find("MainWindow/NODATA"));
        // The countdown is hh:mm:ss, optionally after "D-<days> ".
        Assert.Matches(@"^(D-\d+ )?\d\d:\d\d:\d\d$", GameFixture.Label("DdayBtn/Label"));
    }

    [Fact]
    public void Job22_Ranking_ScopesAndSkillMenu_ReloadOnceEach()
    {
        using var game = new GameFixture();
        WeekRankingController ranking = Ranking(game);
        Assert.True(game.RunUntil(() => Rows() == 4));

        // The same tab is clicked twice. Together with the first load this gives two tp2130
        // requests, and the five extra frames show no third one arrives.
        Click<WeekRankingClickEventReceiver>("ACADEMY_BTN");
        Click<WeekRankingClickEventReceiver>("ACADEMY_BTN");
        Assert.True(game.RunUntil(() => game.Requests("tp2130") == 2 && Rows() == 4));
        game.Frames(5);
        Assert.Equal(2, game.Requests("tp2130"));
        Assert.Equal("ranking_title_campus", GameObject.Find("MainTitle").GetComponent<UISprite>().spriteName);
        Assert.Equal("menu_campus_on", ranking.campusBtnSprite.spriteName);

        // The battle tab swaps to the battle prefabs: the first row has the my-row battle mark and
        // row 3 the other-player battle mark.
        Click<WeekRankingClickEventReceiver>("BATTLE_BTN");
        Assert.True(game.RunUntil(() => GameObject.Find("_uigrid/0/myItemBattlePrefabsMark") != null), "battle rows not listed");
        Assert.NotNull(GameObject.Find("_uigrid/3/itemBattlePrefabsMark"));
        Assert.Equal("ranking_title_battle", GameObject.Find("MainTitle").GetComponent<UISprite>().spriteName);

        Click<WeekRankingClickEventReceiver>("SELECT_BTN");
        Assert.NotNull(GameObject.Find("MenuPanel/SelectBtn"));
        // Picking a skill in the select menu hides SelectBtn and sends the fourth tp2130 request.
        Click<MenuClickEventReceiver>("Check_VO");
        Assert.Null(GameObject.Find("MenuPanel/SelectBtn"));
        Assert.True(game.RunUntil(() => game.Requests("tp2130") == 4 && Rows() == 4), "skill not loaded");
    }

    [Fact]
    public void Job22_Ranking_ManyRows_PagesOfTwentyOnlyFirstPageHasMyRow()
    {
        using var game = new GameFixture();
        // 25 entries with pages of twenty: page 1 holds 20 rows and page 2 the last 5, so the
        // total page label reads 2.
        game.Reply("tp2130", "{ \"result_code\": \"0000\", \"list\": [" + string.Join(",", Enumerable.Range(1, 25)
            .Select(i => "{ \"rank\": \"" + i + "\", \"member_name\": \"Player " + i + "\", \"member_email\": \"p" + i + "@example.com\" }")) + "] }");
        Ranking(game);

        Assert.True(game.RunUntil(() => Rows() == 20), "first page not listed");
        Assert.Equal("1", GameFixture.Label("MoreButton/CurrentPage"));
        Assert.Equal("2", GameFixture.Label("MoreButton/TotalPage"));

        // The paging button is built here rather than in the scene. Reusing it with PREV_BTN after
        // NEXT_BTN goes back to page 1.
        GameObject next = new GameObject("next");
        PageClickEventController page = next.AddComponent<PageClickEventController>();
        page.ListType = "ranking";
        page.targetName = "NEXT_BTN";
        next.SendMessage("OnClick");
        Assert.Equal(5, Rows());
        // Rows keep their list index as name, so page 2 runs from "_uigrid/20" to "_uigrid/24" and
        // holds no my-row mark.
        Assert.Equal("Player 25", GameFixture.Label("_uigrid/24/Name"));
        Assert.Null(GameObject.Find("_uigrid/20/myItemPrefabsMark"));
        Assert.Equal("2", GameFixture.Label("MoreButton/CurrentPage"));

        page.targetName = "PREV_BTN";
        next.SendMessage("OnClick");
        Assert.Equal(20, Rows());
        Assert.NotNull(GameObject.Find("_uigrid/0/myItemPrefabsMark"));
    }

    [Fact]
    public void Job22_Ranking_ErrorReply_ShowsCodeAndMessage()
    {
        using var game = new GameFixture();
        // A non-"0000" result_code is shown as the code, a newline and result_message, and no rows
        // are listed.
        game.Reply("tp2130", "{ \"result_code\": \"2131\", \"result_message\": \"Ranking is being counted.\" }");
        Ranking(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") != ""), "no alert");
        Assert.Equal("2131\nRanking is being counted.", GameFixture.Label("AlertMsgLabel"));
        Assert.Equal(0, Rows());
    }

    // Last week's popup as Main opens it: the prefab (tagged) and the scene objects it finds by name.
    static void LastWeek(GameFixture game)
    {
        Job05_LibraryTests.Managers(game, "Main");
        Menus("SelectBox", "SelectBox_Battle");
        // Last week's grid is a plain scene object named Grid, so its rows are found as
        // "Grid/<index>".
        RowPrefabs(Obj("Grid", null, typeof(UIGrid)).AddComponent<LastWeekRankingUIGridInitialization>());
        GameObject prefab = StudyScene.Prefab("LastWeekRankingController");
        prefab.tag = "last_ranking_controller";
        LastWeekRankingController popup = prefab.GetComponent<LastWeekRankingController>();
        popup.scrollPanel.gameObject.AddComponent<UIScrollView>();
        popup._BackGround.AddComponent<UISprite>();
        foreach (GameObject radio in new[] { popup.RadioRoot, popup.RadioRoot_battle }) Obj("Checkbox_ALL", radio, typeof(UIToggle));
        // The tagged prefab stays as it is and its clone runs the popup, as Main opens it.
        Object.Instantiate(prefab);
    }

    [Fact]
    public void Job22_Ranking_LastWeekPopup_ListsAndOkPostponesToWeekEnd()
    {
        using var game = new GameFixture();
        LastWeek(game);

        Assert.True(game.RunUntil(() => Rows() == 3), "last week not listed");
        Assert.Equal("Minji Kim", GameFixture.Label("Grid/0/Name"));
        Assert.NotNull(GameObject.Find("Grid/0/myItemPrefabsMark"));
        Assert.Equal("Minho Choi", GameFixture.Label("Grid/2/Name"));
        Assert.Equal(120 + 10, GameObject.Find("Grid/2/Email").transform.localPosition.x);

        Click<LastWeekRankingClickEventReceiver>("OK_BTN");
        game.Frames(1);

        Assert.Null(GameObject.FindGameObjectWithTag("last_ranking_controller"));
        // Days to this week's Saturday: for a Wednesday, (6 - 3 + 7) % 7 = 3; on a Saturday it is
        // 0, which is today. The saved value must start with that date.
        DateTime saturday = DateTime.Now.AddDays(((int)DayOfWeek.Saturday - (int)DateTime.Now.DayOfWeek + 7) % 7);
        Assert.StartsWith(saturday.ToString("yyyyMMdd"), PlayerPrefs.GetString("IS_LAST_WEEK_RANKING"));
    }

    [Fact]
    public void Job22_Ranking_LastWeekUnreachable_ShowsNetworkAlert()
    {
        using var game = new GameFixture();
        // Without the tp2120 reply file the request fails, and the popup shows the fixed network
        // alert instead of rows.
        File.Delete(Path.Combine(game.Server.RepliesFolder, "tp2120.json"));
        LastWeek(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") != ""), "no alert");
        Assert.Equal("Network 오류입니다.\n서버관리자에게 문의하세요.", GameFixture.Label("AlertMsgLabel"));
        Assert.Equal(0, Rows());
    }

    /// <summary>
    /// Collects the sprite names of every UISprite under the named score object, in hierarchy
    /// order.
    /// </summary>
    static string[] Digits(string score) => GameObject.Find(score).GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray();

    [Fact]
    public void Job22_Ranking_RankChange_SwapsPanelsAndRollsEachScoreToTheOthers()
    {
        using var game = new GameFixture();
        Job05_LibraryTests.Managers(game, "ChapterClear");
        StudyScene.Prefab("Number").AddComponent<UISprite>();
        GameObject prefab = StudyScene.Prefab("RankingChangeController");
        prefab.tag = "RankingChange";
        foreach (string n in new[] { "01", "02" })
            Obj("Score_" + n, Obj("Ranking_" + n, prefab), typeof(RankingEffectScore));
        // Ranking_01, Ranking_02, Score_01 and Score_02 are each tagged with their own name so the
        // controller can find them by tag.
        foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true)) if (t.name.Contains("_0")) t.tag = t.name;
        Object.Instantiate(prefab);

        // The first hash fills myName and the second beforeName, as the two label checks below
        // show.
        RankingChangeController.Instance.RankingChangeFadeIn(PopupManager.Hash("member_name", "Minji Kim", "hi_score", "1250"),
            PopupManager.Hash("member_name", "Jisoo Lee", "hi_score", "1190"));
        game.Frames(90);

        Assert.Equal("Minji Kim", GameFixture.Label("RankingChangeController(Clone)/myName"));
        Assert.Equal("Jisoo Lee", GameFixture.Label("RankingChangeController(Clone)/beforeName"));
        // Each score slot rolls up to the other player's score, as the panels swap places.
        Assert.Equal(new[] { "img_join_num1", "img_join_num10", "img_join_num1", "img_join_num9", "img_join_num0" }, Digits("Ranking_01/Score_01"));
        Assert.Equal(new[] { "img_join_num1", "img_join_num10", "img_join_num2", "img_join_num5", "img_join_num0" }, Digits("Ranking_02/Score_02"));
        // Positions after the 90 frames, where the two panels end once they have swapped places.
        Assert.Equal(new Vector3(-37f, 120f, -10f), GameObject.Find("Ranking_01").transform.localPosition);
        Assert.Equal(new Vector3(100f, -97f, -1f), GameObject.Find("Ranking_02").transform.localPosition);

        // OK on the popup destroys it, so no object with the RankingChange tag is left after a
        // frame.
        Click<RankingClickEventReceiver>("OKBtn");
        game.Frames(1);
        Assert.Null(GameObject.FindGameObjectWithTag("RankingChange"));
    }

    // Scores and ranks drawn in digit sprites: a tiny fraction keeps its digits, and a shorter number
    // drawn over a longer one leaves none of the longer one's digits.
    [Fact]
    public void Job22_Ranking_NumberSprites_TinyFractionAndShorterNumberRedrawn()
    {
        using var game = new GameFixture();
        StudyScene.Prefab("numberToImage").AddComponent<UISprite>();
        // Drops the four-character "num_" prefix from each child's sprite name and reverses the
        // child order, so the result reads in written order, as the asserted arrays show.
        string[] Digits(CommonNumberToSprite number) => Enumerable.Range(0, number.transform.childCount)
            .Select(i => number.transform.GetChild(i).GetComponent<UISprite>().spriteName.Substring(4)).Reverse().ToArray();
        CommonNumberToSprite fraction = game.Root<CommonNumberToSprite>(), score = game.Root<CommonNumberToSprite>();
        foreach (CommonNumberToSprite number in new[] { fraction, score })
            (number.isSystemStatus, number.strSpriteName) = ("", "num_");

        // Seven sprites, one per character of "0.00002", so the value is drawn from the string as
        // given.
        fraction.NumberToString("0.00002");
        Assert.Equal(new[] { "0", "12", "0", "0", "0", "0", "2" }, Digits(fraction));
        // A four-digit number followed by a two-digit one on the same object must leave exactly
        // two children.
        score.DontDestroyNumberToString("1234", "");
        score.DontDestroyNumberToString("56", "");
        Assert.Equal(new[] { "5", "6" }, Digits(score));
    }
}

/*
 * Drives the chapter-clear, book-clear and failed-study screens against canned server replies and
 * checks what each one shows and which scene it opens next. Each test builds its scene by hand
 * from named GameObjects: the static helpers create the study buttons, number displays, star
 * parent and prefabs first, and then add the scene component with its RankingList wired. The scene
 * is then run frame by frame until the expected state appears. The lookup helpers (Text, Panel,
 * Passed, Stars) find objects by name path, so the names given while building must match the paths
 * read back.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 19: study results. ChapterClear (TP407_ChapterClear, tp4070) after a passed chapter, ServiceClear
// (TP408_EducationClear, tp4080) after a finished book, and the try-again panel of a failed study.
// The default replies: points +20 / 1,250 / 3,480, three stars and a high score, two ranking rows; no study
// is bought. In `study_bought` all but speak are, and voca 12/12, svoca 4/4 and lc 5/5 are passed, gram 3/10
// and dic 0/0 are not.
public class Job19_StudyResultTests
{
    /// <summary>
    /// Every expected array below follows this order: voca, svoca, gram, speak, lc, dic.
    /// StudyButtons also builds its panels in this order.
    /// </summary>
    static readonly string[] Kinds = { "voca", "svoca", "gram", "speak", "lc", "dic" };

    // The six study buttons: a panel each, its progress label, the button and its passed mark.
    static GameObject StudyButtons(string listName)
    {
        // The list name differs per scene, so Panel and Passed can tell the chapter-clear list
        // from the book-clear list.
        GameObject list = new GameObject(listName);
        foreach (string kind in Kinds)
        {
            GameObject panel = Part(list, "TP300_btn_" + kind, typeof(UIPanel));
            Part(panel, "txt_count", typeof(UILabel));
            // The button needs a collider, UIButton and click receiver so that
            // SendMessage("OnClick") reaches it and its isEnabled flag can be read.
            CommonClickReceiver button = Part(panel, "btn_education", typeof(UISprite), typeof(BoxCollider), typeof(UIButton), typeof(CommonClickReceiver))
                .GetComponent<CommonClickReceiver>();
            button.targetName = "btn_edu_kind";
            // All six buttons share one target name and differ only by value, for example
            // "gram_study".
            button.targetValue = kind + "_study";
            // The enabled flag of this sprite is what Passed reads as the study's passed mark.
            Part(button.gameObject, "education_clear", typeof(UISprite));
        }
        return list;
    }

    /// <summary>
    /// Each name becomes a number display with a child label called "Number", so the shown value
    /// can be read at a path such as "MemberPlusScore/Number".
    /// </summary>
    static void Points(params string[] names)
    {
        foreach (string name in names)
        {
            CommonNumberToSprite number = Part(new GameObject(name), null, typeof(CommonNumberToSprite)).GetComponent<CommonNumberToSprite>();
            number.isSystemStatus = "1";
            number.strSpriteName = "Number";
            Part(number.gameObject, "Number", typeof(UILabel));
        }
    }

    /// <summary>
    /// The GameScoreStar prefab starts as icon_star_off, so Stars counts only the stars the scene
    /// turned on. The Item_Battle_Friend prefab supplies the ranking rows counted under
    /// BattleRanking's grid.
    /// </summary>
    static void Common(string starParent)
    {
        new GameObject(starParent);
        Part(Prefab("GameScoreStar"), null, typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_star_off";
        Part(Prefab("Item_Battle_Friend"), null, typeof(UIPanel));
    }

    static TP407_ChapterClear ChapterClear(GameFixture game)
    {
        Managers(game, "ChapterClear", "svoca");
        Points("MemberPlusScore", "MemberPointScore", "TotalScore");
        new GameObject("Sprite_plus_point");
        new GameObject("Sprite_point");
        StudyButtons("ChapterClearBookEduList");
        // The last-chapter test reads the enabled flag of this UIPanel to see whether "previous"
        // is still offered.
        Part(new GameObject("btn_prev"), null, typeof(BoxCollider), typeof(UIButton), typeof(UIPanel));
        Common("TP407_StarCount");
        // The object initializer sets the tag before AddComponent runs, so the component's Awake
        // already sees a tagged root.
        TP407_ChapterClear clear = new GameObject("UIRootChapterClear") { tag = "RootChapterClear" }.AddComponent<TP407_ChapterClear>();
        // BattleRanking is added to the component's own RankingList, so the test can later count
        // its grid children.
        clear.RankingList.AddComponent<BattleRanking>();
        return clear;
    }

    static string Text(string path)
    {
        // Throws if the path is not found. The callers only read labels after a RunUntil has shown
        // the scene is ready.
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    static Transform Panel(string listName, string kind)
    {
        return GameObject.Find(listName).transform.Find("TP300_btn_" + kind);
    }

    static bool Passed(string listName, string kind)
    {
        // Reads the passed mark as the enabled flag of the education_clear sprite, not as its
        // active state.
        return Panel(listName, kind).Find("btn_education/education_clear").GetComponent<UISprite>().enabled;
    }

    static int Stars(string parent)
    {
        // Counts only lit stars, so 0 means no star was turned on, as in the ranking-change test.
        return GameObject.Find(parent).GetComponentsInChildren<UISprite>().Count(s => s.spriteName == "icon_star_on");
    }

    [Fact]
    public void Job19_ChapterClear_ShowsPointsStarsRankingAndPassedStudiesFirst_NextGoesToTheNextChapter()
    {
        using var game = new GameFixture("study_bought");
        TP407_ChapterClear clear = ChapterClear(game);

        // The tests wait for three lit stars before reading the points, so the results have
        // arrived by then.
        Assert.True(game.RunUntil(() => Stars("TP407_StarCount") == 3), "no stars");
        Assert.Equal("20", Text("MemberPlusScore/Number"));
        Assert.Equal("1,250", Text("MemberPointScore/Number"));
        Assert.Equal("3,480", Text("TotalScore/Number"));
        Assert.Equal(2, clear.RankingList.GetComponent<BattleRanking>().grid.transform.childCount);
        // In study_bought speak is not bought but still shows 0/8; only its button is disabled.
        Assert.Equal(new[] { "12/12", "4/4", "3/10", "0/8", "5/5", "0/0" },
            Kinds.Select(k => Panel("ChapterClearBookEduList", k).Find("txt_count").GetComponent<UILabel>().text));
        Assert.Equal(new[] { true, true, false, false, true, false }, Kinds.Select(k => Passed("ChapterClearBookEduList", k)));
        // Passed studies first, then the rest in their order; four are shown, the arrows reach the other two.
        Assert.Equal(new[] { 0f, 130f, 390f, 520f, 260f, 650f }, Kinds.Select(k => Panel("ChapterClearBookEduList", k).localPosition.x));
        // Slots 0 to 3 are shown: voca at 0, svoca at 130, lc at 260 and gram at 390. Speak (520)
        // and dic (650) sit past the fourth slot and are hidden.
        Assert.Equal(new[] { true, true, true, false, true, false }, Kinds.Select(k => Panel("ChapterClearBookEduList", k).gameObject.activeSelf));
        // Speak is the one study left unbought, so its button is disabled.
        Assert.False(Panel("ChapterClearBookEduList", "speak").Find("btn_education").GetComponent<UIButton>().isEnabled);
        Assert.True(game.RunUntil(() => clear._HighScore.activeSelf), "no high score");

        Click<TP407_ClickEventReceiver>("btn_chapter_next");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "StudyManager"), "scene: " + Application.loadedLevelName);
        // After a passed chapter the next button opens StudyManager with the chapter code moved
        // on.
        Assert.Equal("C0104", ValueManager.getInstance.hashValue["chapter_code"]);
    }

    [Fact]
    public void Job19_ChapterClear_LastChapter_NoPreviousAndNextGoesToServiceClear()
    {
        // The reply also carries empty ranking infos (no change): the stars are shown.
        using var game = new GameFixture("chapter_last");
        ChapterClear(game);

        Assert.True(game.RunUntil(() => Stars("TP407_StarCount") == 3), "no stars");
        // On the last chapter the previous button's panel ends up disabled.
        Assert.True(game.RunUntil(() => !GameObject.Find("btn_prev").GetComponent<UIPanel>().enabled), "previous still offered");
        // Previous is clicked before next to show it leads nowhere: the scene still ends at
        // ServiceClear and the chapter code stays C0103.
        Click<TP407_ClickEventReceiver>("btn_chapter_prev");
        Click<TP407_ClickEventReceiver>("btn_chapter_next");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ServiceClear"), "scene: " + Application.loadedLevelName);
        Assert.Equal("C0103", ValueManager.getInstance.hashValue["chapter_code"]);
    }

    [Fact]
    public void Job19_ChapterClear_RankingOvertaken_ShowsTheChangeInsteadOfStars()
    {
        using var game = new GameFixture("chapter_rank_up");
        ChapterClear(game);

        // The overtaking reply opens the ranking-change view with the player's row and the
        // overtaken row.
        Assert.True(game.RunUntil(() => RankingChangeController.Instance != null && RankingChangeController.Instance.myName.text == "Mina"), "no ranking change");
        Assert.Equal("Joon", RankingChangeController.Instance.beforeName.text);
        // Thirty frames give the stars time to appear if they were going to; the count must still
        // be zero.
        game.Frames(30);
        Assert.Equal(0, Stars("TP407_StarCount"));
    }

    [Fact]
    public void Job19_ChapterClear_UnpassedStudyButton_StartsThatStudysChapter()
    {
        using var game = new GameFixture();
        ChapterClear(game);
        Assert.True(game.RunUntil(() => Stars("TP407_StarCount") == 3), "no stars");

        // Gram is unpassed, so its button starts that study in StudyManager with kind and chapter
        // code set, instead of opening a list.
        Panel("ChapterClearBookEduList", "gram").Find("btn_education").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "StudyManager"), "scene: " + Application.loadedLevelName);
        Assert.Equal("gram", ValueManager.getInstance.hashValue["study_kind"]);
        Assert.Equal("C0303", ValueManager.getInstance.hashValue["chapter_code"]);
    }

    [Fact]
    public void Job19_ChapterClear_PassedStudyButton_OpensItsChapterList()
    {
        using var game = new GameFixture("study_bought");
        ChapterClear(game);
        Assert.True(game.RunUntil(() => Stars("TP407_StarCount") == 3), "no stars");

        // Lc is passed (5/5), so its button opens ChapterList for that study instead of starting
        // it.
        Panel("ChapterClearBookEduList", "lc").Find("btn_education").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterList"), "scene: " + Application.loadedLevelName);
        Assert.Equal("lc", ValueManager.getInstance.hashValue["study_kind"]);
    }

    static TP408_EducationClear ServiceClear(GameFixture game)
    {
        Managers(game, "ServiceClear", "svoca");
        Part(new GameObject("txt_title"), null, typeof(UILabel));
        StudyButtons("ServiceClearBookEduList");
        Common("TP408_StarCount");
        GameObject root = new GameObject("UIRootEducationClear") { tag = "RootEducationClear" };
        // The root stays inactive while the component is added, so TP408_EducationClear's Awake
        // and later calls wait until BattleRanking sits on its RankingList.
        root.SetActive(false);
        TP408_EducationClear clear = root.AddComponent<TP408_EducationClear>();
        clear.RankingList.AddComponent<BattleRanking>();
        root.SetActive(true);
        return clear;
    }

    [Fact]
    public void Job19_ServiceClear_ShowsTheFinishedBookStarsAndPassedStudiesFirst()
    {
        using var game = new GameFixture("study_bought");
        TP408_EducationClear clear = ServiceClear(game);

        // A finished book shows two stars here, where the chapter clear showed three.
        Assert.True(game.RunUntil(() => Stars("TP408_StarCount") == 2), "no stars");
        Assert.Equal("Speed Vocabulary", Text("txt_title"));
        Assert.True(clear.books.enabled);
        Assert.Equal("library_list_book_label_finish", clear.books.spriteName);
        Assert.Equal(2, clear.RankingList.GetComponent<BattleRanking>().grid.transform.childCount);
        Assert.Equal(new[] { true, false, true, false, false, true }, Kinds.Select(k => Passed("ServiceClearBookEduList", k)));
        // The passed studies voca, gram and dic take 0, 130 and 260. The others keep their order
        // after them: svoca 390, speak 520, lc 650.
        Assert.Equal(new[] { 0f, 390f, 130f, 520f, 650f, 260f }, Kinds.Select(k => Panel("ServiceClearBookEduList", k).localPosition.x));
    }

    [Fact]
    public void Job19_ServiceClear_ErrorReply_AlertsAndOkGoesToMain()
    {
        using var game = new GameFixture("service_clear_error");
        ServiceClear(game);

        // An error result code ends in the system-failure alert. Its OK button returns to Main.
        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_EXCEP_MSG_SYSTEM_FAILURE"), "no alert");
        Click<ClickEventReceiver>("AlertWindow_OK_Button");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main"), "scene: " + Application.loadedLevelName);
    }

    // A study whose last life runs out: the gauge shows the try-again panel, as in dictation.
    static Study_TimeGauage_Manager FailedStudy(GameFixture game, string missionSeq)
    {
        Managers(game, "Dictation", "dic");
        // mission_seq decides where the try-again List button goes: "0" leads to ChapterList, "5"
        // to MissionChapterList.
        ValueManager.getInstance.hashValue["mission_seq"] = missionSeq;
        Study_TimeGauage_Manager gauge = Gauge(new GameObject("TimeGauge"));
        // One frame lets the gauge run its first update before it is restarted.
        game.Frames(1);
        gauge.SendMessage("ReStartTimeGauage");
        // The static total time is set between the restart and the start, so the start uses it.
        Study_TimeGauage_Manager.fTotalTime = 10f;
        gauge.SendMessage("StartTimeGauage");
        // Three lost lives spend the last one, and the gauge then activates its TryAgain panel at
        // once.
        for (int i = 0; i < 3; i++)
            gauge.SendMessage("LoseLifeTimeGauage");
        return gauge;
    }

    [Fact]
    public void Job19_TryAgain_AfterTheLastLife_OffersListReplayNext_ListGoesToTheChapterList()
    {
        using var game = new GameFixture();
        Study_TimeGauage_Manager gauge = FailedStudy(game, "0");
        Study_TryAgain_Manager panel = gauge.TryAgain.GetComponent<Study_TryAgain_Manager>();

        Assert.True(gauge.TryAgain.activeSelf);
        // The panel shows before its buttons. The List, Replay and Next buttons appear only after
        // some frames.
        Assert.False(panel.BtnList.activeSelf);
        Assert.True(game.RunUntil(() => panel.BtnList.activeSelf), "no buttons");
        Assert.True(panel.BtnReplay.activeSelf && panel.BtnNext.activeSelf);
        // The static life count reads 3 again once the panel is up.
        Assert.Equal(3, Study_TimeGauage_Manager.iLifeCount);

        Click<Study_TryAgain_EventReceiver>("btn_List");
        // Clicking List hides the panel at once, before the ChapterList scene has loaded.
        Assert.False(gauge.TryAgain.activeSelf);
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterList"), "scene: " + Application.loadedLevelName);
    }

    [Fact]
    public void Job19_TryAgain_InAMission_ListGoesToTheMissionChapters()
    {
        using var game = new GameFixture();
        FailedStudy(game, "5");

        // Only the tag is waited for here, since this test does not keep the gauge it got back.
        Assert.True(game.RunUntil(() => GameObject.FindGameObjectWithTag("Study_TryAgain") != null), "no try-again panel");
        Click<Study_TryAgain_EventReceiver>("btn_List");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "MissionChapterList"), "scene: " + Application.loadedLevelName);
    }
}

/*
 * Drives the mission screens inside GameFixture, one scene per test: the week, the day's list, a
 * chapter's sentences and the chapter-clear reward. Each test queues canned tp1200 replies where
 * needed and builds the scene objects and prefabs by hand, so that each script finds the child
 * paths it searches for. It then pumps frames with RunUntil or Frames and checks labels, sprite
 * names, PlayerPrefs, request counts and the loaded level. P and S create nested paths on demand,
 * and WeekReply, Week and DayList prepare the week and day screens. Reward registers the popup
 * prefab that both the day list and the chapter-clear test open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;
using Object = UnityEngine.Object;

// Job 24: the Mission scene through MissionMultiscreen (tagged missionMain; buttons are MissionButtonEvent),
// the day's list (MissionListController), the chapter's sentences (MissionChapterList) and the reward popup
// (Prefabs/MissionClear with MissionReward). Prefab contents are built here as the scripts look them up.
public class Job24_MissionsTests
{
    // The object at that path under root, made where missing, with the parts added.
    static GameObject P(GameObject root, string path, params Type[] parts)
    {
        // Walks the slash-separated path one segment at a time. Transform.Find with a single name
        // reuses an existing direct child, and only a missing one is created, so P(item,
        // "Object/BG") followed by P(item, "Object/rank_sprite") share one Object node. Components
        // are added to the last node on every call.
        Transform t = root.transform;
        foreach (string name in path.Split('/'))
            t = t.Find(name) ?? Obj(name, t.gameObject).transform;
        foreach (Type part in parts) t.gameObject.AddComponent(part);
        return t.gameObject;
    }

    // A mission week runs Monday to Sunday.
    static readonly DateTime Monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));

    /// <summary>
    /// The invariant culture keeps the digits fixed whatever the machine's culture. The reply's
    /// mission_date values and the asserted OnMissionDate use this same text.
    /// </summary>
    static string Ymd(DateTime d) => d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

    // This week's reply: Monday finished with three medals, Sunday not played; the ranking of n members.
    static void WeekReply(GameFixture game, string prevMedal, int members)
    {
        // Doubled braces are literal braces for string.Format. The placeholders are the date, the
        // attend medal, the completed chapter count, the completed sentence count and the played
        // flag, while the totals stay at 3 chapters and 24 sentences.
        string day = "{{ \"mission_date\": \"{0}\", \"attend_medal\": \"{1}\", \"complete_chap_count\": \"{2}\", \"chap_count\": \"3\", \"complete_sent_count\": \"{3}\", \"sent_count\": \"24\", \"play_yn\": \"{4}\" }}";
        // Member 1 gets rank 4 and every other member gets rank i - 1, with total_medal 30 - i.
        // With 25 members, member 2 holds rank 1 and member 25 holds rank 24, which the ranking
        // test reads on the second page.
        string ranks = string.Join(",", Enumerable.Range(1, members).Select(i => "{ \"rank\": \"" + (i == 1 ? 4 : i - 1) + "\", \"member_name\": \"Member " + i + "\", \"total_medal\": \"" + (30 - i) + "\", \"week_medal\": \"2\" }"));
        // my_rank 4 and total_medal 12 feed the week header. mission_list holds only Monday and
        // Sunday, so the other five days have no entry. prev_medal_info_yn decides whether the
        // weekly result popup opens, and its attend_medal 5 and total_medal 9 are the digits that
        // popup shows.
        game.Reply("tp1200", "{ \"result_code\": \"0000\", \"rank_info\": { \"my_rank\": \"4\", \"total_medal\": \"12\", \"week_medal\": \"3\" }, \"mission_list\": ["
            + string.Format(day, Ymd(Monday), 3, 3, 24, "Y") + "," + string.Format(day, Ymd(Monday.AddDays(6)), 0, 0, 0, "N") + "], \"rank_list\": [" + ranks
            + "], \"prev_medal_info_yn\": \"" + prevMedal + "\", \"prev_medal_info\": { \"attend_medal\": \"5\", \"week_medal\": \"2\", \"total_medal\": \"9\" } }");
    }

    /// <summary>
    /// Every state object gets the children its script may fill: End and Ing each get a completion
    /// and a total label, End also gets a medal sprite, Ing a slider bar and Future a label. The
    /// BoxCollider is what the Sunday assertion reads as enabled or disabled.
    /// </summary>
    static GameObject DayButton(GameObject parent, int i)
    {
        MissionWeekDayButtonSetting day = Obj("Day" + i, parent, typeof(BoxCollider)).AddComponent<MissionWeekDayButtonSetting>();
        foreach (GameObject state in new[] { day.End, day.Ing }) { P(state, "CompleteLabel", typeof(UILabel)); P(state, "TotalLabel", typeof(UILabel)); }
        P(day.End, "MedalSprite", typeof(UISprite));
        P(day.Ing, "SliderBar", typeof(UISprite));
        P(day.Future, "Label", typeof(UILabel));
        return day.gameObject;
    }

    /// <summary>
    /// Registers the digit, ranking item and paging prefabs before building the root, because the
    /// ranking list instantiates them. The root stays inactive while the child scripts are
    /// attached, so their Awake runs only after every object they look up exists.
    /// </summary>
    static MissionMultiscreen Week(GameFixture game)
    {
        Job05_LibraryTests.Managers(game, "Mission");
        StudyScene.Prefab("numberToImage").AddComponent<UISprite>();
        GameObject item = StudyScene.Prefab("MissionRankingItem");
        // One Object node holds the background, rank medal and weekly medal sprites plus two digit
        // displays; the tests reach these by "Object/" paths.
        foreach (string part in new[] { "BG", "rank_sprite", "weeklyMedal" }) P(item, "Object/" + part, typeof(UISprite));
        foreach (string part in new[] { "rank_number", "medal_number" }) P(item, "Object/" + part, typeof(CommonNumberToSprite));
        // SettingText with key member_name puts the reply's member_name into this label; the
        // ranking test reads it back.
        P(item, "Object/Name", typeof(UILabel), typeof(SettingText)).GetComponent<SettingText>().key_name = "member_name";
        StudyScene.Prefab("MissionPaging").AddComponent<Paging>();

        GameObject go = new GameObject("MissionMultiscreen") { tag = "missionMain" };
        go.SetActive(false);
        MissionMultiscreen week = go.AddComponent<MissionMultiscreen>();
        foreach (GameObject tab in new[] { week.MainButton, week.RankingButton, week.MedalButton }) tab.AddComponent<UISprite>();
        P(week.DayGameObject, "Daylabel", typeof(UILabel));
        MissionMainDaySetting days = week.MissionMain.AddComponent<MissionMainDaySetting>();
        days.RankNumber.AddComponent<CommonNumberToSprite>();
        days.MedalNumber.AddComponent<CommonNumberToSprite>();
        days.WeeklyMedal.AddComponent<MissionWeekDayMedalSetting>();
        // Seven buttons in order, index 0 for Monday through 6 for Sunday; the tests rely on this
        // order.
        days.DayButtons = Enumerable.Range(0, 7).Select(i => DayButton(week.MissionMain, i)).ToArray();
        week.MissionRanking.tag = "MissionRanking";
        week.MissionRanking.AddComponent<UIScrollView>();
        week.MissionRanking.AddComponent<MissionRanking>().GridObject.AddComponent<UIGrid>();
        // Ranking and medal panels start hidden; only the week view or the weekly result popup
        // should show at first.
        week.MissionRanking.SetActive(false);
        week.MissionMedal.AddComponent<MissionMedalSetting>();
        week.MissionMedal.SetActive(false);
        MissionWeeklyRankingResultPopup popup = week.MissionWeeklyRankingResultPopup.AddComponent<MissionWeeklyRankingResultPopup>();
        foreach (GameObject n in new[] { popup.DailyMedalNumber, popup.WeeklyMedalNumber, popup.TotalMedalNumber }) n.AddComponent<CommonNumberToSprite>();
        go.SetActive(true);
        return week;
    }

    /// <summary>
    /// Expected week label: Monday with its year, then the following Sunday as month and day.
    /// </summary>
    static string Span(DateTime monday) => monday.ToString("yyyy.MM.dd") + " ~ " + monday.AddDays(6).ToString("MM.dd");

    /// <summary>
    /// One UISprite per digit under the number object, taken in reverse child order so the most
    /// significant digit comes first. The assertions treat each sprite name as its digit, e.g. a
    /// total of 12 reads "12".
    /// </summary>
    static string Digits(GameObject number) => string.Concat(number.GetComponentsInChildren<UISprite>().Reverse().Select(s => s.spriteName));

    [Fact]
    public void Job24_Missions_WeekShowsDaysMedalsAndRank_ArrowsTurnWeeks_ADayOpensItsList()
    {
        using var game = new GameFixture();
        WeekReply(game, "N", 3);
        MissionMultiscreen week = Week(game);
        MissionMainDaySetting days = week.MissionMain.GetComponent<MissionMainDaySetting>();

        // The header fills only after the tp1200 reply is handled, so this waits for the total
        // medal 12 rather than checking at once.
        Assert.True(game.RunUntil(() => Digits(days.MedalNumber) == "12"), "week not shown");
        Assert.Equal(Span(Monday), GameFixture.Label("DayGameObject/Daylabel"));
        Assert.Equal("4", Digits(days.RankNumber));
        Assert.Equal("img_weeklymedal", days.WeeklyMedal.GetComponent<MissionWeekDayMedalSetting>().MedalImage.spriteName);
        MissionWeekDayButtonSetting monday = days.DayButtons[0].GetComponent<MissionWeekDayButtonSetting>();
        // Monday is never after today by construction, so its finished state must be showing.
        Assert.Equal(Monday <= DateTime.Today, monday.End.activeSelf);
        // Monday's attend_medal 3 chooses the third small daily medal.
        Assert.Equal("dailymedal_small03", monday.End.transform.Find("MedalSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("3", monday.End.transform.Find("CompleteLabel").GetComponent<UILabel>().text);
        Assert.StartsWith(Monday.ToString("dd("), monday.DayLabel.text);
        MissionWeekDayButtonSetting sunday = days.DayButtons[6].GetComponent<MissionWeekDayButtonSetting>();
        // Sunday has play_yn N and no progress. Its NotMission cover and its collider depend only
        // on whether Sunday is still ahead of today.
        bool sundayAhead = Monday.AddDays(6) > DateTime.Today;
        Assert.True(sunday.Future.activeSelf);
        Assert.Equal(sundayAhead, sunday.NotMission.activeSelf);
        Assert.Equal(!sundayAhead, sunday.GetComponent<BoxCollider>().enabled);
        // Thursday has no entry in mission_list, so its button shows as not a mission day.
        Assert.True(days.DayButtons[3].GetComponent<MissionWeekDayButtonSetting>().NotMission.activeSelf);
        Assert.False(week.MissionWeeklyRankingResultPopup.activeSelf);

        // The label changes on the click itself, while the week's data needs a second tp1200
        // request. DayRight returns to this week, stores its Monday in OnMissionSaveCurrentDate
        // and sends a third request.
        Click<MissionButtonEvent>("DayLeft");
        Assert.Equal(Span(Monday.AddDays(-7)), GameFixture.Label("DayGameObject/Daylabel"));
        Assert.True(game.RunUntil(() => game.Requests("tp1200") == 2), "week before not loaded");
        Click<MissionButtonEvent>("DayRight");
        Assert.Equal(Span(Monday), GameFixture.Label("DayGameObject/Daylabel"));
        Assert.Equal(Monday, ValueManager.getInstance.OnMissionSaveCurrentDate);
        Assert.True(game.RunUntil(() => game.Requests("tp1200") == 3));
        // Opening a day loads MissionList with the day stored as yyyyMMdd in OnMissionDate.
        days.DayButtons[0].SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "MissionList"), "day list not opened");
        Assert.Equal(Ymd(Monday), ValueManager.getInstance.OnMissionDate);
    }

    [Fact]
    public void Job24_Missions_WeeklyResultShownAndDated_ThenRankingPages()
    {
        using var game = new GameFixture();
        // prev_medal_info_yn Y opens the weekly result, and 25 members fill two ranking pages of
        // 20 and 5.
        WeekReply(game, "Y", 25);
        MissionMultiscreen week = Week(game);
        MissionWeeklyRankingResultPopup popup = week.MissionWeeklyRankingResultPopup.GetComponent<MissionWeeklyRankingResultPopup>();
        GameObject grid = week.MissionRanking.GetComponent<MissionRanking>().GridObject;
        Transform Item(int i, string part) => grid.GetComponentsInChildren<MissionRankingItem>()[i].transform.Find("Object/" + part);

        // The ranking tab switching on shows that the weekly result has been handled; the main
        // view is hidden meanwhile.
        Assert.True(game.RunUntil(() => week.RankingButton.GetComponent<UISprite>().spriteName == "menu_ranking_on"), "weekly result not shown");
        Assert.True(week.MissionWeeklyRankingResultPopup.activeSelf);
        // Today's date in yyyyMMdd under this PlayerPrefs key records that the weekly result was
        // shown.
        Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), PlayerPrefs.GetString("MISSION_WEEKLY_RESULT_DATE"));
        Assert.False(week.MissionMain.activeSelf);
        // The total medal number becomes active only some frames after the popup opens; 80 frames
        // are enough here.
        game.Frames(80);
        Assert.True(popup.TotalMedalNumber.activeSelf);
        // The popup's daily and total values come from prev_medal_info, not rank_info: 5 and 9.
        Assert.Equal("5", Digits(popup.DailyMedalNumber));
        Assert.Equal("9", Digits(popup.TotalMedalNumber));
        Click<MissionButtonEvent>("WeeklyExit");
        Assert.False(week.MissionWeeklyRankingResultPopup.activeSelf);

        Assert.Equal(20, grid.GetComponentsInChildren<MissionRankingItem>().Length);
        // my_rank is 4, and the ranking item matching it uses the highlighted background.
        Assert.Equal("ranking_list_box_my_bg", GameObject.Find("MissionRankingItem(Clone)/Object/BG").GetComponent<UISprite>().spriteName);
        Assert.Equal("Member 2", Item(1, "Name").GetComponent<UILabel>().text);
        // Item(1) is member 2, who holds rank 1 and so shows the first medal icon.
        Assert.Equal("result_icon_medal_01", Item(1, "rank_sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("2", GameFixture.Label("MissionPaging(Clone)/totalPageCount"));

        // The second page holds members 21 to 25. Item(4) is member 25, whose rank is 24.
        Click<MissionButtonEvent>("btn_Next");
        game.Frames(1);
        Assert.Equal(5, grid.GetComponentsInChildren<MissionRankingItem>().Length);
        Assert.Equal("2", GameFixture.Label("MissionPaging(Clone)/curPageCount"));
        Assert.Equal("24", Digits(Item(4, "rank_number").gameObject));
    }

    [Fact]
    public void Job24_Missions_ErrorReply_AlertsAndOkGoesToMain()
    {
        using var game = new GameFixture();
        // Any result_code other than 0000 ends in the system failure alert; its OK button leaves
        // for Main.
        game.Reply("tp1200", "{ \"result_code\": \"9000\", \"result_message\": \"Closed\" }");
        Week(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_SYSTEM_FAILURE"), "no alert");
        Click<ClickEventReceiver>("AlertWindow_OK_Button");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main"), "Main not loaded");
    }

    // The day's list scene: the controller with its list (grid under a scroll view, a scroll bar beside)
    // and the mission, chapter, number and reward prefabs.
    static MissionListController DayList(GameFixture game)
    {
        // MemberNo becomes part of the all-clear PlayerPrefs key the test reads back.
        Job05_LibraryTests.Managers(game, "MissionList");
        ValueManager.getInstance.MemberNo = "1001";
        StudyScene.Prefab("numberToImage").AddComponent<UISprite>();
        GameObject mission = StudyScene.Prefab("MissionInfoItem");
        mission.AddComponent<MissionListMissionItem>();
        GameObject chapter = StudyScene.Prefab("ChapterItem");
        chapter.AddComponent<MissionListEventReceiver>();
        chapter.AddComponent<MissionListChapterItem>();
        chapter.AddComponent<BoxCollider>();
        // Mission and chapter rows share one progress bar layout, with a slider plus total and
        // clear digit displays.
        foreach (GameObject row in new[] { mission, chapter })
        {
            P(row, "ProgressBar", typeof(UISlider));
            P(row, "ProgressBar/TotalCount", typeof(CommonNumberToSprite));
            P(row, "ProgressBar/ClearCount", typeof(CommonNumberToSprite));
            P(row, "ProgressBar/Division").SetActive(false);
        }
        foreach (string label in new[] { "MissionName", "GoodsName" }) P(mission, label, typeof(UILabel));
        foreach (string star in new[] { "Star1", "Star2", "Star3" }) P(mission, "PassMark/" + star, typeof(UISprite));
        P(chapter, "Subject", typeof(UILabel));
        P(chapter, "ModuleType", typeof(UISprite));
        // These start hidden. GameObject.Find only returns active objects, so a later NotNull
        // shows the list script turned them on.
        foreach (string hidden in new[] { "PassMark", "MissionClear" }) P(mission, hidden).SetActive(false);
        foreach (string hidden in new[] { "VOD", "ClearIcon", "DisableBackground", "ModuleType" }) P(chapter, hidden).SetActive(false);
        // The day list opens the reward popup in this test, so its prefab must be registered
        // first.
        Reward();

        GameObject go = new GameObject("MissionListController");
        go.SetActive(false);
        MissionListController list = go.AddComponent<MissionListController>();
        // The controller's own container is removed at once and replaced by a grid under a scroll
        // view with a scroll bar beside it. DestroyImmediate leaves no second container behind
        // before activation.
        Object.DestroyImmediate(list.missionListContainer);
        list.missionListContainer = P(go, "List/View/Grid", typeof(UIGrid), typeof(MissionListItemFactory));
        P(go, "List/View", typeof(UIScrollView));
        P(go, "List/Scroll Bar", typeof(UIScrollBar));
        list.missionCountContainer.AddComponent<MissionListCountInfo>();
        P(list.missionCountContainer, "CountInfo", typeof(UILabel));
        P(list.missionCountContainer, "Background", typeof(UISprite));
        // Activating last starts the controller with the count info, grid and prefabs all in
        // place.
        go.SetActive(true);
        return list;
    }

    // The reward popup prefab (Prefabs/MissionClear): reward panels, ribbon, backgrounds and its close button.
    static void Reward()
    {
        GameObject popup = StudyScene.Prefab("MissionClear");
        // The tag lets the test confirm the popup is gone through FindGameObjectWithTag returning
        // null.
        popup.tag = "MissionClear";
        GameObject panel = P(popup, "UI Root (2D)/Camera/Anchor/Panel");
        foreach (string part in new[] { "RewardCard", "RewardItem", "Sprite_BG", "Sprite_BG2" }) P(panel, part);
        P(panel, "RewardMedal/Medal", typeof(UISprite));
        P(panel, "RewardPoint/CommonNumberToSprite", typeof(CommonNumberToSprite));
        P(panel, "RibbonGroup/MissionName", typeof(UILabel));
        P(panel, "CloseButton", typeof(CloseMissionPopup));
        // MissionReward is added after the panel's children exist.
        popup.AddComponent<MissionReward>();
    }

    [Fact]
    public void Job24_Missions_DayList_MissionsChaptersCountAndTodaysMedal()
    {
        using var game = new GameFixture();
        MissionListController list = DayList(game);

        // chapterItem2 existing means three chapter rows were made from the reply.
        Assert.True(game.RunUntil(() => GameObject.Find("chapterItem2") != null), "day list not shown");
        // The count label joins two localisation keys with the day's counts, 2 and 3.
        Assert.Equal("MISSION_LIST_LABEL_1: 2 | MISSION_LIST_LABEL_2: 3", GameFixture.Label("missionCountContainer/CountInfo"));
        Assert.Equal(new[] { "Spring reading week", "Listening challenge" }, Object.FindObjectsOfType<MissionListMissionItem>()
            .Select(m => m.transform.Find("MissionName").GetComponent<UILabel>().text).ToArray());
        Assert.Equal("At the zoo", GameFixture.Label("chapterItem0/Subject"));
        Assert.NotNull(GameObject.Find("chapterItem0/ClearIcon"));
        Assert.Equal("dailymission_ico_v", GameObject.Find("chapterItem0/ModuleType").GetComponent<UISprite>().spriteName);
        // Chapter 1's progress bar sits at 0.3, and its VOD mark is shown.
        Assert.Equal(0.3f, GameObject.Find("chapterItem1/ProgressBar").GetComponent<UISlider>().value);
        Assert.NotNull(GameObject.Find("chapterItem1/VOD"));
        // Chapter 2 is locked, so only it shows the disabled background.
        Assert.NotNull(GameObject.Find("chapterItem2/DisableBackground"));
        Assert.Null(GameObject.Find("chapterItem1/DisableBackground"));
        // Month, day and the weekday abbreviation in en-US, e.g. "MM.dd(Mon)".
        Assert.Equal(DateTime.Now.ToString("MM.dd(ddd)", CultureInfo.GetCultureInfo("en-US")), list.missionDate.text);

        Assert.Equal("dailymedal_big02", GameObject.Find("RewardMedal/Medal").GetComponent<UISprite>().spriteName);
        // The key holds today's date as yyyyMMdd, and "Y" records that the all-clear reward was
        // shown today.
        string key = "missionAllClear_2_1001_" + DateTime.Now.ToString("yyyyMMdd");
        Assert.Equal("Y", PlayerPrefs.GetString(key));
        GameObject.Find("Panel/CloseButton").SendMessage("OnClick");
        // Unity's Destroy takes effect at the end of the frame, so one frame must pass before the
        // tag lookup finds nothing.
        game.Frames(1);
        Assert.Null(GameObject.FindGameObjectWithTag("MissionClear"));

        // A locked chapter ignores taps; a finished one whose book is on the device opens its sentences.
        GameObject.Find("chapterItem2").SendMessage("OnClick");
        // Three frames give a scene load time to start; the level must still be MissionList.
        game.Frames(3);
        Assert.Equal("MissionList", Application.loadedLevelName);
        // Both a PlayerPrefs flag for the book code and its folder under contentsRootPath are set.
        // With them in place, opening chapter 0 loads MissionChapterList without a tp3061 request.
        PlayerPrefs.SetString("P000000101", "1");
        Directory.CreateDirectory(Consts.contentsRootPath + "P000000101");
        GameObject.Find("chapterItem0").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "MissionChapterList"), "chapter not opened");
        // The chapter code and study kind are handed to the next scene through hashValue.
        Assert.Equal("C101", ValueManager.getInstance.hashValue["chapter_code"]);
        Assert.Equal("voca", ValueManager.getInstance.hashValue["study_kind"]);
        Assert.Equal(0, game.Requests("tp3061"));
    }

    /// <summary>
    /// Finds or creates the path with a UISprite and sets its sprite name, empty by default.
    /// </summary>
    static UISprite S(GameObject root, string path, string sprite = "")
    {
        UISprite s = P(root, path, typeof(UISprite)).GetComponent<UISprite>();
        s.spriteName = sprite;
        return s;
    }

    [Fact]
    public void Job24_Missions_ChapterSentences_NumberedWithPassCountAndLocks()
    {
        using var game = new GameFixture();
        Job05_LibraryTests.Managers(game, "MissionChapterList");
        // study_kind voca selects the voca tab when the list starts.
        ValueManager.getInstance.hashValue["study_kind"] = "voca";
        GameObject scene = Obj("Scene", null);
        P(scene, "ScrollBar", typeof(UIScrollBar));
        P(scene, "TP406_ScrollPanel", typeof(UIPanel));
        P(scene, "TP406_ScrollPanel_Chapter_Grid", typeof(UIGrid));
        P(scene, "txt_Study_Title", typeof(UILabel));
        P(scene, "TP406_ScrollPanel_Sentence_Grid");
        foreach (string kind in new[] { "voca", "gram" })
            S(P(scene, "TP406_EducationTabButtons/btn_tab_" + kind, typeof(UIButton), typeof(BoxCollider)), "Icon", "tab_" + kind + "_off");
        GameObject main = StudyScene.Prefab("TP406_SentenceMainGrid");
        main.AddComponent<TP406_SentenceMainGrid_New>();
        GameObject sub = StudyScene.Prefab("TP406_ChapterSub");
        sub.AddComponent<TP406_ChapterSubDataSetting>();
        P(sub, "chaptermain", typeof(UIButton));
        S(sub, "chapter_lock").gameObject.AddComponent<BoxCollider>();
        S(sub, "chaptermain/chapter_mission_pass", "ico_pass");
        string m = "TP406_ChapterMain/chaptermain/";
        foreach (string path in new[] { m + "TP406_MainNumber/N0", m + "TP406_MainNumber/N1", m + "TP406_Mission/chapterpassbg", "TP406_ChapterMain/chapter_lock_main/Lock" })
            S(main, path);
        // The chapter pass icon starts as the fail icon and must stay so with one of four
        // sentences passed.
        S(main, m + "TP406_Mission/chapterpass", "ico_chapter_fail");
        P(main, m + "TP406_StarCount");
        P(main, "TP300_Img_viewbooktitle_line");
        // The sentence grid wraps every 4 items.
        P(main, "TP406_SubGrid", typeof(UIGrid)).GetComponent<UIGrid>().maxPerLine = 4;
        // Three stars each for the scene's pass mark and for every sentence row; each sentence
        // number gets two digit sprites, N0 and N1.
        for (int i = 0; i < 3; i++)
        {
            S(scene, "PassMarkStarCount/Star" + i, "star_off");
            S(sub, "chaptermain/TP406_StarCount/Star" + i, "star_off");
            if (i < 2) S(sub, "chaptermain/TP406_SubNumber/N" + i, "img_num_0");
        }
        foreach (GameObject row in new[] { P(main, m + "txt_chapter_no"), P(main, m + "TP406_Mission/txt_chapterpass"), P(sub, "chaptermain/txt_chapter_no") })
            row.AddComponent<UILabel>();
        // Adding the controller last lets it find every object built above.
        game.Root<MissionChapterList>("UIRoot");

        // Sentence rows are named by their codes; S1014 is the last of the four.
        Assert.True(game.RunUntil(() => GameObject.Find("S1014") != null), "sentences not listed");
        Assert.Equal("At the zoo", GameFixture.Label("txt_Study_Title"));
        Assert.Equal(new[] { "star_on", "star_on", "star_off" }, GameObject.Find("PassMarkStarCount").GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray());
        Assert.Equal("tab_voca_on", GameObject.Find("btn_tab_voca/Icon").GetComponent<UISprite>().spriteName);
        // One of the chapter's four sentences passed.
        Assert.Equal("1/4", GameFixture.Label("C101/" + m + "TP406_Mission/txt_chapterpass"));
        string Sprite(string path) => GameObject.Find(path).GetComponent<UISprite>().spriteName;
        Assert.Equal("ico_chapter_fail", Sprite("TP406_Mission/chapterpass"));
        // The second digit of S1012's number shows 2.
        Assert.Equal("img_num_2", Sprite("S1012/chaptermain/TP406_SubNumber/N1"));
        Assert.Equal("star_on", Sprite("S1011/chaptermain/TP406_StarCount/Star2"));
        Assert.Equal("ico_fail", Sprite("S1012/chaptermain/chapter_mission_pass"));
        // A finished sentence (S1011) has its button disabled. S1013 shows no lock, while S1014 is
        // locked with an active lock collider.
        Assert.False(GameObject.Find("S1011/chaptermain").GetComponent<UIButton>().isEnabled);
        Assert.False(GameObject.Find("S1013/chapter_lock").GetComponent<UISprite>().enabled);
        Assert.True(GameObject.Find("S1014/chapter_lock").GetComponent<BoxCollider>().enabled);
        Assert.False(GameObject.Find("S1014/chaptermain").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void Job24_Missions_ChapterClearReward_PointsShownThenBackToTheList()
    {
        using var game = new GameFixture();
        // ChapterClear scene with the digit prefab and the reward popup registered.
        Job05_LibraryTests.Managers(game, "ChapterClear");
        StudyScene.Prefab("numberToImage").AddComponent<UISprite>();
        Reward();
        // The chapter-clear popup as a study's result opens it, on a reply whose mission is passed; then its OK.
        MissionChapterClear template = StudyScene.Prefab("MissionChapterClear").GetComponent<MissionChapterClear>();
        // The template gets its point digits and an OK button whose target name the popup handles.
        template.point.AddComponent<CommonNumberToSprite>();
        template.btnOK.AddComponent<Mission_ClickEvent>().targetName = "btn_chapter_clear_ok";
        // Instantiated from Resources, as a study's result screen would open it.
        GameObject popup = (GameObject)Object.Instantiate(Resources.Load("Prefabs/MissionChapterClear"));
        popup.SendMessage("setMissionChapterClear", JSonUtils.JSONStringToHashtable(
            "{ \"mission_pass_yn\": \"Y\", \"mission_reward_point\": \"300\", \"mission_name\": \"Spring reading week\", \"chap_reward_point\": \"20\" }"));
        MissionChapterClear clear = popup.GetComponent<MissionChapterClear>();
        // With mission_pass_yn Y there is no next button, and OK opens the mission reward popup.
        Assert.False(clear.btnNext.activeSelf);
        clear.btnOK.SendMessage("OnClick");

        Assert.Equal("Spring reading week", GameFixture.Label("RibbonGroup/MissionName"));
        // The popup shows mission_reward_point 300, not chap_reward_point 20, and no medal.
        Assert.Equal("300", Digits(GameObject.Find("RewardPoint/CommonNumberToSprite")));
        Assert.Null(GameObject.Find("RewardMedal"));
        // Closing the reward returns to MissionList.
        GameObject.Find("Panel/CloseButton").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "MissionList"), "list not reopened");
    }
}

/*
 * Tests for the speed vocabulary game and its tutorial, run on scenes these helpers build by hand
 * inside a GameFixture. SpeedVocaScene and TutorialScene put a manager and its round components on
 * one root tagged "SpeedVocaRoot". They give the objects those components expose their sprites,
 * labels and buttons, then run one frame before handing back the manager. Play is driven through
 * Answer and Next: each waits, by running frames, until the wanted buttons take clicks, then sends
 * "OnClick". Buttons and Top pick the right fields by checking whether the root is a
 * SpeedVocaManager or a SpeedVocaTutorial. Each test then waits on a condition and checks labels,
 * sprite names, the loaded scene and the requests the fake server saw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 18: speed vocabulary (SpeedVocaManager and its rounds) and its tutorial, in the scenes StudyManager loads.
// The default tp4018 reply holds four words; the time gauge gives 4 * 5 / 3 = 6 s a life.
public class Job18_SpeedVocaTests
{
    /// <summary>
    /// Each word of the default tp4018 reply, mapped to the meaning text expected on its right
    /// choice button. Answer looks up the word on top here to tell the right button from the wrong
    /// ones.
    /// </summary>
    static readonly Dictionary<string, string> Meaning = new Dictionary<string, string>
    {
        { "mother", "엄마" }, { "father", "아빠" }, { "sister", "여동생" }, { "brother", "남동생" },
    };

    /// <summary>
    /// In the tutorial the choice labels hold localization keys rather than meanings, so each
    /// tutorial word maps to the key its right button shows.
    /// </summary>
    static readonly Dictionary<string, string> TutorialMeaning = new Dictionary<string, string>
    {
        { "boy", "TUTO_SVO_MSG_11" }, { "girl", "TUTO_SVO_MSG_12" }, { "mother", "TUTO_SVO_MSG_13" }, { "father", "TUTO_SVO_MSG_14" },
    };

    /// <summary>
    /// Gives each of the four bomb stages its four digit sprites and its "Sim" sprite, adds the
    /// background parts that only bombs 2 and 3 have, and gives the shadow a sprite.
    /// </summary>
    static void Bombs(GameObject b1, GameObject b2, GameObject b3, GameObject b4, GameObject shadow)
    {
        // Bombs 2 and 3 keep their digits under "CenterBG/"; bombs 1 and 4 keep them directly
        // under the bomb, given by the empty prefix.
        foreach (var (bomb, at) in new[] { (b1, ""), (b2, "CenterBG/"), (b3, "CenterBG/"), (b4, "") })
            foreach (string part in new[] { "num1", "num2", "num3", "num4", "Sim" })
                Part(bomb, at + part, typeof(UISprite));
        // Bomb 2 has one background part and bomb 3 has two.
        Part(b2, "BG1");
        Part(b3, "BG1");
        Part(b3, "BG2");
        Part(shadow, null, typeof(UISprite));
    }

    static void WordCount(GameObject go)
    {
        go.SetActive(false);
        SpeedVocaWordCountGroupManager count = go.AddComponent<SpeedVocaWordCountGroupManager>();
        foreach (GameObject num in new[] { count.Num1, count.Num2, count.Num3 })
            Part(num, null, typeof(UISprite));
        go.SetActive(true);
    }

    // The four choice buttons, hidden until a bomb has landed.
    static GameObject[] Choices(GameObject view, Type clickScript)
    {
        // Makes Select1 to Select4, each with a collider, the given click script, a localized
        // label and a background sprite. Ready and Answer both rely on there being exactly these
        // four buttons.
        return Enumerable.Range(1, 4).Select(i =>
        {
            GameObject button = Part(view, "Select" + i, typeof(BoxCollider), clickScript);
            Part(button, "Label", typeof(UILabel), typeof(UILocalize));
            Part(button, "Background", typeof(UISprite));
            button.SetActive(false);
            return button;
        }).ToArray();
    }

    /// <summary>
    /// bombType goes into the company option "speed_voca_bomb_type". The default "" is used by most
    /// tests; the kid test passes "kid".
    /// </summary>
    static SpeedVocaManager SpeedVocaScene(GameFixture game, string bombType = "")
    {
        Managers(game, "SpeedVoca", "svoca");
        ValueManager.getInstance.OnCompanyOption["speed_voca_bomb_type"] = bombType;
        GameObject root = new GameObject("SpeedVocaRoot") { tag = "SpeedVocaRoot" };
        // The manager and all three round components share one root, so they can find each other
        // on it.
        SpeedVocaManager m = root.AddComponent<SpeedVocaManager>();
        root.AddComponent<SpeedVocaRound1>();
        root.AddComponent<SpeedVocaRound2>();
        root.AddComponent<SpeedVocaRound3>();
        Gauge(m.TimeGauge);
        Part(m.TopLabel, null, typeof(UILabel));
        SpeedVocaBombAnimationSetting bomb = m.BombAnimation.AddComponent<SpeedVocaBombAnimationSetting>();
        Bombs(bomb.Bomb1, bomb.Bomb2, bomb.Bomb3, bomb.Bomb4, bomb.Shadow);
        WordCount(m.WordCount);
        m.SelectView.AddComponent<SpeedVocaSelectButtonSetting>().SelectButtons = Choices(m.SelectView, typeof(SpeedVocaSelectEvent));
        GameObject feedback = new GameObject("SelectViewSetting");
        Part(feedback, "_AnswerImg", typeof(UISprite));
        Part(feedback, "_IncorrectImg", typeof(UISprite));
        // The quiz picture object is not parented, so it stands at the scene's top level.
        Part(new GameObject("QuizPicture"), null, typeof(UITexture), typeof(SpeedVocaLoadTexture));
        RoundGo roundGo = Prefab("RoundGo").GetComponent<RoundGo>();
        Part(roundGo.ChapterLabel, null, typeof(UILabel));
        Part(roundGo.ChapterNameLabel, null, typeof(UILabel));
        // One frame runs so the added components get their Start calls before a test starts
        // polling.
        game.Frames(1);
        return m;
    }

    static GameObject[] Buttons(MonoBehaviour root)
    {
        // Anything that is not a SpeedVocaManager is cast to SpeedVocaTutorial. Passing any other
        // MonoBehaviour throws InvalidCastException.
        return root is SpeedVocaManager m ? m.SelectView.GetComponent<SpeedVocaSelectButtonSetting>().SelectButtons
            : ((SpeedVocaTutorial)root).SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().SelectButtons;
    }

    static string Top(MonoBehaviour root)
    {
        return (root is SpeedVocaManager m ? m.TopLabel : ((SpeedVocaTutorial)root).TopLabel).GetComponent<UILabel>().text;
    }

    static bool Ready(MonoBehaviour root)
    {
        // True only when all four choices are shown and their colliders are enabled. A button that
        // is visible but has its collider turned off does not count as ready.
        return Buttons(root).All(b => b.activeInHierarchy && b.GetComponent<BoxCollider>().enabled);
    }

    static string Text(GameObject go, string path = "Label")
    {
        // Throws if no child exists at the path or it has no UILabel, so a missing part fails the
        // test at once.
        return go.transform.Find(path).GetComponent<UILabel>().text;
    }

    static string Sprite(GameObject go)
    {
        return go.GetComponent<UISprite>().spriteName;
    }

    // Waits for the four choices, then clicks the one meaning the word on top (or one that does not); returns the word.
    static string Answer(GameFixture game, MonoBehaviour root, bool right, string heard = null)
    {
        Dictionary<string, string> meaning = root is SpeedVocaManager ? Meaning : TutorialMeaning;
        // Thirty frames pass before Ready is polled, so the check does not run in the same frames
        // as the previous click.
        game.Frames(30);
        Assert.True(game.RunUntil(() => Ready(root)), "no choices");
        // Round 3 shows "?" on top, so the caller must pass the spoken word as heard. Otherwise
        // the lookup below throws KeyNotFoundException.
        string word = heard ?? Top(root);
        // With right true this clicks the button whose label equals the word's meaning; with right
        // false it clicks the first button whose label differs. First throws if no button
        // qualifies.
        Buttons(root).First(b => (Text(b) == meaning[word]) == right).SendMessage("OnClick");
        return word;
    }

    [Fact]
    public void Job18_SpeedVoca_TwoRoundsAllRight_ScoresAndLoadsChapterClear()
    {
        using var game = new GameFixture();
        SpeedVocaManager m = SpeedVocaScene(game);

        Assert.True(game.RunUntil(() => GameFixture.Labels().Contains("My Family")), "no chapter title");
        var asked = new List<string>();
        for (int i = 0; i < 4; i++)
            asked.Add(Answer(game, m, true));
        Assert.Equal("icon_educombo_num0", Sprite(m.WordCount.GetComponent<SpeedVocaWordCountGroupManager>().Num1));
        // The round number sprite turning to 2 marks the start of the second round.
        Assert.True(game.RunUntil(() => m.RoundNumberSprite.spriteName == "icon_mission_num2"), "round 2 not shown");
        for (int i = 0; i < 4; i++)
            asked.Add(Answer(game, m, true));

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear"), "scene: " + Application.loadedLevelName);
        // Both rounds ask the four words in the order the reply lists them.
        Assert.Equal(new[] { "mother", "father", "sister", "brother", "mother", "father", "sister", "brother" }, asked);
        Assert.Contains("/tp/interface/tp4018", game.Server.Requests);
        Assert.Contains("/tp/interface/tp4028", game.Server.Requests);
        Assert.Equal("svoca", ValueManager.getInstance.hashValue["study_kind"]);
    }

    [Fact]
    public void Job18_SpeedVoca_ThreeWordChapter_ChoicesFilledFromItsOtherWords()
    {
        using var game = new GameFixture();
        // Builds a reply with three words whose codes run SV0301 to SV0303, from i + 1 for i = 0,
        // 1, 2, with meanings taken from Meaning.
        game.Reply("tp4018", "{ \"result_code\": \"0000\", \"chapter_info\": { \"chapter_number\": \"3\", \"chapter_name\": \"My Family\" }, "
            + "\"resume_data\": { \"json_data\": \"\" }, \"list\": ["
            + string.Join(",", new[] { "mother", "father", "sister" }.Select((w, i) =>
                $"{{ \"chap_sent_cd\": \"SV030{i + 1}\", \"eng_sentence\": \"{w}\", \"l_trans_sent_kr\": \"{Meaning[w]}\", \"sound_nm\": \"{w}.mp3\" }}"))
            + "] }");
        SpeedVocaManager m = SpeedVocaScene(game);

        var asked = new List<string>();
        // Six answers: two rounds of three words each.
        for (int i = 0; i < 6; i++)
        {
            game.Frames(30);
            Assert.True(game.RunUntil(() => Ready(m)), "no choices");
            // All four buttons must show one of the three meanings. Since four labels come from
            // three texts, at least one meaning appears twice.
            Assert.Equal(4, Buttons(m).Count(b => new[] { "엄마", "아빠", "여동생" }.Contains(Text(b))));
            asked.Add(Answer(game, m, true));
        }

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear"), "scene: " + Application.loadedLevelName);
        Assert.Equal(new[] { "mother", "father", "sister", "mother", "father", "sister" }, asked);
    }

    [Fact]
    public void Job18_SpeedVoca_MissesCostTheBombStageInSeconds_FourthStageWordsMakeRound3()
    {
        using var game = new GameFixture();
        SpeedVocaManager m = SpeedVocaScene(game);
        SpeedVocaBombAnimationSetting bomb = m.BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>();
        Study_TimeGauage_Manager gauge = m.TimeGauge.GetComponent<Study_TimeGauage_Manager>();
        UISprite fill = gauge.TimeGauage.GetComponent<UISprite>();

        // "mother" is left until its fuse burns down: a miss at the first stage costs 1 s of the 6 s.
        Assert.True(game.RunUntil(() => Ready(m)), "no choices");
        // Nothing is clicked for "mother". "father" on top means its bomb went off and play moved
        // to the next word.
        Assert.True(game.RunUntil(() => Top(m) == "father", 400), "the bomb did not go off");
        // First-stage miss: 1 s of the 6 s life leaves 5/6 of the gauge, checked to two decimal
        // places.
        Assert.Equal(5f / 6f, fill.fillAmount, 2);
        for (int i = 0; i < 3; i++)
            Answer(game, m, true);

        // Missed words come back after the others, each time with a bigger bomb and a dearer miss.
        Assert.True(game.RunUntil(() => bomb.Bomb2.activeSelf), "no second-stage bomb");
        // "mother" comes back after father, sister and brother, and this time it is answered wrong
        // on purpose.
        Assert.Equal("mother", Answer(game, m, false));
        Assert.True(game.RunUntil(() => bomb.Bomb3.activeSelf), "no third-stage bomb");
        // The second-stage miss costs 2 s more: 1 - (1 + 2) / 6 = 0.5.
        Assert.Equal(1f - (1f + 2f) / 6f, fill.fillAmount, 1);
        Answer(game, m, false);
        // The third-stage miss adds 3 s, making 1 + 2 + 3 = 6 s in all, which uses up the whole
        // first life.
        Assert.True(game.RunUntil(() => Sprite(gauge.Life01) == "icon_heart_off"), "the 3 s miss did not use up the first life");
        Assert.True(game.RunUntil(() => bomb.Bomb4.activeSelf), "no fourth-stage bomb");
        // This right answer clears "mother" at the fourth stage. The four that follow make up
        // round 2.
        Answer(game, m, true);
        for (int i = 0; i < 4; i++)
            Answer(game, m, true);

        // Round 3 asks only the fourth-stage word, by sound: the top shows "?".
        Assert.True(game.RunUntil(() => m.RoundNumberSprite.spriteName == "icon_mission_num3"), "no round 3");
        Assert.True(game.RunUntil(() => Top(m) == "?"), "round 3 shows the word");
        // One word reached the fourth stage, and the count digit shows 1 for round 3.
        Assert.Equal("icon_educombo_num1", Sprite(m.WordCount.GetComponent<SpeedVocaWordCountGroupManager>().Num1));
        // The word is passed in as "mother" because the top label hides it.
        Answer(game, m, true, "mother");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear"), "scene: " + Application.loadedLevelName);
    }

    [Fact]
    public void Job18_SpeedVoca_KidBombType_HidesTheBombAndFirstMissCostsNothing()
    {
        using var game = new GameFixture();
        SpeedVocaManager m = SpeedVocaScene(game, "kid");
        SpeedVocaBombAnimationSetting bomb = m.BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>();

        // With the kid bomb type, a wrong answer shows no first-stage bomb and the gauge stays
        // full.
        Answer(game, m, false);
        Assert.False(bomb.Bomb1.activeSelf);
        Assert.True(game.RunUntil(() => Top(m) == "father"), "no next word");
        Assert.Equal(1f, m.TimeGauge.GetComponent<Study_TimeGauage_Manager>().TimeGauage.GetComponent<UISprite>().fillAmount);
    }

    [Fact]
    public void Job18_SpeedVoca_LivesRunOut_FailedScoreShowsTryAgain_ReplayRestartsTheRound()
    {
        using var game = new GameFixture("svoca_failed");
        SpeedVocaManager m = SpeedVocaScene(game);
        Study_TimeGauage_Manager gauge = m.TimeGauge.GetComponent<Study_TimeGauage_Manager>();

        // The loop stops when the try-again panel shows, when neither it nor the choices appear,
        // or after 20 misses. The cap keeps the test from looping forever.
        int misses = 0;
        while (game.RunUntil(() => gauge.TryAgain.activeSelf || Ready(m)) && !gauge.TryAgain.activeSelf && misses < 20)
        {
            Answer(game, m, false);
            misses++;
            // Sixty frames after each miss let its cost reach the gauge before the next wait.
            game.Frames(60);
        }
        Study_TryAgain_Manager panel = gauge.TryAgain.GetComponent<Study_TryAgain_Manager>();
        // The try-again panel shows the points lost, here -30.
        Assert.True(game.RunUntil(() => panel.label.text == "-30"), "no try-again panel");
        Assert.InRange(misses, 9, 12);
        // Speed vocabulary offers only the list and replay buttons.
        Assert.True(game.RunUntil(() => panel.BtnReplay.activeSelf), "no replay button");
        Assert.True(panel.BtnList.activeSelf);
        Assert.False(panel.BtnNext.activeSelf);

        // Replay hides the panel and restarts from round 1. The first word is "mother" again and
        // the count digit reads 3.
        Click<Study_TryAgain_EventReceiver>("btn_Replay");
        Assert.False(gauge.TryAgain.activeSelf);
        Assert.Equal("mother", Answer(game, m, true));
        Assert.Equal("icon_educombo_num3", Sprite(m.WordCount.GetComponent<SpeedVocaWordCountGroupManager>().Num1));
        Assert.Equal("icon_mission_num1", m.RoundNumberSprite.spriteName);
    }

    [Fact]
    public void Job18_SpeedVoca_EmptyWordList_AlertsAndGoesBackToLibrary()
    {
        using var game = new GameFixture("svoca_empty");
        SpeedVocaScene(game);

        // An empty word list raises the contents-error alert, and its OK button leads back to
        // Library.
        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_CONTENTS_ERROR"), "no alert");
        Click<ClickEventReceiver>("AlertWindow_OK_Button");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Library"), "scene: " + Application.loadedLevelName);
    }

    [Fact]
    public void Job18_SpeedVoca_LeftFromThePauseMenu_SavesProgress()
    {
        using var game = new GameFixture();
        SpeedVocaManager m = SpeedVocaScene(game);
        Study_TimeGauage_Manager gauge = m.TimeGauge.GetComponent<Study_TimeGauage_Manager>();
        Answer(game, m, true);

        // The pause menu's labels show the game name and "3 / 12" before Home is pressed.
        Click<Study_Timegauage_EventReceiver>("btn_Pause");
        Assert.Equal("Speed Vocabulary", gauge.LabelGameName.GetComponent<UILabel>().text);
        Assert.Equal("3 / 12", gauge.LabelChapterNumber.GetComponent<UILabel>().text);
        Click<Study_Timegauage_EventReceiver>("btn_Home");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main" && game.Server.Requests.Contains("/tp/interface/tp4019")),
            "scene: " + Application.loadedLevelName);
        // Time.timeScale must be 1 after leaving through Home, so the next scene does not start
        // with its clock stopped.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job18_SpeedVoca_ErrorReportFromThePauseMenu_NeedsACategoryThenSendsAndPlayGoesOn()
    {
        using var game = new GameFixture();
        SpeedVocaManager m = SpeedVocaScene(game);
        Study_TimeGauage_Manager gauge = m.TimeGauge.GetComponent<Study_TimeGauage_Manager>();
        Answer(game, m, true);
        Assert.True(game.RunUntil(() => Ready(m)), "no choices");

        Click<Study_Timegauage_EventReceiver>("btn_Pause");
        Click<Study_Timegauage_EventReceiver>("btn_Report");
        UIInput text = gauge.ErrorReport.transform.Find("TextInput").GetComponent<UIInput>();
        text.value = "The picture shows an uncle.";
        // Pressing OK with no category chosen only brings up the choose-category alert; no report
        // is sent.
        Click<Study_Timegauage_EventReceiver>("btn_ErrReportOK");
        Assert.Equal("STUDY_ERROR_DEF_CHOOSE_CATEGORY", GameFixture.Label("AlertMsgLabel"));

        UIPopupList category = gauge.ErrPopUpList.GetComponent<UIPopupList>();
        // Picks the fifth category. items[4] needs the popup list to hold at least five items.
        category.value = category.items[4];
        Click<Study_Timegauage_EventReceiver>("btn_ErrReportOK");
        // Success means tp4030 was sent and the text box was cleared afterwards.
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp4030") && text.value == ""), "report not sent");
        Assert.Equal(1f, Time.timeScale);
        // After the report, play goes on with the next word, "father".
        Assert.Equal("father", Answer(game, m, true));
    }

    [Fact]
    public void Job18_SpeedVoca_SavedProgress_ResumedWhenAccepted()
    {
        using var game = new GameFixture("svoca_resume");
        SpeedVocaManager m = SpeedVocaScene(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("SelectMsgLabel") == "COM_MSG_SVO_RESUME_YN"), "no resume question");
        // Accepting the resume question continues from the saved state: "father" in round 2, count
        // digit 2, first heart off, with tp4031 sent.
        Click<ClickEventReceiver>("SelectWindow_OK_Button");

        Assert.Equal("father", Answer(game, m, true));
        Assert.Equal("icon_mission_num2", m.RoundNumberSprite.spriteName);
        Assert.Equal("icon_educombo_num2", Sprite(m.WordCount.GetComponent<SpeedVocaWordCountGroupManager>().Num1));
        Assert.Equal("icon_heart_off", Sprite(m.TimeGauge.GetComponent<Study_TimeGauage_Manager>().Life01));
        Assert.Contains("/tp/interface/tp4031", game.Server.Requests);
    }

    static SpeedVocaTutorial TutorialScene(GameFixture game)
    {
        Managers(game, "SpeedVocaTutorial", "svoca");
        GameObject root = new GameObject("SpeedVocaRoot") { tag = "SpeedVocaRoot" };
        SpeedVocaScreenSetting screen = root.AddComponent<SpeedVocaScreenSetting>();
        SpeedVocaTutorial t = root.AddComponent<SpeedVocaTutorial>();
        root.AddComponent<SpeedVocaRound_tuto1>();
        root.AddComponent<SpeedVocaRound_tuto2>();
        Part(screen.TopBG, null, typeof(UISprite));
        // The chained assignment makes the screen setting and the tutorial share one top label
        // object.
        Part(screen.TopLabel = t.TopLabel, null, typeof(UILabel));
        // The tutorial gauge only gets a "TimeGauage" sprite child, not the full gauge the game
        // scene builds.
        Part(t.TimeGauge, "TimeGauage", typeof(UISprite));
        SpeedVocaTutorialBomb bomb = t.BombAnimation.AddComponent<SpeedVocaTutorialBomb>();
        Bombs(bomb.Bomb1, bomb.Bomb2, bomb.Bomb3, bomb.Bomb4, bomb.Shadow);
        WordCount(t.WordCount);
        t.SelectView.AddComponent<SpeedVocaSelectButtonSettingTuto>().SelectButtons = Choices(t.SelectView, typeof(SpeedVocaSelectEventTuto));
        Key(Part(t.MentMain, "BtnNext", typeof(BoxCollider), typeof(SpeedVocaTutorialEvent)), "Next");
        foreach (GameObject ment in new[] { t.Ment01, t.Ment02 })
        {
            // Both guide boxes start hidden. Said reports "" until the tutorial shows one of them.
            ment.SetActive(false);
            Part(ment, "Ment/MentBG", typeof(UISprite));
            Part(ment, "Ment/MentCharacter", typeof(UISprite));
            Part(ment, "Ment/Mentlabel", typeof(UILabel), typeof(UILocalize));
            Key(Part(ment, "Ment/Next/Btn_Next", typeof(BoxCollider), typeof(SpeedVocaTutorialEvent)), "Next");
        }
        t.Ment01.AddComponent<SpeedVocaTutorialMent01>();
        t.Ment02.AddComponent<SpeedVocaTutorialMent02>();
        // The skip button and every Next button share SpeedVocaTutorialEvent, told apart only by
        // KeyName.
        Key(Part(t.SkipButton, null, typeof(BoxCollider), typeof(SpeedVocaTutorialEvent)), "Skip");
        game.Frames(1);
        return t;
    }

    static void Key(GameObject button, string key)
    {
        button.GetComponent<SpeedVocaTutorialEvent>().KeyName = key;
    }

    // What the guide says (the shown message box), or "" when no box is up.
    static string Said(SpeedVocaTutorial t)
    {
        // Ment01 is checked before Ment02, so if both were shown the first one's text would win.
        GameObject ment = new[] { t.Ment01, t.Ment02 }.FirstOrDefault(g => g.activeInHierarchy);
        return ment == null ? "" : Text(ment, "Ment/Mentlabel");
    }

    // Clicks the shown Next button once it takes clicks; returns what the guide says then.
    static string Next(GameFixture game, SpeedVocaTutorial t)
    {
        GameObject next = null;
        // Polls the main box's Next button and both guide boxes' Next buttons, taking the first
        // that is shown with its collider on. A path missing under the root would throw on
        // .gameObject.
        Assert.True(game.RunUntil(() => (next = new[] { "MentMain/BtnNext", "Ment01/Ment/Next/Btn_Next", "Ment02/Ment/Next/Btn_Next" }
            .Select(p => t.transform.Find(p).gameObject)
            .FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<BoxCollider>().enabled)) != null), "no Next button");
        next.SendMessage("OnClick");
        // One frame after the click lets the box change before Said reads it.
        game.Frames(1);
        return Said(t);
    }

    [Fact]
    public void Job18_SpeedVocaTutorial_MarksPlayedGuidesTwoRoundsAndLoadsSpeedVoca()
    {
        using var game = new GameFixture();
        SpeedVocaTutorial t = TutorialScene(game);
        // Both PlayerPrefs flags are already "Y" right after the scene starts, before any guide is
        // read.
        Assert.Equal("Y", PlayerPrefs.GetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED"));
        Assert.Equal("Y", PlayerPrefs.GetString("SPEEDVOCA_TUTORIAL_PLAYED"));
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1053")), "played mark not sent");

        // The fifth Next closes the guide, so it returns "" just before round 1's answers start.
        var said = Enumerable.Range(0, 5).Select(i => Next(game, t)).ToList();
        var asked = Enumerable.Range(0, 4).Select(i => Answer(game, t, true)).ToList();
        Assert.True(game.RunUntil(() => Said(t) == "TUTO_SVO_MSG_07"), "no round 2 guide");
        said.Add(Next(game, t));
        said.Add(Next(game, t));
        asked.AddRange(Enumerable.Range(0, 4).Select(i => Answer(game, t, true)));
        Assert.True(game.RunUntil(() => Said(t) == "TUTO_SVO_MSG_09"), "no closing guide");
        said.Add(Next(game, t));
        // The final Next's return is not kept; pressing it leads on to the SpeedVoca scene.
        Next(game, t);

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "SpeedVoca"), "scene: " + Application.loadedLevelName);
        // The two empty entries mark the Next presses that hand control back to play, before round
        // 1 and before round 2.
        Assert.Equal(new[] { "TUTO_SVO_MSG_02", "TUTO_SVO_MSG_03", "TUTO_SVO_MSG_04", "TUTO_SVO_MSG_05", "", "TUTO_SVO_MSG_08", "", "TUTO_SVO_MSG_10" }, said);
        Assert.Equal(new[] { "boy", "girl", "mother", "father", "boy", "girl", "mother", "father" }, asked);
    }

    [Fact]
    public void Job18_SpeedVocaTutorial_FirstMissOfEachRound_ShowsTheMissGuide()
    {
        using var game = new GameFixture();
        SpeedVocaTutorial t = TutorialScene(game);
        for (int i = 0; i < 5; i++)
            Next(game, t);

        Answer(game, t, false);
        Assert.True(game.RunUntil(() => Said(t) == "TUTO_SVO_MSG_06"), "no miss guide in round 1");
        // Closing the miss guide leaves no box up. The missed "boy" then comes back after the
        // other three words.
        Assert.Equal("", Next(game, t));
        var asked = Enumerable.Range(0, 4).Select(i => Answer(game, t, true)).ToList();
        Assert.Equal(new[] { "girl", "mother", "father", "boy" }, asked);
        Assert.True(game.RunUntil(() => Said(t) == "TUTO_SVO_MSG_07"), "no round 2 guide");
        Next(game, t);
        Next(game, t);

        Answer(game, t, false);
        Assert.True(game.RunUntil(() => Said(t) == "TUTO_SVO_MSG_06"), "no miss guide in round 2");
        Assert.Equal("", Next(game, t));
        // After the round 2 miss guide closes, play goes on with "girl".
        Assert.Equal("girl", Answer(game, t, true));
    }

    [Fact]
    public void Job18_SpeedVocaTutorial_Skip_LoadsSpeedVoca()
    {
        using var game = new GameFixture();
        SpeedVocaTutorial t = TutorialScene(game);
        // The skip button stays hidden until the first Next, then shows, and a click on it loads
        // SpeedVoca.
        Assert.False(t.SkipButton.activeSelf);

        Next(game, t);
        Assert.True(t.SkipButton.activeSelf);
        t.SkipButton.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "SpeedVoca"), "scene: " + Application.loadedLevelName);
    }
}

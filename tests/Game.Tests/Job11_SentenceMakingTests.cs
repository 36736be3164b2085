/*
 * Builds the sentence-making scenes on a GameFixture by adding components to root objects and
 * loaded prefabs, then drives them with OnClick messages, FingerGestures tap events and frame
 * steps. Each test asserts on label text, static counters, PlayerPrefs and the fixture's list of
 * server requests. Managers, Gauge, DiceControls, DiePrefab and TapDie are internal so the
 * tutorial tests can build the same scenes. Each scene builder does all of its setup before the
 * test advances any frames. The helpers that find word buttons and dice count only active objects,
 * so buttons and dice that have been used or hidden drop out of the counts the tests check.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 11: sentence making. Basic mode through Sentence_LM_Setting ("SentenceMK_LM", the object its word
// buttons look up), expert mode through SentenceMaking with SentenceManager and the dice, both on the
// study gauge (Study_TimeGauage_Manager) and the replies tp4010 (the chapter), tp4023/tp4024 (the score),
// tp4030 (the missing-MP3 report).
public class Job11_SentenceMakingTests
{
    /// <summary>
    /// Sets up what both study modes share: the fixture's managers for the scene, the combo
    /// manager, an MP3 player with its AudioSource, and the session values in
    /// ValueManager.hashValue. The studyKind argument is "gram" for sentence making and "lc" for
    /// listening.
    /// </summary>
    internal static void Managers(GameFixture game, string scene, string studyKind)
    {
        game.Managers(scene);
        game.Root<ComboManager>();
        // An empty path makes Part put the components on the object itself. DiePrefab relies on
        // this when it reads Dice back from the die.
        Part(game.Root<MP3Player>().gameObject, "", typeof(AudioSource));
        ValueManager.getInstance.hashValue["study_kind"] = studyKind;
        ValueManager.getInstance.hashValue["mission_seq"] = "0";
        // The goods code also names the contents folder where the listening tests write or delete
        // their MP3s.
        ValueManager.getInstance.hashValue["goods_code"] = "P000000011";
        ValueManager.getInstance.hashValue["chapter_code"] = "C000000003";
        ValueManager.getInstance.hashValue["goods_name"] = "Animals";
        // The alert prefab's message label and OK button, which PopupManager and ClickEventReceiver use.
        GameFixture.NamedLabel("AlertMsgLabel");
        // Tests press the alert by finding the object named "AlertOK" and sending it OnClick.
        game.Root<ClickEventReceiver>("AlertOK").targetName = "AlertWindow_OK_Button";

        // The prefabs the study screens instantiate: the ready screen, the step-clear score screen.
        ReadyGoInit ready = Resources.Load<GameObject>("Prefabs/ReadyGo").AddComponent<ReadyGoInit>();
        ready.ChapterImg.AddComponent<UISprite>();
        ready.ChapterLabel.AddComponent<UILabel>();
        ready.ChapterNameLabel.AddComponent<UILabel>();
        GameScore_Multiscreen score = Resources.Load<GameObject>("Prefabs/StepClear").AddComponent<GameScore_Multiscreen>();
        // The three number prefabs get the same digit settings and a child "Number" label.
        foreach (GameObject number in new[] { score.NowScorePrefabs, score.pointPrefabs, score.levelPointPrefabs })
        {
            CommonNumberToSprite digits = number.AddComponent<CommonNumberToSprite>();
            digits.isSystemStatus = "1";
            digits.strSpriteName = "Number";
            Part(number, "Number", typeof(UILabel));
        }
        score.LabelHightScore.AddComponent<UILabel>();
        Resources.Load<GameObject>("Prefabs/GameScoreStar_Sentence_Dict").AddComponent<UISprite>();
    }

    // The study gauge with the parts its Start and countdown use.
    internal static Study_TimeGauage_Manager Gauge()
    {
        // Both the name and the tag are set, so a lookup by either one finds the gauge.
        GameObject root = new GameObject("Study_TimeGauageAndPause") { tag = "Study_TimeGauageAndPause" };
        Study_TimeGauage_Manager gauge = root.AddComponent<Study_TimeGauage_Manager>();
        foreach (GameObject sprite in new[] { gauge.TimeGauage, gauge.Life01, gauge.Life02, gauge.Life03 })
            sprite.AddComponent<UISprite>();
        gauge.ButtonPause.AddComponent<BoxCollider>();
        Part(gauge.ErrPopUpList, "", typeof(UIPopupList), typeof(BoxCollider));
        Part(gauge.ErrPopUpList, "Sprite", typeof(UISprite));
        Part(gauge.ErrPopUpList, "Label", typeof(UILabel));
        Part(gauge.ErrorReport, "BG", typeof(UISprite));
        Part(gauge.ErrorReport, "TextInput", typeof(BoxCollider));
        Part(gauge.ErrorReport, "TextInput/Background", typeof(UISprite));
        Part(gauge.ErrorReport, "TextInput/UIPanel/Label", typeof(UILabel));
        // Part with no component types only creates the empty child at that path.
        Part(root, "TimeGauageObj/btnItem");
        // The gauge's try-again panel and item tray prefabs.
        Part(Resources.Load<GameObject>("Prefabs/Study_TryAgain"), "", typeof(Study_TryAgain_Manager));
        Resources.Load<GameObject>("Prefabs/GameItemCarrier").tag = "GameItemCarrier";
        return gauge;
    }

    /// <summary>
    /// Builds the basic mode: the shared managers, a gauge, and Sentence_LM_Setting with its labels
    /// and the word prefabs it copies for each sentence.
    /// </summary>
    static Sentence_LM_Setting BasicScene(GameFixture game)
    {
        Managers(game, "SentenceMakingBasic", "gram");
        Study_TimeGauage_Manager gauge = Gauge();
        Sentence_LM_Setting basic = game.Root<Sentence_LM_Setting>("SentenceMK_LM");
        // The basic screen uses this gauge, so a wrong word shows up in the static
        // Study_TimeGauage_Manager.fNowTime.
        basic.TimeGauage = gauge.gameObject;
        basic.TopLabelBG.AddComponent<UISprite>();
        basic.TopLabelBG1.AddComponent<UISprite>();
        basic.LabelCorrectSentence.AddComponent<UILabel>();
        basic.LabelAnswer.AddComponent<UILabel>();
        // Word label and word button prefabs, kept under an inactive holder out of the scene's searches.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        basic.Prefab_Label.AddComponent<UILabel>();
        // SetParent with false keeps the prefab's local position, rotation and scale rather than
        // its world ones.
        basic.Prefab_Label.transform.SetParent(prefabs.transform, false);
        Part(basic.Prefab_Button, "", typeof(UIButton), typeof(BoxCollider), typeof(Sentence_NM_MK_Button));
        Part(basic.Prefab_Button, "Label", typeof(UILabel));
        Part(basic.Prefab_Button, "Background", typeof(UISprite));
        basic.Prefab_Button.transform.SetParent(prefabs.transform, false);
        return basic;
    }

    /// <summary>
    /// Builds the expert mode: the tagged question and answer labels, the floor, the dice controls,
    /// the six die prefabs, SentenceManager, and SentenceMaking linked to the manager, a gauge and
    /// its ready screen.
    /// </summary>
    static SentenceMaking ExpertScene(GameFixture game)
    {
        Managers(game, "SentenceMakingExpert", "gram");
        new GameObject("Camera3D") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("SentenceQ") { tag = "SentenceQ" }.AddComponent<UILabel>();
        new GameObject("SentenceA") { tag = "SentenceA" }.AddComponent<UILabel>();
        new GameObject("Floor") { tag = "FloorCollider" }.AddComponent<MeshCollider>();
        DiceControls(game);
        // One prefab is prepared for each size name, so every die the manager casts comes with a
        // Rigidbody, a collider, Dice and a top label.
        foreach (string size in new[] { "05", "07", "09", "11", "13", "16" })
            DiePrefab("dice_" + size);
        SentenceManager manager = game.Root<SentenceManager>();
        manager.camera.transform.position = new Vector3(0, 10, 0);
        SentenceMaking expert = game.Root<SentenceMaking>();
        expert.sentenceManager = manager.gameObject;
        expert.studyTimeGauage = Gauge().gameObject;
        ReadyGoInit ready = expert.readyGO.AddComponent<ReadyGoInit>();
        ready.ChapterImg.AddComponent<UISprite>();
        ready.ChapterLabel.AddComponent<UILabel>();
        ready.ChapterNameLabel.AddComponent<UILabel>();
        // The ready screen starts inactive.
        expert.readyGO.SetActive(false);
        return expert;
    }

    // DiceController with the gesture recognizers SentenceManager switches on and off.
    internal static void DiceControls(GameFixture game)
    {
        DiceController controller = game.Root<DiceController>();
        // EventMessageName is the message the tap recognizer sends when it fires. It is set to
        // OnSingleTap here; the other recognizers keep their defaults.
        controller.gameObject.AddComponent<TapRecognizer>().EventMessageName = "OnSingleTap";
        foreach (Type recognizer in new[] { typeof(LongPressRecognizer), typeof(SwipeRecognizer), typeof(PinchRecognizer), typeof(DragRecognizer) })
            controller.gameObject.AddComponent(recognizer);
    }

    // A die prefab: tagged "dice", its top face label above the die.
    internal static GameObject DiePrefab(string name)
    {
        // Resources.Load returns the shared prefab asset, so a second call for the same name
        // changes that same asset.
        GameObject die = Resources.Load<GameObject>("Prefabs/" + name);
        die.tag = "dice";
        Part(die, "", typeof(Rigidbody), typeof(BoxCollider), typeof(Dice));
        Dice dice = die.GetComponent<Dice>();
        dice.diceRenderLayer.AddComponent<Renderer>();
        Part(dice.diceRenderLayer, "Top", typeof(UILabel)).transform.localPosition = new Vector3(0, 1, 0);
        return die;
    }

    /// <summary>
    /// A die counts only while it is active and its render layer is shown. That is why the expert
    /// test sees 6 dice, then none on the score screen, then 4 for the next sentence.
    /// </summary>
    internal static Dice[] Dice() => UnityEngine.Object.FindObjectsOfType<Dice>().Where(d => d.gameObject.activeInHierarchy && d.diceRenderLayer.activeSelf).ToArray();

    // A tap as FingerGestures hands it to DiceController: on the die whose top face shows the word.
    internal static void TapDie(string word)
    {
        // First throws if no shown die has this word on top, so a missing word fails the test at
        // the tap itself.
        GameObject die = Dice().First(d => d.DiceTopFaceLabel() == word).gameObject;
        // Raises the tap directly with the die as its Selection, so no touch input or raycast is
        // involved.
        GameObject.Find("DiceController").GetComponent<TapRecognizer>().RaiseEvent(new TapGesture { Selection = die });
    }

    static string Text(GameObject label) => label.GetComponent<UILabel>().text;

    /// <summary>
    /// GetComponentsInChildren skips inactive children by default, so only buttons still shown
    /// under parent_Ex_Button are returned.
    /// </summary>
    static GameObject[] WordButtons(Sentence_LM_Setting basic) =>
        basic.parent_Ex_Button.GetComponentsInChildren<Sentence_NM_MK_Button>().Select(b => b.gameObject).ToArray();

    /// <summary>
    /// Finds the button by its child label's text and calls its OnClick handler through
    /// SendMessage, as a click would.
    /// </summary>
    static void ClickWord(Sentence_LM_Setting basic, string word) =>
        WordButtons(basic).First(b => Text(b.transform.Find("Label").gameObject) == word).SendMessage("OnClick");

    [Fact]
    public void Job11_SentenceMaking_BasicWordsInOrder_MissingMp3StillScoresAndNextSentenceFollows()
    {
        // Disposing the fixture at the end of the test tears down its scene.
        using var game = new GameFixture();
        Sentence_LM_Setting basic = BasicScene(game);

        // The ready screen runs two seconds, then the first unfinished sentence is laid out.
        Assert.True(game.RunUntil(() => WordButtons(basic).Length == 6), "no word buttons");
        // One more frame after the buttons appear lets the sentence labels be filled in before
        // they are read.
        game.Frames(1);
        Assert.Equal("나는 큰 고양이를 좋아한다", Text(basic.LabelCorrectSentence));
        // The words are sorted ordinally because the test does not depend on the layout order.
        // Ordinal order puts the capital "I" (0x49) ahead of every lowercase word.
        Assert.Equal(new[] { "I", "big", "cats", "dogs", "like", "small" },
            WordButtons(basic).Select(b => Text(b.transform.Find("Label").gameObject)).OrderBy(w => w, StringComparer.Ordinal));
        Assert.Contains("/tp/interface/tp4010", game.Server.Requests);

        foreach (string word in new[] { "I", "like", "big", "cats" })
            ClickWord(basic, word);
        // Each accepted word is appended after a space, so four words give an answer with a
        // leading space.
        Assert.Equal(" I like big cats", Text(basic.LabelAnswer));

        // The sentence's MP3 is not on this machine: the error is reported and the alert's OK still scores.
        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_MP3_ERROR"), "no MP3 alert");
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp4030")), "no error report");
        GameObject.Find("AlertOK").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp4023")), "no score request");
        Assert.True(game.RunUntil(() => GameFixture.Labels().Contains("950")), "score screen: " + string.Join(", ", GameFixture.Labels()));
        Assert.Contains("900", GameFixture.Labels());

        // The score screen ends by itself and the next sentence is laid out.
        Assert.True(game.RunUntil(() => Text(basic.LabelCorrectSentence) == "사자가 자고 있다"), "second sentence not shown");
        // The second sentence is laid out with four word buttons.
        Assert.Equal(4, WordButtons(basic).Length);
    }

    [Fact]
    public void Job11_SentenceMaking_ExpertDiceTappedInOrder_ScoresAndCastsNextSentence()
    {
        using var game = new GameFixture();
        SentenceMaking expert = ExpertScene(game);

        Assert.True(game.RunUntil(() => Dice().Length == 6), "dice not cast: " + Dice().Length);
        Assert.Equal("나는 큰 고양이를 좋아한다", GameFixture.Label("SentenceQ"));
        foreach (string word in new[] { "I", "like", "big" })
            TapDie(word);
        game.Frames(1);
        Assert.Equal(" I like big", GameFixture.Label("SentenceA"));
        // The static tap counter reads 3 after three correct taps.
        Assert.Equal(3, DiceController.diceTapCount);

        TapDie("cats");
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp4024")), "no score request");
        Assert.True(game.RunUntil(() => GameFixture.Labels().Contains("950")), "score screen: " + string.Join(", ", GameFixture.Labels()));
        // After the last word is tapped, no die tagged "dice" is still active with its face shown.
        Assert.Empty(GameObject.FindGameObjectsWithTag("dice").Where(d => d.activeInHierarchy && d.GetComponent<Dice>().diceRenderLayer.activeSelf));

        Assert.True(game.RunUntil(() => GameFixture.Label("SentenceQ") == "사자가 자고 있다"), "second sentence not shown");
        Assert.True(game.RunUntil(() => Dice().Length == 4), "second sentence not cast");
    }

    [Fact]
    public void Job11_SentenceMaking_BasicWrongWord_RevealsNothingAndCostsGaugeTime()
    {
        using var game = new GameFixture();
        Sentence_LM_Setting basic = BasicScene(game);
        Assert.True(game.RunUntil(() => WordButtons(basic).Length == 6), "no word buttons");
        game.Frames(1);
        // Reads the gauge's static elapsed time once the first sentence is laid out.
        float before = Study_TimeGauage_Manager.fNowTime;

        // "like" is in the sentence but not next; the answer must be built in order.
        ClickWord(basic, "like");

        // A wrong word adds nothing to the answer and removes no button: all 6 are still there.
        Assert.Equal("", Text(basic.LabelAnswer));
        Assert.Equal(6, WordButtons(basic).Length);
        // The penalty: fTotalTime / (6 buttons * 0.8) * 1.3 at level C, with fTotalTime = (6*6*0.8 + 4) / 3.
        Assert.InRange(Study_TimeGauage_Manager.fNowTime - before, 2.9f, 3.1f);
        // The wrong click is counted in PlayerPrefs, not only in memory.
        Assert.Equal(1, PlayerPrefs.GetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT"));
    }

    [Fact]
    public void Job11_SentenceMaking_ExpertTimeOut_ScoresZeroGaugeAndShowsTryAgain()
    {
        using var game = new GameFixture("sentence_retry");
        SentenceMaking expert = ExpertScene(game);
        Assert.True(game.RunUntil(() => Dice().Length == 6), "dice not cast");

        // Three lives of (6*6*0.8 + 4) / 3 seconds each run out without a tap.
        game.Frames(1000);

        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp4024")), "no score request");
        Study_TryAgain_Manager tryAgain = expert.studyTimeGauage.GetComponent<Study_TimeGauage_Manager>().TryAgain.GetComponent<Study_TryAgain_Manager>();
        // Waits until the try-again panel's label shows -30.
        Assert.True(game.RunUntil(() => tryAgain.label.text == "-30"), "try again shows: " + tryAgain.label.text);
        Assert.True(tryAgain.gameObject.activeInHierarchy);
        Assert.Empty(Dice());
    }

    [Fact]
    public void Job11_SentenceMaking_EmptyChapter_AlertsAndReturnsToLibrary()
    {
        // A fixture given a name serves a different data set. With this one, the chapter has no
        // sentences for the scene to lay out.
        using var game = new GameFixture("sentence_empty");
        Sentence_LM_Setting basic = BasicScene(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_CONTENTS_ERROR"), "no alert");
        Assert.Empty(WordButtons(basic));
        GameObject.Find("AlertOK").SendMessage("OnClick");
        // Application.loadedLevelName is the older Unity API for the current scene name.
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Library"), "Library did not load");
    }
}

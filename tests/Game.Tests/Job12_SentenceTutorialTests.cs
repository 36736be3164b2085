/*
 * Builds the basic and expert sentence tutorials on top of the Job11 scene helpers. Each test
 * steps a tutorial by sending OnClick to its coach buttons or to the SM_Tutorial_Event Next
 * button, and checks the localization keys shown, which panels are active, the PlayerPrefs flags
 * and the recorded tp1053 request. Static state crosses scenes here: SENTENCE_MODE in PlayerPrefs,
 * SentenceManager.currentWordIndex, and the enabled flag on the DiceController's TapRecognizer,
 * which the tutorial switches off and back on between steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 12: the sentence making tutorials. Basic: Sentence_LM_Tutorial ("SentenceMK_LM") stepped by its
// coach buttons (Sentence_LM_Tuto_ButtonEvent) and the word buttons; expert: SM_Tutorial_Event on
// "Btn_next" with the dice. TutorialManagerController, in both scenes, marks the tutorial played (tp1053).
public class Job12_SentenceTutorialTests
{
    /// <summary>
    /// The target name picks which tutorial step the button runs. The main coach and the coach
    /// without a character both use "MainMent_Next".
    /// </summary>
    static void Coach(GameObject button, string target) => button.AddComponent<Sentence_LM_Tuto_ButtonEvent>().targetName = target;

    static Sentence_LM_Tutorial BasicTutorial(GameFixture game)
    {
        Job11_SentenceMakingTests.Managers(game, "SentenceMakingBasicTutorial", "gram");
        // The mode is set to BASIC before the tutorial starts. The expert test later checks that
        // it has become EXPERT.
        PlayerPrefs.SetString("SENTENCE_MODE", "BASIC");
        game.Root<TutorialManagerController>();
        Sentence_LM_Tutorial tutorial = game.Root<Sentence_LM_Tutorial>("SentenceMK_LM");
        GameObject root = tutorial.gameObject;
        foreach (GameObject sprite in new[] { tutorial.TopLabelBG, tutorial.TopLabelBG1, tutorial.MentBG, tutorial.MentCharactor, tutorial.MainMentBG, tutorial.MainMentCharactor, tutorial.NonCharMentBG })
            sprite.AddComponent<UISprite>();
        foreach (GameObject label in new[] { tutorial.LabelCorrectSentence, tutorial.LabelAnswer, tutorial.MentLabel, tutorial.MainMentLabel, tutorial.NonCharMentLabel })
            Part(label, "", typeof(UILabel), typeof(UILocalize));
        // The coach panels: the intro (two levels above its background), the main coach, the coach without character.
        tutorial.MentBG.transform.SetParent(Part(root, "Intro/Panel").transform, false);
        tutorial.NonCharMentBG.transform.SetParent(Part(root, "NonChar").transform, false);
        tutorial.NonCharMentLabel.transform.SetParent(Part(root, "NonChar").transform, false);
        Coach(tutorial.MentBtnNext, "Ment_Next");
        Coach(tutorial.MainMentBtnSkip, "Ment_Skip");
        Coach(tutorial.MainMentBtnNext, "MainMent_Next");
        // The Next buttons of the main coach and the coach without a character share the same
        // target.
        Coach(tutorial.NoncharMentBtnNext, "MainMent_Next");
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        tutorial.Prefab_Label.AddComponent<UILabel>();
        tutorial.Prefab_Label.transform.SetParent(prefabs.transform, false);
        Part(tutorial.Prefab_Button, "", typeof(UIButton), typeof(BoxCollider), typeof(Sentence_NM_MK_Button));
        Part(tutorial.Prefab_Button, "Label", typeof(UILabel));
        Part(tutorial.Prefab_Button, "Background", typeof(UISprite));
        tutorial.Prefab_Button.transform.SetParent(prefabs.transform, false);
        // One frame lets the tutorial's Start run before the test sends any clicks.
        game.Frames(1);
        return tutorial;
    }

    // The expert tutorial: three dice on the board, the Next button stepping through ten coach panels.
    static SM_Tutorial_Event ExpertTutorial(GameFixture game)
    {
        Job11_SentenceMakingTests.Managers(game, "SentenceMakingTutorial", "gram");
        game.Root<SentenceMakingTutorial>();
        game.Root<TutorialManagerController>();
        new GameObject("Camera3D") { tag = "MainCamera" }.AddComponent<Camera>().transform.localPosition = new Vector3(0, 10, 0);
        new GameObject("SentenceA") { tag = "SentenceA" }.AddComponent<UILabel>();
        game.Root<SentenceManager>();
        Job11_SentenceMakingTests.DiceControls(game);
        GameObject prefab = Job11_SentenceMakingTests.DiePrefab("dice_05");
        // Three dice are made from the same prefab at x = 0, 1 and 2, with tops reading I, hate
        // and you. The middle die, at index 1, is the one the player must turn to "love".
        GameObject[] dice = new[] { "I", "hate", "you" }.Select((word, i) =>
        {
            GameObject die = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(i, 0.23f, 0), Quaternion.identity);
            die.GetComponent<Dice>().diceRenderLayer.GetComponentInChildren<UILabel>().text = word;
            return die;
        }).ToArray();
        SM_Tutorial_Event next = game.Root<SM_Tutorial_Event>("Btn_next");
        next.targetName = "Tutorial_Next_1";
        next.dices = dice;
        // Ten child panels named Tutorial0 to Tutorial9 are created, and only Tutorial0 stays
        // active at the start.
        next.Tutorials = Enumerable.Range(0, 10).Select(i => Part(next.gameObject, "Tutorial" + i)).ToArray();
        foreach (GameObject panel in next.Tutorials.Skip(1))
            panel.SetActive(false);
        game.Frames(1);
        return next;
    }

    /// <summary>
    /// Stands in for a roll by writing the top label directly, since the tutorial watches only the
    /// top face.
    /// </summary>
    static void SwipeTo(GameObject die, string top) => die.GetComponent<Dice>().diceRenderLayer.GetComponentInChildren<UILabel>().text = top;

    static string Text(GameObject label) => label.GetComponent<UILabel>().text;

    static void ClickWord(Sentence_LM_Tutorial tutorial, string word) =>
        tutorial.parent_Ex_Button.GetComponentsInChildren<Sentence_NM_MK_Button>()
            .First(b => Text(b.transform.Find("Label").gameObject) == word).SendMessage("OnClick");

    [Fact]
    public void Job12_SentenceTutorial_BasicCoachStepsInOrder_MarksPlayedAndOpensBasicMode()
    {
        using var game = new GameFixture();
        Sentence_LM_Tutorial tutorial = BasicTutorial(game);
        // The played flag and the tp1053 record are both set on entry, before any step is clicked.
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1053")), "tutorial not recorded");
        Assert.Equal("Y", PlayerPrefs.GetString("SENTENCE_BASIC_TUTORIAL_PLAYED"));
        Assert.True(tutorial.MentBG.activeInHierarchy);
        Assert.False(tutorial.MainMent.activeSelf);

        tutorial.MentBtnNext.SendMessage("OnClick");
        game.Frames(1);
        Assert.False(tutorial.MentBG.activeInHierarchy);
        Assert.Equal("TUTO_SENT_BASIC_2", Text(tutorial.MainMentLabel));
        tutorial.MainMentBtnNext.SendMessage("OnClick");
        Assert.Equal("TUTO_SENT_BASIC_3", Text(tutorial.NonCharMentLabel));
        tutorial.NoncharMentBtnNext.SendMessage("OnClick");
        // The Next on the coach without a character hides that coach, which leaves the word
        // buttons to click.
        Assert.False(tutorial.NonCharMentLabel.activeInHierarchy);

        // A word out of order shows the incorrect coach; the first right word the correct one.
        ClickWord(tutorial, "like");
        Assert.Equal("TUTO_SENT_BASIC_4", Text(tutorial.MainMentLabel));
        tutorial.MainMentBtnNext.SendMessage("OnClick");
        Assert.False(tutorial.MainMent.activeSelf);
        ClickWord(tutorial, "I");
        Assert.Equal("TUTO_SENT_BASIC_5", Text(tutorial.MainMentLabel));
        tutorial.MainMentBtnNext.SendMessage("OnClick");
        Assert.Equal("TUTO_SENT_BASIC_6", Text(tutorial.NonCharMentLabel));
        tutorial.NoncharMentBtnNext.SendMessage("OnClick");

        ClickWord(tutorial, "like");
        ClickWord(tutorial, "you.");
        // The answer keeps the leading space that comes from appending each word after a space.
        Assert.Equal(" I like you.", Text(tutorial.LabelAnswer));
        // Two seconds of the success sound, then the last coach; its Next leaves for the basic game.
        Assert.True(game.RunUntil(() => tutorial.MainMent.activeSelf), "no closing coach");
        Assert.Equal("TUTO_SENT_BASIC_5", Text(tutorial.MainMentLabel));
        tutorial.MainMentBtnNext.SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "SentenceMakingBasic"), "basic mode did not load");
        // The static tutorial flag is cleared once the scene moves on to the basic game.
        Assert.False(Sentence_LM_Tutorial.isSentenceMakingBasicTutorialMode);
    }

    [Fact]
    public void Job12_SentenceTutorial_BasicSkip_OpensBasicModeAtOnce()
    {
        using var game = new GameFixture();
        Sentence_LM_Tutorial tutorial = BasicTutorial(game);

        // BasicTutorial wires only MentBtnNext on the intro panel, so the skip button gets its
        // event here before it is clicked.
        tutorial.MentBtnSkip.AddComponent<Sentence_LM_Tuto_ButtonEvent>().targetName = "Ment_Skip";
        tutorial.MentBtnSkip.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "SentenceMakingBasic"), "basic mode did not load");
    }

    [Fact]
    public void Job12_SentenceTutorial_ExpertStepsAndDiceInOrder_MarksPlayedAndOpensExpertMode()
    {
        using var game = new GameFixture();
        // Left over from an expert round the player paused to open this tutorial.
        SentenceManager.currentWordIndex = 2;
        SM_Tutorial_Event next = ExpertTutorial(game);
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1053")), "tutorial not recorded");
        Assert.Equal("Y", PlayerPrefs.GetString("SENTENCE_TUTORIAL_PLAYED"));
        // Taps stay off during the coach panels and are switched back on only at the tap step.
        Assert.False(GameObject.Find("DiceController").GetComponent<TapRecognizer>().enabled);

        next.SendMessage("OnClick");
        next.SendMessage("OnClick");
        Assert.True(next.Tutorials[2].activeSelf);
        next.SendMessage("OnClick");
        Assert.False(next.Tutorials[2].activeSelf);
        // The player has to roll "love" to the top of the middle die.
        game.Frames(30);
        Assert.False(next.Tutorials[6].activeSelf);
        SwipeTo(next.dices[1], "love");
        Assert.True(game.RunUntil(() => next.Tutorials[6].activeSelf), "no step after the roll");
        next.SendMessage("OnClick");
        next.SendMessage("OnClick");
        Assert.True(GameObject.Find("DiceController").GetComponent<TapRecognizer>().enabled);

        foreach (string word in new[] { "I", "love", "you" })
            Job11_SentenceMakingTests.TapDie(word);
        game.Frames(1);
        Assert.Equal(" I love you", GameFixture.Label("SentenceA"));
        Assert.True(game.RunUntil(() => next.Tutorials[9].activeSelf), "no closing panel");
        next.SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "SentenceMakingExpert"), "expert mode did not load");
        Assert.Equal("EXPERT", PlayerPrefs.GetString("SENTENCE_MODE"));
    }

    [Fact]
    public void Job12_SentenceTutorial_ExpertWrongDie_SendsBackToTheTapStep()
    {
        using var game = new GameFixture();
        SM_Tutorial_Event next = ExpertTutorial(game);
        // Three clicks bring the tutorial to the roll step, as in the ordered test.
        for (int i = 0; i < 3; i++)
            next.SendMessage("OnClick");
        SwipeTo(next.dices[1], "love");
        Assert.True(game.RunUntil(() => next.Tutorials[6].activeSelf), "no step after the roll");
        next.SendMessage("OnClick");
        next.SendMessage("OnClick");

        // "love" is on top of the middle die, but "I" must come first, so the tap is refused.
        Job11_SentenceMakingTests.TapDie("love");

        Assert.Equal("", GameFixture.Label("SentenceA"));
        // The wrong tap sets the Next target back to Tutorial_Next_8 and turns taps off until that
        // step is clicked through again.
        Assert.Equal("Tutorial_Next_8", next.targetName);
        Assert.False(GameObject.Find("DiceController").GetComponent<TapRecognizer>().enabled);
    }
}

/*
 * Builds the listening tutorial's objects in code, then drives the tutorial by sending OnClick to
 * step Next buttons, keyboard keys and choice buttons, and checks panel visibility, label texts,
 * sprite names, the recorded request and the played flag. Each test calls TutorialScene first. It
 * wires eleven hidden steps and the incorrect step, each with a Next button under
 * Ment/Next/Btn_Next, then runs one frame so the manager can start. ToTypedAnswer walks the shared
 * opening up to the typed-answer step. Blank and Key build the parts the manager and keyboard
 * read.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 14: the listening tutorial. ListeningTutoManager on "Root" (the object its buttons look up) steps
// through its panels by their Next buttons (ListeningTutoButtonEvent, the step named by the button's
// great-grandparent), takes the typed linking answer from the custom keyboard and the similar-word
// choice, and records the tutorial (tp1053); TutorialManagerController keeps the played flag.
public class Job14_ListeningTutorialTests
{
    // A blank word of the sentence (the ListeningBlankLabel prefab's parts).
    internal static ListeningBlankLabelManager Blank(GameObject holder, string correctWord)
    {
        // Only the label and sprite components the tests read are added to the manager's Label,
        // LabelNumber, Bg, Dot and OX objects, such as Label text and the OX sprite name.
        ListeningBlankLabelManager blank = Part(holder, "", typeof(ListeningBlankLabelManager)).GetComponent<ListeningBlankLabelManager>();
        blank.Label.AddComponent<UILabel>();
        blank.LabelNumber.AddComponent<UILabel>();
        foreach (GameObject sprite in new[] { blank.Bg, blank.Dot, blank.OX })
            sprite.AddComponent<UISprite>();
        // CorrectWord is the answer the tests type or choose: "Think about" for the linking blank
        // and "brought" for the similar-word blank.
        blank.CorrectWord = correctWord;
        return blank;
    }

    // A key of the custom keyboard: its label is the key.
    internal static GameObject Key(string key)
    {
        // Each call makes a new key object, so a test can click any key, such as "t", "Enter" or
        // "←", without building a whole keyboard.
        GameObject button = new GameObject("Key " + key);
        button.AddComponent<CustomKeyBoardButtonClickEvent>();
        Part(button, "Label", typeof(UILabel)).GetComponent<UILabel>().text = key;
        return button;
    }

    static ListeningTutoManager TutorialScene(GameFixture game)
    {
        Job11_SentenceMakingTests.Managers(game, "ListeningTutorial", "lc");
        // The controller gets the LISTENING game type before the one frame that lets the manager
        // start.
        game.Root<TutorialManagerController>().type = TutorialManagerController.Game_Type.LISTENING;
        ListeningTutoManager tutorial = game.Root<ListeningTutoManager>("Root");
        tutorial.Bg00.AddComponent<UISprite>();
        tutorial.Bg01.AddComponent<UISprite>();
        // The path's spelling, TimeGauageObj/TimeGauage, is kept as written.
        Part(tutorial.TimeGauge, "TimeGauageObj/TimeGauage", typeof(UISprite));
        for (int i = 1; i <= 5; i++)
            Part(tutorial.Stars, "STAR" + i, typeof(UISprite));
        Blank(tutorial.LinkingWord, "Think about");
        Blank(tutorial.SimilarWord, "brought");
        // There are eleven steps, Step0 to Step10, and the index passed to Next matches each
        // step's name.
        tutorial.Steps = Enumerable.Range(0, 11).Select(i => Part(tutorial.gameObject, "Step" + i)).ToArray();
        foreach (GameObject step in tutorial.Steps)
        {
            // The button sits three levels under its step, so its great-grandparent is the step it
            // reports.
            Part(step, "Ment/Next/Btn_Next", typeof(ListeningTutoButtonEvent)).GetComponent<ListeningTutoButtonEvent>().KeyName = "Next";
            // All steps start hidden, so the assertion that Step0 is active shows the manager
            // opened it itself.
            step.SetActive(false);
        }
        // The button reports its step by that object's name, so the incorrect step needs the name
        // StepInCorrect with exactly this casing.
        tutorial.StepIncorrect.name = "StepInCorrect";
        Part(tutorial.StepIncorrect, "Ment/Next/Btn_Next", typeof(ListeningTutoButtonEvent)).GetComponent<ListeningTutoButtonEvent>().KeyName = "InCorrect";
        tutorial.StepIncorrect.SetActive(false);
        // Only "brought" matches the similar blank's CorrectWord, so "bored" is the wrong choice.
        foreach (string word in new[] { "bored", "brought" })
        {
            GameObject choice = Part(tutorial.MultiChoiceParent, "Choice " + word);
            Part(choice, "Button", typeof(ListeningTutoSimilarButtonEvent));
            Part(choice, "Button/Label", typeof(UILabel)).GetComponent<UILabel>().text = word;
        }
        // The keyboard manager is on its own object with the ListeningKeyboard tag, separate from
        // the keys that Key makes.
        new GameObject("Keyboard") { tag = "ListeningKeyboard" }.AddComponent<CustomKeyboardManager>();
        game.Frames(1);
        return tutorial;
    }

    static void Next(ListeningTutoManager tutorial, int step) =>
        tutorial.Steps[step].transform.Find("Ment/Next/Btn_Next").SendMessage("OnClick");

    static void Choose(ListeningTutoManager tutorial, string word) =>
        tutorial.MultiChoiceParent.transform.Find("Choice " + word + "/Button").SendMessage("OnClick");

    static string Text(GameObject label) => label.GetComponent<UILabel>().text;

    // Steps 0 to 7: the last one starts the looping sample and waits for the typed answer.
    static void ToTypedAnswer(GameFixture game, ListeningTutoManager tutorial)
    {
        for (int step = 0; step <= 4; step++)
            Next(tutorial, step);
        // Step 4 plays the sample three times, then opens step 5.
        Assert.True(game.RunUntil(() => tutorial.Steps[5].activeSelf, 400), "the sample did not finish");
        Assert.Equal("velocity_img05", tutorial.SpeedIcon.spriteName);
        for (int step = 5; step <= 7; step++)
            Next(tutorial, step);
    }

    [Fact]
    public void Job14_ListeningTutorial_AllSteps_RecordsPlayedAndOpensListening()
    {
        using var game = new GameFixture();
        ListeningTutoManager tutorial = TutorialScene(game);
        Assert.True(tutorial.Steps[0].activeSelf);
        // The request and the played flag are checked before any step is clicked, so both come
        // from the tutorial's start alone.
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1053")), "tutorial not recorded");
        Assert.Equal("Y", PlayerPrefs.GetString("LISTENING_BASIC_TUTORIAL_PLAYED"));

        ToTypedAnswer(game, tutorial);
        ListeningBlankLabelManager linking = tutorial.LinkingWord.GetComponent<ListeningBlankLabelManager>();
        // The label starts as CorrectWord minus its last letter: "Think about" becomes "Think
        // abou", so a single "t" and Enter complete it.
        Assert.Equal("Think abou", Text(linking.Label));
        Key("t").SendMessage("OnClick");
        Key("Enter").SendMessage("OnClick");
        // A correct Enter turns the blank into LABEL and opens step 8 directly.
        Assert.Equal(ListeningBlankType.LABEL, linking.BlankType);
        Assert.True(tutorial.Steps[8].activeSelf);

        Next(tutorial, 8);
        Assert.True(tutorial.MultiChoiceParent.activeSelf);
        Next(tutorial, 9);
        Choose(tutorial, "brought");
        ListeningBlankLabelManager similar = tutorial.SimilarWord.GetComponent<ListeningBlankLabelManager>();
        Assert.Equal("brought", Text(similar.Label));
        Assert.Equal("ico_so", similar.OX.GetComponent<UISprite>().spriteName);
        Next(tutorial, 10);
        // The Next button of step 10 ends the tutorial by loading the Listening scene.
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Listening"), "Listening did not load");
    }

    [Fact]
    public void Job14_ListeningTutorial_WrongTypedAnswer_ShowsIncorrectThenRetries()
    {
        using var game = new GameFixture();
        ListeningTutoManager tutorial = TutorialScene(game);
        ToTypedAnswer(game, tutorial);
        ListeningBlankLabelManager linking = tutorial.LinkingWord.GetComponent<ListeningBlankLabelManager>();

        // Backspace takes one more letter off, so "Think abou" becomes "Think abo", and Enter on
        // that gives the ico_sx mark and the incorrect step instead of step 8.
        Key("←").SendMessage("OnClick");
        Key("Enter").SendMessage("OnClick");

        Assert.Equal("Think abo", Text(linking.Label));
        Assert.Equal("ico_sx", linking.OX.GetComponent<UISprite>().spriteName);
        Assert.True(tutorial.StepIncorrect.activeSelf);
        Assert.False(tutorial.Steps[8].activeSelf);
        tutorial.StepIncorrect.transform.Find("Ment/Next/Btn_Next").SendMessage("OnClick");
        // The incorrect step's Next only hides that step. Typing resumes from "Think abo", so "u"
        // and "t" rebuild "Think about".
        Assert.False(tutorial.StepIncorrect.activeSelf);
        Key("u").SendMessage("OnClick");
        Key("t").SendMessage("OnClick");
        Key("Enter").SendMessage("OnClick");
        Assert.True(tutorial.Steps[8].activeSelf);
    }

    [Fact]
    public void Job14_ListeningTutorial_WrongChoice_KeepsTheBlankOpen()
    {
        using var game = new GameFixture();
        ListeningTutoManager tutorial = TutorialScene(game);
        ToTypedAnswer(game, tutorial);
        Key("t").SendMessage("OnClick");
        Key("Enter").SendMessage("OnClick");
        Next(tutorial, 8);
        Next(tutorial, 9);

        // "bored" does not match "brought", so the blank stays SIMILAR, the incorrect step opens
        // and step 10 stays hidden.
        Choose(tutorial, "bored");

        ListeningBlankLabelManager similar = tutorial.SimilarWord.GetComponent<ListeningBlankLabelManager>();
        Assert.Equal(ListeningBlankType.SIMILAR, similar.BlankType);
        Assert.True(tutorial.StepIncorrect.activeSelf);
        Assert.False(tutorial.Steps[10].activeSelf);
    }

    [Fact]
    public void Job14_ListeningTutorial_Skip_MarksPlayedAndOpensListening()
    {
        using var game = new GameFixture();
        ListeningTutoManager tutorial = TutorialScene(game);
        // The scene's start has already set the flag to "Y". Resetting it to "N" shows that the
        // Skip click sets it again.
        PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", "N");
        // The Skip button gets its button event only here, with KeyName "Skip".
        tutorial.SkipButton.AddComponent<ListeningTutoButtonEvent>().KeyName = "Skip";

        tutorial.SkipButton.SetActive(true);
        tutorial.SkipButton.SendMessage("OnClick");

        Assert.Equal("Y", PlayerPrefs.GetString("LISTENING_BASIC_TUTORIAL_PLAYED"));
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Listening"), "Listening did not load");
    }
}

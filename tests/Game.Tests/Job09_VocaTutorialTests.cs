/*
 * Builds the VocaTutorial and VocaTutorialCube prefab contents on the loaded assets, then walks
 * the vocabulary tutorial as a player. FirstVisit leaves the tutorial unplayed, so the tutorial
 * manager opens the tutorial from the prefab. Tap waits for the wanted next or answer button to be
 * showing and clicks it, and the tests check labels, PlayerPrefs, server requests and the scene
 * that follows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 9: the vocabulary tutorial. On a first Vocabulary visit the scene's tutorial manager makes the VocaTutorial
// prefab (VocaTutorialController and its hint panels), marks the tutorial played (PlayerPrefs and tp1053), the
// player steps through the hints, and leaving the tutorial sends SetReadygo to the study (VocaCube).
public class Job09_VocaTutorialTests
{
    // The VocaTutorial prefab's content: hint panels with their next buttons, the five study stages, a skip button.
    static GameObject TutorialPrefab()
    {
        // Components added to the loaded prefab asset are carried by the copy the tutorial manager
        // makes.
        GameObject root = (GameObject)Resources.Load("Prefabs/VocaTutorial");
        // The tag lets the first test check that the tutorial root is gone once the study starts.
        root.tag = "Voca_Tutorial";
        GameObject panel = VocaScene.Make("TutorialPanel", root);
        // Pairs of hint panel number and next-button suffix; panel 5 carries NEXT_BTN06, 6 carries
        // 07, 8 carries 09 and 10 carries 11, and panels 7 and 9 are not made. For example, (5,
        // "06") makes 5Tutorial/ParentNext/NextButton with target NEXT_BTN06. Panel 100 holds the
        // wrong-letter hint.
        var buttons = new[] { (0, "00"), (1, "01"), (2, "02"), (3, "03"), (4, "04"), (5, "06"), (6, "07"), (8, "09"), (10, "11"), (100, "100"), (101, "101") };
        foreach (var (panelNo, button) in buttons)
        {
            GameObject hint = VocaScene.Make(panelNo + "Tutorial", panel);
            VocaScene.Add<UIButton>(hint, "ParentNext/NextButton").gameObject.AddComponent<VocaTutorialClickEventReceiver>().targetName = "NEXT_BTN" + button;
            VocaScene.Add<UILabel>(hint, "Label");
            hint.SetActive(false);
        }
        root.AddComponent<VocaTutorialClickEventReceiver>().targetName = "SKIP_BTN";
        // Names starting with an underscore go under TutorialPanel, for example
        // _Study03/Description becomes TutorialPanel/_Study03/Description; the others go under the
        // root.
        foreach (string label in new[] { "ModeLabel", "TutorialLabel", "TitleLabel", "_Study02/Label", "_Study02/EngDescription", "_Study03/Label",
            "_Study03/Description", "_Study04/Label", "_Study05/Label", "_Study06/Contents/Label", "_Study06/Contents/Description" })
            VocaScene.Add<UILabel>(root, label.StartsWith("_") ? "TutorialPanel/" + label : label);
        // One second of mono sound at 44100 Hz, shared as every stage's bgSound.
        AudioClip clip = AudioClip.Create("voice", 44100, 1, 44100, false);
        VocaScene.Add<VocaTutorialListenToStudy02>(panel, "_Study02").bgSound = clip;
        VocaScene.Add<VocaTutorialListen>(panel, "_Study03").bgSound = clip;
        GameObject speak = VocaScene.Make("_Study06", panel);
        speak.AddComponent<AudioSource>();
        VocaTutorialSpeak speaker = speak.AddComponent<VocaTutorialSpeak>();
        speaker.bgSound = clip;
        speaker.StartNumbers = new[] { 1, 2, 3 }.Select(n => VocaScene.Add<UISprite>(speak, "Number" + n)).ToArray();
        VocaScene.Make("Hidden", speak);
        // The controller must exist before the loop, which hands it the two answer labels.
        VocaTutorialController tutorial = root.AddComponent<VocaTutorialController>();
        for (int i = 1; i <= 2; i++)
        {
            GameObject button = VocaScene.Make("_Study05/AnswerBtn0" + i, panel);
            button.AddComponent<BoxCollider>();
            button.AddComponent<VocaTutorialSEQEventReceiver>().targetName = "Answer_BTN0" + i;
            VocaScene.Make("o", button); VocaScene.Make("x", button);
            UILabel label = VocaScene.Add<UILabel>(button, "Label");
            if (i == 1) tutorial.Spell_Label_01 = label; else tutorial.Spell_Label_02 = label;
        }
        VocaScene.Make("_Study04", panel);
        // The stages start hidden for the tutorial to turn on in turn.
        foreach (string stage in new[] { "_Study02", "_Study03", "_Study04", "_Study05", "_Study06" })
            panel.transform.Find(stage).gameObject.SetActive(false);

        // The tutorial cube prefab gets nine cubes, each with a word label and a meaning label.
        GameObject cube = (GameObject)Resources.Load("Prefabs/VocaTutorialCube");
        for (int i = 0; i < 9; i++)
        {
            VocaScene.Add<Renderer>(cube, i + "Cube");
            VocaScene.Add<UILabel>(cube, i + "Cube/Label");
            VocaScene.Add<UILabel>(cube, i + "Cube/HLabel");
        }
        return root;
    }

    static VocaWindowController FirstVisit(GameFixture game)
    {
        // No tutorial-played flag is set, so the manager treats this as a first visit; the two
        // frames give it time to make the tutorial.
        PlayerPrefs.SetString("VOCA_MODE", "BASIC");
        VocaScene.Start(game, "Vocabulary");
        TutorialPrefab();
        new GameObject("TutorialManager").AddComponent<TutorialManagerController>().type = TutorialManagerController.Game_Type.VOCABULARY;
        game.Frames(2);
        return GameObject.Find("VocaCube").GetComponent<VocaWindowController>();
    }

    // Taps a shown button: a hint's next button (by its target) or an answer button (by its letter).
    static void Tap(GameFixture game, string target, string letter = null)
    {
        Component button = null;
        // With no letter, waits for an active next button with that target; with a letter, waits
        // for an answer button with that target whose collider is on and whose label shows the
        // letter. Either wait is limited to 600.
        Assert.True(game.RunUntil(() => (button = letter == null
            ? (Component)Object.FindObjectsOfType<VocaTutorialClickEventReceiver>().FirstOrDefault(b => b.targetName == target && b.gameObject.activeInHierarchy)
            : Object.FindObjectsOfType<VocaTutorialSEQEventReceiver>().FirstOrDefault(b => b.targetName == target && b.gameObject.activeInHierarchy
                && b.GetComponent<Collider>().enabled && b.GetComponentInChildren<UILabel>().text == letter)) != null, 600), "no button " + target + " " + letter);
        button.SendMessage("OnClick");
        game.Frames(2);
    }

    [Fact]
    public void Job09_VocaTutorial_FirstVisit_MarksPlayedStepsThroughHintsThenStartsStudy()
    {
        using var game = new GameFixture();
        FirstVisit(game);

        Assert.Equal("Y", PlayerPrefs.GetString("VOCA_BASIC_TUTORIAL_PLAYED"));
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp1053")), "played mark not sent");
        // The mode label reflects VOCA_MODE set in FirstVisit.
        Assert.Equal("BASIC Mode", GameFixture.Label("ModeLabel"));

        foreach (string next in new[] { "NEXT_BTN00", "NEXT_BTN01", "NEXT_BTN02", "NEXT_BTN03" })
            Tap(game, next);
        Assert.Equal("I Love my [FFFF00]Dog[FFFFFF]", GameFixture.Label("_Study02/EngDescription"));
        Tap(game, "NEXT_BTN04");
        Tap(game, "NEXT_BTN06");
        Assert.Equal("개", GameFixture.Label("_Study03/Description"));
        Tap(game, "NEXT_BTN07");
        // The tutorial word's remaining letters are o and g; the answer reads do after the o, so
        // the d is already given.
        Tap(game, "Answer_BTN01", "o");
        Tap(game, "Answer_BTN02", "g");
        Tap(game, "NEXT_BTN09");
        Tap(game, "NEXT_BTN101");
        Tap(game, "NEXT_BTN11");

        Assert.True(game.RunUntil(() => GameFixture.Labels().Contains("Animals")), "the study did not start");
        // After the last hint the tutorial root is destroyed and the chapter is requested with
        // tp4004.
        Assert.Null(GameObject.FindGameObjectWithTag("Voca_Tutorial"));
        Assert.Contains("/tp/interface/tp4004", game.Server.Requests);
    }

    [Fact]
    public void Job09_VocaTutorial_WrongLetter_ShowsTheHintThenLetsThePlayerGoOn()
    {
        using var game = new GameFixture();
        FirstVisit(game);
        foreach (string next in new[] { "NEXT_BTN00", "NEXT_BTN01", "NEXT_BTN02", "NEXT_BTN03", "NEXT_BTN04", "NEXT_BTN06", "NEXT_BTN07" })
            Tap(game, next);

        // A wrong letter opens hint panel 100; after its next button the right letter is still
        // taken.
        Tap(game, "Answer_BTN02", "a");

        Assert.Equal("TUTO_VOCA_MSG_16", GameFixture.Label("100Tutorial/Label"));
        Tap(game, "NEXT_BTN100");
        Tap(game, "Answer_BTN01", "o");
        Assert.Equal("do", GameObject.Find("VocaTutorial").GetComponent<VocaTutorialController>().Spell_Answer_Label.text);
    }

    [Fact]
    public void Job09_VocaTutorial_ReplayFromStudy_SkipGoesBackToVocabulary()
    {
        using var game = new GameFixture();
        PlayerPrefs.SetString("VOCA_MODE", "BASIC");
        VocaScene.Start(game, "VocabularyTutorial");
        // TutorialAgain marks a replay started from the study; the copy is renamed because
        // Instantiate adds a (Clone) suffix to its name.
        ValueManager.getInstance.strValues = "TutorialAgain";
        Object.Instantiate(TutorialPrefab()).name = "VocaTutorial";
        game.Frames(2);
        Assert.Equal("BASIC Mode", GameFixture.Label("ModeLabel"));

        Tap(game, "SKIP_BTN");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Vocabulary"), "Vocabulary did not load");
        // A replay does not send the played mark again.
        Assert.DoesNotContain("/tp/interface/tp1053", game.Server.Requests);
    }
}

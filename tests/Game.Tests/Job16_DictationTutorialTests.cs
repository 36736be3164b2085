/*
 * Builds the dictation tutorial's objects in code and walks through them with OnClick on three
 * buttons (Ment_Next, MainMent_Next and Ment_Skip) and taps on the step 1 examples. Each test
 * checks which message key the two ment labels show and which sequence is active. Scene has to run
 * first. It wires DictTuto_Main_Setting, DictTuto_Mp3Play and the three sequence settings to the
 * same ment, sequence and gauge objects, then runs one frame so they can start. Next runs a frame
 * count chosen per step, longer where a reveal or the sample play has to finish. The shorter tests
 * jump to a step by setting DICT_TUTO_NEXT_KEY in PlayerPrefs before clicking Next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 16: the dictation tutorial through DictTuto_Main_Setting as the Dictation_tutorial scene joins it:
// the guide's Next buttons (DictTuto_Button_Event), the sample play (DictTuto_Mp3Play) and the three
// practice steps, then on to the Dictation scene.
public class Job16_DictationTutorialTests
{
    /// <summary>
    /// Holds the references the tests click or read, so assertions need no lookups by path.
    /// </summary>
    sealed class Tutorial
    {
        public DictTuto_Main_Setting Main;
        public DictTuto_Seq01_Setting Seq1;
        public DictTuto_Seq02_Setting Seq2;
        public DictTuto_Seq03_Setting Seq3;
        public Dict_OnTapAndDoubleTab_Ctr Tap;
        public GameObject Next, Skip, MentNext;
        /// <summary>
        /// The texts read from these labels are the message keys themselves, such as
        /// TUTO_DIC_MSG_2.
        /// </summary>
        public UILabel MainMentLabel, NonCharMentLabel;
    }

    static Tutorial Scene(GameFixture game)
    {
        // Besides the scene's managers, this sets goods_code P100 and the other hashValue entries,
        // and dresses the ReadyGo and combo templates.
        StudyStage.Managers(game, "Dictation_tutorial");
        // These are the templates the sequences build from: word labels, underlines, word buttons
        // for step 2 and letter buttons for step 3.
        StudyScene.Prefab("Dict_Make_Label").AddComponent<UILabel>();
        StudyScene.Prefab("Dict_Label_BgUnderLine").AddComponent<UISprite>();
        StudyStage.Button<Dict_Seq02_Button>("Dict_Make_Button");
        StudyStage.Button<Dict_Seq03_Button>("Dict_Make_SE03_Button");
        var t = new Tutorial();
        GameObject ui = StudyStage.At(null, "UIRoot");
        GameObject mainObj = StudyStage.At(ui, "DictTutorial");
        // The main object is tagged Dictation_Tutorial, the tag it is looked up by.
        mainObj.tag = "Dictation_Tutorial";
        DictTuto_Main_Setting m = t.Main = mainObj.AddComponent<DictTuto_Main_Setting>();
        // MainMent and NonCharMent sit under UIRoot, not under DictTutorial, and each label
        // carries UILocalize beside it.
        StudyStage.Build(ui, "MainMent/MainMentLabel:UILabel+UILocalize", "NonCharMent/NonCharMentBG:UISprite",
            "NonCharMent/NonCharMentLabel:UILabel+UILocalize");
        StudyStage.Build(mainObj, "MentBG:UISprite", "MentCharactor:UISprite", "MainMentBG:UISprite", "MainMentCharactor:UISprite",
            "MentLabel:UILabel", "Timegauage/TimeGauageObj");
        // The same ment objects go to the main setting here and to the sample player below, so
        // both switch the same labels.
        m.MainMent = StudyStage.At(ui, "MainMent");
        m.MainMentLabel = StudyStage.At(ui, "MainMent/MainMentLabel");
        m.NonCharMentBG = StudyStage.At(ui, "NonCharMent/NonCharMentBG");
        m.NonCharMentLabel = StudyStage.At(ui, "NonCharMent/NonCharMentLabel");
        t.MainMentLabel = m.MainMentLabel.GetComponent<UILabel>();
        t.NonCharMentLabel = m.NonCharMentLabel.GetComponent<UILabel>();

        GameObject bar = StudyStage.At(ui, "Mp3Panel/Dictation_soundTimeGauage");
        bar.AddComponent<UISprite>();
        var play = bar.AddComponent<DictTuto_Mp3Play>();
        m.Mp3Play = bar;
        play.MainMent = m.MainMent;
        play.MainMentLabel = m.MainMentLabel;
        // NoncharMent is the NonCharMent object that holds both the background and the label,
        // found as the parent of the background.
        play.NoncharMent = m.NonCharMentBG.transform.parent.gameObject;
        play.NoncharMentLabel = m.NonCharMentLabel;

        t.Seq1 = StudyStage.Put<DictTuto_Seq01_Setting>(ui, "Dictation_Sequence1");
        t.Seq2 = StudyStage.Put<DictTuto_Seq02_Setting>(ui, "Dictation_Sequence2");
        t.Seq3 = StudyStage.Put<DictTuto_Seq03_Setting>(ui, "Dictation_Sequence3");
        m.Se01 = t.Seq1.gameObject;
        // The main setting and the sample player get the same sequence 2 and 3 objects.
        m.Se02 = play.Se02 = t.Seq2.gameObject;
        m.Se03 = play.Se03 = t.Seq3.gameObject;
        // Sequences 2 and 3 both report back to the DictTutorial object.
        t.Seq2.MaintutoSendMessage = t.Seq3.TutorialMain = mainObj;
        StudyStage.Build(t.Seq1.gameObject, "Label_Width:UILabel", "Ex_01_BG:UISprite", "Ex_02_BG:UISprite", "Ex_03_BG:UISprite",
            "Parent_ex01:BoxCollider", "Parent_ex02:BoxCollider", "Parent_ex03:BoxCollider");
        StudyStage.Build(t.Seq2.gameObject, "Label_Width:UILabel", "TopLabelBG:UISprite");
        StudyStage.Build(t.Seq3.gameObject, "Label_Width:UILabel", "TopLabelBG:UISprite", "BottomBG:UISprite", "InputBox:UIInput",
            "InputBox/Label:UILabel", "InputBox/Background:UISprite");
        // The tap controller knows the three example parents, and each test picks one through
        // TapGesture.Selection.
        t.Tap = StudyStage.Put<Dict_OnTapAndDoubleTab_Ctr>(ui, "TapGesture");
        t.Tap.Sequence_01 = t.Seq1.gameObject;
        t.Tap.Example_01 = t.Seq1.Parent_ex01;
        t.Tap.Example_02 = t.Seq1.Parent_ex02;
        t.Tap.Example_03 = t.Seq1.Parent_ex03;

        t.MentNext = Button(ui, "Ment_Next");
        t.Next = Button(ui, "MainMent_Next");
        t.Skip = Button(ui, "Ment_Skip");
        game.Frames(1);
        return t;
    }

    static GameObject Button(GameObject ui, string target)
    {
        // Each button sits at Buttons/<target> with targetName equal to that name, and the name
        // alone tells Next, Skip and Ment_Next apart.
        var button = StudyStage.Put<DictTuto_Button_Event>(ui, "Buttons/" + target);
        button.targetName = target;
        return button.gameObject;
    }

    // Next, then waits out the 3-second sample play when the step starts one.
    static void Next(GameFixture game, Tutorial t, int frames = 1)
    {
        // Every Next press goes to MainMent_Next, even when the NonCharMent message is the one
        // showing.
        t.Next.SendMessage("OnClick");
        game.Frames(frames);
    }

    [Fact]
    public void Job16_DictationTutorial_ThreeStepsThenDictation()
    {
        using var game = new GameFixture();
        Tutorial t = Scene(game);
        Assert.False(t.Seq1.gameObject.activeSelf);

        // The opening message is advanced with Ment_Next; every later press in this test goes
        // through Next.
        t.MentNext.SendMessage("OnClick");
        Assert.Equal("TUTO_DIC_MSG_2", t.MainMentLabel.text);
        Next(game, t);
        Assert.Equal("TUTO_DIC_MSG_3", t.NonCharMentLabel.text);
        // 100 frames cover the three-second sample play that this step starts.
        Next(game, t, 100);
        Assert.Equal("TUTO_DIC_MSG_4", t.MainMentLabel.text);
        Assert.True(t.MainMentLabel.gameObject.activeInHierarchy);

        // Step 1: three sentences are revealed; the first is the answer.
        Next(game, t);
        Assert.True(t.Seq1.gameObject.activeSelf);
        Assert.Equal("TUTO_DIC_MSG_5", t.NonCharMentLabel.text);
        // After 40 frames the reveal has finished, and the first example shows a single label,
        // TUTO_LNS_MSG_CONTENTS.
        Next(game, t, 40);
        Assert.Equal(new[] { "TUTO_LNS_MSG_CONTENTS" }, StudyStage.Shown(t.Seq1.Parent_ex01));
        t.Tap.SendMessage("OnSingleTap", new TapGesture { Selection = t.Seq1.Parent_ex01 });
        Assert.Equal("TUTO_DIC_MSG_7", t.MainMentLabel.text);

        // Step 2: the words of "I am a student." among extra word buttons.
        Next(game, t, 100);
        Assert.True(t.Seq2.gameObject.activeSelf);
        Assert.Equal("TUTO_DIC_MSG_8", t.NonCharMentLabel.text);
        Next(game, t);
        Assert.False(t.NonCharMentLabel.gameObject.activeInHierarchy);
        // Ten active buttons are the four words of the sentence plus six extra words.
        Assert.Equal(10, StudyStage.Children(t.Seq2.parent_Ex_Button).Count(b => b.activeSelf));
        foreach (string word in new[] { "I", "am", "a", "student." })
            StudyStage.Click(t.Seq2.parent_Ex_Button, word);
        Assert.Equal(new[] { "I", "am", "a", "student." }, StudyStage.Shown(t.Seq2.parent_Ex_Sentence));
        Assert.Equal("TUTO_DIC_MSG_9", t.MainMentLabel.text);
        Next(game, t);
        Assert.Equal("TUTO_DIC_MSG_10", t.MainMentLabel.text);

        // Step 3: "am" is blank; its letters are spelled from sorted letter buttons.
        Next(game, t, 100);
        Assert.True(t.Seq3.gameObject.activeSelf);
        Assert.Equal("TUTO_DIC_MSG_12", t.NonCharMentLabel.text);
        // The word "am" is the blank, and the shown words drop the period: "student." becomes
        // "student".
        Assert.Equal(new[] { "I", "a", "student" }, StudyStage.Shown(t.Seq3.parent_Ex_Sentence));
        Next(game, t);
        // Letters go in order, "a" then "m". After "a" the input value is "a", and after "m" the
        // blank fills in as "am".
        StudyStage.Click(t.Seq3.parent_Ex_Button, "a");
        Assert.Equal("a", t.Seq3.InputBox.GetComponent<UIInput>().value);
        StudyStage.Click(t.Seq3.parent_Ex_Button, "m");
        Assert.Equal(new[] { "I", "am", "a", "student" }, StudyStage.Shown(t.Seq3.parent_Ex_Sentence));
        Assert.Equal("TUTO_DIC_MSG_14", t.MainMentLabel.text);

        Next(game, t);
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Dictation"));
        Assert.Equal("Y", PlayerPrefs.GetString("DICTATION_BASIC_TUTORIAL_PLAYED"));
        Assert.Contains("/tp/interface/tp1053", game.Server.Requests);
    }

    // A wrong pick in step 1 shows the hint; Next starts step 1 again and the right pick goes on.
    [Fact]
    public void Job16_DictationTutorial_WrongSentence_ShowsHintAndRestartsStep()
    {
        using var game = new GameFixture();
        Tutorial t = Scene(game);
        // With the key set to SE01_IN, the first Next starts step 1, and 40 frames let its
        // examples be revealed.
        PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_IN");
        Next(game, t);
        Next(game, t, 40);

        t.Tap.SendMessage("OnSingleTap", new TapGesture { Selection = t.Seq1.Parent_ex03 });

        Assert.Equal("TUTO_DIC_MSG_6", t.MainMentLabel.text);
        // A wrong pick sets the key back to SE01_START, so the following Next restarts step 1 with
        // the ment hidden.
        Assert.Equal("SE01_START", PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY"));
        Next(game, t);
        Assert.False(t.MainMentLabel.gameObject.activeInHierarchy);
        t.Tap.SendMessage("OnSingleTap", new TapGesture { Selection = t.Seq1.Parent_ex01 });
        Assert.Equal("TUTO_DIC_MSG_7", t.MainMentLabel.text);
    }

    // A wrong word in step 2 shows the hint and Next rebuilds the step; a wrong letter in step 3 shows its hint.
    [Fact]
    public void Job16_DictationTutorial_WrongWordAndWrongLetter_ShowHints()
    {
        using var game = new GameFixture();
        Tutorial t = Scene(game);
        // SE01_END_AND_MP3_PLAY jumps past step 1. The 100 frames cover the sample play, and the
        // second Next opens step 2's buttons.
        PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_END_AND_MP3_PLAY");
        Next(game, t, 100);
        Next(game, t);
        StudyStage.Click(t.Seq2.parent_Ex_Button, "am");
        StudyStage.Click(t.Seq2.parent_Ex_Button, "teacher");
        Assert.Equal("TUTO_DIC_MSG_11", t.MainMentLabel.text);
        // After the hint, Next empties the built sentence and brings back all ten buttons.
        Next(game, t);
        Assert.Empty(StudyStage.Shown(t.Seq2.parent_Ex_Sentence));
        Assert.Equal(10, StudyStage.Children(t.Seq2.parent_Ex_Button).Count(b => b.activeSelf));

        // SE02_END_AND_WAIT jumps to step 3. Pressing "m" before "a" shows that step's hint and
        // leaves the input empty.
        PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END_AND_WAIT");
        Next(game, t, 100);
        StudyStage.Click(t.Seq3.parent_Ex_Button, "m");
        Assert.Equal("TUTO_DIC_MSG_13", t.MainMentLabel.text);
        Assert.Equal("", t.Seq3.InputBox.GetComponent<UIInput>().value);
    }

    // Skip marks the tutorial played and goes to the dictation.
    [Fact]
    public void Job16_DictationTutorial_Skip_GoesToDictation()
    {
        using var game = new GameFixture();
        Tutorial t = Scene(game);

        // Skip is pressed at the opening message, before any step is played.
        t.Skip.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Dictation"));
        Assert.Equal("Y", PlayerPrefs.GetString("DICTATION_BASIC_TUTORIAL_PLAYED"));
    }
}

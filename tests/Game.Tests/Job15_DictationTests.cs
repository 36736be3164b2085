using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Scene pieces the dictation and speaking tests share: scenes and prefabs are not written, so each test
// builds the objects the controllers look up and dresses the prefab templates Resources hands out.
static class StudyStage
{
    // The object at path under parent, made along the way (a new root when parent is null).
    public static GameObject At(GameObject parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform found = parent == null ? null : parent.transform.Find(name);
            GameObject go = found != null ? found.gameObject : new GameObject(name);
            if (found == null && parent != null) go.transform.parent = parent.transform;
            parent = go;
        }
        return parent;
    }

    // Objects from "path:Type+Type" entries; types by simple name, from the game or the engine.
    public static void Build(GameObject root, params string[] entries)
    {
        foreach (string entry in entries)
        {
            string[] parts = entry.Split(':');
            GameObject go = At(root, parts[0]);
            foreach (string type in parts.Length > 1 ? parts[1].Split('+') : new string[0])
                go.AddComponent(typeof(Login).Assembly.GetType(type) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + type));
        }
    }

    public static T Put<T>(GameObject parent, string path) where T : Component
    {
        return At(parent, path).AddComponent<T>();
    }

    public static void Managers(GameFixture game, string scene)
    {
        game.Managers(scene);
        game.Root<ComboManager>();
        GameObject mp3 = new GameObject("MP3Player");
        mp3.AddComponent<AudioSource>();
        mp3.AddComponent<MP3Player>();
        GameFixture.NamedLabel("AlertMsgLabel");
        ValueManager.getInstance.OnCountryCode = "KR";
        var values = ValueManager.getInstance.hashValue;
        values["goods_code"] = "P100";
        values["chapter_code"] = "C200";
        values["mission_seq"] = "0";
        values["sentence_code"] = "";
        values["goods_name"] = "Daily English";
        // The ready-go intro reads its chapter labels and picture.
        var ready = Prefab("ReadyGo").AddComponent<ReadyGoInit>();
        ready.ChapterImg.AddComponent<UISprite>();
        ready.ChapterLabel.AddComponent<UILabel>();
        ready.ChapterNameLabel.AddComponent<UILabel>();
        foreach (string name in new[] { "Combo", "ComboLabel", "ComboPlus", "Fever" })
            Prefab(name).AddComponent<UISprite>();
    }

    // The study time gauge with the parts its Start lays out; tagged as the studies find it.
    public static Study_TimeGauage_Manager Gauge(GameObject parent)
    {
        GameObject go = At(parent, "Study_TimeGauage");
        go.tag = "Study_TimeGauageAndPause";
        var gauge = go.AddComponent<Study_TimeGauage_Manager>();
        Build(go, "TimeGauage:UISprite", "Life01:UISprite", "Life02:UISprite", "Life03:UISprite", "ButtonPause:BoxCollider",
            "ErrPopUpList:UIPopupList+BoxCollider", "ErrPopUpList/Sprite:UISprite", "ErrPopUpList/Label:UILabel", "ErrorReport/BG:UISprite",
            "ErrorReport/TextInput:UIInput+BoxCollider", "ErrorReport/TextInput/Background:UISprite", "ErrorReport/TextInput/UIPanel/Label:UILabel",
            "TimeGauageObj/BG:UISprite", "TimeGauageObj/btnItem");
        Prefab("Study_TryAgain").AddComponent<Study_TryAgain_Manager>();
        gauge.ButtonGameMode = At(parent, "ModeMenu/ButtonGameMode");
        return gauge;
    }

    // A button template: a UIButton with its Label and Background and a collider, and its click script.
    public static void Button<T>(string name) where T : Component
    {
        GameObject tpl = Prefab(name);
        tpl.AddComponent<UIButton>();
        tpl.AddComponent<BoxCollider>();
        Build(tpl, "Label:UILabel", "Background:UISprite");
        tpl.AddComponent<T>();
    }

    // Silent MPEG-1 layer III frames (44.1 kHz mono, 128 kbit/s): what the recordings decode to.
    public static void Mp3(string path, float seconds)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        int frames = (int)Math.Ceiling(seconds * 44100 / 1152);
        byte[] data = new byte[frames * 417];
        for (int i = 0; i < frames; i++)
        {
            data[i * 417] = 0xFF; data[i * 417 + 1] = 0xFB; data[i * 417 + 2] = 0x90; data[i * 417 + 3] = 0xC0;
        }
        File.WriteAllBytes(path, data);
    }

    public static GameObject[] Children(GameObject parent)
    {
        return Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).ToArray();
    }

    // The texts of the word labels shown under parent.
    public static string[] Shown(GameObject parent)
    {
        return Children(parent).Where(go => go.activeSelf && go.GetComponent<UILabel>() != null)
            .Select(go => go.GetComponent<UILabel>().text).ToArray();
    }

    // Clicks the button under buttons whose label reads text.
    public static void Click(GameObject buttons, string text)
    {
        Children(buttons).First(b => b.activeSelf && b.GetComponent<UIButton>() != null
            && b.transform.Find("Label").GetComponent<UILabel>().text == text).SendMessage("OnClick");
    }
}

// Job 15: a dictation round through Dict_sound_progress as the Dictation scene joins it: sentences from
// tp4007, the recording with its draining gauge, sequence 1 (pick the translation), sequence 2 (word
// buttons), sequence 3 (spelling), the step result (tp4022) and the next sentence.
public class Job15_DictationTests
{
    sealed class Scene
    {
        public Dict_sound_progress Progress;
        public Dict_Sequence01_Setting Seq1;
        public Dict_Sequence02_Setting Seq2;
        public Dict_Sequence03_Setting Seq3;
        public Study_TimeGauage_Manager Gauge;
        public Dict_OnTapAndDoubleTab_Ctr Tap;
    }

    static Scene Dictation(GameFixture game)
    {
        PlayerPrefs.SetString("DICTATION_MODE", "BASIC");
        StudyStage.Managers(game, "Dictation");
        foreach (int n in new[] { 1, 2, 3 })
            StudyStage.Mp3(Consts.contentsRootPath + "P100/dict_" + n + ".mp3", 1f);
        StudyScene.Prefab("Dict_Make_Label").AddComponent<UILabel>();
        StudyScene.Prefab("Dict_Label_BgUnderLine").AddComponent<UISprite>();
        StudyStage.Button<Dict_Seq02_Button>("Dict_Make_Button");
        StudyStage.Button<Dict_Seq03_Button>("Dict_Make_SE03_Button");
        var s = new Scene();
        GameObject ui = StudyStage.At(null, "UIRoot");
        s.Gauge = StudyStage.Gauge(ui);
        GameObject gauge = s.Gauge.gameObject, step = StudyStage.At(ui, "StepScoreEvent");
        GameObject bar = StudyStage.At(ui, "Mp3Panel/Dictation_soundTimeGauage");
        bar.tag = "Dictation_soundTimeGauage";
        bar.AddComponent<UISprite>();
        s.Progress = bar.AddComponent<Dict_sound_progress>();

        s.Seq1 = StudyStage.Put<Dict_Sequence01_Setting>(ui, "Dictation_Sequence1");
        s.Seq2 = StudyStage.Put<Dict_Sequence02_Setting>(ui, "Dictation_Sequence2");
        s.Seq3 = StudyStage.Put<Dict_Sequence03_Setting>(ui, "Dictation_Sequence3");
        StudyStage.Build(s.Seq1.gameObject, "Label_Width:UILabel", "Ex_01_BG:UISprite", "Ex_02_BG:UISprite", "Ex_03_BG:UISprite",
            "Parent_ex01:BoxCollider", "Parent_ex02:BoxCollider", "Parent_ex03:BoxCollider");
        StudyStage.Build(s.Seq2.gameObject, "Label_Width:UILabel", "TopLabelBG:UISprite");
        StudyStage.Build(s.Seq3.gameObject, "Label_Width:UILabel", "TopLabelBG:UISprite", "BottomBG:UISprite", "InputBox:UIInput+BoxCollider",
            "InputBox/Label:UILabel", "InputBox/Background:UISprite", "Mp3Button/Mp3PlayButton:UIButton");
        s.Seq1.Prefab_Label = s.Seq2.Prefab_Label = s.Seq3.Prefab_Label = StudyScene.Prefab("Dict_Make_Label");
        s.Seq2.Prefab_Button = StudyScene.Prefab("Dict_Make_Button");
        s.Seq3.Prefab_Button = StudyScene.Prefab("Dict_Make_SE03_Button");
        s.Seq1.mp3PlayGauage = s.Seq2.Mp3Play = bar;
        s.Seq1.sequence_02 = s.Seq2.gameObject;
        s.Seq1.TimeGauage = s.Seq2.TimeGauage = s.Seq3.TimeGauage = s.Progress.TimeGauage = gauge;
        s.Seq2.StepScoreEvent = s.Seq3.StepScoreEvent = step;
        s.Progress.sequence_01 = s.Seq1.gameObject;
        s.Progress.sequence_02 = s.Seq2.gameObject;
        s.Progress.sequence_03 = s.Seq3.gameObject;

        step.AddComponent<Dict_Step_Celar_Handler>().TimeGauage_TryAgain = gauge;
        var events = StudyStage.Put<Dict_EventHandler>(ui, "EventHandler");
        events.Se01 = s.Seq1.gameObject;
        events.Se02 = s.Seq2.gameObject;
        events.Se03 = s.Seq3.gameObject;
        events.Mp3Play = bar;
        events.TimeGauage = gauge;
        events.StepScoreEvent = step;
        s.Tap = StudyStage.Put<Dict_OnTapAndDoubleTab_Ctr>(ui, "TapGesture");
        s.Tap.Sequence_01 = s.Seq1.gameObject;
        s.Tap.Example_01 = s.Seq1.Parent_ex01;
        s.Tap.Example_02 = s.Seq1.Parent_ex02;
        s.Tap.Example_03 = s.Seq1.Parent_ex03;

        // The step result screen, with its numbers shown as labels.
        var score = StudyScene.Prefab("StepClear").AddComponent<GameScore_Multiscreen>();
        foreach (GameObject go in new[] { score.NowScorePrefabs, score.pointPrefabs, score.levelPointPrefabs })
        {
            var number = go.AddComponent<CommonNumberToSprite>();
            number.isSystemStatus = "1";
            number.strSpriteName = "Score_" + go.name;
            StudyStage.Put<UILabel>(go, number.strSpriteName);
        }
        score.LabelHightScore.AddComponent<UILabel>();
        StudyScene.Prefab("GameScoreStar_Sentence_Dict").AddComponent<UISprite>();
        return s;
    }

    // Runs to sequence 1 (after the ready-go and the recording) and optionally picks the right translation.
    static void ToSequence1(GameFixture game, Scene s, bool pickRight = false)
    {
        game.Frames(1);
        Assert.True(game.RunUntil(() => s.Seq1.gameObject.activeSelf, 400), "sequence 1 did not open");
        if (!pickRight)
            return;
        TapChoice(s, PlayerPrefs.GetInt("DICT_CORRECT_NUMBER"));
        Assert.True(game.RunUntil(() => s.Seq2.gameObject.activeSelf, 200), "sequence 2 did not open");
        game.Frames(1);
    }

    static void TapChoice(Scene s, int n)
    {
        GameObject[] examples = { s.Tap.Example_01, s.Tap.Example_02, s.Tap.Example_03 };
        s.Tap.SendMessage("OnSingleTap", new TapGesture { Selection = examples[n - 1] });
    }

    [Fact]
    public void Job15_Dictation_SentenceThroughBothSequencesIsScoredAndNextSentenceFollows()
    {
        using var game = new GameFixture();
        Scene s = Dictation(game);

        // The first sentence not completed (the second) is chosen; ready-go, then the recording plays.
        ToSequence1(game, s);
        Assert.Contains("/tp/interface/tp4007", game.Server.Requests);
        Assert.Equal(2, (int)Study_TimeGauage_Manager.ht_label_setting["NowChapterNumber"]);
        Assert.Equal("S4007-2", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));
        Assert.False(s.Progress.transform.parent.gameObject.activeSelf);

        // Sequence 1: the three translations are revealed word by word; tapping the right one clears it.
        game.Frames(90);
        int correct = PlayerPrefs.GetInt("DICT_CORRECT_NUMBER");
        GameObject[] parents = { s.Seq1.Parent_ex01, s.Seq1.Parent_ex02, s.Seq1.Parent_ex03 };
        Assert.Equal("그녀는 책을 읽는다.", string.Join(" ", StudyStage.Shown(parents[correct - 1])));
        TapChoice(s, correct);
        Assert.True(game.RunUntil(() => s.Seq2.gameObject.activeSelf, 200), "sequence 2 did not open");
        Assert.False(s.Seq1.gameObject.activeSelf);
        game.Frames(1);

        // Sequence 2: the sentence's words among the distractor buttons, tapped in any order.
        Assert.Empty(StudyStage.Shown(s.Seq2.parent_Ex_Sentence));
        foreach (string word in new[] { "book.", "She", "a", "reads" })
            StudyStage.Click(s.Seq2.parent_Ex_Button, word);
        Assert.Equal(new[] { "She", "reads", "a", "book." }, StudyStage.Shown(s.Seq2.parent_Ex_Sentence));

        // The step result goes to tp4022 and the score screen shows the reply.
        Assert.True(game.RunUntil(() => GameFixture.Label("Score_NowScorePrefabs") == "85"));
        Assert.Contains("/tp/interface/tp4022", game.Server.Requests);
        Assert.Equal("80", GameFixture.Label("LabelHightScore"));
        Assert.Equal("N", PlayerPrefs.GetString("DICT_CHAPTER_CLEAR"));

        // When the score screen closes, the next sentence starts.
        Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == 2, 400));
        Assert.Equal("S4007-3", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));
        Assert.True(s.Progress.transform.parent.gameObject.activeSelf);
    }

    // Reaching the last life in the word step moves to spelling the words still hidden (typed on the
    // keyboard outside Japan); a wrong key costs time while Enter, Space and Backspace are skipped; the
    // finished sentence is reported with the lives left.
    [Fact]
    public void Job15_Dictation_LastLifeInWordStep_SpellsTheHiddenWords()
    {
        using var game = new GameFixture();
        Scene s = Dictation(game);
        ToSequence1(game, s, pickRight: true);
        StudyStage.Click(s.Seq2.parent_Ex_Button, "She");

        Assert.True(game.RunUntil(() => s.Seq3.gameObject.activeSelf, 500), "spelling did not open");
        Assert.Equal(1, PlayerPrefs.GetInt("DICT_LIFE_COUNT"));
        Assert.Equal(new[] { "She" }, StudyStage.Shown(s.Seq3.parent_Ex_Sentence));
        UILabel typed = s.Seq3.InputBox.transform.Find("Label").GetComponent<UILabel>();
        const string keys = "re\n x\bads\rabook";
        for (int i = 0; i < keys.Length; i++)
        {
            Input.inputString = keys.Substring(i, 1);
            game.Frames(1);
            if (i == 6)
                Assert.Equal("rea", typed.text);
        }
        Assert.True(Study_TimeGauage_Manager.fNowTime >= 0.9f);
        Assert.Equal(new[] { "She", "reads", "a", "book." }, StudyStage.Shown(s.Seq3.parent_Ex_Sentence));
        Assert.Equal(11, PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT"));
        Assert.True(game.RunUntil(() => GameFixture.Label("LabelHightScore") == "80"));
        Assert.Contains("/tp/interface/tp4022", game.Server.Requests);
    }

    // A wrong pick costs time (0.6 s in basic mode) and shows every word of the three choices.
    [Fact]
    public void Job15_Dictation_WrongChoice_CostsTimeAndShowsAllChoices()
    {
        using var game = new GameFixture();
        Scene s = Dictation(game);
        ToSequence1(game, s);
        float before = Study_TimeGauage_Manager.fNowTime;

        TapChoice(s, PlayerPrefs.GetInt("DICT_CORRECT_NUMBER") % 3 + 1);
        game.Frames(1);

        Assert.InRange(Study_TimeGauage_Manager.fNowTime - before, 0.6f, 0.7f);
        Assert.All(new[] { s.Seq1.Parent_ex01, s.Seq1.Parent_ex02, s.Seq1.Parent_ex03 },
            p => Assert.DoesNotContain(StudyStage.Children(p), go => go.GetComponent<UILabel>() != null && !go.activeSelf));
        game.Frames(90);
        Assert.True(s.Seq1.gameObject.activeSelf);
        Assert.False(s.Seq2.gameObject.activeSelf);
    }

    // A chosen sentence (sentence_code) is played; when it is the chapter's last, the chapter is cleared.
    [Fact]
    public void Job15_Dictation_LastSentence_ClearsTheChapter()
    {
        using var game = new GameFixture();
        Scene s = Dictation(game);
        ValueManager.getInstance.hashValue["sentence_code"] = "S4007-3";
        ToSequence1(game, s, pickRight: true);
        Assert.Equal("S4007-3", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));

        foreach (string word in "We play soccer after school.".Split(' '))
            StudyStage.Click(s.Seq2.parent_Ex_Button, word);

        Assert.Equal("Y", PlayerPrefs.GetString("DICT_CHAPTER_CLEAR"));
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear", 400), "chapter clear did not load");
    }

    // Letting the time run out through every step: the result goes out as a time-over, the try-again
    // panel shows the points lost, and its Next moves on to the following sentence.
    [Fact]
    public void Job15_Dictation_TimeOver_OffersTryAgainAndNextMovesOn()
    {
        using var game = new GameFixture();
        Scene s = Dictation(game);
        game.Frames(1);

        Assert.True(game.RunUntil(() => s.Gauge.TryAgain.activeSelf, 1500), "try again did not show");
        Assert.Contains("/tp/interface/tp4022", game.Server.Requests);
        Assert.Equal("-10", s.Gauge.TryAgain.GetComponent<Study_TryAgain_Manager>().label.text);
        Assert.Equal("N", PlayerPrefs.GetString("DICT_TIMEOVER_TRYAGAIN"));
        s.Gauge.TryAgain.SendMessage("TryAgainNext");
        Assert.Equal("S4007-3", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));
        Assert.True(s.Progress.transform.parent.gameObject.activeSelf);
    }

    // Without the sentence's recording on the device the MP3 error is shown and the library loads.
    [Fact]
    public void Job15_Dictation_MissingRecording_ShowsErrorAndGoesToLibrary()
    {
        using var game = new GameFixture();
        Dictation(game);
        ValueManager.getInstance.hashValue["goods_code"] = "P404";

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_MP3_ERROR"));
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Library"));
    }

    // A chapter with no sentences shows the contents error; its OK goes back to the library.
    [Fact]
    public void Job15_Dictation_EmptyChapter_ShowsContentsErrorAndOkGoesToLibrary()
    {
        using var game = new GameFixture("dictation_empty");
        Dictation(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_CONTENTS_ERROR"));
        PopupManager.AlertWindowOKEvent();
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Library"));
    }
}

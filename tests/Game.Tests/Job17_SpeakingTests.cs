using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 17: speaking through TP_Speaking as the Speaking scene joins it: TutorialManagerController hands
// over to TP_Speaking_Tutorial (tutorial, or straight to the game), sentences from tp4001, the model
// recording, the 3-2-1 count, a recording from the microphone (MicrophoneHelper) saved as WAV and sent
// for scoring (tp4020), and the result popup (TP_Speaking_Result).
public class Job17_SpeakingTests
{
    sealed class Scene
    {
        public TP_Speaking Speaking;
        public TP_Speaking_Tutorial Tutorial;
        public TP_Speaking_Result Result;
        public Study_TimeGauage_Manager Gauge;
        public GameObject Play, Next, TutorialNext;
    }

    static Scene Speaking(GameFixture game, bool tutorialPlayed = true)
    {
        StudyStage.Managers(game, "Speaking");
        foreach (int n in new[] { 1, 2 })
            StudyStage.Mp3(Consts.contentsRootPath + "P100/speak_" + n + ".mp3", 1f);
        if (tutorialPlayed)
            PlayerPrefs.SetString("SPEAKING_TUTORIAL_PLAYED", "Y");
        GameObject word = StudyScene.Prefab("CalbezoWord");
        word.AddComponent<Calbezo_Explain_Word>().label1 = StudyStage.Put<UILabel>(word, "Label_1");
        StudyScene.Prefab("GameScoreStar").AddComponent<UISprite>();

        var s = new Scene();
        GameObject ui = StudyStage.At(null, "UIRoot");
        ui.tag = "UIRoot";
        s.Gauge = StudyStage.Gauge(ui);
        StudyStage.Build(ui, "MicrophoneObject:AudioSource+MicrophoneHelper", "ScrollBarBackTop:UISprite", "ScrollBarBackBottom:UISprite",
            "object_right_top", "object_right_bottom", "object_top_move", "object_bottom_move", "hidden_background_top", "hidden_background_bottom",
            "txt_contents:UILabel+UILocalize", "txt_contents_bottom:UILabel", "txt_game_timer_sec:UILabel", "txt_game_timer_mile:UILabel",
            "txt_tutorial_data:UILabel", "ListenExplain/txt_explain:UILabel+UILocalize", "SpeakingWordPanel:UIPanel+Calbezo_Explain",
            "SpeakingLifeMinus/Life1:UISprite", "SpeakingLifeMinus/Life2:UISprite", "btn_conversation_a", "btn_conversation_b",
            "btn_read_show:BoxCollider", "btn_read_show/Sprite:UISprite", "btn_sentence_show:BoxCollider", "btn_sentence_show/Sprite:UISprite",
            "btn_play:BoxCollider+TP_Speaking_ClickEvent", "btn_play/Sprite:UISprite", "btn_sound:TP_Speaking_ClickEvent", "btn_sound/btn_sound_Background:UISprite", "btnPause:BoxCollider",
            "PlayProgressBar:UISlider+Progressbar", "PlayProgressBar/ProgressbarIcon:UISlider+Progressbar",
            "PlayProgressBarConversation:UISlider+Progressbar", "PlayProgressBarConversation/ProgressbarIcon:UISlider+Progressbar");
        GameObject.Find("txt_tutorial_data").GetComponent<UILabel>().text = "나는 학생이다.";
        s.Play = GameObject.Find("btn_play");
        s.Play.GetComponent<TP_Speaking_ClickEvent>().targetName = "btn_play";
        GameObject.Find("btn_sound").GetComponent<TP_Speaking_ClickEvent>().targetName = "btn_sound";

        // The result popup, a root of its own as its buttons send to their root.
        GameObject popup = StudyStage.At(null, "PopupWindow");
        popup.tag = "PopupWindow";
        StudyStage.Build(popup, "popWindow/ResultPlayProgressBar:UISlider+Progressbar", "popWindow/ResultProgressbarIcon:UISlider+Progressbar",
            "popWindow/btn_sound_right/Sprite:UISprite", "popWindow/btn_sound_left/Sprite:UISprite", "popWindow/ResultSpeakingWordPanel:UIPanel+Calbezo_Explain",
            "popGrayLayer:BoxCollider+UITexture", "ConversationGrayLayer:BoxCollider+UITexture", "popWindow/btn_next:TP_Speaking_ClickEvent", "popWindow/btn_sound_original:TP_Speaking_ClickEvent",
            "ConversationWindow/btn_conversation_A:TP_Speaking_ClickEvent");
        foreach (string number in new[] { "TotalScore", "SentencePoint", "SentenceAddPoint", "ScoreKind_1", "ScoreKind_2", "ScoreKind_3", "ScoreKind_4" })
        {
            var digits = StudyStage.Put<CommonNumberToSprite>(popup, "popWindow/" + number);
            digits.isSystemStatus = "1";
            digits.strSpriteName = number + "Label";
            StudyStage.Put<UILabel>(digits.gameObject, digits.strSpriteName);
        }
        s.Next = GameObject.Find("btn_next");
        s.Next.GetComponent<TP_Speaking_ClickEvent>().targetName = "btn_next";
        GameObject.Find("btn_sound_original").GetComponent<TP_Speaking_ClickEvent>().targetName = "btn_sound_original";
        s.Result = popup.AddComponent<TP_Speaking_Result>();
        s.Result.popWindow = GameObject.Find("popWindow");
        s.Result.popGrayLayer = GameObject.Find("popGrayLayer");
        s.Result.ConversationGrayLayer = GameObject.Find("ConversationGrayLayer");
        s.Result.ConversationWindow = GameObject.Find("ConversationWindow");
        GameObject.Find("btn_conversation_A").GetComponent<TP_Speaking_ClickEvent>().targetName = "btn_conversation_A";
        s.Result.ConversationWindow.SetActive(false);

        // The tutorial guide, tagged as the scene's UIRootPanel.
        GameObject panel = StudyStage.At(ui, "UIRootPanel");
        panel.tag = "UIRootPanel";
        s.Tutorial = panel.AddComponent<TP_Speaking_Tutorial>();
        s.Tutorial.MentBG = StudyStage.At(panel, "Personal/Box/MentBG");
        s.Tutorial.NonCharMentBG = StudyStage.At(panel, "NonChar/NonCharMentBG");
        foreach (GameObject go in new[] { s.Tutorial.MentBG, s.Tutorial.MentCharactor, s.Tutorial.MainMentBG, s.Tutorial.MainMentCharactor, s.Tutorial.NonCharMentBG })
            go.AddComponent<UISprite>();
        foreach (GameObject go in new[] { s.Tutorial.MentLabel, s.Tutorial.MainMentLabel, s.Tutorial.NonCharMentLabel })
            go.AddComponent<UILabel>();
        StudyStage.Build(s.Tutorial.UITutorialPanel, "Mentlabel:UILabel+UILocalize", "Next:TP_Speaking_Tutorial_Click");
        s.TutorialNext = GameObject.Find("Mentlabel").transform.parent.Find("Next").gameObject;
        s.TutorialNext.GetComponent<TP_Speaking_Tutorial_Click>().targetName = "MainMent_Next";

        s.Speaking = ui.AddComponent<TP_Speaking>();
        s.Speaking.TimeGauage = s.Gauge.gameObject;
        foreach (GameObject go in new[] { s.Speaking.SpeakingWordPanelTop })
        {
            go.AddComponent<UIPanel>();
            go.AddComponent<Calbezo_Explain>();
        }
        StudyStage.Put<TutorialManagerController>(null, "TutorialManager").type = TutorialManagerController.Game_Type.SPEAKING;
        return s;
    }

    static string Shown(string name)
    {
        return GameFixture.Label(name + "Label");
    }

    static string[] WordScores(string panel)
    {
        return GameObject.Find(panel).GetComponentsInChildren<Calbezo_Explain_Word>()
            .Select(w => w.Result_Word_Text.text + " " + w.Result_Score_Text.text).ToArray();
    }

    [Fact]
    public void Job17_Speaking_TwoSentencesRecordedScoredThenChapterClear()
    {
        using var game = new GameFixture();
        Scene s = Speaking(game);
        UILabel sentence = GameObject.Find("txt_contents").GetComponent<UILabel>();

        // After the ready-go the first sentence waits for the player's play button (first visit).
        Assert.True(game.RunUntil(() => GameFixture.Label("ChapterNameLabel") == "Greetings"));
        Assert.Contains("/tp/interface/tp4001", game.Server.Requests);
        game.Frames(70);
        s.Play.SendMessage("OnClick");
        game.Frames(2);
        Assert.Equal("Good morning, Tom.", sentence.text);
        Assert.True(sentence.enabled);

        // The model plays, 3-2-1, the microphone records, the WAV goes to tp4020 and the result shows.
        string records = Consts.contentsRootPath + "record";
        Assert.True(game.RunUntil(() => s.Result.popWindow.activeSelf, 400), "result did not show");
        string wav = Directory.GetFiles(records).Single();
        Assert.Matches(@"S4001-1_\d{14}_1\.wav$", wav);
        Assert.Equal(44 + 3 * 44100 * 2, new FileInfo(wav).Length);
        Assert.Contains("/tp/interface/tp4020", game.Server.Requests);
        game.Frames(30);
        Assert.Equal("88", Shown("TotalScore"));
        Assert.Equal("90", Shown("ScoreKind_1"));
        Assert.Equal("95", Shown("ScoreKind_4"));
        Assert.Equal(new[] { "Good 92", "morning 88", "Tom 75" }, WordScores("ResultSpeakingWordPanel"));
        // The model can be heard again from the result; its bar runs to the end.
        GameObject.Find("btn_sound_original").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().value == 1f, 90));
        // The recording's own replay stops at once when stopped.
        MicrophoneHelper mic = GameObject.Find("MicrophoneObject").GetComponent<MicrophoneHelper>();
        mic.RecordingSound_Play(3);
        game.Frames(2);
        Assert.True(mic.GetComponent<AudioSource>().isPlaying);
        mic.RecordingSound_Stop();
        Assert.False(mic.GetComponent<AudioSource>().isPlaying);

        // Next: the second sentence plays on its own (visited today), is recorded and scored.
        s.Next.SendMessage("OnClick");
        Assert.False(s.Result.popWindow.activeSelf);
        Assert.True(game.RunUntil(() => sentence.text == "How are you today?", 100));
        Assert.True(game.RunUntil(() => s.Result.popWindow.activeSelf, 400), "second result did not show");
        Assert.Equal(2, game.Server.Requests.Count(r => r == "/tp/interface/tp4020"));

        s.Next.SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear"));
        Assert.False(Directory.Exists(records));
    }

    // Starts the first sentence: waits out the ready-go and presses play.
    static void PlayFirst(GameFixture game, Scene s)
    {
        Assert.True(game.RunUntil(() => GameFixture.Label("ChapterNameLabel") == "Greetings"));
        game.Frames(70);
        s.Play.SendMessage("OnClick");
    }

    // Where a comma is the decimal mark, the recording countdown still counts down its tenths.
    [Fact]
    public void Job17_Speaking_CommaDecimalMark_CountdownShowsTenths()
    {
        using var game = new GameFixture();
        Scene s = Speaking(game);
        PlayFirst(game, s);
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.True(game.RunUntil(() => GameFixture.Label("txt_game_timer_mile") == "5", 400), "no tenths counted");
            Assert.True(game.RunUntil(() => s.Result.popWindow.activeSelf, 400), "result did not show");
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    // An attempt scored as failed costs a life and records the sentence again (attempt 2 in the file
    // name); after the last life the try-again panel shows the points lost.
    [Fact]
    public void Job17_Speaking_FailedAttempts_CostLivesThenTryAgain()
    {
        using var game = new GameFixture("speaking_fail");
        Scene s = Speaking(game);
        PlayFirst(game, s);

        Assert.True(game.RunUntil(() => Study_TimeGauage_Manager.iLifeCount == 2, 400), "no life lost");
        Assert.Equal("icon_heart_off", s.Gauge.Life01.GetComponent<UISprite>().spriteName);
        Assert.True(game.RunUntil(() => Directory.GetFiles(Consts.contentsRootPath + "record").Any(f => f.EndsWith("_2.wav")), 400));
        Assert.True(game.RunUntil(() => s.Gauge.TryAgain.activeSelf, 600), "try again did not show");
        Assert.Equal("-5", s.Gauge.TryAgain.GetComponent<Study_TryAgain_Manager>().label.text);
        Assert.Equal(3, game.Server.Requests.Count(r => r == "/tp/interface/tp4020"));
        Assert.False(s.Result.popWindow.activeSelf);
    }

    // An error reply from scoring re-sends the recording twice, then the failure popup's OK goes back to the chapter list.
    [Fact]
    public void Job17_Speaking_ScoringError_ResendsTwiceThenChapterList()
    {
        using var game = new GameFixture("speaking_error");
        Scene s = Speaking(game);
        PlayFirst(game, s);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_EXCEP_MSG_SYSTEM_FAILURE", 600));
        Assert.Equal(3, game.Server.Requests.Count(r => r == "/tp/interface/tp4020"));
        PopupManager.AlertWindowOKEvent();
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterList"));
    }

    // Without a microphone the game does not start: the no-microphone popup's OK goes to the library.
    [Fact]
    public void Job17_Speaking_NoMicrophone_PopupGoesToLibraryAndNextVisitRecords()
    {
        using var game = new GameFixture();
        Microphone.devices = new string[0];
        Speaking(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "STUDY_ERROR_DEF_NOMIC"));
        Assert.DoesNotContain("/tp/interface/tp4001", game.Server.Requests);
        PopupManager.AlertWindowOKEvent();
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Library"));

        // The left scene holds on to nothing: with a microphone the next visit records and scores.
        Microphone.devices = new[] { "USB Microphone" };
        Scene again = Speaking(game);
        PlayFirst(game, again);
        Assert.True(game.RunUntil(() => again.Result.popWindow.activeSelf, 400));
    }

    // The first visit runs the tutorial: guide texts, the sample, a practice recording scored by
    // tp4020, then the game itself starts.
    [Fact]
    public void Job17_SpeakingTutorial_GuideSamplePracticeThenGame()
    {
        using var game = new GameFixture();
        Scene s = Speaking(game, tutorialPlayed: false);
        UILabel guide = null;
        game.Frames(1);
        guide = GameObject.Find("Mentlabel").GetComponent<UILabel>();
        Assert.Equal("TUTO_LNS_MSG_1", guide.text);
        Assert.Equal("Y", PlayerPrefs.GetString("SPEAKING_TUTORIAL_PLAYED"));
        foreach (string key in new[] { "TUTO_LNS_MSG_2", "TUTO_LNS_MSG_3", "TUTO_LNS_MSG_4" })
        {
            s.TutorialNext.SendMessage("OnClick");
            Assert.Equal(key, guide.text);
        }

        s.TutorialNext.SendMessage("OnClick");
        Assert.False(s.Tutorial.UITutorialPanel.activeSelf);
        Assert.True(game.RunUntil(() => guide.gameObject.activeInHierarchy && guide.text == "TUTO_LNS_MSG_5", 100));
        s.TutorialNext.SendMessage("OnClick");
        Assert.True(game.RunUntil(() => s.Result.popWindow.activeSelf, 400), "practice result did not show");
        Assert.Equal("TUTO_LNS_MSG_7", guide.text);
        Assert.Equal("88", Shown("TotalScore"));
        s.TutorialNext.SendMessage("OnClick");
        Assert.Equal("TUTO_LNS_MSG_8", guide.text);
        Assert.True(s.Tutorial.Sprite_Tutorial_Score.activeSelf);

        s.TutorialNext.SendMessage("OnClick");
        Assert.False(s.Tutorial.UITutorialPanel.activeSelf);
        Assert.True(game.RunUntil(() => game.Server.Requests.Contains("/tp/interface/tp4001")));
        Assert.Contains("/tp/interface/tp1053", game.Server.Requests);
    }

    // A dialogue (a sentence marked interactive "B"): the player picks side A, records only side A's
    // lines (scored words shown in the sentence panel), side B's lines just play, then the chapter clears.
    [Fact]
    public void Job17_Speaking_Dialogue_RecordsOnlyTheChosenSide()
    {
        using var game = new GameFixture("speaking_conversation");
        Scene s = Speaking(game);
        Assert.True(game.RunUntil(() => s.Result.ConversationWindow.activeSelf));

        GameObject.Find("btn_conversation_A").SendMessage("OnClick");

        Assert.False(s.Result.ConversationWindow.activeSelf);
        s.Play.SendMessage("OnClick");
        Assert.True(game.RunUntil(() => WordScores("SpeakingWordPanel").Contains("Tom 75"), 400), "side A was not scored");
        Assert.False(s.Result.popWindow.activeSelf);
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear", 600));
        Assert.Equal(1, game.Server.Requests.Count(r => r == "/tp/interface/tp4020"));
    }

    // Pressing the sound button while recording a line drops that recording and starts the line again:
    // it is recorded and sent once.
    [Fact]
    public void Job17_Speaking_SoundButtonWhileRecording_SendsTheLineOnce()
    {
        using var game = new GameFixture("speaking_conversation");
        Scene s = Speaking(game);
        Assert.True(game.RunUntil(() => s.Result.ConversationWindow.activeSelf));
        GameObject.Find("btn_conversation_A").SendMessage("OnClick");
        s.Play.SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Microphone.IsRecording(null), 300));
        game.Frames(15);

        GameObject.Find("btn_sound").SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear", 600));
        Assert.Equal(1, game.Server.Requests.Count(r => r == "/tp/interface/tp4020"));
    }
}

/*
 * Builds by hand the objects that the cube study scenes look up, then drives the Vocabulary scene
 * as a player would and checks what it shows and which server interfaces it calls. VocaScene.Start
 * must run first. It sets the chosen chapter in ValueManager, writes the word sounds under
 * Consts.contentsRootPath, and fills the prefabs and scene roots. Each test's Scene then adds the
 * tutorial manager, which sets the study going. Spell, Cube and Alert work against the running
 * scene, and each test polls game.RunUntil until a label, sprite, request or loaded scene shows
 * the expected result.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The cube study scenes (Vocabulary, VocaMission) as the controllers look them up: scenes and prefabs are not written.
static class VocaScene
{
    // Finds or makes the object at a slash path under parent (or a root).
    public static GameObject Make(string path, GameObject parent = null)
    {
        // Walks the path one name at a time, reusing an existing child or else making a new one,
        // so Make("04Study/_AnswerImg", panel) returns panel/04Study/_AnswerImg and a second call
        // returns the same object. With no parent, roots are not searched, so the first name
        // always makes a new root object.
        Transform t = parent == null ? null : parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform found = t == null ? null : t.Find(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                // Passing false keeps the new child's local position, rotation and scale as made
                // rather than keeping its world placement.
                if (t != null) found.SetParent(t, false);
            }
            t = found;
        }
        return t.gameObject;
    }

    /// <summary>
    /// Adds a fresh component each call, so two calls on one path leave two components on the same
    /// object.
    /// </summary>
    public static T Add<T>(GameObject parent, string path) where T : Component
    {
        return Make(path, parent).AddComponent<T>();
    }

    // Persistent managers, the chosen chapter, its word sounds as short silent MP3s, and the cube scene's roots.
    public static void Start(GameFixture game, string scene, string missionSeq = "0")
    {
        PlayerPrefs.SetString("SECURE_TOKEN", "secure-token-1001");
        game.Managers(scene);
        ValueManager.getInstance.OnCountryCode = "KR";
        var values = ValueManager.getInstance.hashValue;
        values["goods_code"] = "G100"; values["goods_name"] = "Animals"; values["chapter_code"] = "C3";
        values["mission_seq"] = missionSeq; values["sentence_code"] = "";
        // The trailing separator lets the lines below join paths by plain string concatenation, as
        // in <DataPath>/contents/G100/cat.mp3.
        Consts.contentsRootPath = Path.Combine(game.DataPath, "contents") + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(Consts.contentsRootPath + "G100");
        // One 19-frame sound for each of the chapter's two words; the missing-sound test deletes
        // cat.mp3 afterwards to make loading fail.
        foreach (string word in new[] { "cat", "dog" })
            File.WriteAllBytes(Consts.contentsRootPath + "G100/" + word + ".mp3", SilentMp3(19));
        Prefabs();
        // The tutorial scene gets no cube roots; its study objects come from the tutorial prefab.
        if (scene != "VocabularyTutorial") Root(scene);
    }

    // MPEG-1 layer III frames of silence (128 kbit/s, 44.1 kHz, mono), about 26 ms each.
    public static byte[] SilentMp3(int frames)
    {
        // Each frame is a 417-byte block, so 19 frames give 7923 bytes.
        byte[] data = new byte[417 * frames];
        for (int i = 0; i < frames; i++)
        {
            // Only the four header bytes of each frame are set; the rest of the block stays zero.
            data[i * 417] = 0xFF; data[i * 417 + 1] = 0xFB; data[i * 417 + 2] = 0x90; data[i * 417 + 3] = 0xC0;
        }
        return data;
    }

    // What the prefabs the scene loads carry.
    static void Prefabs()
    {
        // Resources.Load returns the prefab asset itself, so components added here are carried by
        // every copy the scene makes of it. ReadyGoInit is added first because its ChapterImg and
        // label fields are the objects the next lines give their UI components.
        ReadyGoInit ready = ((GameObject)Resources.Load("Prefabs/ReadyGo")).AddComponent<ReadyGoInit>();
        ready.ChapterImg.AddComponent<UISprite>();
        ready.ChapterLabel.AddComponent<UILabel>();
        ready.ChapterNameLabel.AddComponent<UILabel>();
        ((GameObject)Resources.Load("Prefabs/Study_TryAgain")).AddComponent<Study_TryAgain_Manager>();
        ((GameObject)Resources.Load("Prefabs/GameItemCarrier")).tag = "GameItemCarrier";
    }

    // The scene's roots: camera, sound player, time gauge, study panels and the nine cubes.
    static void Root(string scene)
    {
        // The MainCamera tag lets FindGameObjectWithTag reach it; the mission test reads its
        // position after the zoom.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        GameObject player = new GameObject("MP3Player");
        player.AddComponent<AudioSource>();
        player.AddComponent<MP3Player>();
        TimeGauge();

        GameObject panel = Make("ContentPanel");
        Add<VocaListenToStudy01>(panel, "01Study");
        Add<UILabel>(panel, "01Study/Description");
        Add<VocaListenToStudy02>(panel, "02Study");
        // This one flag picks the 03Study component, the answer button layout, the helper on
        // 05Study and the cube controller.
        bool mission = scene == "VocaMission";
        if (mission) Add<VocaMissionListen>(panel, "03Study"); else Add<VocaListen>(panel, "03Study");
        Add<UILabel>(panel, "03Study/Description");
        Add<UILabel>(panel, "04Study/Label");
        Make("04Study/_AnswerImg", panel); Make("04Study/_IncorrectImg", panel);
        // Four meaning buttons with targets RE01 to RE04; each needs a collider to take clicks and
        // a Label, which the expert test reads.
        for (int i = 1; i <= 4; i++)
        {
            GameObject button = Make("04Study/_ButtonArea/Group0" + i + "/Button", panel);
            button.AddComponent<BoxCollider>();
            button.AddComponent<VocaClickEventReceiver>().target = "RE0" + i;
            Add<UILabel>(button, "Label");
        }
        Add<UILabel>(panel, "05Study/Label");
        if (mission) Add<VocaListenHelper>(panel, "05Study");
        // Three spelling buttons, under Answer_Panel in the mission scene and directly under
        // 05Study otherwise; for example, mission i = 2 gives 05Study/Answer_Panel/AnswerBtn02
        // with target Answer_BTN02 and a label tagged spell_label_02.
        for (int i = 1; i <= 3; i++)
        {
            GameObject button = Make((mission ? "05Study/Answer_Panel/AnswerBtn0" : "05Study/AnswerBtn0") + i, panel);
            button.AddComponent<BoxCollider>();
            button.AddComponent<UIButton>();
            if (mission) button.AddComponent<VocaMissonClickEventReceiver>().target = "Answer_BTN0" + i;
            else button.AddComponent<VocaClickEventReceiver>().target = "Answer_BTN0" + i;
            Add<UILabel>(button, "Label").gameObject.tag = "spell_label_0" + i;
            Make("o", button); Make("x", button);
        }
        GameObject speak = Make("06Study", panel);
        speak.AddComponent<AudioSource>();
        // The countdown sprites Number1, Number2 and Number3 are handed over in that order.
        speak.AddComponent<VocaSpeak>().StartNumbers = new[] { 1, 2, 3 }.Select(n => Add<UISprite>(speak, "Number" + n)).ToArray();
        Add<UILabel>(speak, "Contents/Label"); Add<UILabel>(speak, "Contents/Description");
        Make("Contents/Slider", speak); Make("Hidden", speak);
        // Transform.Find also finds inactive children, so every stage can be switched off here.
        // Tests that use GameObject.Find see a stage only once the controller turns it on.
        foreach (string name in new[] { "01Study", "02Study", "03Study", "04Study", "05Study", "06Study" })
            panel.transform.Find(name).gameObject.SetActive(false);

        // Nine cubes, 0Cube to 8Cube, each with a word label and a meaning label, stay hidden
        // until the controller shows them.
        GameObject cubes = new GameObject("VocaCube");
        for (int i = 0; i < 9; i++)
        {
            GameObject cube = Make(i + "Cube", cubes);
            cube.AddComponent<Renderer>();
            Add<UILabel>(cube, "ScaleObject/Label");
            Add<UILabel>(cube, "ScaleObject02/HLabel");
            Make("ScaleObject02/CalbezoLabelParent_Cube_" + i, cube);
            cube.SetActive(false);
        }
        // The controller is added only after every object it looks up exists.
        MonoBehaviour controller = mission ? cubes.AddComponent<VocaMissionController>() : cubes.AddComponent<VocaWindowController>();
        // Reflection sets the public field whichever controller type was added, since the variable
        // is typed MonoBehaviour. The value is the gauge root tagged in TimeGauge, which tests
        // later read back as TimeGauage_TryAgain.
        controller.GetType().GetField("TimeGauage_TryAgain").SetValue(controller, GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause"));
        new GameObject("ComboManager").AddComponent<ComboManager>();
        if (controller is VocaMissionController m)
        {
            // The mission controller's answer panel and buttons already hold objects apart from
            // 05Study. They are destroyed at once, and the fields are pointed at the panel and
            // buttons built above, so the buttons the tests click are the controller's own.
            foreach (Component blank in new Component[] { m.Answer_Panel, m.AnswerBtn01, m.AnswerBtn02, m.AnswerBtn03 })
                Object.DestroyImmediate(blank.gameObject);
            Transform answers = panel.transform.Find("05Study/Answer_Panel");
            m.Answer_Panel = answers.gameObject.AddComponent<UIPanel>();
            m.AnswerBtn01 = answers.Find("AnswerBtn01").GetComponent<UIButton>();
            m.AnswerBtn02 = answers.Find("AnswerBtn02").GetComponent<UIButton>();
            m.AnswerBtn03 = answers.Find("AnswerBtn03").GetComponent<UIButton>();
        }
    }

    /// <summary>
    /// The gauge manager's fields already hold objects once it is added. This method places some of
    /// them under TimeGauageObj and ModeGroup, and gives them the colliders, sprites, labels and
    /// popup list they are looked up with.
    /// </summary>
    static void TimeGauge()
    {
        GameObject root = new GameObject("Study_TimeGauage") { tag = "Study_TimeGauageAndPause" };
        Study_TimeGauage_Manager gauge = root.AddComponent<Study_TimeGauage_Manager>();
        GameObject bar = Make("TimeGauageObj", root);
        bar.AddComponent<BoxCollider>();
        gauge.btnItem.transform.SetParent(bar.transform, false);
        gauge.ButtonPause.AddComponent<BoxCollider>();
        Add<UISprite>(bar, "BG");
        gauge.ButtonGameMode.transform.SetParent(Make("ModeGroup", root).transform, false);
        // The time bar and the three life hearts take sprites; the expert test reads Life01's
        // sprite name to see a lost life.
        foreach (GameObject sprite in new[] { gauge.TimeGauage, gauge.Life01, gauge.Life02, gauge.Life03 })
            sprite.AddComponent<UISprite>();
        gauge.ErrPopUpList.AddComponent<UIPopupList>();
        gauge.ErrPopUpList.AddComponent<BoxCollider>();
        Add<UISprite>(gauge.ErrPopUpList, "Sprite");
        Add<UILabel>(gauge.ErrPopUpList, "Label");
        Add<UISprite>(gauge.ErrorReport, "BG");
        Add<BoxCollider>(gauge.ErrorReport, "TextInput");
        Add<UISprite>(gauge.ErrorReport, "TextInput/Background");
        Add<UILabel>(gauge.ErrorReport, "TextInput/UIPanel/Label");
        Add<UIButton>(gauge.PauseMenu, "BtnQuestion");
    }

    // Clicks, as a player, the answer button that shows each letter of the word in turn.
    public static void Spell(GameFixture game, string word)
    {
        // Each letter gets its own wait of up to 900 for a button showing it, and its own click.
        foreach (char letter in word)
        {
            GameObject button = null;
            // The lambda stores the match in button as a side effect, so the button found by the
            // wait is the one clicked.
            Assert.True(game.RunUntil(() => (button = AnswerButton(letter.ToString())) != null, 900), "no button shows " + letter);
            button.SendMessage("OnClick");
            // Two frames let the scene handle the click before the next letter is looked for.
            game.Frames(2);
        }
    }

    // A cube's label text, shown or not yet.
    public static string Cube(Component cubes, string path)
    {
        // The text is empty until the chapter's words are placed, which the refused-chapter test
        // relies on.
        return cubes.transform.Find(path).GetComponent<UILabel>().text;
    }

    // The alert prefab's message label and OK button, which PopupManager and the OK click look up.
    public static GameObject Alert()
    {
        GameFixture.NamedLabel("AlertMsgLabel");
        GameObject ok = new GameObject("AlertOK");
        // The OK click reaches the alert's handler through this target name; tests send OnClick to
        // the returned object.
        ok.AddComponent<ClickEventReceiver>().targetName = "AlertWindow_OK_Button";
        return ok;
    }

    static GameObject AnswerButton(string text)
    {
        // GameObject.Find by bare name matches only active objects in either button layout. The
        // first of AnswerBtn01 to AnswerBtn03 whose collider is on and whose label equals the text
        // is returned, or null if none qualifies.
        return Enumerable.Range(1, 3).Select(i => GameObject.Find("AnswerBtn0" + i))
            .FirstOrDefault(b => b != null && b.GetComponent<Collider>().enabled && b.transform.Find("Label").GetComponent<UILabel>().text == text);
    }
}

// Job 8: the Vocabulary scene, joined as the game joins it: the scene's tutorial manager finds the tutorial
// already played and sends SetReadygo to the cube controller (VocaCube), which loads the chapter (tp4004).
public class Job08_VocabularyTests
{
    /// <summary>
    /// Marks the tutorial for the chosen mode as played, so the tutorial manager goes straight to
    /// the study: BASIC uses VOCA_BASIC_TUTORIAL_PLAYED and any other mode uses
    /// VOCA_TUTORIAL_PLAYED.
    /// </summary>
    static VocaWindowController Scene(GameFixture game, string mode = "BASIC")
    {
        PlayerPrefs.SetString("VOCA_MODE", mode);
        PlayerPrefs.SetString(mode == "BASIC" ? "VOCA_BASIC_TUTORIAL_PLAYED" : "VOCA_TUTORIAL_PLAYED", "Y");
        VocaScene.Start(game, "Vocabulary");
        // The manager is added last, after the cube scene exists, since it is what sets the study
        // going.
        new GameObject("TutorialManager").AddComponent<TutorialManagerController>().type = TutorialManagerController.Game_Type.VOCABULARY;
        return GameObject.Find("VocaCube").GetComponent<VocaWindowController>();
    }

    [Fact]
    public void Job08_Vocabulary_BasicChapter_SpellAndSpeakEachWordThenChapterClear()
    {
        using var game = new GameFixture();
        VocaWindowController voca = Scene(game);

        // Animals is the goods_name set in VocaScene.Start and appears once ReadyGo shows the
        // chapter.
        Assert.True(game.RunUntil(() => GameFixture.Labels().Contains("Animals")), "ReadyGo shows no chapter name");
        // The first cube shows the first word and the second cube's hidden side shows the second
        // word's meaning, both from the tp4004 reply.
        Assert.Equal("cat", VocaScene.Cube(voca, "0Cube/ScaleObject/Label"));
        Assert.Equal("개", VocaScene.Cube(voca, "1Cube/ScaleObject02/HLabel"));

        VocaScene.Spell(game, "cat");
        Assert.True(game.RunUntil(() => voca.S6_RESULT_LABEL_IMAGE.spriteName == "result_title_02", 900), "no speaking score shown");
        // The first word's speaking step leaves exactly one S0301_ recording in voca_record.
        Assert.Single(Directory.GetFiles(Consts.contentsRootPath + "voca_record", "S0301_*.wav"));
        VocaScene.Spell(game, "dog");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear", 1500), "ChapterClear did not load");
        // Two tp4025 requests match the two spoken words, and tp4021 is sent before the chapter
        // clear.
        Assert.Equal(2, game.Server.Requests.Count(r => r == "/tp/interface/tp4025"));
        Assert.Contains("/tp/interface/tp4021", game.Server.Requests);
    }

    [Fact]
    public void Job08_Vocabulary_WordWhoseOnlyOtherLetterIsLast_SpelledToTheSpeakingStep()
    {
        using var game = new GameFixture();
        // The default chapter reply is read from the fake server's replies folder and served again
        // with cat turned into eel.
        string chapter = File.ReadAllText(Path.Combine(game.Server.RepliesFolder, "tp4004.json"));
        game.Reply("tp4004", chapter.Replace("\"cat\"", "\"eel\""));
        VocaWindowController voca = Scene(game);

        // At the first letter the only letter unlike it, and so the only decoy, is the last.
        VocaScene.Spell(game, "eel");

        Assert.True(game.RunUntil(() => voca.S6_RESULT_LABEL_IMAGE.spriteName == "result_title_02", 900), "no speaking score shown");
    }

    [Fact]
    public void Job08_Vocabulary_LowSpeechScore_RecordsOnceMoreThenShowsTheScore()
    {
        // In the voca_speech_low replies a single word brings two tp4025 requests: one more
        // recording, then the low score sprite.
        using var game = new GameFixture("voca_speech_low");
        VocaWindowController voca = Scene(game);

        VocaScene.Spell(game, "cat");

        Assert.True(game.RunUntil(() => voca.S6_RESULT_LABEL_IMAGE.spriteName == "result_title_05", 900), "no speaking score shown");
        Assert.Equal(2, game.Server.Requests.Count(r => r == "/tp/interface/tp4025"));
    }

    [Fact]
    public void Job08_Vocabulary_ResultNotPassed_ShowsTryAgainWithThePenalty()
    {
        using var game = new GameFixture("voca_not_passed");
        VocaWindowController voca = Scene(game);

        VocaScene.Spell(game, "cat");
        VocaScene.Spell(game, "dog");

        GameObject tryAgain = voca.TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>().TryAgain;
        Assert.True(game.RunUntil(() => tryAgain.activeSelf, 900), "try again not shown");
        Assert.Equal("-30", tryAgain.GetComponent<Study_TryAgain_Manager>().label.text);
        Assert.Equal("Vocabulary", Application.loadedLevelName);
    }

    [Fact]
    public void Job08_Vocabulary_ExpertWrongMeaning_CostsTimeAndGoesBackToTheMeaning()
    {
        using var game = new GameFixture("voca_expert");
        VocaWindowController voca = Scene(game, "EXPERT");
        // The 04Study object is found only once the meaning quiz is active; the five frames give
        // its buttons time to get their labels.
        Assert.True(game.RunUntil(() => GameObject.Find("04Study") != null, 600), "no meaning quiz");
        game.Frames(5);

        // Picks the first of the four meaning buttons whose label is not the first word's meaning.
        GameObject wrong = Enumerable.Range(1, 4).Select(i => GameObject.Find("04Study/_ButtonArea/Group0" + i + "/Button"))
            .First(b => b.GetComponentInChildren<UILabel>().text != "고양이");
        wrong.SendMessage("OnClick");

        // A wrong meaning sends the player back to the meaning step, and the first heart goes off.
        Assert.True(game.RunUntil(() => GameFixture.Label("03Study/Description") == "고양이"), "not back to the meaning");
        Assert.Equal("icon_heart_off", voca.TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>().Life01.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void Job08_Vocabulary_MissingWordSound_IsReportedAndLeadsBackToTheLibrary()
    {
        using var game = new GameFixture();
        Scene(game);
        // Deleting the sound after setup but before any frame runs makes the first word's load
        // fail.
        File.Delete(Consts.contentsRootPath + "G100/cat.mp3");
        GameObject ok = VocaScene.Alert();

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_MP3_ERROR"), "no sound error shown");
        ok.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Library"), "Library did not load");
        Assert.Contains("/tp/interface/tp4030", game.Server.Requests);
    }

    [Fact]
    public void Job08_Vocabulary_ChapterRefused_ShowsTheServerMessageAndNoWords()
    {
        using var game = new GameFixture("voca_chapter_closed");
        VocaWindowController voca = Scene(game);
        VocaScene.Alert();

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "This chapter is closed."), "no server message shown");
        // After 90 more frames the first cube is still empty and the scene has not changed, so no
        // words were placed.
        game.Frames(90);
        Assert.Equal("", VocaScene.Cube(voca, "0Cube/ScaleObject/Label"));
        Assert.Equal("Vocabulary", Application.loadedLevelName);
    }
}

/*
 * Builds the listening scene: a fake similar-word resource, MP3 files written to or removed from
 * the contents folder, and ListeningManager with its companion components, star sprites and four
 * choice buttons on one root. The tests then advance frames while the speed badge moves through
 * the sequences, and they answer by clicking choice buttons or on-screen keys. Blanks are read
 * back through ListeningBlankLabelManager, in Id order, under LISTENING_BLANK_PARENT. Several
 * helpers find the root by its name, "ListeningRoot", each time they are called. Error replies to
 * tp4016 are set per test with game.Reply before the scene is built.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 13: listening. ListeningManager on the "ListeningRoot" object with the scene's parts beside it
// (ListeningWordMakeManager, ListeningSequenceSetting, ListeningSoundPlay, ListeningStarManager) loads the
// chapter (tp4016), plays each sentence's MP3 through the sequences SEQ_1_1 to SEQ_6 and takes the
// answers: a multiple-choice word for a SIMILAR blank, typed text for a LINKING blank.
public class Job13_ListeningTests
{
    // A text resource the game ships (Resources/<path>.txt).
    static void TextResource(string path, string text) =>
        typeof(TextAsset).GetProperty("text").SetValue(Resources.Load<TextAsset>(path), text);

    // The sentences' MP3s in the contents folder: about a second of silence each (MPEG-1 layer III frames,
    // 128 kbit/s, 44.1 kHz, mono), or none.
    static void Sounds(bool present)
    {
        // Makes 39 blocks of 417 bytes, or 16263 bytes in all. Each block begins with the same
        // four header bytes and the rest is zero.
        byte[] data = new byte[39 * 417];
        for (int frame = 0; frame < 39; frame++)
            new byte[] { 0xFF, 0xFB, 0x90, 0xC4 }.CopyTo(data, frame * 417);
        // The folder is named after the goods_code set in Managers. CreateDirectory also returns
        // the folder when it already exists.
        string folder = Directory.CreateDirectory(Path.Combine(Consts.contentsRootPath, "P000000011")).FullName;
        foreach (string name in new[] { "L001.mp3", "L002.mp3" })
            if (present) File.WriteAllBytes(Path.Combine(folder, name), data);
            else File.Delete(Path.Combine(folder, name));
    }

    static ListeningManager ListeningScene(GameFixture game, bool withSound = true)
    {
        Job11_SentenceMakingTests.Managers(game, "Listening", "lc");
        // The slash-separated speeds give the SEQ_2 badge "li_1_0" from the first entry, 1.0.
        ValueManager.getInstance.OnCompanyOption["listening_speed"] = "1.0/1.2/1.4/1.5/2.0";
        // One line per group of similar words. The first line supplies the three choices, bored,
        // bought and brought, for the blank "bought".
        TextResource("EngliderListeningSimilarWord", "bought brought bored\nlion line loin");
        Job14_ListeningTutorialTests.Blank(Resources.Load<GameObject>("Prefabs/ListeningBlankLabel"), "");
        new GameObject("TOP_SPRITE_01").AddComponent<UISprite>().width = 1200;
        new GameObject("LISTENING_BLANK_PARENT");
        Sounds(withSound);
        new GameObject("Keyboard") { tag = "ListeningKeyboard" }.AddComponent<CustomKeyboardManager>();

        GameObject root = new GameObject("ListeningRoot") { tag = "ListeningRoot" };
        ListeningManager manager = root.AddComponent<ListeningManager>();
        root.AddComponent<ListeningWordMakeManager>();
        root.AddComponent<ListeningSequenceSetting>();
        root.AddComponent<ListeningSoundPlay>();
        // The star manager gets five sprites, STAR1 to STAR5, created under "Stars".
        root.AddComponent<ListeningStarManager>().Stars =
            Enumerable.Range(1, 5).Select(i => Part(root, "Stars/STAR" + i, typeof(UISprite))).ToArray();
        manager.CalbezoExplain.transform.SetParent(Part(root, "ExplainPanel").transform, false);
        // Four choice buttons are built. The first sentence shows only three of them, so one is
        // left inactive and drops out of GetComponentsInChildren.
        for (int i = 0; i < 4; i++)
        {
            GameObject button = Part(manager.ChoiceButtonParent, "Choice" + i, typeof(ListeningMultipleChoiceMakeButton), typeof(ListeningMultipleChoiceButtonEvent));
            Part(button, "BG", typeof(UISprite));
            Part(button, "Label", typeof(UILabel));
        }
        return manager;
    }

    /// <summary>
    /// Sorting by Id puts the blanks in sentence order, which is the order the first test compares
    /// against.
    /// </summary>
    static ListeningBlankLabelManager[] Words() =>
        GameObject.Find("LISTENING_BLANK_PARENT").GetComponentsInChildren<ListeningBlankLabelManager>().OrderBy(b => b.Id).ToArray();

    static ListeningBlankLabelManager Word(string correct) => Words().First(b => b.CorrectWord == correct);

    /// <summary>
    /// The badge's sprite name tells which speed is playing: li_2_0, li_1_5, li_1_2, then li_1_0.
    /// </summary>
    static string Badge() => GameObject.Find("ListeningRoot").GetComponent<ListeningSequenceSetting>().SpeedImage.spriteName;

    static int Stars() => GameObject.Find("ListeningRoot").GetComponent<ListeningStarManager>().OnStarCount();

    static void Choose(string word) =>
        GameObject.Find("ListeningRoot").GetComponent<ListeningManager>().ChoiceButtonParent.GetComponentsInChildren<ListeningMultipleChoiceButtonEvent>()
            .First(b => b.transform.Find("Label").GetComponent<UILabel>().text == word).SendMessage("OnClick");

    static void Type(string text)
    {
        // Worked: "an apple" becomes the keys a, n, Space Bar, a, p, p, l, e and then Enter.
        foreach (string key in text.Select(c => c == ' ' ? "Space Bar" : c.ToString()).Append("Enter"))
            Job14_ListeningTutorialTests.Key(key).SendMessage("OnClick");
    }

    [Fact]
    public void Job13_Listening_SequencesAnswersAndStars_ThroughToChapterClear()
    {
        using var game = new GameFixture();
        ListeningManager manager = ListeningScene(game);

        Assert.True(game.RunUntil(() => Words().Length == 6), "no words laid out");
        Assert.Contains("/tp/interface/tp4016", game.Server.Requests);
        Assert.Equal(new[] { "We", "bought", "an apple", "at", "the", "market" }, Words().Select(w => w.CorrectWord));
        Assert.Equal(ListeningBlankType.SIMILAR, Word("bought").BlankType);
        Assert.Equal(ListeningBlankType.LINKING, Word("an apple").BlankType);
        // The number labels mark only the answerable blanks, in order, as 1 and 2.
        Assert.Equal(new[] { "1", "2" }, new[] { "bought", "an apple" }.Select(w => Word(w).LabelNumber.GetComponent<UILabel>().text));
        Assert.Equal(new[] { "bored", "bought", "brought" }, manager.ChoiceButtonParent.GetComponentsInChildren<ListeningMultipleChoiceButtonEvent>()
            .Select(b => b.transform.Find("Label").GetComponent<UILabel>().text).OrderBy(w => w));
        Assert.Equal("li_2_0", Badge());

        // Three plays at 2.0, 1.5 and 1.2, then SEQ_2 at the company's first speed turns the other words into dot lines.
        Assert.True(game.RunUntil(() => Badge() == "li_1_5", 200), "no second play");
        Assert.True(game.RunUntil(() => Badge() == "li_1_2", 200), "no third play");
        Assert.True(game.RunUntil(() => Badge() == "li_1_0", 200), "no SEQ_2");
        Assert.True(Word("market").Dot.activeSelf);
        Assert.False(Word("market").Label.activeSelf);

        Choose("bought");
        // A correct choice turns the blank into a plain label and hides the choice buttons.
        Assert.Equal(ListeningBlankType.LABEL, Word("bought").BlankType);
        Assert.False(manager.ChoiceButtonParent.activeSelf);
        Type("an apple");
        Assert.Equal("an apple", Word("an apple").Label.GetComponent<UILabel>().text);
        Assert.Equal(5, Stars());

        // The next sentence; left unanswered, every sequence from SEQ_2 costs a star and the chapter ends.
        Assert.True(game.RunUntil(() => Words().Any(w => w.CorrectWord == "lion")), "no second sentence");
        Assert.Equal(ListeningBlankType.LINKING, Word("sleeping in").BlankType);
        // SEQ_3 at speed 1.2 with the blanks still unanswered brings the stars down from 5 to 4.
        Assert.True(game.RunUntil(() => Badge() == "li_1_2" && Stars() == 4, 400), "SEQ_3 without a star lost");
        Assert.True(game.RunUntil(() => manager.CalbezoExplain.activeSelf, 400), "no explanation at SEQ_6");
        Assert.True(game.RunUntil(() => Stars() == 0, 400), "stars left after SEQ_6");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterClear"), "chapter clear not loaded");
    }

    [Fact]
    public void Job13_Listening_WrongChoice_MarksItAndKeepsTheBlank()
    {
        using var game = new GameFixture();
        ListeningManager manager = ListeningScene(game);
        Assert.True(game.RunUntil(() => Words().Length == 6), "no words laid out");

        Choose("brought");

        Assert.Equal(ListeningBlankType.SIMILAR, Word("bought").BlankType);
        // A wrong choice sets the blank's OX sprite to ico_sx and leaves the blank unanswered.
        Assert.Equal("ico_sx", Word("bought").OX.GetComponent<UISprite>().spriteName);
        Assert.True(manager.ChoiceButtonParent.activeSelf);
        // All three choices are still offered after the wrong one.
        Assert.Equal(3, manager.ChoiceButtonParent.GetComponentsInChildren<ListeningMultipleChoiceButtonEvent>().Length);
    }

    [Fact]
    public void Job13_Listening_TypedWordWithBackspace_PcEnterIconSubmitsIt()
    {
        using var game = new GameFixture();
        ListeningScene(game);
        Assert.True(game.RunUntil(() => Words().Length == 6), "no words laid out");
        GameObject enter = new GameObject("PcEnter");
        enter.AddComponent<ListeningPcModeIconButtonEvent>();

        foreach (string key in new[] { "a", "n", "Space Bar", "a", "p", "l" })
            Job14_ListeningTutorialTests.Key(key).SendMessage("OnClick");
        // The Enter icon submits "an apl", which does not match, so the blank stays LINKING and is
        // marked wrong.
        enter.SendMessage("OnClick");
        Assert.Equal(ListeningBlankType.LINKING, Word("an apple").BlankType);
        Assert.Equal("ico_sx", Word("an apple").OX.GetComponent<UISprite>().spriteName);

        // Worked: the back key turns "an apl" into "an ap", and p, l, e make "an apple", which
        // Enter then accepts.
        foreach (string key in new[] { "←", "p", "l", "e" })
            Job14_ListeningTutorialTests.Key(key).SendMessage("OnClick");
        enter.SendMessage("OnClick");
        Assert.Equal(ListeningBlankType.LABEL, Word("an apple").BlankType);
        Assert.Equal("an apple", Word("an apple").Label.GetComponent<UILabel>().text);
    }

    [Fact]
    public void Job13_Listening_MissingMp3_AlertsAndTheSequencesGoOn()
    {
        using var game = new GameFixture();
        ListeningScene(game, withSound: false);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_MP3_ERROR"), "no MP3 alert");
        Assert.Equal("li_2_0", Badge());
        GameObject.Find("AlertOK").SendMessage("OnClick");

        // Dismissing the MP3 alert moves the sequence straight on to the 1.5 play while the blank
        // is still open.
        Assert.Equal("li_1_5", Badge());
        Assert.Equal(ListeningBlankType.SIMILAR, Word("bought").BlankType);
    }

    [Theory]
    [InlineData("{\"result_code\":\"9001\"}", "MAIN_EXCEP_MSG_SYSTEM_FAILURE", "Main")]
    [InlineData("{\"result_code\":\"0000\",\"list\":[]}", "COM_MSG_CONTENTS_ERROR", "Library")]
    public void Job13_Listening_ErrorReplyOrEmptyChapter_AlertsAndLeaves(string reply, string alert, string scene)
    {
        using var game = new GameFixture();
        // The tp4016 reply is replaced before the scene starts, so the first chapter request gets
        // this body.
        game.Reply("tp4016", reply);
        ListeningScene(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == alert), "no alert");
        Assert.Empty(Words());
        GameObject.Find("AlertOK").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == scene), "stayed in " + Application.loadedLevelName);
    }
}

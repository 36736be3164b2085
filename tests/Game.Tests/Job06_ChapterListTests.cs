/*
 * Builds the ChapterList scene object by object in code, including the row, sentence and movie
 * prefabs the list clones. It then checks what TP406_ChapterList and TP406_ChapterListMovie do
 * with the server's chapter, sentence and movie replies. ChapterList fills ValueManager's
 * hashValue with the book, the asked study kind and a _yn flag per kind, creates the prefabs
 * through StudyScene.Prefab, and assembles the tagged root with its tab bar, labels, close button
 * and scroll panels. Its last step points the movie script's GameObject fields at the chapter
 * list's own objects, so both scripts work on one set of panels. Clicks reach the receivers
 * through SendMessage("OnClick") on objects found by path.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;

// Job 6: the ChapterList scene through TP406_ChapterList and TP406_ChapterListMovie on the root
// tagged RootChapterList, as the library's detail opens it; tabs and chapters are CommonClickReceiver buttons.
public class Job06_ChapterListTests
{
    /// <summary>
    /// Every kind here gets a tab button and a _yn flag; a kind missing from the held list gets N
    /// and its tab is expected disabled.
    /// </summary>
    static readonly string[] Kinds = { "voca", "gram", "speak", "lc", "dic", "svoca", "mov" };

    static GameObject Label(string name, GameObject parent) => Obj(name, parent, typeof(UILabel));

    /// <summary>
    /// Makes a holder with count UISprite children named name plus index;
    /// Sprites("TP406_StarCount", chapter, 3, "star_off") gives TP406_StarCount0 to
    /// TP406_StarCount2, the paths the asserts look up.
    /// </summary>
    static GameObject Sprites(string name, GameObject parent, int count, string sprite)
    {
        GameObject holder = Obj(name, parent);
        for (int i = 0; i < count; i++)
            Obj(name + i, holder, typeof(UISprite)).GetComponent<UISprite>().spriteName = sprite;
        return holder;
    }

    /// <summary>
    /// The receiver type must have a public field named targetName, or GetField returns null and
    /// the SetValue call throws.
    /// </summary>
    static T Click<T>(GameObject go, string target) where T : MonoBehaviour
    {
        T receiver = go.AddComponent<T>();
        typeof(T).GetField("targetName").SetValue(receiver, target);
        return receiver;
    }

    // The book chosen in the library (ValueManager), the scene's tab bar and panels, and the row prefabs.
    static void ChapterList(GameFixture game, string asked, string held, string loginType = "normal")
    {
        Job05_LibraryTests.Managers(game, "ChapterList");
        PlayerPrefs.SetString("LOGIN_TYPE", loginType);
        var values = ValueManager.getInstance.hashValue;
        values["goods_code"] = "P000000101";
        values["goods_name"] = "Animal Friends";
        values["study_kind"] = asked;
        foreach (string kind in Kinds)
            values[kind + "_yn"] = held.Split(',').Contains(kind) ? "Y" : "N";

        GameObject row = StudyScene.Prefab("TP406_SentenceMainGrid_New");
        row.tag = "TP406_SentenceMainGrid";
        row.AddComponent<cUIScrollListBase>();
        GameObject rowMain = Obj("TP406_ChapterMain", row);
        GameObject chapter = Obj("chaptermain", rowMain, typeof(UIButton), typeof(UIButtonScale));
        Click<CommonClickReceiver>(chapter, "btn_chapter");
        Label("txt_chapter_no", chapter);
        Sprites("TP406_StarCount", chapter, 3, "star_off");
        Sprites("TP406_MainNumber", chapter, 2, "num_0");
        // chapter_lock_main0 is the sprite whose enabled state the asserts read: enabled marks a
        // locked chapter, disabled an open one.
        Sprites("chapter_lock_main", rowMain, 1, "lock").AddComponent<BoxCollider>();
        Obj("TP406_SubGrid", row, typeof(UIGrid));
        Obj("TP300_Img_viewbooktitle_line", row);

        GameObject sub = StudyScene.Prefab("TP406_ChapterSub");
        sub.AddComponent<TP406_ChapterSubDataSetting>();
        GameObject sentence = Obj("chaptermain", sub, typeof(UIButton));
        Click<CommonClickReceiver>(sentence, "btn_sentence");
        Sprites("TP406_SubNumber", sentence, 2, "num_0");
        Sprites("TP406_StarCount", sentence, 3, "star_off");
        Sprites("chapter_lock", sub, 1, "lock").AddComponent<BoxCollider>();

        GameObject movie = StudyScene.Prefab("TP406_ChapterMovie");
        GameObject movieMain = Obj("TP406_ChapterMain", movie, typeof(BoxCollider));
        Sprites("chapter_lock_main", movieMain, 1, "lock");
        GameObject vimeo = Obj("btn_vimeo", movieMain, typeof(UIButton));
        Label("txt_chapter_mov_second", Obj("chapter_mov_second", vimeo));
        foreach (string name in new[] { "txt_mov_link_url", "txt_chapter_name", "txt_chapter_mov_title", "txt_chapter_no" })
            Label(name, vimeo);
        Obj("Background", vimeo, typeof(UISprite));
        // The receiver is given the link label inside its own button, txt_mov_link_url.
        Click<TP406_ClickEventReceiver>(vimeo, "btn_sentence_movie").mov_link_url = vimeo.transform.Find("txt_mov_link_url").GetComponent<UILabel>();
        Obj("TP300_Img_viewbooktitle_line", movie);
        TP406_VodItemSetting vod = movie.AddComponent<TP406_VodItemSetting>();
        vod.ChapterName.AddComponent<UILabel>();
        vod.VodTitle.AddComponent<UILabel>();
        // Border starts hidden; the movie test finds it active under C000000801 only, and
        // GameObject.Find returns only active objects.
        vod.Border.SetActive(false);

        GameObject root = new GameObject("TP406_ChapterList") { tag = "RootChapterList" };
        GameObject tabs = Obj("TP406_EducationTabButtons", root);
        foreach (string kind in Kinds)
        {
            GameObject tab = Obj("TP406_TabButton_" + kind, tabs, typeof(UIButton), typeof(BoxCollider));
            Obj("Background", tab, typeof(UISprite)).GetComponent<UISprite>().spriteName = "tab_" + kind + "_off";
            // Each tab's receiver target is tab_btn_ plus the kind, and its Background sprite
            // starts as tab_kind_off, which the first test expects to become tab_voca_on.
            Click<CommonClickReceiver>(tab, "tab_btn_" + kind);
        }
        Label("txt_Study_Title", root);
        Label("txt_TotalCount", root);
        GameObject close = Obj("TP_Common_btn_close_screen", root);
        Label("txt_video_yn", close);
        Click<CommonClickReceiver>(Obj("btn_close", close), "btn_close");
        TP406_ChapterList list = root.AddComponent<TP406_ChapterList>();
        list.TP406_ScrollPanel_Scroll.AddComponent<UIScrollBar>();
        list.TP406_ScrollPanel_Other_Scroll.AddComponent<UIScrollBar>();
        list.TP406_ScrollPanel_Other.AddComponent<UIScrollView>();
        Obj("TP406_ScrollPanel_Chapter_Grid_Other", list.TP406_ScrollPanel_Other, typeof(UIGrid));
        Obj("TP406_ScrollPanel_Chapter_Mov_Grid_Other", list.TP406_ScrollPanel_Other, typeof(UIGrid));
        // The draggable panel clones row as its template with rows 100 high, and ListView is given
        // the same grid and panel so the two work on one list.
        list.TP406_ScrollPanel.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 1000, 400);
        UIDraggablePanel2 drag = list.TP406_ScrollPanel.AddComponent<UIDraggablePanel2>();
        drag.TemplatePrefab = row;
        drag.Grid.cellHeight = 100;
        ListView view = list.TP406_ScrollPanel.AddComponent<ListView>();
        view.TP406_ScrollPanel_Chapter_Grid = drag.Grid;
        view.DragPanel = drag;
        // The movie list shares the chapter list's panels, as both scripts reference them in the scene.
        TP406_ChapterListMovie movies = root.AddComponent<TP406_ChapterListMovie>();
        // Only public GameObject fields are swapped: each of the movie script's own objects is
        // destroyed, then replaced by the chapter list's field of the same name, which must exist
        // or GetField returns null.
        foreach (var field in typeof(TP406_ChapterListMovie).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            UnityEngine.Object.DestroyImmediate((GameObject)field.GetValue(movies));
            field.SetValue(movies, typeof(TP406_ChapterList).GetField(field.Name).GetValue(list));
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, and a path such as
    /// C000000202/TP406_ChapterMain/chaptermain walks down from an object with that name.
    /// </summary>
    static void ClickOn(string path) => GameObject.Find(path).SendMessage("OnClick");

    static string Sprite(string path) => GameObject.Find(path).GetComponent<UISprite>().spriteName;

    [Fact]
    public void Job06_ChapterList_FirstHeldStudyOpensItsChaptersAndAChapterStartsTheStudy()
    {
        using var game = new GameFixture();
        ChapterList(game, "gram", "voca,lc");

        // In each test, the count reads as open items over listed ones, here 2/3 with C000000203
        // locked.
        Assert.True(game.RunUntil(() => GameFixture.Label("txt_TotalCount") == "2/3"), "chapters not listed: " + GameFixture.Label("txt_TotalCount"));
        Assert.Contains("/tp/interface/tp4003", game.Server.Requests);
        Assert.Equal("Animal Friends", GameFixture.Label("txt_Study_Title"));
        // Asked for gram while holding only voca and lc, the list switches study_kind to voca and
        // lights its tab; gram's tab is disabled because its flag is N.
        Assert.Equal("voca", ValueManager.getInstance.hashValue["study_kind"]);
        Assert.Equal("tab_voca_on", Sprite("TP406_TabButton_voca/Background"));
        Assert.False(GameObject.Find("TP406_TabButton_gram").GetComponent<UIButton>().isEnabled);
        Assert.True(GameObject.Find("TP406_TabButton_lc").GetComponent<UIButton>().isEnabled);
        Assert.Equal("2", GameFixture.Label("C000000202/TP406_ChapterMain/chaptermain/txt_chapter_no"));
        // The number sprites show the chapter in two digits, so chapter 2 puts num_2 in the second
        // slot.
        Assert.Equal("num_2", Sprite("C000000202/TP406_ChapterMain/chaptermain/TP406_MainNumber/TP406_MainNumber1"));
        Assert.Equal("star_on", Sprite("C000000201/TP406_ChapterMain/chaptermain/TP406_StarCount/TP406_StarCount1"));
        Assert.False(GameObject.Find("C000000202/TP406_ChapterMain/chapter_lock_main/chapter_lock_main0").GetComponent<UISprite>().enabled);
        Assert.True(GameObject.Find("C000000203/TP406_ChapterMain/chapter_lock_main/chapter_lock_main0").GetComponent<UISprite>().enabled);

        ClickOn("C000000202/TP406_ChapterMain/chaptermain");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "StudyManager"), "study not started");
        Assert.Equal("C000000202", ValueManager.getInstance.hashValue["chapter_code"]);
        // Opening a chapter sets sentence_code to an empty string, while the sentence test sets
        // both codes.
        Assert.Equal("", ValueManager.getInstance.hashValue["sentence_code"]);
        Assert.Equal("voca", ValueManager.getInstance.hashValue["study_kind"]);
    }

    [Fact]
    public void Job06_ChapterList_SentenceTab_OpensOnlyTheFirstUnfinishedSentence()
    {
        using var game = new GameFixture();
        ChapterList(game, "voca", "voca,lc");
        Assert.True(game.RunUntil(() => GameFixture.Label("txt_TotalCount") == "2/3"));

        // Switching to lc requests tp4015 and replaces the chapter rows, so C000000201 is gone.
        ClickOn("TP406_TabButton_lc");

        Assert.True(game.RunUntil(() => GameFixture.Label("txt_TotalCount") == "1/4"), "sentences not listed");
        Assert.Contains("/tp/interface/tp4015", game.Server.Requests);
        Assert.Null(GameObject.Find("C000000201"));
        Assert.Equal("lc", ValueManager.getInstance.hashValue["study_kind"]);
        // The sentences are keyed by Chap_sent_cd, and ToDictionary throws on a duplicate code, so
        // the count of four also shows that each sentence is listed once.
        var subs = UnityEngine.Object.FindObjectsOfType<TP406_ChapterSubDataSetting>().ToDictionary(s => s.Chap_sent_cd);
        Assert.Equal(4, subs.Count);
        Assert.False(subs["C000000401-S2"].transform.Find("chapter_lock/chapter_lock0").GetComponent<UISprite>().enabled);
        Assert.True(subs["C000000402-S1"].transform.Find("chapter_lock/chapter_lock0").GetComponent<UISprite>().enabled);

        subs["C000000401-S2"].transform.Find("chaptermain").SendMessage("OnClick");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "StudyManager"), "study not started");
        Assert.Equal("C000000401", ValueManager.getInstance.hashValue["chapter_code"]);
        Assert.Equal("C000000401-S2", ValueManager.getInstance.hashValue["sentence_code"]);
    }

    [Fact]
    public void Job06_ChapterList_MovieBook_ListsItsVideosAndPlaysOne()
    {
        using var game = new GameFixture();
        ChapterList(game, "mov", "mov");

        Assert.True(game.RunUntil(() => GameFixture.Label("txt_TotalCount") == "2/3"), "videos not listed");
        Assert.Contains("/tp/interface/tp4013", game.Server.Requests);
        // A movie book sets the hidden video label to Y.
        Assert.Equal("Y", GameFixture.Label("txt_video_yn"));
        Assert.Equal("Greetings", GameFixture.Label("C000000801/TP406_ChapterMain/btn_vimeo/txt_chapter_name"));
        Assert.Equal("03:10", GameFixture.Label("C000000801/TP406_ChapterMain/btn_vimeo/chapter_mov_second/txt_chapter_mov_second"));
        // C000000803 gets no row at all, while C000000804 is listed locked with a NoImage child.
        Assert.Null(GameObject.Find("C000000803"));
        Assert.NotNull(GameObject.Find("C000000801/Border"));
        Assert.Null(GameObject.Find("C000000802/Border"));
        Assert.True(GameObject.Find("C000000804/TP406_ChapterMain/chapter_lock_main/chapter_lock_main0").GetComponent<UISprite>().enabled);
        Assert.NotNull(GameObject.Find("C000000804/NoImage"));

        ClickOn("C000000802/TP406_ChapterMain/btn_vimeo");

        // Playing a video saves a JSON object mapping goods_code to the chapter number, so
        // clicking C000000802 stores {"P000000101":"2"}.
        Assert.Equal("{\"P000000101\":\"2\"}", PlayerPrefs.GetString("SAVE_LAST_VIDEO_CHAPTER"));
        ClickOn("TP_Common_btn_close_screen/btn_close");
        // Closing a movie book reopens the Library.
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Library"), "library not reopened");
    }

    [Fact]
    public void Job06_ChapterList_GuestOpensOnlyTheBooksStartChapter()
    {
        using var game = new GameFixture();
        ChapterList(game, "svoca", "svoca", "guest");

        Assert.True(game.RunUntil(() => GameFixture.Label("txt_TotalCount") == "1/3"), "chapters not listed");
        // For svoca the list asks tp4017, and a guest finds C000000701 open and C000000702 locked.
        Assert.Contains("/tp/interface/tp4017", game.Server.Requests);
        Assert.False(GameObject.Find("C000000701/TP406_ChapterMain/chapter_lock_main/chapter_lock_main0").GetComponent<UISprite>().enabled);
        Assert.True(GameObject.Find("C000000702/TP406_ChapterMain/chapter_lock_main/chapter_lock_main0").GetComponent<UISprite>().enabled);
    }

    [Fact]
    public void Job06_ChapterList_ErrorReply_ShowsFailureAndListsNothing()
    {
        using var game = new GameFixture("chapters_error");
        ChapterList(game, "voca", "voca");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_EXCEP_MSG_SYSTEM_FAILURE"), "no failure popup");
        // On an error reply, no row is created and the count label stays empty.
        Assert.Null(GameObject.Find("C000000201"));
        Assert.Equal("", GameFixture.Label("txt_TotalCount"));
    }
}

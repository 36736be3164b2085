/*
 * Exercises the Library scene end to end against the fixture's server. Library, DetailAndPopup and
 * Progress build by hand the scene objects and the prefab templates that the library components
 * look up. Each test then drives the scene with OnClick messages and waits with RunUntil. It
 * checks label texts, per-interface request counts, PlayerPrefs, files under the contents folder
 * and the scene that loads. DetailAndPopup must run before a book is clicked, because the detail
 * and popup templates have to exist by then; Progress runs after Library.
 */
using System;
using System.IO;
using System.Linq;
using com.timecontents.tp.client;
using UnityEngine;
using Xunit;
using static GameFixture;

// Job 5: the Library scene through TP300_BookMain (tagged UIRoot) and its book list panel, as the
// Main menu's study button opens it; clicks are the TP300_ClickEventReceiver buttons of the scene.
public class Job05_LibraryTests
{
    /// <summary>
    /// Makes a button object whose TP300_ClickEventReceiver reports target rather than the object's
    /// name; btn_book_down, for example, is wired to "btn_book_download". The extra component types
    /// go to Obj.
    /// </summary>
    static GameObject Button(string name, GameObject parent, string target, params Type[] parts)
    {
        GameObject go = Obj(name, parent, parts);
        go.AddComponent<TP300_ClickEventReceiver>().targetName = target;
        return go;
    }

    /// <summary>
    /// With a key the label also gets a SettingText holding key_name, as the book's goods_name
    /// label does; without one it stays a plain UILabel.
    /// </summary>
    static GameObject Label(string name, GameObject parent, string key = null)
    {
        GameObject go = Obj(name, parent, typeof(UILabel));
        if (key != null) go.AddComponent<SettingText>().key_name = key;
        return go;
    }

    /// <summary>
    /// LOGIN_TYPE is written before game.Managers so the managers start with it set. AlertMsgLabel
    /// is named so tests can read the text of an alert, as the delete and shelf-error cases do.
    /// </summary>
    internal static void Managers(GameFixture game, string scene)
    {
        PlayerPrefs.SetString("LOGIN_TYPE", "normal");
        game.Managers(scene);
        SoundManager.PlaySoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH); // Main's music plays on
        game.Root<NetworkCheck>();
        game.Root<Perform>();
        GameFixture.NamedLabel("AlertMsgLabel");
    }

    // The scene's own objects and the prefabs the library instantiates (scenes and prefabs are not written).
    static GameObject Library(GameFixture game, string tab = "btn_my")
    {
        // Consts.bDetailView is static and outlives a test, so it is reset here; the detail test
        // checks it is false again after closing. The tab argument goes into MainSelectMenuData
        // and chooses which tab the scene opens on, for example "btn_program".
        Managers(game, "Library");
        Consts.bDetailView = false;
        ValueManager.getInstance.MainSelectMenuData = tab;

        // Each book row is cloned from this template, so its children are built here. Tests find
        // the clones under goods codes such as P000000101.
        GameObject book = StudyScene.Prefab("TP300_Books");
        Obj("Checkmark", Obj("Checkbox", book), typeof(UISprite));
        // The checkbox and the whole row carry separate TP300_BookListClick receivers ("Checkbox"
        // and "BookList"): clicking the checkbox selects the book in edit mode, and clicking the
        // row opens it.
        book.transform.Find("Checkbox").gameObject.AddComponent<TP300_BookListClick>().targetName = "Checkbox";
        Label("Label", book, "goods_name");
        Label("txt_version", book);
        Label("txt_myyn", book);
        Obj("enable_false_sprite", book, typeof(UISprite));
        book.AddComponent<TP300_BookListClick>().targetName = "BookList";
        StudyScene.Prefab("TP300_line").AddComponent<BoxCollider>();
        GameObject program = StudyScene.Prefab("TP300_ProgramItem");
        program.AddComponent<TP300_ProgramClick>();
        Label("txt_program_name", program);
        Label("txt_member_name", program);
        // The icon starts as the junior sprite. The program tab test expects program 11 to show
        // icon_program_reading and program 12's icon to be disabled, so the list must overwrite or
        // hide it.
        Obj("icon_program", program, typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_program_junior";

        GameObject root = new GameObject("UIRoot") { tag = "UIRoot" };
        // Each tab toggle reports its own name as target; the tab tests read the UIToggle value to
        // see which tab is selected.
        foreach (string name in new[] { "btn_my", "btn_program", "btn_category" })
            Button(name, root, name, typeof(UIToggle));
        // The edit button's Icon sprite is checked after a program opens, where it reads
        // btn_top_download.
        Obj("Icon", Button("btn_edit", root, "btn_edit"), typeof(UISprite));
        Obj("btn_close", root);
        Obj("btn_search", root);
        Obj("goods_level", Obj("TP300_PopupList", root));
        // Each picker gets a localized Label and a LabelData label; the tab test writes the sort
        // Label text and expects a tab change to reset it to LIB_BTN_COM_SORT.
        GameObject items = Obj("TP300_ItemList", root);
        foreach (string name in new[] { "goods_level", "sort" })
        {
            GameObject pick = Obj(name, items);
            Label("Label", pick).AddComponent<UILocalize>();
            Label("LabelData", pick);
        }
        Button("btn_book_all", root, "btn_book_all");
        Button("btn_book_delete", root, "btn_book_delete");
        Button("btn_book_down", root, "btn_book_download");
        Button("btn_book_finish", root, "btn_book_finish");
        Obj("TP300_ListNoresult", root);
        Obj("ScrollBar", root, typeof(UIScrollBar));
        GameObject programs = Obj("ProgramWindow", root);
        Obj("ProgramGrid", programs, typeof(UIGrid));
        programs.AddComponent<TP300_ProgramList>();
        // GameObject.Find returns only active objects. The program tab test's Assert.Null on
        // BookListPanel therefore means the panel is hidden or gone on that tab.
        GameObject panel = Obj("BookListPanel", root);
        Obj("BG", panel, typeof(UISprite));
        Obj("UIGrid", panel, typeof(UIGrid));
        Obj("UIBackGrid", panel);
        Obj("UIBookPanel", panel, typeof(UIScrollView));
        GameObject paging = Obj("PagingPref", panel);
        Label("txt_curpage", paging);
        Label("txt_totalpage", paging);
        Button("btn_next", paging, "btn_next_page");
        // The components are added only after the whole hierarchy exists, so that when they wake
        // they find their children. The list goes on before TP300_BookMain.
        panel.AddComponent<TP300_BookList>();
        root.AddComponent<TP300_BookMain>();
        // One frame lets the components' Start run before the caller waits on the scene.
        game.Frames(1);
        return root;
    }

    // The book detail prefab (tag UIRootDetail) with its study buttons, and the shared popup prefab (tag PopupWindow).
    static void DetailAndPopup()
    {
        // The tag lets the detail test wait until no object tagged UIRootDetail remains after
        // closing.
        GameObject detail = StudyScene.Prefab("TP300_UIRootDetail");
        detail.tag = "UIRootDetail";
        Button("btn_download", detail, "btn_download");
        GameObject edu = Obj("TP300_BookEduList", detail);
        // A voca and a gram slot each get a count, a chapter code, an education button and a start
        // receiver whose targetValue is "voca_start" or "gram_start". The download test clicks the
        // voca start to reach StudyManager.
        foreach (string kind in new[] { "voca", "gram" })
        {
            GameObject slot = Obj("TP300_Edu_" + kind, edu);
            Label("txt_count", slot);
            Label("txt_chapter_code", slot);
            GameObject button = Obj("btn_education", slot, typeof(UIButton));
            Obj("bg", button, typeof(UISprite));
            Obj("clear", button, typeof(UISprite));
            CommonClickReceiver start = Obj("btn_start", slot).AddComponent<CommonClickReceiver>();
            start.targetName = "btn_edu_kind";
            start.targetValue = kind + "_start";
            Obj("education_clear", start.gameObject, typeof(UISprite)).GetComponent<UISprite>().enabled = false;
        }
        GameObject menus = Obj("DetailMenuButtons", detail);
        foreach (string name in new[] { "btn_my", "btn_category", "btn_program" }) Obj(name, menus);
        Obj("btn_search_detail", detail);
        GameObject buttons = Obj("TP300_DetailButtons", detail);
        foreach (string name in new[] { "btn_movie", "btn_ebook" }) Obj(name, buttons, typeof(UIButton));
        Obj("btn_pdf", detail, typeof(UIButton));
        GameObject slider = Obj("SliderBar", detail);
        Label("Label", slider);
        Obj("Slider", slider, typeof(UISprite));
        Obj("btn_list", Obj("LeftObject", detail), typeof(UIButton));
        Button("btn_review_write", detail, "btn_review_write");
        Button("btn_detail_close", detail, "btn_detail_close");
        // The title label is placed under the component's detailWindow, which is read as soon as
        // the component is added; the detail test reads "detailWindow/txt_goods_name".
        Label("txt_goods_name", detail.AddComponent<TP300_BookListDetail>().detailWindow, "goods_name");
        detail.AddComponent<TP300_SliderWindow>();

        GameObject popup = StudyScene.Prefab("TP300_UIRootPopup");
        popup.tag = "PopupWindow";
        // The popup component's window fields are used at once to dress the review and category
        // windows.
        TP300_PopupWindow windows = popup.AddComponent<TP300_PopupWindow>();
        windows.reviewWriteGrayLayer.AddComponent<BoxCollider>();
        windows.reviewWriteGrayLayer.AddComponent<UITexture>();
        GameObject stars = Obj("TP300_RatingBar_Write", windows.reviewWriteWindow);
        // The five star sprites star1 to star5; with a 2.5 rating the detail test expects star3 to
        // show the half leaf.
        for (int i = 1; i <= 5; i++) Obj("star" + i, stars, typeof(UISprite));
        Label("txt_rating_value", windows.reviewWriteWindow);
        Button("btn_reviewwrite", windows.reviewWriteWindow, "btn_reviewwrite");
        GameObject category = windows.categoryWindow;
        category.tag = "UIRootCategory";
        TP300_CategoryWindow picker = category.AddComponent<TP300_CategoryWindow>();
        picker.TopBG.gameObject.AddComponent<UISprite>();
        picker.TopBGBar.gameObject.AddComponent<UISprite>();
        Label("Label", picker.category_list);
        Label("LabelData", picker.category_list);
        // Both category groups are toggles reporting "category_select_menu"; the category test
        // expects the all group on by default.
        foreach (string group in new[] { "goods_category_all", "goods_category_subject" })
            Button(group, category, "category_select_menu", typeof(UIToggle));
    }

    // The progress window prefab, and the device's content folder without the books.
    static void Progress(params string[] books)
    {
        GameObject progress = StudyScene.Prefab("TP300_ProgressbarController");
        Label("txt_book_name", progress);
        Label("txt_tip_contents", progress);
        Obj("Btn_tip_next", progress, typeof(UIButton));
        // The progress bar carries both a UISlider and the Progressbar script.
        Obj("Bar", progress, typeof(UISlider), typeof(Progressbar));
        Directory.CreateDirectory(Consts.contentsRootPath);
        // The listed books are deleted first so their download starts with nothing on the device;
        // the download test then checks book.txt was extracted.
        foreach (string book in books) ContentsHelper.DeleteProduct(book);
    }

    /// <summary>
    /// Throws a NullReferenceException when no active object matches the path, so a click on a
    /// hidden button fails loudly.
    /// </summary>
    static void Click(string path) => GameObject.Find(path).SendMessage("OnClick");

    [Fact]
    public void Job05_Library_MyShelf_ListsBooksAndTurnsPages()
    {
        using var game = new GameFixture();
        Library(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("P000000101/Label") == "Animal Friends"), "shelf not listed");
        Assert.Equal("City Life", GameFixture.Label("P000000102/Label"));
        Assert.Equal("Talk Time Videos", GameFixture.Label("P000000103/Label"));
        Assert.Equal("library_list_book_label_sample", GameObject.Find("P000000101/booksIcn").GetComponent<UISprite>().spriteName);
        Assert.Equal("1", GameFixture.Label("PagingPref/txt_curpage"));
        // Two pages in total, so the second next click finds no page 3 and sends no further tp3020
        // request.
        Assert.Equal("2", GameFixture.Label("PagingPref/txt_totalpage"));
        Assert.True(GameObject.Find("btn_my").GetComponent<UIToggle>().value);
        // One tp3000 request loads the five categories alongside the shelf.
        Assert.True(game.RunUntil(() => game.Requests("tp3000") == 1 && TP300_BookMain.arrCategoryList.Count == 5));

        Click("PagingPref/btn_next");

        Assert.True(game.RunUntil(() => GameFixture.Label("PagingPref/txt_curpage") == "2"), "page 2 not shown");
        Assert.Equal(2, game.Requests("tp3020"));
        Click("PagingPref/btn_next");
        // Ten frames give a stray request time to appear before the count is checked again.
        game.Frames(10);
        Assert.Equal(2, game.Requests("tp3020"));

        // A tab change clears the sort the player picked earlier, label and value.
        UILabel sort = GameObject.Find("TP300_ItemList/sort/Label").GetComponent<UILabel>();
        foreach (string tab in new[] { "btn_program", "btn_my" })
        {
            sort.text = "LIB_SEARCH_SORT_BEST";
            Click(tab);
            Assert.Equal("LIB_BTN_COM_SORT", sort.text);
        }
    }

    [Fact]
    public void Job05_Library_ProgramTab_ListsProgramsAndOpensTheirBooks()
    {
        using var game = new GameFixture();
        Library(game, "btn_program");

        // Program rows are cloned under ProgramGrid and named by program id (11, 12).
        Assert.True(game.RunUntil(() => GameFixture.Label("ProgramGrid/11/txt_program_name") == "Junior Reading"), "programs not listed");
        Assert.Equal("Lee Teacher", GameFixture.Label("ProgramGrid/12/txt_member_name"));
        Assert.Equal("icon_program_reading", GameObject.Find("11/icon_program").GetComponent<UISprite>().spriteName);
        Assert.False(GameObject.Find("12/icon_program").GetComponent<UISprite>().enabled);
        Assert.Null(GameObject.Find("BookListPanel"));
        // On the program tab no shelf search is sent until a program is picked.
        Assert.Equal(0, game.Requests("tp3020"));

        // Picking a program lists its books, closes the program window and turns the edit icon
        // into a download icon.
        Click("ProgramGrid/11");

        Assert.True(game.RunUntil(() => GameFixture.Label("P000000102/Label") == "City Life"), "program books not listed");
        Assert.Null(GameObject.Find("ProgramWindow"));
        Assert.Equal("btn_top_download", GameObject.Find("btn_edit/Icon").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void Job05_Library_EditShelf_DeleteNeedsASelectionThenRemovesTheBook()
    {
        using var game = new GameFixture();
        Library(game);
        Assert.True(game.RunUntil(() => GameFixture.Label("P000000102/Label") == "City Life"));
        // The book gets a folder so the delete can be seen removing it from the device.
        string folder = Consts.contentsRootPath + "P000000102";
        Directory.CreateDirectory(folder);

        Click("btn_edit");
        // Edit mode hides the tabs and shows each row's checkbox at full scale.
        Assert.Null(GameObject.Find("btn_my"));
        Assert.Equal(1f, GameObject.Find("P000000102/Checkbox").transform.localScale.x);
        // With no book selected, delete only raises the no-delete alert and sends nothing.
        Click("btn_book_delete");
        Assert.Equal("LIB_POPUP_MSG_NO_DELETE_BOOK", GameFixture.Label("AlertMsgLabel"));

        Click("P000000102/Checkbox");
        Click("btn_book_delete");

        // A delete sends one tp3021 and then reloads the shelf, a second tp3020.
        Assert.True(game.RunUntil(() => game.Requests("tp3020") == 2), "shelf not reloaded after delete");
        Assert.Equal(1, game.Requests("tp3021"));
        Assert.False(Directory.Exists(folder));

        // Emptying a later page while other pages keep books shows that page's empty rows.
        Click("PagingPref/btn_next");
        Assert.True(game.RunUntil(() => game.Requests("tp3020") == 3 && GameFixture.Label("PagingPref/txt_curpage") == "2"));
        // The next tp3020 reply reports 30 books but an empty list, as page 2 would look after its
        // last book is deleted.
        game.Reply("tp3020", "{ \"result_code\": \"0000\", \"total_count\": \"30\", \"list\": [] }");
        Click("P000000101/Checkbox");
        Click("btn_book_delete");
        Assert.True(game.RunUntil(() => game.Requests("tp3020") == 4 && GameObject.Find("P000000101") == null), "page not emptied");
        Assert.NotNull(GameObject.Find("itemback_1"));
        // Finishing edit mode brings the tabs back and hides the edit buttons.
        Click("btn_book_finish");
        Assert.NotNull(GameObject.Find("btn_my"));
        Assert.Null(GameObject.Find("btn_book_delete"));
    }

    [Fact]
    public void Job05_Library_ShelfError_ShowsFailureAndMovesToCategories()
    {
        // The "library_error" server scenario makes the shelf load fail.
        using var game = new GameFixture("library_error");
        Library(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_EXCEP_MSG_SYSTEM_FAILURE"), "no failure popup");
        // After the failure alert, the scene switches to the category tab and lists no books.
        Assert.True(GameObject.Find("btn_category").GetComponent<UIToggle>().value);
        Assert.Null(GameObject.Find("P000000101"));
    }

    [Fact]
    public void Job05_Library_BookDetail_ShowsItAndSavesARating()
    {
        // In the "library_paid" scenario the first book has not been downloaded yet, so the detail
        // shows the download button and hides the study list.
        using var game = new GameFixture("library_paid");
        DetailAndPopup();
        Library(game);
        Assert.True(game.RunUntil(() => GameFixture.Label("P000000101/Label") == "Animal Friends"));

        Click("P000000101");

        Assert.True(game.RunUntil(() => GameFixture.Label("detailWindow/txt_goods_name") == "Animal Friends"), "detail not shown");
        // The detail shows the book's progress as a percentage with one decimal.
        Assert.Equal("42.5%", GameFixture.Label("SliderBar/Label"));
        Assert.NotNull(GameObject.Find("btn_download"));
        Assert.Null(GameObject.Find("TP300_BookEduList"));
        Assert.Equal("N", ValueManager.getInstance.hashValue["dic_yn"]);

        // The review popup opens at a 2.5 rating, drawn as two full stars and a half third star.
        Click("btn_review_write");
        Assert.Equal("2.5", GameFixture.Label("txt_rating_value"));
        Assert.Equal("library_view_leaf_half", GameObject.Find("TP300_RatingBar_Write/star3").GetComponent<UISprite>().spriteName);
        // Sending the rating makes one tp3050, reloads the detail with a second tp3030 and closes
        // the popup.
        Click("btn_reviewwrite");

        Assert.True(game.RunUntil(() => game.Requests("tp3030") == 2), "detail not reloaded after rating");
        Assert.Equal(1, game.Requests("tp3050"));
        Assert.Null(GameObject.Find("txt_rating_value"));
        // While the detail is open the main UIRoot sits 1280 units to the left; closing it moves
        // it back to 0.
        Assert.Equal(-1280f, GameObject.Find("UIRoot").transform.localPosition.x);

        Click("btn_detail_close");
        Assert.True(game.RunUntil(() => GameObject.FindGameObjectWithTag("UIRootDetail") == null), "detail not closed");
        Assert.Equal(0f, GameObject.Find("UIRoot").transform.localPosition.x);
        Assert.False(Consts.bDetailView);
    }

    [Fact]
    public void Job05_Library_Download_ShowsProgressThenOpensTheStudies()
    {
        using var game = new GameFixture("library_paid");
        DetailAndPopup();
        Library(game);
        Progress("P000000101");
        Assert.True(game.RunUntil(() => GameFixture.Label("P000000101/Label") == "Animal Friends"));
        Click("P000000101");
        // Waits until the detail has loaded; five more frames let it settle before the download
        // click.
        Assert.True(game.RunUntil(() => GameObject.Find("btn_download") != null && game.Requests("tp3030") == 1));
        game.Frames(5);

        Click("btn_download");

        Assert.True(game.RunUntil(() => GameFixture.Label("txt_book_name") != null), "no progress window");
        // The progress window shows one of the tips from the download reply, chosen at random.
        Assert.Contains(GameFixture.Label("txt_tip_contents"), new[] { "Say each new word out loud three times.", "Listen first, then read along." });
        Assert.True(game.RunUntil(() => GameObject.Find("TP300_BookEduList") != null), "study buttons not shown");
        // The download takes one tp3061 for the file address and one tp3031. The zip is fetched
        // from the server, and the book's version "2" is stored in PlayerPrefs under its goods
        // code.
        Assert.Equal(1, game.Requests("tp3061"));
        Assert.Equal(1, game.Requests("tp3031"));
        Assert.Contains("/contents/P000000101.zip", game.Server.Requests);
        Assert.Equal("2", PlayerPrefs.GetString("P000000101"));
        Assert.True(File.Exists(Path.Combine(Consts.contentsRootPath, "P000000101", "book.txt")));
        Assert.Null(GameObject.Find("btn_download"));
        // After download the study list replaces the download button and shows the counts and
        // chapter codes from the reply.
        Assert.Equal("2/10", GameFixture.Label("TP300_Edu_voca/txt_count"));
        Assert.Equal("C000000301", GameFixture.Label("TP300_Edu_gram/txt_chapter_code"));
        Assert.True(GameObject.Find("TP300_Edu_voca/btn_education").GetComponent<UIButton>().isEnabled);

        Click("TP300_Edu_voca/btn_start");
        // Starting voca study loads StudyManager with the chapter code and study kind in
        // hashValue.
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "StudyManager"), "study not started");
        Assert.Equal("C000000201", ValueManager.getInstance.hashValue["chapter_code"]);
        Assert.Equal("voca", ValueManager.getInstance.hashValue["study_kind"]);
    }

    // A download given up at its retry offer sets the battle channel back from its pause.
    [Fact]
    public void Job05_Library_DownloadGivenUp_ConnectsTheChannelAgain()
    {
        using var game = new GameFixture("library_paid");
        DetailAndPopup();
        Library(game);
        // SelectMsgLabel is named so the retry offer's text can be read.
        NamedLabel("SelectMsgLabel");
        Progress("P000000101");
        game.Root<BattleSocketManager>();
        // A battle channel is connected to the fixture server so its pause and resume during the
        // download can be observed.
        BattleSocketManager.Connect2BattleServer("100", "ws://127.0.0.1:" + game.Server.Port + "/battle");
        // This tp3061 reply points at missing.zip, so the download fails and the retry offer
        // appears.
        game.Reply("tp3061", "{ \"result_code\": \"0000\", \"file_url\": \"http://{host}/contents/missing.zip\" }");
        Assert.True(game.RunUntil(() => GameFixture.Label("P000000101/Label") == "Animal Friends"));
        Click("P000000101");
        Assert.True(game.RunUntil(() => GameObject.Find("btn_download") != null && game.Requests("tp3030") == 1));
        game.Frames(5);

        Click("btn_download");
        // The failing download takes longer, hence the higher limit of 600 for RunUntil.
        Assert.True(game.RunUntil(() => GameFixture.Label("SelectMsgLabel") == "LIB_MSG_001", 600), "no retry offer");
        // The channel stays paused while the download is pending.
        Assert.Equal(SessionStateType.PAUSE, BattleSocketManager._channel.SessionState);
        // Cancelling the retry offer gives up the download.
        PopupManager.ForwardCancelEvent();
        game.Frames(10);
        Assert.Equal(SessionStateType.CONNECTED, BattleSocketManager._channel.SessionState);
    }

    [Fact]
    public void Job05_Library_VideoBook_GoesStraightToItsVideos()
    {
        using var game = new GameFixture("library_paid");
        Library(game);
        Assert.True(game.RunUntil(() => GameFixture.Label("P000000103/Label") == "Talk Time Videos"));

        // Clicking a video book skips the detail window and loads ChapterList. The goods code,
        // study kind "mov" and both flags as "N" are left in hashValue after one tp3031.
        Click("P000000103");

        Assert.True(game.RunUntil(() => Application.loadedLevelName == "ChapterList"), "chapter list not opened");
        var values = ValueManager.getInstance.hashValue;
        Assert.Equal("P000000103", values["goods_code"]);
        Assert.Equal("mov", values["study_kind"]);
        Assert.Equal("N", values["dic_yn"]);
        Assert.Equal("N", values["svoca_yn"]);
        Assert.Equal(1, game.Requests("tp3031"));
    }

    [Fact]
    public void Job05_Library_CategoryTab_PicksTheFirstCategoryOfAGroup()
    {
        using var game = new GameFixture();
        DetailAndPopup();
        Library(game);
        // A copy of the popup template is put into the scene so the category window is there to be
        // toggled.
        UnityEngine.Object.Instantiate(StudyScene.Prefab("TP300_UIRootPopup"));
        // Waits for the startup category and shelf requests so the counts below start from 1.
        Assert.True(game.RunUntil(() => game.Requests("tp3000") == 1 && game.Requests("tp3020") == 1));

        Click("btn_category");
        // The category tab first searches all categories, with the all group on and the category
        // picker hidden.
        Assert.True(game.RunUntil(() => game.Requests("tp3020") == 2), "all categories not searched");
        Assert.True(GameObject.Find("goods_category_all").GetComponent<UIToggle>().value);
        Assert.Null(GameObject.Find("category_list"));

        Click("goods_category_subject");

        Assert.True(game.RunUntil(() => game.Requests("tp3020") == 3), "category not searched");
        // Choosing the subject group searches again with its first category, Reading, whose code
        // SUBJ_READ is held in LabelData.
        Assert.Equal("Reading", GameFixture.Label("category_list/Label"));
        Assert.Equal("SUBJ_READ", GameFixture.Label("category_list/LabelData"));
    }

    // A download reply without tips still fetches the books.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Job05_Library_DownloadMode_FetchesEachSelectedBookInTurn(bool tips)
    {
        using var game = new GameFixture();
        // Without tips, tp3061 is answered with a file address alone.
        if (!tips)
            game.Reply("tp3061", "{ \"result_code\": \"0000\", \"file_url\": \"http://{host}/contents/P000000101.zip\" }");
        // The books are reached through program 11, whose list holds both P000000101 and
        // P000000102.
        Library(game, "btn_program");
        Progress("P000000101", "P000000102");
        Assert.True(game.RunUntil(() => GameObject.Find("ProgramGrid/11") != null));
        Click("ProgramGrid/11");
        Assert.True(game.RunUntil(() => GameFixture.Label("P000000102/Label") == "City Life"));

        Click("btn_edit");
        Click("P000000101/Checkbox");
        Click("P000000102/Checkbox");
        // With both books checked in edit mode, download fetches them one after the other.
        Click("btn_book_down");

        // The shelf reloads only after both downloads finish, with one tp3061 and one tp3031 per
        // book. Each book's own version, 2 and 1, is stored under its goods code.
        Assert.True(game.RunUntil(() => game.Requests("tp3020") == 2, 600), "list not reloaded after the downloads");
        Assert.Equal(2, game.Requests("tp3061"));
        Assert.Equal(2, game.Requests("tp3031"));
        Assert.Equal("2", PlayerPrefs.GetString("P000000101"));
        Assert.Equal("1", PlayerPrefs.GetString("P000000102"));
    }
}

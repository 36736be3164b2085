/*
 * These tests drive the friend list scene by building its UI hierarchy by hand, then letting the
 * fixture run frames against canned server replies and checking labels, tags, sprite names and
 * per-interface request counts. Friends assembles the managers, button group, grid and row prefab,
 * and activates the "MyFriend" root last, so the controller starts against a finished scene.
 * Clicks are made by creating a throwaway object that carries a click receiver, setting its
 * targetName by reflection and sending it OnClick. Each test creates and disposes its own
 * GameFixture with using, and reloads show up as a second or third request to the same interface.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;
using Object = UnityEngine.Object;

// Job 21: the MyFriendList scene through MyFriendController (the "MyFriend" root), its tab and row buttons
// (MyFriendClickEventReceiver), the search popup (Prefabs/SearchWindowController, tagged
// search_window_controller) and the note window (Prefabs/FriendSendMessageWindowController).
public class Job21_FriendsTests
{
    /// <summary>
    /// Sets targetName by reflection because T is only known as a MonoBehaviour, so T must declare
    /// a public field with exactly that name or GetField returns null and SetValue throws. The
    /// Label child is the UILabel that assertions later read through paths such as "MsgBtn/Label".
    /// </summary>
    static GameObject Button<T>(string name, GameObject parent, string target) where T : MonoBehaviour
    {
        GameObject go = Obj(name, parent);
        typeof(T).GetField("targetName").SetValue(go.AddComponent<T>(), target);
        Obj("Label", go, typeof(UILabel));
        return go;
    }

    // The friend row prefab: name and academy labels, the message, checkbox, delete, add and battle buttons.
    static GameObject FriendRow()
    {
        // The FriendItem tag set next is what Rows() searches for by default, so every row the
        // grid clones from this prefab is counted.
        GameObject row = StudyScene.Prefab("FriendRow");
        row.tag = "FriendItem";
        GameObject user = Obj("UserGroup", row, typeof(TweenTransform));
        // The two keys feed one label, which the tests expect to read as "(email) - name", for
        // example "(minho) - Minho Choi".
        FriendSettingText name = Obj("Name", user, typeof(UILabel)).AddComponent<FriendSettingText>();
        name.key_name = "member_name";
        name.key_name02 = "member_email";
        name.tag = "name_label";
        Obj("Area", user, typeof(UILabel)).AddComponent<SettingText>().key_name = "company_name";
        user.transform.Find("Area").tag = "area_label";
        Button<MyFriendClickEventReceiver>("MsgBtn", row, "MSG_BTN");
        Button<MyFriendClickEventReceiver>("VsBtn", row, "VS_BTN");
        // The checkbox gets an empty target and starts hidden. The delete and add buttons also
        // start hidden, and the edit mode and new-friend tab tests expect them to be shown.
        Button<MyFriendClickEventReceiver>("Checkbox", row, "").AddComponent<UIToggle>().gameObject.SetActive(false);
        Button<MyFriendClickEventReceiver>("DelBtn", row, "GRID_DELETE_BTN").SetActive(false);
        Button<MyFriendClickEventReceiver>("PlusBtn", row, "PLUS_BTN").SetActive(false);
        return row;
    }

    /// <summary>
    /// Builds the scene in dependency order: the managers, the SelectMsgLabel for confirmations,
    /// the button group and NODATA under MainWindow, then the tagged grid with the row prefab, and
    /// finally the controller.
    /// </summary>
    static MyFriendController Friends(GameFixture game)
    {
        Job05_LibraryTests.Managers(game, "MyFriendList");
        GameFixture.NamedLabel("SelectMsgLabel");
        GameObject main = Obj("MainWindow", null);
        GameObject group = Obj("ButtonGroup02", main);
        foreach (string name in new[] { "DeleteBtn", "SelectBtn", "CompleteBtn", "ModifyBtn", "SearchBtn", "CloseBtn" })
            Obj(name, group);
        Obj("NODATA", main);
        GameObject grid = Obj("Grid", main, typeof(UIGrid));
        grid.tag = "rootGrid";
        MyFriendUIGridInitialization rows = grid.AddComponent<MyFriendUIGridInitialization>();
        // Destroys whatever object the grid component already holds in itemPrefabs before swapping
        // in FriendRow, so rows are cloned only from the prefab built here.
        Object.DestroyImmediate(rows.itemPrefabs);
        rows.itemPrefabs = FriendRow();
        StudyScene.Prefab("FriendPaging").AddComponent<PageController>();

        // The root stays inactive while the controller and the components its panels need are
        // added. Under Unity's rules this delays the controller's Awake and Start until
        // SetActive(true), by which time the UIPanel, UIScrollView and UISprite already exist.
        GameObject go = new GameObject("MyFriend");
        go.SetActive(false);
        MyFriendController friends = go.AddComponent<MyFriendController>();
        friends.ScrollPanel.AddComponent<UIPanel>();
        friends.ScrollPanel.AddComponent<UIScrollView>();
        friends.BackGround.AddComponent<UISprite>();
        go.SetActive(true);
        return friends;
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so hidden prefabs are not counted and
    /// the result reflects the rows currently shown.
    /// </summary>
    static GameObject[] Rows(string tag = "FriendItem") => GameObject.FindGameObjectsWithTag(tag);

    static string Text(GameObject row, string path) => row.transform.Find(path).GetComponent<UILabel>().text;

    /// <summary>
    /// The button has no parent and is named after its target. Object.Destroy only removes it at
    /// the end of the frame, so it does not outlive the test step.
    /// </summary>
    static void Click<T>(string target) where T : MonoBehaviour
    {
        GameObject button = Button<T>(target, null, target);
        button.SendMessage("OnClick");
        Object.Destroy(button);
    }

    [Fact]
    public void Job21_Friends_MyFriendsListedWithNewCount_NoteSentFromARow()
    {
        using var game = new GameFixture();
        MyFriendController friends = Friends(game);

        // The default reply lists three friends, two of them new. The new count appears in
        // countLabel, with its badge visible.
        Assert.True(game.RunUntil(() => Rows().Length == 3), "friends not listed");
        Assert.Equal(new[] { "(jisoo) - Jisoo Lee", "(minho) - Minho Choi", "(yuna) - Yuna Kang" }, Rows().Select(r => Text(r, "UserGroup/Name")).ToArray());
        Assert.Equal("Busan Academy", Text(Rows()[1], "UserGroup/Area"));
        Assert.Equal(new[] { "0", "1", "2" }, Rows().Select(r => Text(r, "MsgBtn/Label")).ToArray());
        Assert.Equal("2", friends.countLabel.text);
        Assert.True(friends.countBG.activeSelf);
        Assert.Equal("menu_my_on", friends.myBtnSprite.spriteName);
        Assert.NotNull(GameObject.Find("ButtonGroup02/ModifyBtn"));
        Assert.Null(GameObject.Find("MainWindow/NODATA"));

        // The battle button only raises an alert, without sending any request.
        Rows()[0].transform.Find("VsBtn").SendMessage("OnClick");
        Assert.Equal("Prepare Service...", GameFixture.Label("AlertMsgLabel"));

        // The message button opens the note window, which needs one frame before its name and
        // email labels can be found.
        Rows()[1].transform.Find("MsgBtn").SendMessage("OnClick");
        game.Frames(1);
        Assert.Equal("Minho Choi", GameFixture.Label("FriendSendMessageWindowController/nameLabel"));
        Assert.Equal("minho", GameFixture.Label("FriendSendMessageWindowController/emailLabel"));
        // An empty note is refused with COM_NO_COMMENT and nothing is sent. With text entered, the
        // window closes after exactly one tp2040 request.
        Click<FriendSendClickEventReceiver>("SEND_OK_BTN");
        Assert.Equal("COM_NO_COMMENT", GameFixture.Label("AlertMsgLabel"));

        GameObject.Find("FriendSendMessageWindowController/sendMsgInput").GetComponent<UIInput>().value = "Battle tonight?";
        Click<FriendSendClickEventReceiver>("SEND_OK_BTN");
        Assert.True(game.RunUntil(() => GameObject.Find("FriendSendMessageWindowController") == null), "note window not closed");
        Assert.Equal(1, game.Requests("tp2040"));
    }

    [Fact]
    public void Job21_Friends_NoteFails_ShowsNetworkAlertAndKeepsTheWindow()
    {
        using var game = new GameFixture();
        Friends(game);
        Assert.True(game.RunUntil(() => Rows().Length == 3));
        // With the tp2040 reply file removed, the send fails. The test expects the network alert
        // while the note window stays open, and cancel still closes it.
        File.Delete(Path.Combine(game.Server.RepliesFolder, "tp2040.json"));
        Rows()[0].transform.Find("MsgBtn").SendMessage("OnClick");
        game.Frames(1);
        GameObject.Find("FriendSendMessageWindowController/sendMsgInput").GetComponent<UIInput>().value = "Hello";

        Click<FriendSendClickEventReceiver>("SEND_OK_BTN");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_NET_NOT_CONNECT"), "no network alert");
        Assert.NotNull(GameObject.Find("FriendSendMessageWindowController"));
        Click<FriendSendClickEventReceiver>("SEND_CANCEL_BTN");
        game.Frames(1);
        Assert.Null(GameObject.Find("FriendSendMessageWindowController"));
    }

    [Fact]
    public void Job21_Friends_NewAndRecommendedTabs_AddAFriendAndReload()
    {
        using var game = new GameFixture();
        MyFriendController friends = Friends(game);
        Assert.True(game.RunUntil(() => Rows().Length == 3));

        // The new-friend tab loads two rows from tp2071. It hides the message buttons and the edit
        // button and shows each add button labelled with its row index, for example "1" on the
        // second row.
        Click<MyFriendClickEventReceiver>("NEW_BTN");

        Assert.True(game.RunUntil(() => Rows().Length == 2), "new friends not listed");
        Assert.Equal("(doyun) - Doyun Lim", Text(Rows()[1], "UserGroup/Name"));
        Assert.Equal("menu_new_on", friends.newBtnSprite.spriteName);
        Assert.Null(GameObject.Find("ButtonGroup02/ModifyBtn"));
        Assert.False(Rows()[0].transform.Find("MsgBtn").gameObject.activeSelf);
        Assert.Equal("1", Text(Rows()[1], "PlusBtn/Label"));

        // Adding sends tp2073 and then reloads the tab, so tp2071 reaches two requests and the
        // list is rebuilt at two rows.
        Rows()[1].transform.Find("PlusBtn").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => game.Requests("tp2071") == 2 && Rows().Length == 2), "not reloaded after add");
        Assert.Equal(1, game.Requests("tp2073"));
        Assert.Equal("FRIEND_POPUP_DEF_ADDED_FRIEND", GameFixture.Label("AlertMsgLabel"));

        Click<MyFriendClickEventReceiver>("RECOMMEND_BTN");
        Assert.True(game.RunUntil(() => Rows().Any(r => Text(r, "UserGroup/Name") == "(eunji) - Eunji Shin")), "recommended not listed");
        Assert.Equal("menu_recommend_on", friends.recommendBtnSprite.spriteName);
    }

    [Fact]
    public void Job21_Friends_EditMode_DeleteOneAfterEmptySelectionRefused()
    {
        using var game = new GameFixture();
        MyFriendController friends = Friends(game);
        Assert.True(game.RunUntil(() => Rows().Length == 3));

        // Edit mode hides the tab buttons, shows DeleteBtn, and replaces each row's message button
        // with a delete button labelled with its index ("2" on the third row).
        Click<MyFriendClickEventReceiver>("MODIFY_BTN");
        Assert.False(friends.myBtn.activeSelf);
        Assert.NotNull(GameObject.Find("ButtonGroup02/DeleteBtn"));
        Assert.Equal("2", Text(Rows()[2], "DelBtn/Label"));
        Assert.False(Rows()[2].transform.Find("MsgBtn").gameObject.activeSelf);
        // The bulk delete with nothing selected is refused with an alert, before any request.
        Click<MyFriendClickEventReceiver>("DELETE_BTN");
        Assert.Equal("FRIEND_POPUP_DEF_SELECT_FRIEND", GameFixture.Label("AlertMsgLabel"));

        // A row's delete asks first through the select popup. ForwardOKEvent confirms it, which
        // sends tp2074 and reloads tp2070. The canned reply is unchanged, so three rows return and
        // the rebuilt rows stay in edit mode.
        Rows()[2].transform.Find("DelBtn").SendMessage("OnClick");
        Assert.Equal("FRIEND_POPUP_DEF_DELETE_FRIEND", GameFixture.Label("SelectMsgLabel"));
        PopupManager.ForwardOKEvent();

        Assert.True(game.RunUntil(() => game.Requests("tp2070") == 2 && Rows().Length == 3), "not reloaded after delete");
        Assert.Equal(1, game.Requests("tp2074"));
        Assert.True(Rows()[0].transform.Find("DelBtn").gameObject.activeSelf);

        // Leaving edit mode restores the tab buttons, hides DeleteBtn and reloads the list a third
        // time.
        Click<MyFriendClickEventReceiver>("COPLETE_BTN");
        Assert.True(friends.myBtn.activeSelf);
        Assert.Null(GameObject.Find("ButtonGroup02/DeleteBtn"));
        Assert.True(game.RunUntil(() => game.Requests("tp2070") == 3));
    }

    [Fact]
    public void Job21_Friends_NoFriends_ShowsNoDataAndOffersRecommendations()
    {
        using var game = new GameFixture();
        // An empty list with a zero new count makes the scene offer recommendations through the
        // select popup, show NODATA and hide the count badge. The edit button then does not enter
        // edit mode, so myBtn stays visible.
        game.Reply("tp2070", "{ \"result_code\": \"0000\", \"tab_info\": { \"new_friend_count\": \"0\" }, \"list\": [] }");
        MyFriendController friends = Friends(game);

        Assert.True(game.RunUntil(() => GameFixture.Label("SelectMsgLabel") == "FRIEND_POPUP_DEF_NO_FRIEND"), "no offer");
        Assert.True(GameObject.Find("MainWindow/NODATA").activeSelf);
        Assert.False(friends.countBG.activeSelf);
        Click<MyFriendClickEventReceiver>("MODIFY_BTN");
        Assert.True(friends.myBtn.activeSelf);
    }

    // The search popup prefab: its scroll panel and grid, the word input and a search-type radio.
    static void SearchPopup()
    {
        // The popup is found by the search_window_controller tag, which the last test uses to
        // check that closing the popup removed it.
        GameObject popup = StudyScene.Prefab("SearchWindowController");
        popup.tag = "search_window_controller";
        SearchWindowController search = popup.GetComponent<SearchWindowController>();
        foreach (GameObject bg in new[] { search._BackGround, search._SearchTopBG, search._SearchBottomBG }) bg.AddComponent<UISprite>();
        Obj("SearchScrollPanel", popup, typeof(UIPanel), typeof(UIScrollView));
        Obj("SGrid", popup, typeof(UIGrid), typeof(SearchFriendUIGridInitialization));
        // The search word is read from Input/Label, and the RadioName toggle chooses the search
        // type through its search_type label.
        Obj("Label", Obj("Input", popup), typeof(UILabel));
        GameObject radio = Obj("RadioName", popup, typeof(UIToggle));
        radio.AddComponent<ClickEventReceiver>();
        Obj("search_type", radio, typeof(UILabel)).GetComponent<UILabel>().text = "이름";
        // Result rows are tagged searchFriendItem so Rows can count them separately from friend
        // rows. Each row has an add button aimed at PLUS_BTN.
        GameObject row = StudyScene.Prefab("SearchRow");
        row.tag = "searchFriendItem";
        Obj("Name", row, typeof(UILabel), typeof(SettingText)).tag = "search_name_label";
        Obj("Area", row, typeof(UILabel), typeof(SettingText)).tag = "search_area_label";
        row.transform.Find("Name").GetComponent<SettingText>().key_name = "member_name";
        Button<ClickEventReceiver>("PlusBtn", row, "PLUS_BTN");
        search.searchFriendItem = row;
        StudyScene.Prefab("SearchPaging").AddComponent<PageController>();
    }

    /// <summary>
    /// Setting ListType to "search_friend" points the page click at the search results rather than
    /// the friend list.
    /// </summary>
    static void SearchPage(string target)
    {
        GameObject button = new GameObject(target);
        PageClickEventController page = button.AddComponent<PageClickEventController>();
        page.ListType = "search_friend";
        page.targetName = target;
        button.SendMessage("OnClick");
        Object.Destroy(button);
    }

    [Fact]
    public void Job21_Friends_Search_EmptyWordRefused_ResultsPagedAndAdded()
    {
        using var game = new GameFixture();
        // Builds 25 results, member_no 2000 to 2024 and names "Kim 0" to "Kim 24". With 20 rows
        // per page this gives two pages: 20 rows, then 5.
        string rows = string.Join(",", Enumerable.Range(0, 25).Select(i => "{ \"member_no\": \"" + (2000 + i) + "\", \"member_name\": \"Kim " + i + "\", \"company_name\": \"Seoul\" }"));
        game.Reply("tp2075", "{ \"result_code\": \"0000\", \"list\": [" + rows + "] }");
        Friends(game);
        SearchPopup();
        Assert.True(game.RunUntil(() => Rows().Length == 3));

        Click<MyFriendClickEventReceiver>("SEARCH_BTN");
        game.Frames(1);
        // Activating the radio selects the search type before searching. An empty word is then
        // refused with COM_NO_COMMENT and no tp2075 request.
        GameObject.Find("RadioName").SendMessage("OnActivate", true);
        Click<ClickEventReceiver>("FRIEND_SEARCH_BTN");
        Assert.Equal("COM_NO_COMMENT", GameFixture.Label("AlertMsgLabel"));
        Assert.Equal(0, game.Requests("tp2075"));

        // A word padded with spaces is accepted and triggers the search.
        GameObject.Find("Input/Label").GetComponent<UILabel>().text = " kim ";
        Click<ClickEventReceiver>("FRIEND_SEARCH_BTN");

        Assert.True(game.RunUntil(() => Rows("searchFriendItem").Length == 20), "results not listed");
        // Result rows are named by overall index, so the second page holds SGrid/20 to SGrid/24
        // and each add button's label carries that index, for example "24".
        Assert.Equal("Kim 0", GameFixture.Label("SGrid/0/Name"));
        Assert.Equal("1", GameFixture.Label("SearchMoreButton/CurrentPage"));
        Assert.Equal("2", GameFixture.Label("SearchMoreButton/TotalPage"));
        SearchPage("NEXT_BTN");
        Assert.Equal(5, Rows("searchFriendItem").Length);
        Assert.Equal("Kim 24", GameFixture.Label("SGrid/24/Name"));
        Assert.Equal("24", GameFixture.Label("SGrid/24/PlusBtn/Label"));

        // Adding from a result sends tp2073 and then searches again, which returns to the first
        // page of 20 rows.
        GameObject.Find("SGrid/22/PlusBtn").SendMessage("OnClick");
        Assert.True(game.RunUntil(() => game.Requests("tp2075") == 2 && Rows("searchFriendItem").Length == 20), "not searched again");
        Assert.Equal(1, game.Requests("tp2073"));
        Assert.Equal("FRIEND_POPUP_DEF_ADDED_FRIEND", GameFixture.Label("AlertMsgLabel"));

        // Closing the popup refreshes the friend list with a second tp2070 and removes the tagged
        // popup.
        Click<ClickEventReceiver>("SEARCH_CLOSE_BTN");
        Assert.True(game.RunUntil(() => game.Requests("tp2070") == 2), "friends not refreshed");
        Assert.Null(GameObject.FindGameObjectWithTag("search_window_controller"));
    }
}

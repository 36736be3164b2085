/*
 * Exercises the Message scene's notice and letter tabs against canned replies. Each reply is read
 * by its request id, such as tp2000 for notices and tp2020 for letters, and game.Requests counts
 * how often each was sent. Inbox wires MessageWindowController while it is inactive, gives it two
 * row prefabs and the window prefabs, then activates it and waits for the first notice list. The
 * tests then press scene buttons by target name through MessageClickEventReceiver, or send OnClick
 * to grid rows, and check labels, tabs, popups and request counts. Many and the removed reply file
 * let a test swap the server's answer partway through.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameFixture;

// Job 20: the Message scene through MessageWindowController (found by name), its tab, edit and row buttons
// (MessageClickEventReceiver) and the read and write windows it opens from the _NoticeReadWindow,
// _LetterReadWindow and _LetterWriteWindow prefabs.
public class Job20_MessagesTests
{
    /// <summary>
    /// The MessageSettingText key names the row field the label shows, so one Row helper serves
    /// both lists.
    /// </summary>
    static void Text(string name, GameObject parent, string key) => Obj(name, parent, typeof(UILabel)).AddComponent<MessageSettingText>().key_name = key;

    // A list row prefab as the grid instantiates it: title and date labels, the new mark, the edit checkbox.
    static GameObject Row(string name, string tag, string target, string titleKey)
    {
        GameObject row = StudyScene.Prefab(name);
        // The tag is what Rows counts, so notices and letters can be counted apart.
        row.tag = tag;
        // The receiver's target tells clicks on notice rows from clicks on letter rows.
        row.AddComponent<MessageClickEventReceiver>().targetName = target;
        GameObject main = Obj("Main", row, typeof(TweenTransform));
        Text("Title", main, titleKey);
        Text("Date", main, "reg_date");
        // The New mark follows read_yn. A read row has none, so "_grid/1/New" is not found.
        Obj("New", row).AddComponent<SettingActive>().key_name = "read_yn";
        // The checkbox starts inactive and is shown only in edit mode. Its receiver passes the
        // tick state on.
        Obj("Checkbox", row, typeof(UIToggle), typeof(MessageOnActiveReceiver)).SetActive(false);
        return row;
    }

    static MessageWindowController Inbox(GameFixture game)
    {
        Job05_LibraryTests.Managers(game, "Message");
        // The confirm popup writes its text into this label, as the delete test reads.
        GameFixture.NamedLabel("SelectMsgLabel");
        GameObject go = new GameObject("MessageWindowController");
        // The controller stays inactive until its scroll view, grid, background and prefabs are
        // wired, so its start-up load sees them all.
        go.SetActive(false);
        MessageWindowController inbox = go.AddComponent<MessageWindowController>();
        inbox.scrollPanel.gameObject.AddComponent<UIScrollView>();
        inbox._grid.gameObject.AddComponent<MessageUIGridInitialization>();
        inbox.ListBackGround.AddComponent<UISprite>();
        inbox.noticeItemPrefabs = Row("NoticeRow", "_NoticeItem", "NOTICE_GRID", "title");
        inbox.letterItemPrefabs = Row("LetterRow", "_MessageItem", "LETTER_GRID", "member_name");
        // The page bar, both read windows and the write window come from these prefabs.
        StudyScene.Prefab("MessagePaging").AddComponent<PageController>();
        StudyScene.Prefab("_NoticeReadWindow").AddComponent<NoticeReadWindowController>();
        StudyScene.Prefab("_LetterReadWindow").AddComponent<LetterReadWindowController>();
        StudyScene.Prefab("_LetterWriteWindow").AddComponent<LetterWriteWindowController>();
        go.SetActive(true);
        // The first load is the notice tab with two rows, which every test starts from.
        Assert.True(game.RunUntil(() => Rows("_NoticeItem") == 2), "notices not listed");
        return inbox;
    }

    static void Click(string target) => GameFixture.Click<MessageClickEventReceiver>(target);

    static void Page(string target)
    {
        GameObject button = new GameObject(target);
        PageClickEventController page = button.AddComponent<PageClickEventController>();
        page.ListType = "message";
        page.targetName = target;
        // A fresh button per page step sends one OnClick with the message list type and the given
        // target. It is destroyed afterwards so its name is not found later.
        button.SendMessage("OnClick");
        Object.Destroy(button);
    }

    static int Rows(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    // A reply list of n rows, written over the server's reply for that id.
    static void Many(GameFixture game, string id, int n, string row)
    {
        // Each "#" in the row becomes the row's index: n = 2 with "Notice #" gives "Notice 0" and
        // "Notice 1". With n = 0 the list is empty.
        string rows = string.Join(",", Enumerable.Range(0, n).Select(i => row.Replace("#", i.ToString())));
        // Only this id's reply changes. The notice count follows n and the letter count is 0.
        game.Reply(id,
            "{ \"result_code\": \"0000\", \"tab_info\": { \"notice_count\": \"" + n + "\", \"message_count\": \"0\" }, \"list\": [" + rows + "] }");
    }

    [Fact]
    public void Job20_Messages_NoticeTabListsNoticesWithCountsAndOpensOne()
    {
        using var game = new GameFixture();
        MessageWindowController inbox = Inbox(game);

        Assert.Equal("Spring contest", GameFixture.Label("_grid/0/Main/Title"));
        Assert.Equal("Server maintenance", GameFixture.Label("_grid/1/Main/Title"));
        Assert.Equal("2024.03.15", GameFixture.Label("_grid/0/Main/Date"));
        Assert.NotNull(GameObject.Find("_grid/0/New"));
        Assert.Null(GameObject.Find("_grid/1/New"));
        Assert.Equal("2", inbox.noticeLabel.text);
        Assert.Equal("3", inbox.letterLabel.text);
        Assert.Equal("menu_notice_on", inbox.noticeSprite.spriteName);
        Assert.False(inbox.modifyBtn.activeSelf);
        Assert.False(inbox.NODATA.activeSelf);
        // Two notices fit on one page, so no page bar is made.
        Assert.Null(GameObject.Find("MoreButton"));

        GameObject.Find("_grid/0").SendMessage("OnClick");

        // The New mark goes as soon as the row is clicked, before the read window fills.
        Assert.Null(GameObject.Find("_grid/0/New"));
        Assert.True(game.RunUntil(() => GameFixture.Label("NoticeReadWindow/titleLabel") == "Spring contest"), "notice not read");
        Assert.Equal("Join us on Friday.", GameFixture.Label("NoticeReadWindow/contentLabel"));
        Assert.Equal("2024.03.15", GameFixture.Label("NoticeReadWindow/dateLabel"));
        Assert.Equal("Teacher Park", GameFixture.Label("NoticeReadWindow/nameLabel"));
        Assert.Equal("Seoul Academy", GameFixture.Label("NoticeReadWindow/areaLabel"));
        Assert.Equal("12", ValueManager.getInstance.strValues);

        Click("NoticeReadClose");
        // One frame lets the deferred Destroy of the read window happen.
        game.Frames(1);
        Assert.Null(GameObject.Find("NoticeReadWindow"));
    }

    [Fact]
    public void Job20_Messages_LetterTab_ReadNoteThenReplyAfterEmptyNoteRefused()
    {
        using var game = new GameFixture();
        MessageWindowController inbox = Inbox(game);

        Click("LETTER_BTN");

        // The tab waits until the third letter row is listed, then checks that the notice rows are
        // gone.
        Assert.True(game.RunUntil(() => GameFixture.Label("_grid/2/Main/Title") == "Yuna Kang"), "notes not listed");
        Assert.Equal(0, Rows("_NoticeItem"));
        Assert.Equal("Minho Choi", GameFixture.Label("_grid/1/Main/Title"));
        Assert.Equal("2024.03.14", GameFixture.Label("_grid/1/Main/Date"));
        Assert.True(inbox.modifyBtn.activeSelf && inbox.searchBtn.activeSelf);
        Assert.Equal("menu_letter_on", inbox.letterSprite.spriteName);

        GameObject.Find("_grid/0").SendMessage("OnClick");
        // Opening a letter sends one tp2032 request.
        Assert.True(game.RunUntil(() => game.Requests("tp2032") == 1), "read not reported");
        Assert.Equal("Jisoo Lee", GameFixture.Label("LetterReadWindow/nameLabel"));
        Assert.Equal("jisoo", GameFixture.Label("LetterReadWindow/emailLabel"));
        Assert.Equal("See you at the battle.", GameFixture.Label("LetterReadWindow/messageLabel"));
        Assert.Equal("Keep going!", GameFixture.Label("LetterReadWindow/todayMsg"));

        Click("Reply");
        // Two frames let the read window close and the write window open with the sender filled
        // in.
        game.Frames(2);
        Assert.Null(GameObject.Find("LetterReadWindow"));
        Assert.Equal("Jisoo Lee", GameFixture.Label("LetterWriteWindow/nameLabel"));

        Click("LetterWriteOk");
        // An empty note is refused with an alert, and no tp2040 send request goes out.
        Assert.Equal("COM_NO_COMMENT", GameFixture.Label("AlertMsgLabel"));
        Assert.Equal(0, game.Requests("tp2040"));

        GameObject.Find("LetterWriteWindow/messageLabel").GetComponent<UILabel>().text = "Sure, see you!";
        Click("LetterWriteOk");
        // With text the note is sent once and the write window closes.
        Assert.True(game.RunUntil(() => GameObject.Find("LetterWriteWindow") == null), "note not sent");
        Assert.Equal(1, game.Requests("tp2040"));
    }

    [Fact]
    public void Job20_Messages_BlockSender_ClosesNoteWithNoLongerReceivedNotice()
    {
        using var game = new GameFixture();
        Inbox(game);
        Click("LETTER_BTN");
        Assert.True(game.RunUntil(() => Rows("_MessageItem") == 3));
        GameObject.Find("_grid/1").SendMessage("OnClick");
        game.Frames(1);

        Click("Reject");

        Assert.True(game.RunUntil(() => GameObject.Find("LetterReadWindow") == null), "note not closed");
        // Rejecting the sender sends one tp2030 request, closes the note and alerts that notes
        // from them no longer arrive.
        Assert.Equal(1, game.Requests("tp2030"));
        Assert.Equal("MSG_POPUP_DEF_NO_LONGER_RECEIVE", GameFixture.Label("AlertMsgLabel"));
    }

    [Fact]
    public void Job20_Messages_EditMode_DeleteNeedsACheckedNoteThenReloadsInEditMode()
    {
        using var game = new GameFixture();
        MessageWindowController inbox = Inbox(game);
        Click("LETTER_BTN");
        Assert.True(game.RunUntil(() => Rows("_MessageItem") == 3));

        Click("MODIFY_BTN");
        // Edit mode shows each row's checkbox and swaps the close button for delete.
        Assert.NotNull(GameObject.Find("_grid/2/Checkbox"));
        Assert.True(inbox.deleteBtn.activeSelf);
        Assert.False(inbox.CloseBtn.activeSelf);
        Click("DELETE_BTN");
        // Delete with nothing ticked only alerts and sends nothing.
        Assert.Equal("MSG_POPUP_DEF_SELECT_MESSAGE", GameFixture.Label("AlertMsgLabel"));

        // The toggle ticked, as NGUI reports it to the row's receiver.
        GameObject box = GameObject.Find("_grid/1/Checkbox");
        box.GetComponent<UIToggle>().value = true;
        // Setting the toggle alone does not mark the row. The OnActivate message is what the row's
        // receiver hears.
        box.SendMessage("OnActivate", true);
        Click("DELETE_BTN");
        Assert.Equal("MSG_POPUP_DEF_DELETE_MESSAGE", GameFixture.Label("SelectMsgLabel"));
        // Confirms the delete popup as if OK were pressed.
        PopupManager.ForwardOKEvent();

        // The delete (tp2031) is followed by a second letter load (tp2020), and the reloaded rows
        // still carry checkboxes, so edit mode survives the reload.
        Assert.True(game.RunUntil(() => game.Requests("tp2020") == 2 && Rows("_MessageItem") == 3), "not reloaded after delete");
        Assert.Equal(1, game.Requests("tp2031"));
        Assert.NotNull(GameObject.Find("_grid/0/Checkbox"));

        // Finish leaves edit mode, hiding checkboxes and restoring the close and edit buttons.
        Click("FINISH_BTN");
        Assert.Null(GameObject.Find("_grid/0/Checkbox"));
        Assert.True(inbox.CloseBtn.activeSelf && inbox.modifyBtn.activeSelf);
        Assert.False(inbox.deleteBtn.activeSelf);
    }

    [Fact]
    public void Job20_Messages_ManyNotices_PagesOfTwentyWithPageCount()
    {
        using var game = new GameFixture();
        Inbox(game);
        // The reply is swapped before leaving the notice tab, because clicking the current tab
        // does not reload it: the failed-load test sees a single tp2000 request after clicking it.
        Many(game, "tp2000", 25, "{ \"article_seq\": \"#\", \"title\": \"Notice #\", \"reg_date\": \"20240301\" }");
        Click("LETTER_BTN");
        Assert.True(game.RunUntil(() => Rows("_MessageItem") == 3));

        Click("NOTICE_BTN");

        // 25 notices give a first page of 20 and two pages.
        Assert.True(game.RunUntil(() => Rows("_NoticeItem") == 20), "first page not listed");
        Assert.Equal("1", GameFixture.Label("MoreButton/CurrentPage"));
        Assert.Equal("2", GameFixture.Label("MoreButton/TotalPage"));

        Page("NEXT_BTN");
        Assert.Equal(5, Rows("_NoticeItem"));
        // Second-page rows keep counting on, so the last of 25 notices is "_grid/24".
        Assert.Equal("Notice 24", GameFixture.Label("_grid/24/Main/Title"));
        Assert.Equal("2", GameFixture.Label("MoreButton/CurrentPage"));
        Page("NEXT_BTN");
        // Next on the last page stays there with 5 rows.
        Assert.Equal(5, Rows("_NoticeItem"));

        Page("PREV_BTN");
        Assert.Equal(20, Rows("_NoticeItem"));
        Assert.Equal("Notice 0", GameFixture.Label("_grid/0/Main/Title"));
        Assert.Equal("1", GameFixture.Label("MoreButton/CurrentPage"));
    }

    [Fact]
    public void Job20_Messages_FailedLoad_AlertsAndLetsTheTabLoadAgain()
    {
        using var game = new GameFixture();
        MessageWindowController inbox = Inbox(game);
        Click("NOTICE_BTN");
        game.Frames(5);
        // Clicking the tab already shown sends no new request.
        Assert.Equal(1, game.Requests("tp2000"));
        string reply = Path.Combine(game.Server.RepliesFolder, "tp2020.json");
        string saved = File.ReadAllText(reply);
        // Deleting the letter reply file makes the tp2020 load fail.
        File.Delete(reply);

        Click("LETTER_BTN");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_SYSTEM_FAILURE"), "no failure alert");
        // Three tp2020 requests are counted before the failure alert.
        Assert.Equal(3, game.Requests("tp2020"));
        File.WriteAllText(reply, saved);
        Click("LETTER_BTN");
        // After the file is put back, the same tab loads again, so the failure leaves it usable.
        Assert.True(game.RunUntil(() => Rows("_MessageItem") == 3), "letter tab not loaded again");

        // No notices at all: the count mark and its number go, the no-data cover shows.
        inbox.noticeLabel.text = "2";
        // The label was set to "2" first, so clearing it to empty can be seen. The zero-row reply
        // has an empty list and a count of "0".
        Many(game, "tp2000", 0, "");
        Click("NOTICE_BTN");
        Assert.True(game.RunUntil(() => inbox.NODATA.activeSelf), "no-data cover not shown");
        Assert.False(inbox.noticeBG.activeSelf);
        Assert.Equal("", inbox.noticeLabel.text);
        Assert.Equal(0, Rows("_NoticeItem"));
    }
}

/*
 * Dispatches button and list-item clicks to other windows, using a string set per instance.
 * OnClick plays the click sound and compares targetName with each constant or literal in turn. It
 * finds the target object by name, or by the "search_window_controller" tag for friend items, and
 * calls a method on it through SendMessage; if the object is not found, nothing is sent.
 * Message-box buttons go to "MessageWindowController", letter and notice buttons to their window
 * objects, and the close button loads the main scene. Grid items send their own object name, which
 * MessageUIGridInitialization sets to the item's list index.
 */
using UnityEngine;

public class MessageClickEventReceiver : MonoBehaviour
{
    // 공지사항 보기 버튼
    string NOTICE_BTN = "NOTICE_BTN";
    // 쪽지함 보기 버튼
    string LETTER_BTN = "LETTER_BTN";
    // 수정 버튼
    string MODIFY_BTN = "MODIFY_BTN";
    // 검색 버튼 
    string SEARCH_BTN = "SEARCH_BTN";
    // 삭제 버튼
    string DELETE_BTN = "DELETE_BTN";
    // 전체 버튼
    string ALL_BTN = "ALL_BTN";
    // 완료 버튼
    string FINISH_BTN = "FINISH_BTN";
    // 닫기 버튼
    string CLOSE_BTN = "CLOSE_BTN";
    // 공지사항 그리드
    string NOTICE_GRID = "NOTICE_GRID";
    // 쪽지함 그리드
    string LETTER_GRID = "LETTER_GRID";        
    // 쪽지 보내기 그리드
    string MESSAGE_FRIEND_GRID = "MESSAGE_FRIEND_GRID";
	
    /// <summary>
    /// Set per button in the scene. It must not be null: the earlier branches compare from the
    /// constant side, but the later ones call Equals on targetName itself. A value that matches no
    /// branch only plays the sound.
    /// </summary>
    public string targetName;

    // 이벤트 실행
    void OnClick()
    {
        // The sound plays before any matching, so it also plays for clicks that no branch handles.
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        // 공지사항 버튼
        if (NOTICE_BTN.Equals(targetName))
        {
            // GameObject.Find searches active objects by name on every click, so an inactive
            // message window is not found and receives nothing.
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                // SendMessage uses the default option that requires a receiver, so a target
                // without NoticeMode logs an error rather than passing silently.
                obj.SendMessage("NoticeMode");
            }
        }
        // 쪽지함 버튼
        else if (LETTER_BTN.Equals(targetName))
        {
            GameObject obj = GameObject.Find("MessageWindowController");

            if (obj != null)
            {
                obj.SendMessage("LetterMode");
            }
        }
        // 수정 버튼
        else if (MODIFY_BTN.Equals(targetName))
        {
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                obj.SendMessage("ModifyMode");
            }
        }
        // 검색 버튼
        else if (SEARCH_BTN.Equals(targetName))
        {
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                obj.SendMessage("ShowSearchPanel");
            }
        }
        // 삭제 버튼
        else if (DELETE_BTN.Equals(targetName))
        {
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                obj.SendMessage("Delete");
            }
        }
        // 전체 선택
        else if (ALL_BTN.Equals(targetName))
        {
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                obj.SendMessage("AllCheck");
            }
        }
        // 수정 완료 버튼
        else if (FINISH_BTN.Equals(targetName))
        {
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                // The three messages arrive in this order because SendMessage calls synchronously:
                // ButtonActive with true, EditButtonActive with false, then CompleteMode.
                obj.SendMessage("ButtonActive", true);

                obj.SendMessage("EditButtonActive", false);

                obj.SendMessage("CompleteMode");
            }
        }
        // 닫기 버튼
        else if (CLOSE_BTN.Equals(targetName))
        {

            // Without a SceneManager instance the close button does nothing beyond the sound.
            if (SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
            }
        }
        // 공지사항 상세보기
        else if (NOTICE_GRID.Equals(targetName))
        {
            // The item must have a direct child named "New"; otherwise transform.Find returns null
            // and this line throws before the window is told.
            this.gameObject.transform.Find("New").gameObject.SetActive(false);
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                // The item's own name is sent as the sequence. Grid items are named by their
                // index, so this is the row's position in the list that built the grid.
                obj.SendMessage("SetNoticeSeq", this.gameObject.name);
            }
        }
        // 쪽지함 상세보기
        else if (LETTER_GRID.Equals(targetName))
        {
            this.gameObject.transform.Find("New").gameObject.SetActive(false);
            GameObject obj = GameObject.Find("MessageWindowController");
            if (obj != null)
            {
                obj.SendMessage("SetLetterSeq", this.gameObject.name);
            }
        }
        // 쪽지 보내기 
        else if (MESSAGE_FRIEND_GRID.Equals(targetName))
        {
            // Friend items are looked up by tag, not by name, unlike every other branch.
            GameObject obj = GameObject.FindGameObjectWithTag("search_window_controller");
            if (obj != null)
            {
                obj.SendMessage("SetFriendSeq", this.gameObject.name);
            }
        }
        else if (targetName.Equals("LetterReadClose"))
        {
            // "LetterReadClose" and "LetterReadList" both just close the read window.
            GameObject obj = GameObject.Find("LetterReadWindow");

            if (obj != null)
            {
                obj.SendMessage("Close");
            }
        }
        else if (targetName.Equals("Reject"))
        {
            GameObject obj = GameObject.Find("LetterReadWindow");

            if (obj != null)
            {
                // Reject only does something when the read window holds a non-empty member_no.
                obj.SendMessage("Reject");
            }
        }
        else if (targetName.Equals("LetterReadList"))
        {
            GameObject obj = GameObject.Find("LetterReadWindow");

            if (obj != null)
            {
                obj.SendMessage("Close");
            }
        }
        else if (targetName.Equals("Reply"))
        {
            GameObject obj = GameObject.Find("LetterReadWindow");

            if (obj != null)
            {
                // Reply closes the read window and opens the write window for the same member.
                obj.SendMessage("Reply");
            }
        }
        else if (targetName.Equals("LetterWriteOk"))
        {
            GameObject obj = GameObject.Find("LetterWriteWindow");

            if (obj != null)
            {
                // OK runs the empty check and, if it passes, the send request.
                obj.SendMessage("OK");
            }
        }
        else if (targetName.Equals("LetterWriteClose"))
        {
            GameObject obj = GameObject.Find("LetterWriteWindow");

            if (obj != null)
            {
                // Close and Cancel have the same effect on the write window.
                obj.SendMessage("Close");
            }
        }
        else if (targetName.Equals("LetterWriteCancel"))
        {
            GameObject obj = GameObject.Find("LetterWriteWindow");
            
            if (obj != null)
            {
                obj.SendMessage("Close");
            }
        }
        else if (targetName.Equals("NoticeReadClose"))
        {
            GameObject obj = GameObject.Find("NoticeReadWindow");

            if (obj != null)
            {
                // "NoticeReadClose" and "NoticeReadList" both close the notice window.
                obj.SendMessage("Close");
            }
        }
        else if (targetName.Equals("NoticeReadList"))
        {
            GameObject obj = GameObject.Find("NoticeReadWindow");
            
            if (obj != null)
            {
                obj.SendMessage("Close");
            }
        }
        else if (targetName.Equals("NoticePopupClose"))
        {
            GameObject obj = GameObject.Find("NoticeWindowController");
            if (obj != null)
            {
                // The notice popup's close and reject buttons go to two separate methods on
                // "NoticeWindowController".
                obj.SendMessage("NoticeWindowClose");
            }
        }
        else if (targetName.Equals("NoticePopupReject"))
        {
            GameObject obj = GameObject.Find("NoticeWindowController");

            if (obj != null)
            {
                obj.SendMessage("NoticeWindowReject");
            }
        }
    }
}

/*
 * Lets the user write a letter to the member whose data is stored in
 * ValueManager.letterHashValues. Start fills the header labels through setData and keeps
 * member_no. OK is called by name from MessageClickEventReceiver for the "LetterWriteOk" button:
 * it checks the text in messageLabel and starts the SendMessage coroutine. SendMessage posts
 * target_member_no and message_text to tp2040 and closes the window on a "0000" result code. Close
 * is reached the same way for the close and cancel buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LetterWriteWindowController : MonoBehaviour
{

    public UILabel nameLabel, emailLabel, areaLabel, todayMsg, messageLabel;

    private Hashtable ht;
    private string member_no;
    private string message;

    // Use this for initialization
    void Start()
    {

        if (ValueManager.getInstance != null)
        {
            ht = ValueManager.getInstance.letterHashValues;
        }

        if (ht != null)
        {
            setData(ht);
        }
    }

    /// <summary>
    /// 데이터 설정
    /// </summary>
    /// <param name="hash">파라미터</param>
    private void setData(Hashtable hash)
    {
        // As in the read window, the email comes from the field ht, which Start sets to the same
        // table. Only the text before the first '@' is shown, or nothing if there is no '@'.
        string member_email = ht.getObject("member_email", "").ToString();
        int index = member_email.IndexOf("@");

        nameLabel.text = hash.getObject("member_name", "").ToString();

        if (index != -1)
        {
            emailLabel.text = member_email.Substring(0, index);
        }
        else
        {
            emailLabel.text = "";
        }

        // Puts the email label 10 units past the right end of the name label. A name label 120
        // wide at x -200 gives x -70.
        float lastLength = nameLabel.GetComponent<UILabel>().width
                            + nameLabel.transform.localPosition.x + 10;

        emailLabel.transform.localPosition = new Vector3(lastLength, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);

        areaLabel.text = hash.getObject("company_name", "").ToString();

        todayMsg.text = hash.getObject("today_message", "").ToString();

        // member_no is the recipient sent as target_member_no. OK only starts the request when it
        // is not empty.
        member_no = hash.getObject("member_no", "").ToString();

        BroadcastMessage("LoadTextureFromFileOrWWW", hash);
    }

    IEnumerator SendMessage()
    {
        StartIndicator();

        Hashtable param = new Hashtable();
        param.Add("target_member_no", member_no);
        param.Add("message_text", message);

        WWW request = WWWFactory.create("tp2040", param);
        WWWRetry retry = new WWWRetry(request, "tp2040", param);

        yield return StartCoroutine(WWWFactory.isResult(retry));
        request = retry.WWW;

        // The indicator is stopped before the response is inspected, so every branch below leaves
        // it stopped, including the throw.
        DismissIndicator();

        if (!string.IsNullOrEmpty(request.error))
        {
            showAlert("COM_MSG_SYSTEM_FAILURE");
            throw new System.Exception(request.error);
        }
        else
        {
            // This local ht hides the field. If parsing yields null, nothing happens and the
            // window stays open.
            Hashtable ht = JSonUtils.JSONStringToHashtable(request.text);
            string msg = "";
            if (ht != null)
            {
                string code = ht.getObject("result_code", "").ToString();
                msg = ht.getObject("result_message", "").ToString();
                // 성공 값 확인
                if (code.Equals("0000"))
                {
                    Close();
                }
                else
                {
                    // On a non-"0000" code the server's result_message text goes straight to the
                    // alert, unlike the other alerts here, which pass fixed names.
                    showAlert(msg);
                }

            }
        }
    }

    // 쪽지 보내기 전셋팅
    void OK()
    {
        // The text is captured when OK is pressed, and SendMessage sends exactly that value.
        message = messageLabel.text;
        // The letter counts as empty when the label is "" or still equals the localized
        // COM_NO_COMMENT text. In that case the error sound plays, an alert shows, and no request
        // is sent.
        if (message == string.Empty || message.Equals(Localization.Get("COM_NO_COMMENT")))
        {
            // 입력 항목을 확인해 주세요.
            SoundManager.PlaySound(Sound.EFF_ERR);
            showAlert("COM_NO_COMMENT");

            return;
        }
        else
        {
            // A letter is sent only when a recipient number was read in setData.
            if (member_no != string.Empty)
            {
                StartCoroutine("SendMessage");
            }
        }
    }

    private void showAlert(string msg)
    {
        // 눌렀을때 팝업창 
        PopupManager.AlertWindow(PopupManager.Hash(
             "Controller_Name", "Prefabs/AlertWindowController",
             "Set_Label", msg
         ));
    }

    // 인디게이터 시작
    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(
            "Controller_Name", "Prefabs/LoadingIndicatorController"
        ));
    }

    // 인디게이터 종료
    private void DismissIndicator()
    {
        LoadingManager.IndicatorStop();
    }
    private void CloseWithDissmiss()
    {
        LoadingManager.IndicatorStop();
        // Stops the indicator before destroying the window.
        Close();
    }

    /// <summary>
    /// 창 닫기
    /// </summary>
    void Close()
    {
        // Destroys the whole write window, including its labels.
        Destroy(this.gameObject);
    }
}

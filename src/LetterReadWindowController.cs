/*
 * Shows a received letter and talks to the server about it. Start takes the sender's data table
 * from ValueManager.letterHashValues, fills the labels through setData, then starts ReadCheck,
 * which sends the stored message_seq to tp2032; setData has to run first so that message_seq is
 * set. Reject, Reply and Close have no callers here: MessageClickEventReceiver reaches them by
 * name through SendMessage on the object named "LetterReadWindow". Reject starts RejectMessage,
 * which sends this member_no as block_member_no to tp2030 and closes the window on a "0000"
 * result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LetterReadWindowController : MonoBehaviour
{

    public UILabel nameLabel, emailLabel, areaLabel, todayMsg, messageLabel;

    private Hashtable ht;
    private string member_no;
    private string message_seq;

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

        // 쪽지 확인 요청
        StartCoroutine("ReadCheck");

    }

    /// <summary>
    /// 데이터 설정
    /// </summary>
    /// <param name="hash">파라미터</param>
    private void setData(Hashtable hash)
    {
        // The email is read from the field ht, which Start has already set to the same table
        // passed in as hash. Only the part before the first '@' is shown, so a value with '@' at
        // index 5 shows its first five characters, and a value without '@' empties the label.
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

        // The email label's x is set 10 units past the name label's x plus its width. A width of
        // 120 at x -200 gives -70; y and z are kept.
        float lastLength = nameLabel.GetComponent<UILabel>().width
                            + nameLabel.transform.localPosition.x + 10;

        emailLabel.transform.localPosition = new Vector3(lastLength, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);

        areaLabel.text = hash.getObject("company_name", "").ToString();

        todayMsg.text = hash.getObject("today_message", "").ToString();

        // The removed sequence is the two characters backslash and r, not a real carriage return.
        messageLabel.text = hash.getObject("message_text", "").ToString().Replace("\\r", "");

        message_seq = hash.getObject("message_seq", "").ToString();

        member_no = hash.getObject("member_no", "").ToString();

        // BroadcastMessage with default options logs an error if no component under this window
        // has LoadTextureFromFileOrWWW.
        BroadcastMessage("LoadTextureFromFileOrWWW", hash);
    }

    void Reject()
    {
        // With an empty member_no no block request is sent and nothing else happens.
        if (!member_no.Equals(""))
        {
            StartCoroutine("RejectMessage");
        }
    }

    IEnumerator ReadCheck()
    {
        StartIndicator();

        Hashtable param = new Hashtable();
        param.Add("message_seq", message_seq);

        WWW request = WWWFactory.create("tp2032", param);
        WWWRetry retry = new WWWRetry(request, "tp2032", param);

        yield return StartCoroutine(WWWFactory.isResult(retry));
        // request is reassigned from retry.WWW so the checks below look at the request the retry
        // helper ends with.
        request = retry.WWW;

        if (!string.IsNullOrEmpty(request.error))
        {
            // The indicator is stopped before the throw because the exception ends the coroutine,
            // and the DismissIndicator call at its end would never run.
            DismissIndicator();
            showAlert("COM_MSG_SYSTEM_FAILURE");
            throw new System.Exception(request.error);
        }
        else
        {
            // A result_code other than "0000" only shows an alert; the window stays open.
            if (!JSonUtils.JSONStringToHashtable(request.text).getObject("result_code", "").Equals("0000"))
            {
                showAlert("COM_MSG_SYSTEM_FAILURE");
            }
        }

        DismissIndicator();
    }

    IEnumerator RejectMessage()
    {
        StartIndicator();

        Hashtable param = new Hashtable();
        param.Add("block_member_no", member_no);

        WWW request = WWWFactory.create("tp2030", param);
        WWWRetry retry = new WWWRetry(request, "tp2030", param);

        yield return StartCoroutine(WWWFactory.isResult(retry));
        request = retry.WWW;

        // In this coroutine the indicator is stopped as soon as the response arrives, so every
        // branch below, including the throw, leaves it stopped.
        DismissIndicator();

        if (!string.IsNullOrEmpty(request.error))
        {
            showAlert("COM_MSG_SYSTEM_FAILURE");
            throw new System.Exception(request.error);
        }
        else
        {
            Hashtable ht = JSonUtils.JSONStringToHashtable(request.text);
            if (ht.getObject("result_code", "").Equals("0000"))
            {
                // A permanent_yn of "Y" adds an alert before the window closes; any other value
                // closes it silently.
                if (ht.getObject("permanent_yn", "").ToString().Equals("Y"))
                {
                    showAlert("MSG_POPUP_DEF_NO_LONGER_RECEIVE");
                }

                Close();
            }
            else
            {
                // On a failed result code the window stays open after the alert.
                showAlert("COM_MSG_SYSTEM_FAILURE");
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
    /// <summary>
    /// Stops the loading indicator and destroys the window in one call.
    /// </summary>
    private void CloseWithDissmiss()
    {
        LoadingManager.IndicatorStop();
        Close();
    }

    private void Reply()
    {
        // Destroy takes effect at the end of the frame, so the write window can still be created
        // after Close. It is named "LetterWriteWindow" so MessageClickEventReceiver can find it,
        // and its controller reads the same ValueManager.letterHashValues, so the reply is
        // addressed to the member shown here.
        Close();
        GameObject Obj = Instantiate(Resources.Load("Prefabs/_LetterWriteWindow")) as GameObject;
        Obj.name = "LetterWriteWindow";
        Obj.gameObject.transform.localPosition = new Vector3(0, 0, -0.5f);
    }

    /// <summary>
    /// 창 닫기
    /// </summary>
    void Close()
    {
        // Destroys the whole window object together with its child labels.
        Destroy(this.gameObject);
    }
}

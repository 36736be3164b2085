/*
 * Runs a pop-up for writing a message to a friend. On Start the window scales in, reads the
 * friend's record from ValueManager's letterHashValues, fills the labels and keeps member_no. The
 * OK button reaches SendToMessage by SendMessage, which checks the input and starts SendData.
 * SendData posts tp2040 through WWWFactory with retry, then closes the window on success or shows
 * an alert on failure, and hides the loading indicator half a second later.
 */
using UnityEngine;
using System.Collections;

public class FriendSendMessageWindowController : MonoBehaviour {
	
	#region Variable
	public UILabel nameLabel;
	public UILabel areaLabel;
	public UILabel todayMsg;
	public UIInput sendMsgInput;
	public UILabel emailLabel;
	
	
	private UITexture userPicture;
	
	private Hashtable ht; 
	private string member_no;
	#endregion
	
	#region Init
	void Start () 
	{		
		// The window starts at 1% size, so the 0.1-second tween grows it to full size.
		gameObject.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one);
		
		// An empty member_no blocks sending when no record is found, because SendToMessage checks
		// it.
		member_no = "";
		
		if(ValueManager.getInstance != null)
		{
			ht = ValueManager.getInstance.letterHashValues;
		}
		
		if(ht != null)
		{
			setData(ht);
		}
		
	}
	#endregion
	#region DataSet
		void setData(Hashtable hash)
		{
			
			nameLabel.text = hash.getObject("member_name","").ToString();
			// Only the part before the first '@' is shown, and a value without '@' is shown whole.
			emailLabel.text = (hash.getObject("member_email","").ToString().Contains("@"))
				?(hash.getObject("member_email","").ToString().Split('@')[0])
					:hash.getObject("member_email","").ToString();
			areaLabel.text = hash.getObject("company_name","").ToString();
			todayMsg.text = hash.getObject("today_message","").ToString();
			
			member_no = hash.getObject("member_no","").ToString();
			
			// Puts the email label at the name label's x plus its width plus 10 units.
			float label_width = nameLabel.GetComponent<UILabel>().width + nameLabel.transform.localPosition.x + 10;
			emailLabel.transform.localPosition = new Vector3(label_width, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);
			
			// Hands the same record to any child component that has a LoadTextureFromFileOrWWW
			// method.
			BroadcastMessage("LoadTextureFromFileOrWWW",hash);
			
	
			
		}
	#endregion
	
	#region Action
	IEnumerator SendData()
	{
		StartIndicator ();
		
		Hashtable tParam = new Hashtable();
        tParam.Add("target_member_no", member_no);
        tParam.Add("message_text", sendMsgInput.value);

        WWW tWWW = WWWFactory.create("tp2040", tParam);
        WWWRetry retry = new WWWRetry(tWWW, "tp2040", tParam);
        yield return StartCoroutine(WWWFactory.isResult(retry));
		
        // The retry helper may hold a newer request, so the result is read from it rather than
        // from the first tWWW.
        tWWW = retry.WWW;

        if (string.IsNullOrEmpty(tWWW.error))
        {
            CloseWithDissmiss();
        }
        else
        {
            showAlert("COM_NET_NOT_CONNECT");
        }
        StartCoroutine("DismissIndicator");
	}
	
	void SendToMessage()
	{
		// An empty message plays the error sound and shows an alert without sending anything.
		if(sendMsgInput.value == string.Empty)
		{
			SoundManager.PlaySound(Sound.EFF_ERR);			
			showAlert("COM_NO_COMMENT");
			return;
		}
		
		if(member_no != string.Empty){
			StartCoroutine("SendData");
		}
	}
	#endregion
	
	#region Pannel Operation
	private void CloseWithDissmiss()
	{
		LoadingManager.IndicatorStop ();
		
		Close();
	}
	
	private void Close()
	{
		
		Destroy(gameObject);
	}
	#endregion
	
	#region alert
	private void showAlert(string msg)
	{		
		PopupManager.AlertWindow(PopupManager.Hash(
							"Controller_Name", "Prefabs/AlertWindowController",
							"Set_Label", msg));
	}
	#endregion
	
	#region Loading Indicator
    private void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(
            "Controller_Name", "Prefabs/LoadingIndicatorController")); // Indicator Start

    }

    IEnumerator DismissIndicator()
    {
        yield return new WaitForSeconds(0.5f);

        LoadingManager.IndicatorStop();
    }
	#endregion

}

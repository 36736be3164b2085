/*
 * Runs a profile popup that scales in on Start and fills its labels from a Hashtable read from
 * ValueManager.letterHashValues. Private handlers open a send-message window and hand the same
 * Hashtable back through letterHashValues, show a not-ready alert, or add a friend. Adding a
 * friend runs a coroutine that sends member_no as a web request, shows a success or failure alert
 * through PopupManager, and stops the loading indicator afterwards. DismissAlertWindow hides the
 * window and destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;

public class ProfileWindowController : MonoBehaviour {

    public GameObject grayLayer;
    public GameObject profileWindow;

    public Material userPhoto;

    public UILabel nameLabel;
    public UILabel emailLabel;
    public UILabel academyLabel;
    public UILabel userMessageLabel;

    public float fadeInOutTime = 0.15f;
    public float showAlertWindowTime = 0.1f;

    private UITexture texture;

    private LevelGageManager userLevelGage;


    private Hashtable ht;
    private string member_no;
    private string member_name;

	// Use this for initialization
	void Start () {
        // The scale-in starts before any data is read. member_no and member_name start empty, so
        // AddFriend sends nothing when no Hashtable is found.
        ShowAlertWindow();
        member_no = "";
        member_name = "";

        if(ValueManager.getInstance != null){
            ht = ValueManager.getInstance.letterHashValues;
        }

        if(ht != null)
        {
            setData(ht);
        }

    }

    private void setData(Hashtable hash)
    {
        // All three keys are required here, because a missing key gives null and ToString then
        // throws, which leaves the later labels unset.
        member_no = hash["member_no"].ToString();
        member_name = hash["member_name"].ToString();

        nameLabel.text = member_name;
        emailLabel.text = hash["member_email"].ToString();
        academyLabel.text = "";
        userMessageLabel.text = "";

    }

    private void SendToMessage(){
        
        GameObject controller =  (GameObject)Instantiate(Resources.Load("Prefabs/FriendSendMessageWindowController"));
        controller.name = "FriendSendMessageWindowController";

        if(ValueManager.getInstance != null){

            ValueManager.getInstance.letterHashValues = ht;
        }
        
    }

    private void SendToVSMessage(){
        showAlert ("Prepare Service...");
    }
    
    private void AddFriend(){
        
        // An empty member_no means no profile data was loaded, so no request is made.
        if (!member_no.Equals("")){
            StartCoroutine("AddData","tp2073");
        }

    }

    IEnumerator AddData(string jobId)
	{

        StartIndicator();

		Hashtable paramHash = new Hashtable();
		paramHash.Add("target_member_no",member_no);

		WWW www = WWWFactory.create(jobId,paramHash);
		WWWRetry retry = new WWWRetry(www, jobId, paramHash);
        yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

        if(String.IsNullOrEmpty(www.error)){
            // member_name goes in as Replace_Label, and PopupManager substitutes it into the shown
            // text with string.Format.
            showLocalizeAlert(Localization.Localize("FRIEND_POPUP_DEF_ADDED_FRIEND") , member_name);
        }else{
            showAlert("COM_MSG_SYSTEM_FAILURE");
        }

		StartCoroutine("DismissIndicator");
	}

    private void showAlert(string msg){
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController","Set_Label", msg));
    }

    private void showLocalizeAlert(string msg, string replaceMsg)
    {
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController","Set_Label", msg, "Replace_Label", replaceMsg));
    }

    private void SetUserInfo(Hashtable hash)
    {

    }

    private void ShowAlertWindow()
    {
        // Starts at 1% size so that TweenScale grows it to full size over showAlertWindowTime
        // seconds.
        profileWindow.transform.localScale = 0.01f * Vector3.one;

        TweenScale.Begin(profileWindow, showAlertWindowTime, Vector3.one);

    }

    private void DismissAlertWindow()
    {

        profileWindow.SetActive(false);

        DestroyRoot();

    }

    private void DestroyRoot()
    {
        Destroy(this.gameObject);
    }

    private void StartIndicator(){
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	IEnumerator DismissIndicator(){
		// The indicator stays up for half a second after the request has ended.
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop ();
	}

    IEnumerator SetUserPhoto(string url)
    {
        WWW www = new WWW(url) ;
		yield return www;

        if(String.IsNullOrEmpty(www.error))
        {
            userPhoto.mainTexture = www.texture;
        }
    }

}

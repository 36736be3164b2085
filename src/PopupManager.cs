using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
#if !UNITY_4_6 && !UNITY_5_0
using UnityEngine.SceneManagement;
#endif

/// <summary>
/// Simple AlertWindow Controller.
/// 
/// To use it, just call this method at all the times you need. (real creation will be Singleton)
/// PopupManager.AlertWindow(PopupManager.Hash("Set_Label", "Message you want to show", "Controller_Name", "Prefab name ex)AlertWindowController"));
/// 
/// </summary>
public class PopupManager : MonoBehaviour {

    [HideInInspector] public static int popupCount;

    public bool makePersistent = true;

    public static PopupManager Instance { get; private set; }

    /// <summary>
    /// Replace any previous instance, and keep this gameObject across scenes if makePersistent is set.
    /// </summary>
	void Awake () {

        if (Instance != null && Instance != this)
        {
            Destroy(Instance.gameObject);
        }

        Instance = this;
        if(makePersistent){
		    DontDestroyOnLoad(this.gameObject);
        }
	}

    public static void AlertWindow(Hashtable hashtable)
    {
        popupQueue.Enqueue(hashtable);

        if (GameObject.FindGameObjectWithTag("alert_window_controller") == null)
        {
            popAlertWindowFromQueue();
        }
    }

    public static void popAlertWindowFromQueue() {

        if (popupQueue.Count == 0)
        {
            return;
        }

        Hashtable ht = popupQueue.Dequeue();
        PopupManager.ht = ht;

        Instantiate(Resources.Load(ht["Controller_Name"].ToString()));

        UILocalize localize = GameObject.Find("AlertMsgLabel").GetComponent<UILocalize>();
        localize.key = ht["Set_Label"].ToString();
        localize.value = Localization.Get(localize.key, true);

        if (ht.ContainsKey("Replace_Label")) {
            Perform.OnMainThread(() =>
            {
                UILabel lbl = GameObject.Find("AlertMsgLabel").GetComponent<UILabel>();
                lbl.text = string.Format(lbl.text, ht["Replace_Label"].ToString());
            });
        }
    }


    public static void AlertWindowOKEvent()
    {
        if (ht["Event_OK_Target"] != null && ht["Event_OK_Message"] != null)
        {
			GameObject go = ht["Event_OK_Target"] as GameObject;
            string mesage = ht["Event_OK_Message"].ToString();

			print ("go =========== " + go); 

            if (go != null)
            {
                go.SendMessage(mesage);
            }
        }
    }


    public static void SelectWindowWithJoin(string msg)
    {
        var ht = Hash("Set_Label", msg,
                      "Event_OK_Target", Instance.gameObject,
                      "Event_OK_Message", "OkWithJoin",
                      "Event_Cancel_Target", Instance.gameObject,
                      "Event_Cancel_Message", "CANCELEvent");

        PopupManager.ht = ht;

        Instantiate(Resources.Load("Prefabs/SelectWindowController"));

        UILocalize localize = GameObject.Find("SelectMsgLabel").GetComponent<UILocalize>();
        localize.key = ht ["Set_Label"].ToString ();
        localize.value = Localization.Get(localize.key, true);
    }

    private void OkWithJoin(){
        Instantiate(Resources.Load("Prefabs/PopupRegist"));
    }

    public static void SelectWindowWithPayment(bool flag)
    {
        Hashtable h = new Hashtable();
        if (flag) {
            h.Add ("Set_Label", "MAIN_GUEST_MSG_FREE_PASS_BUY");
        } else {
            h.Add ("Set_Label", "MAIN_GUEST_MSG_FREE_MEMBER_REGIST");
        }

        h.Add("Event_OK_Target", Instance.gameObject);
        h.Add("Event_OK_Message", "OKEvent");
        h.Add("Event_Cancel_Target", Instance.gameObject);
        h.Add("Event_Cancel_Message", "CANCELEvent");

        var ht = h;

        PopupManager.ht = ht;

        Instantiate(Resources.Load("Prefabs/SelectWindowController"));

        UILocalize localize = GameObject.Find("SelectMsgLabel").GetComponent<UILocalize>();
        localize.key = ht ["Set_Label"].ToString ();
        localize.value = Localization.Get(localize.key, true);
    }

    private void OKEvent(){
        Application.OpenURL("https://www.learnapp.example/daily");
    }

    private void CANCELEvent(){

    }

    public static void SelectWindow(Hashtable hashtable)
    {
        PopupManager.ht = hashtable;

        Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));

        UILocalize localize = GameObject.Find("SelectMsgLabel").GetComponent<UILocalize>();
        localize.key = hashtable.getObject("Set_Label","").ToString();
        localize.value = Localization.Get(localize.key, true);

        if (hashtable.ContainsKey("Replace_Label"))
        {
            Perform.OnMainThread(() =>
            {
                UILabel lbl = GameObject.Find("SelectMsgLabel").GetComponent<UILabel>();
                lbl.text = string.Format(lbl.text, hashtable["Replace_Label"].ToString());
            });
        }
    }


    public static void ForwardOKEvent(){

		GameObject go = ht["Event_OK_Target"] as GameObject;
		string mesage = ht["Event_OK_Message"].ToString();
		go.SendMessage(mesage);
    }

    public static void ForwardCancelEvent(){

        GameObject go = ht["Event_Cancel_Target"] as GameObject;
		string mesage = ht["Event_Cancel_Message"].ToString();
		go.SendMessage(mesage);
    }

	public static void NoticeWindow(Hashtable hashtable)
	{
		GameObject controller = (GameObject) Instantiate(Resources.Load(hashtable.getObject("Controller_Name","").ToString()));
		controller.name = "NoticeWindowController";

		controller.SendMessage("SetLabel",hashtable.getObject("app_popup_contents","").ToString());
		controller.SendMessage("SetArticleSeq",hashtable.getObject("article_seq","").ToString());
	}

	public static void MissionWindow(Hashtable hashtable)
	{
		GameObject controller = (GameObject) Instantiate(Resources.Load(hashtable.getObject("Controller_Name","").ToString()));
		controller.name = "NoticeWindowController";
        controller.SendMessage("setData",hashtable["data"] as Hashtable);
	}
	
	public static void EventWindow(Hashtable hashtable)
	{
		if (EventWindowShowable(hashtable)) {
			GameObject controller = (GameObject) Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));
			controller.name = "EventWindowController";
			controller.SendMessage ("SetParameters", hashtable);
		}
	}

	private static bool EventWindowShowable(Hashtable hashtable)
	{
		string popupSeq = hashtable["popup_seq"].ToString();
		string pref_str = PlayerPrefs.GetString("MAIN_EVENT_POPUP_SEQ");

		string memberNo = ValueManager.getInstance.MemberNo;
		string prefixStr = "/"+ memberNo +"_"+ popupSeq +"_"+ DateTime.Now.ToString("yyyyMMdd") +"/";

		if (pref_str.IndexOf (prefixStr) == -1) {
			return true;
		} else {
			return false;
		}
	}

	public static void RatingWindow(Hashtable hashtable)
	{
		Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));
	}

    public static void SearchWindow(Hashtable hashtable)
    {

        GameObject controller = (GameObject)Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));

        if (hashtable["use_type"] != null) {
            controller.GetComponent<SearchWindowController>().use_type = hashtable["use_type"].ToString();
        }
    }

    private static Queue<Hashtable> popupQueue = new Queue<Hashtable>();

    private static Hashtable ht = new Hashtable();

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            return null;
        }
        else
        {
            for (int i = 0; i < args.Length - 1; i += 2)
            {
                hashTable.Add(args[i], args[i + 1]);
            }
        }

        return hashTable;
    }
}

using UnityEngine;
using System.Collections;
#if UNITY_4_6 || UNITY_5_0
using UnityEngine.SceneManagement;
#endif

/// <summary>
/// Simple AlertWindow Controller.
/// 
/// To use it, just call this method at all the times you need. (real creation will be Singleton)
/// PopupManager.AlertWindow(PopupManager.Hash("Set_Label", "Message you want to show", "Controller_Name", "Prefab name ex)AlertWindowController"));
/// 
/// </summary>
public class ProfilePopupManager : MonoBehaviour {

    public bool makePersistent = true;

    public static ProfilePopupManager Instance { get; private set; }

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

        GameObject controller = (GameObject) Instantiate(Resources.Load(hashtable["Controller_Name"].ToString()));
        controller.SendMessage("SetUserInfo", hashtable["UserInfo"]);

    }

    /// <summary>
    /// This util function provide comfortable feature.
    /// 
    /// ex)PopupManager.Hash("Set_Label", "Message you want to show","Controller_Name", "Promotion/msgbox_review", "Event_OK_Target", this.gameObject, "Event_OK_Message", "ForwardToReviewWindow", "Event_Cancel_Target", this.gameObject, "Event_Cancel_Message", "ForwardToCancelEvent");
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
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

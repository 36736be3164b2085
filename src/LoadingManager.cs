using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {	
	
	/// <summary>
	/// 인디게이터 윈도우.
	/// </summary>
	private static GameObject indicatorWindow;

    /// <summary>
    /// 인디게이터 애니메이션 윈도우.
    /// </summary>
    private static GameObject indicatorAnimWindow;

    /// <summary>
    /// 프로그래스바.
    /// </summary>
    private static GameObject progressbarWindow;

	/// <summary>
	/// hash.
	/// </summary>
	private static Hashtable ht;
	
	public bool makePersistent = true;
	
	public static LoadingManager Instance { get; private set; }
	
	void Awake () {
		// The newest instance wins; an older one is destroyed rather than this one.
		if( Instance != null && Instance != this ) {
			Destroy( Instance.gameObject );
		}
		
		Instance = this;
		
		if( makePersistent ) {
			DontDestroyOnLoad( gameObject );
		}
	}
	
	/// <summary>
	/// 시작 인디케이터.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	public static void IndicatorStart(Hashtable hashtable)
	{
		// Only one indicator is tracked; an existing one is dismissed before its replacement is
		// created.
		if (indicatorWindow != null)
		{
			indicatorWindow.SendMessage("DismissIndicatorWindow");
		}

		// hashtable must hold "Controller_Name", a Resources path to a prefab whose root is a
		// GameObject.
		indicatorWindow= Instantiate(Resources.Load(hashtable["Controller_Name"].ToString())) as GameObject;
		indicatorWindow.name = "LoadingIndicatorController";
	}
	
	/// <summary>
	/// 정지 인디게이터.
	/// </summary>
	public static void IndicatorStop()
	{
		if (indicatorWindow != null)
		{
			// The field is cleared right away, while the window destroys itself after its fade.
			indicatorWindow.SendMessage("DismissIndicatorWindow");
			indicatorWindow = null;
		}

		// Animation indicators found by tag are destroyed outright, without a fade.
		GameObject loading = GameObject.FindGameObjectWithTag("LoadingIndicatorAnimController");
		if (loading != null)
		{
			Destroy(loading);
		}
	}

    /// <summary>
	/// 시작 인디케이터.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	public static void IndicatorAnimStart(Hashtable hashtable)
    {
        indicatorAnimWindow = Instantiate(Resources.Load(hashtable["Controller_Name"].ToString())) as GameObject;
    }

    /// <summary>
    /// 정지 인디게이터.
    /// </summary>
    public static void IndicatorAnimStop()
    {
        // Needs a prior IndicatorAnimStart; the reference is not cleared afterwards.
        indicatorAnimWindow.SendMessage("DismissIndicatorWindow");
    }

    /// <summary>
    /// 프로그래스 바 윈도우.
    /// </summary>
    /// <param name="hashtable">Hashtable.</param>
    public static void ProgressbarWindow(Hashtable hashtable)
    {
		// The table is kept so ForwardFinishEvent can read its full-gauge target and message
		// later.
		ht = hashtable;
        progressbarWindow = Instantiate(Resources.Load(hashtable["Controller_Name"].ToString())) as GameObject;
		// "Set_Label" is required and is shown through SetTitle.
		SetTitle(hashtable["Set_Label"].ToString());
    }
	
	/// <summary>
	/// 업데이트 프로그래스바.
	/// </summary>
	/// <param name="val">진행바 값 float 0.0f ~ 1.0f.</param>
	public static void UpdateProgressbar(float val)
	{
		// Broadcast reaches every child, so the Progressbar component can sit anywhere below the
		// root.
		progressbarWindow.BroadcastMessage("UpdateProgressbar",val);
	}
	
	/// <summary>
	/// 콘텐츠북 이름을 txt_book_name 게임오브젝트에 셋팅 한다.
	/// </summary>
	/// <param name="text">제목.</param>
	public static void SetTitle(string text)
	{
		// Looks up the label by name across the scene; the progress prefab must be created first.
		GameObject.Find("txt_book_name").GetComponent<UILabel>().text = text;
	}
	
	public static void OnCloseProgressBar()
	{
		progressbarWindow.SendMessage("DismissProgressbarWindow");
	}

	/// <summary>
	/// 진행바 완료시 전달 해주는 이벤트.
	/// </summary>
	private static void ForwardFinishEvent()
	{
		// Needs "Event_FullGage_Target" and "Event_FullGage_Message" in the table given to
		// ProgressbarWindow.
		GameObject sendObj = ht["Event_FullGage_Target"] as GameObject;
		string func = ht["Event_FullGage_Message"].ToString();
		sendObj.SendMessage(func);
	}
	
	/// <summary>
	/// Builds a table from key, value pairs, e.g. ("a",1,"b",2) gives two entries; an odd count
	/// gives null, a repeated key throws.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) {
            return null;
        } else {
            int i = 0;
            while(i < args.Length - 1) {
                hashTable.Add(args[i], args[i+1]);
                i += 2;
            }
            return hashTable;
        }    
    }
}

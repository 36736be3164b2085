/*
 * Keeps app-wide values on one MonoBehaviour that survives scene loads and is reached through the
 * static getInstance. Awake keeps the first instance, removes later duplicate components, and
 * seeds the default study selection and the company option keys. Most getters never return null:
 * string getters give "", and collection getters create and store an empty list or table on first
 * read, so callers can add to them directly.
 */
using UnityEngine;
using System;
using System.Collections;

/**
 * 전역변수 클래스
 */
public class ValueManager : MonoBehaviour
{
	/// <summary>
	/// The first Awake to run sets this; getInstance returns null until then.
	/// </summary>
	static ValueManager instance;

	public static string MySetting_Company_Phone = "";
	public static string MySetting_Company_Email = "";
	public static string SelectMenuList = "";

	private int intValue;
    private string strValue;
    private bool boolValue;

    private ArrayList arrValue;
    private ArrayList noticeValue;
    private ArrayList missionValue;
    private ArrayList bEventValue;
    private ArrayList aEventValue;
    
    public Hashtable hashValue;
    public Hashtable hashSearchValue;
    private Hashtable _letterHashValue;
    private Hashtable _shopHashValue;
    
    private string versionValue;
    private string memberPointValue;
    
    public bool isMissionToBookDetail = false;
    
    private string mission_date;
    private DateTime mission_save_current_date;
    
    private GameObject gameObjectValue;
    
    private string _appType;
    
    private Hashtable _companyOption;
    private string _countryCode;
    
    // 대결하기 화면 초대기능 가능유무. 차단생성시 N, 거절처리시 Y로 변경
	private string _battleInvationOption;

	// 단원별 코스 좌표 데이터를 불러오기 전에 뒤로가기 문제가 발생하여 offline일 때 코스 화면으로 넘겨주기 위한 데이터
	private string MainSelectMenu;
	
	private string _memberNo;

	private ArrayList _snsMessage;

	public static bool isLoggedIn = false;
	

	void Awake(){
		if( instance != null && instance != this ) {
			// A second ValueManager destroys only its own component, not its GameObject, and the
			// static instance stays unchanged.
			Destroy(this);
			return;
		} else {
			instance = this;
		}

		// hashValue is public and also exposed through hashValues, so these defaults last only
		// until a caller replaces or edits the table.
		hashValue = new Hashtable();
		hashValue.Add("goods_code",		"P000001320");
		hashValue.Add("chapter_code",	"C000271788");
		hashValue.Add("mission_seq",	"3");
		hashValue.Add("sentence_code",	"");
		hashValue.Add("study_kind",		"voca");
		hashValue.Add("goods_name", 	"TEST");
		hashValue.Add("voca_yn", 		"N");
		hashValue.Add("gram_yn", 		"N");
		hashValue.Add("speak_yn", 		"N");
		hashValue.Add("lc_yn", 			"N");
		hashValue.Add("mov_yn", 		"N");
		hashValue.Add("chapter_no",		"1");
		
		// Each company option key exists from the start with an empty value until OnCompanyOption
		// is replaced.
		_companyOption = new Hashtable();
		_companyOption.Add("private_yn", 			"");
		_companyOption.Add("use_battle_yn", 		"");
		_companyOption.Add("world_battle_yn", 		"");
		_companyOption.Add("world_rank_yn", 		"");
		_companyOption.Add("world_friend_yn", 		"");
		_companyOption.Add("use_message_yn", 		"");
		_companyOption.Add("user_join_yn", 			"");
		
		// This passes the component, and Unity applies it to the whole GameObject, which therefore
		// survives scene loads.
		DontDestroyOnLoad (this);
	}
	
	public static ValueManager getInstance {
		get{ return instance; }
	}
	
	public int intValues {
		set{ this.intValue = value; }
		get{ return this.intValue; }
	}
	
	public string strValues {
		set{ this.strValue = value; }
		// Null reads back as "", so callers can use string methods without a null check.
		get{ return this.strValue == null ? "" : this.strValue; }
	}

	public string OnMissionDate {
		set{ this.mission_date = value; }
		get{ return this.mission_date == null ? "" : this.mission_date; }
	}

	public DateTime OnMissionSaveCurrentDate {
		set{ this.mission_save_current_date = value; }
		// DateTime is a value type, so an unset date reads as DateTime.MinValue, never null.
		get{ DateTime ct = this.mission_save_current_date; return this.mission_save_current_date; }
	}

	public string OnBattleInvationOption {
		set{ this._battleInvationOption = value; }
		get{ return this._battleInvationOption == null ? "" : this._battleInvationOption; }
	}

	public ArrayList arrValues {
		set{ this.arrValue = value; }
		// The empty list is stored on first read, so later reads return that same instance and
		// additions to it persist.
		get{ return this.arrValue == null ? this.arrValue = new ArrayList() : this.arrValue; }
	}

	public ArrayList noticeValues {
		set{ this.noticeValue = value; }
		get{ return this.noticeValue == null ? this.noticeValue = new ArrayList() : this.noticeValue; }
	}

	public ArrayList beforeEvent {
		set{ this.bEventValue = value; }
		get{ return this.bEventValue == null ? this.bEventValue = new ArrayList() : this.bEventValue; }
	}

	public ArrayList afterEvent {
		set{ this.aEventValue = value; }
		get{ return this.aEventValue == null ? this.aEventValue = new ArrayList() : this.aEventValue; }
	}

	public bool boolValues {
		set{ this.boolValue = value; }
		get{ return this.boolValue; }
	}


	public Hashtable shopHashValues {
		set{ this._shopHashValue = value; }
		get{ return this._shopHashValue == null ? this._shopHashValue = new Hashtable() : this._shopHashValue; }
	}

	public Hashtable letterHashValues {
		set{ this._letterHashValue = value; }
		get{ return this._letterHashValue == null ? this._letterHashValue = new Hashtable() : this._letterHashValue; }
	}
	
	public Hashtable hashValues {
		set{ this.hashValue = value; }
		get{ return this.hashValue == null ? this.hashValue = new Hashtable() : this.hashValue; }
	}

	public Hashtable OnCompanyOption {
		set{ this._companyOption = value; }
		get{ return this._companyOption == null ? this._companyOption = new Hashtable() : this._companyOption; }
	}
	
	public string versionValues {
		set{ this.versionValue = value; }
		get{ return this.versionValue == null ? "" : this.versionValue; }
	}
	
	public string memberPointValues {
		set{ this.memberPointValue = value; }
		get{ return this.memberPointValue == null ? "" : this.memberPointValue; }
	}
	
	public string OnCountryCode {
		set{ this._countryCode = value; }
		get{ return this._countryCode == null ? "" : this._countryCode; }
	}
	
	public string OnAppType {
		set{ this._appType = value; }
		get{ return this._appType == null ? "" : this._appType; }
	}
	
    public GameObject gameObjectValues {
        set{ this.gameObjectValue = value; }
        // This getter can return null, as can MemberNo.
        get{ return this.gameObjectValue; }
    }


	public string MainSelectMenuData {
		set{ this.MainSelectMenu = value; }
		// An unset menu reads as "btn_my".
		get{ return this.MainSelectMenu == null ? "btn_my" : this.MainSelectMenu; }
	}


	public ArrayList missionValues {
		set{ this.missionValue = value; }
		get{ return this.missionValue == null ? this.missionValue = new ArrayList() : this.missionValue; }
	}
	
	public string MemberNo {
		set { this._memberNo = value; }
		get { return _memberNo; }
	}

	public ArrayList SnsMessage {
		set { this._snsMessage = value; }
		get { return this._snsMessage == null ? this._snsMessage = new ArrayList() : this._snsMessage; }
	}
}

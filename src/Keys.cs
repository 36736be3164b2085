/*
 * Holds string constants and has no instance state or behaviour. Most values are key names for
 * saved preferences, with a few stored values and key prefixes among them. StudyManager and
 * SettingLanguage read some of these same strings as literals rather than through the constants. A
 * changed value here therefore has to be changed there as well.
 */
using UnityEngine;

public class Keys : MonoBehaviour
{

	/// <summary>
	/// A key constant's value is the stored key itself, so changing a value makes anything saved
	/// under the old string unreachable through this constant.
	/// </summary>
	public const string PROGRAM_VERSION = "PROGRAM_VERSION";

	//연동 관련
	public const string strEmailSave = "LOGIN_EMAIL";
	/// <summary>
	/// Pairs with strEmailSave above; the two keys are read and written independently.
	/// </summary>
	public const string strPwSaveCheck = "LOGIN_PW_SAVE_CHECK";
	//login_token
	public const string strLoginToken = "LOGIN_TOKEN";
	/// <summary>
	/// strLoginToken, strSecureToken and strSessionServer are three separate keys, so updating one
	/// leaves the others as they were.
	/// </summary>
	public const string strSecureToken = "SECURE_TOKEN";	
	public const string strSessionServer = "SESSION_SERVER";	// session_server
	public const string strLoginState = "LOGIN_BEFORE_AFTER";

	/// <summary>
	/// The name suggests a Y/N-style flag, but no reader in this code shows which values it holds.
	/// </summary>
	public const string CHECK_UPDATE_YN = "CHECK_UPDATE_YN";//버전업데이트 여부

	/// <summary>
	/// These are guest counterparts of the token and email keys above. Their names differ, so guest
	/// values and regular login values can be stored side by side without overwriting each other.
	/// </summary>
	public const string GUEST_LOGIN_TOKEN = "GUEST_LOGIN_TOKEN";
	public const string GUEST_SECURE_TOKEN = "GUEST_SECURE_TOKEN";		
	public const string GUEST_LOGIN_EMAIL = "GUEST_LOGIN_EMAIL";

	public const string COMPANY_CODE = "COMPANY_CODE";
	public const string LOGIN_TYPE = "LOGIN_TYPE";
	public const string B2C_YN = "B2C_YN";
	public const string B2C_HOMEPAGE_URL = "B2C_HOMEPAGE_URL";

	//메인 관련
	public const string MAIN_LAST_WEEK_RANKING = "MAIN_LAST_WEEK_RANKING";
	public const string MAIN_TODAY_MESSAGE = "MAIN_TODAY_MESSAGE";
	public const string MAIN_NOTICE = "MAIN_NOTICE";
	public const string MAIN_MISSION = "MAIN_MISSION";	
	public const string MAIN_MISSION_ARTICLE_SEQ = "MAIN_MISSION_ARTICLE_SEQ";
	public const string MAIN_EVENT = "MAIN_EVENT";	
	public const string MAIN_NOTICE_ARTICLE_SEQ = "MAIN_NOTICE_ARTICLE_SEQ";	
	public const string MAIN_EVENT_POPUP_SEQ = "MAIN_EVENT_POPUP_SEQ";	
	public const string MAIN_PROFILE_BTN = "MAIN_PROFILE_BTN";	

	/// <summary>
	/// The IS_ flags and TODAY_MSG_DATE are kept under their own keys, apart from the MAIN_ entries
	/// above.
	/// </summary>
	public const string IS_LAST_WEEK_RANKING = "IS_LAST_WEEK_RANKING";	
	public const string IS_TODAY_MESSAGE = "IS_TODAY_MESSAGE";	
	public const string TODAY_MSG_DATE = "TODAY_MSG_DATE";

	//문장 만들기
	public const string strSentLowMode_Btn_State = "SENTENCE_MAKING_LOW_MODE_BTN_STATE";
	public const string strSentLowMode_ClickCount = "SENTENCE_MAKING_LOW_MODE_CLICK_COUNT";

	/// <summary>
	/// StudyManager reads this key by its literal value. It picks the expert sentence scenes only
	/// when the stored value equals the EXPERT value below; a missing value or any other value
	/// leads to the basic scenes.
	/// </summary>
	public const string SENTENCE_MODE =	"SENTENCE_MODE";
	public const string SENTENCE_TUTORIAL_PLAYED = "SENTENCE_TUTORIAL_PLAYED";
	/// <summary>
	/// StudyManager counts a tutorial as played only when the stored string is exactly "Y". A
	/// missing key or any other value sends the player to the tutorial scene.
	/// </summary>
	public const string SENTENCE_BASIC_TUTORIAL_PLAYED = "SENTENCE_BASIC_TUTORIAL_PLAYED";
	public const string SENTENCE_NEW_BATTLE_PLAYED = "SENTENCE_NEW_BATTLE_PLAYED";
	public const string VC_IS_READY_GO = "VC_IS_READY_GO";
	
	//단어 string
	public const string VOCA_MODE = "VOCA_MODE";	
	public const string VOCA_BASIC_TUTORIAL_PLAYED = "VOCA_BASIC_TUTORIAL_PLAYED";
	public const string VOCA_TUTORIAL_PLAYED = "VOCA_TUTORIAL_PLAYED";

	//스피킹 관련
	public const string SPEAKING_MODE = "SPEAKING_MODE";	
	/// <summary>
	/// StudyManager loads the speaking scene without checking either speaking tutorial flag.
	/// </summary>
	public const string SPEAKING_BASIC_TUTORIAL_PLAYED = "SPEAKING_BASIC_TUTORIAL_PLAYED";
	public const string SPEAKING_TUTORIAL_PLAYED = "SPEAKING_TUTORIAL_PLAYED";

	//리스닝 관련
	public const string LISTENING_MODE = "LISTENING_MODE";	
	/// <summary>
	/// Listening declares only a basic-tutorial flag here. StudyManager checks it before choosing
	/// between the listening tutorial scene and the main listening scene.
	/// </summary>
	public const string LISTENING_BASIC_TUTORIAL_PLAYED = "LISTENING_BASIC_TUTORIAL_PLAYED";

	public const string SPEEDVOCA_MODE = "SPEEDVOCA_MODE";	
	/// <summary>
	/// StudyManager gates the speedvoca tutorial scene on this basic flag, not on
	/// SPEEDVOCA_TUTORIAL_PLAYED.
	/// </summary>
	public const string SPEEDVOCA_BASIC_TUTORIAL_PLAYED = "SPEEDVOCA_BASIC_TUTORIAL_PLAYED";
	public const string SPEEDVOCA_TUTORIAL_PLAYED = "SPEEDVOCA_TUTORIAL_PLAYED";

	public const string strDict_Se02_btn_State = "DICT_SE02_BTN_STATE";
	public const string strDict_Se03_btn_State = "DICT_SE03_BTN_STATE";
	public const string strDict_CorrectNumber = "DICT_CORRECT_NUMBER"; //정답 수
	public const string strDict_DataListNumber = "DICT_DATA_LIST_NUMBER"; //데이터 배열 번호
	public const string strDict_DataListTotalCount = "DICT_DATA_LIST_TOTAL_COUNT"; //데이터 배열 총 수
	public const string strDict_chap_sent_cd = "DICT_CHAPTER_SEND_CODE"; //챕터별 sent_cd 배열
	public const string strDict_SE01_SE02_Click_Count = "DICT_SE01_SE02_CLICK_COUNT"; //SE01, SE02 클릭 카운팅
	public const string strDict_SE03_Click_Count = "DICT_SE03_CLICK_COUNT"; //SE03 클릭 카운팅
	public const string strDict_SE03_Spell_Count = "DICT_SE03_SPELL_COUNT"; //SE03 스펠링 카운팅
	public const string strDIct_Life_Count = "DICT_LIFE_COUNT"; //라이프 수
	public const string strDict_ChapterClear = "DICT_CHAPTER_CLEAR"; // 챕터를 클리어했는지 체크
	public const string strDict_SE01_OneLife = "DICT_SE01_ONELIFE"; //첫 라이프를 체크하는 스트링
	
	/// <summary>
	/// Like the other *_MODE keys, this holds the mode value for its study type under its own key.
	/// </summary>
	public const string DICTATION_MODE = "DICTATION_MODE";	
	public const string strDict_TryAgain = "DICT_TIMEOVER_TRYAGAIN"; //'다시해보세요' 체크
	
	//튜토리얼 관련
	public const string strDictTutoNextKey = "DICT_TUTO_NEXT_KEY"; //튜토리얼 다음키 체크 
	public const string strDictGameMode = "DICT_GAME_MODE"; // 게임 모드 체크 - 튜토리얼에서 베이직버튼을 누르면 싱글톤에서 이 스트링을 변경하도록 처리
	public const string strDictTutoState = "DICT_TUTO_STATE"; // 튜토리얼 상태
	public const string DICTATION_TUTORIAL_PLAYED = "DICTATION_TUTORIAL_PLAYED";
	/// <summary>
	/// StudyManager checks this key, not DICTATION_TUTORIAL_PLAYED, when it chooses between the
	/// dictation tutorial scene and the main dictation scene.
	/// </summary>
	public const string DICTATION_BASIC_TUTORIAL_PLAYED = "DICTATION_BASIC_TUTORIAL_PLAYED";
	
	public const string SAVE_LAST_VIDEO_CHAPTER = "SAVE_LAST_VIDEO_CHAPTER";	
	
	/// <summary>
	/// This value is "Language", not the constant's name. SettingLanguage reads the same string and
	/// falls back to Korean when it is empty.
	/// </summary>
	public const string PROGRAM_LANGUAGE = "Language";
	public const string STUDY_LANGUAGE = "STUDY_LANGUAGE"; //학습언어
	public const string BG_SOUND = "BG_SOUND";
	public const string EFFECT_SOUND = "EFFECT_SOUND";
	public const string ISPUSH = "ISPUSH";
	public const string MP3_SOUND = "MP3_SOUND";

	/// <summary>
	/// BASIC and EXPERT are stored values, not keys; StudyManager compares the value under
	/// SENTENCE_MODE with "EXPERT".
	/// </summary>
	public const string BASIC = "BASIC";
	public const string EXPERT = "EXPERT";

	/// <summary>
	/// Unlike the upper-case keys, this value keeps the constant's mixed-case spelling.
	/// </summary>
	public const string StoredSoundName = "StoredSoundName";

	public const string MISSION_NEW_ICON = "MISSION_NEW_ICON";
	public const string MISSION_WEEKLY_RESULT_STATE = "MISSION_WEEKLY_RESULT_STATE";
	public const string MISSION_WEEKLY_RESULT_DATE = "MISSION_WEEKLY_RESULT_DATE";


	public const string IS_TUTORIAL = "IS_TUTORIAL";

	/// <summary>
	/// These three are lowercase values, not key names, so they are compared with stored data
	/// rather than used to look it up.
	/// </summary>
	public const string FREE = "free";
	public const string NORMAL = "normal";
	public const string GUEST = "guest";

	/// <summary>
	/// The value is camelCase and differs from the constant name, so search for the literal as well
	/// when tracing its use.
	/// </summary>
	public const string IS_INTRO_MOVIE_PLAYED = "isIntroMoviePlayed";

	/// <summary>
	/// Both values end in an underscore, unlike the others, so appending an identifier such as "3"
	/// produces a key like "missionClear_3".
	/// </summary>
	public const string MISSION_CLEAR = "missionClear_";
	public const string MISSION_ALL_CLEAR = "missionAllClear_";
}

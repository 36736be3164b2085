using System;
using System.Collections;
using com.timecontents.tp.client;
using UnityEngine;

public class VocaWindowController : MonoBehaviour {

	#region Variable Define
	/// <summary>
	/// statusBtn is hidden while the intro, example and meaning panels run, and is shown and spun a
	/// full turn by RotationStatusButton when the quiz, spelling or speaking panel begins.
	/// </summary>
	public GameObject grayLayer, statusBtn;

	/// <summary>
	/// statusSprite shows the current step icon via ChangeSprite; S6_RESULT_LABEL_IMAGE gets a
	/// result title sprite chosen from the speaking score band in showBottom, or the next-time
	/// title in S6TitleImageSetting.
	/// </summary>
	public UISprite statusSprite, S6_RESULT_LABEL_IMAGE;
	/// <summary>
	/// Spell_Answer_Label builds up the correctly spelled characters in the spelling panel;
	/// originLabel and synonymLabel are filled for the root word in StartStudy01,
	/// synonymLabelStudy03 in StartStudy03, and EngDescription and HDescription carry the example
	/// sentence and its translation in StartStudy02.
	/// </summary>
	public UILabel Spell_Answer_Label, originLabel, synonymLabel, synonymLabelStudy03, EngDescription, HDescription;
	
	/// <summary>
	/// Holds the Study_TimeGauage_Manager whose TryAgain panel is switched on with the point
	/// deduction after a failed result or a time-over.
	/// </summary>
	public GameObject TimeGauage_TryAgain;

	/// <summary>
	/// When the country code is JP, each CalbezoLabelParent receives the translation text through
	/// setLabel in place of the plain UILabel; where a CalbezoMaxWidth object is passed, its x
	/// scale sets the left edge for multi-line text in OnCalbezoLabelSetting. The four St04 parents
	/// hold the quiz choices.
	/// </summary>
	public GameObject CalbezoLabelParent_St01, CalbezoMaxWidth_St01, CalbezoLabelParent_St02, CalbezoMaxWidth_St02, CalbezoLabelParent_St03, CalbezoMaxWidth_St03, CalbezoLabelParent_St04_01, CalbezoLabelParent_St04_02, CalbezoLabelParent_St04_03, CalbezoLabelParent_St04_04, CalbezoMaxWidth_St04;
	public GameObject CalbezoLabelParent_St05, CalbezoMaxWidth_St05, CalbezoLabelParent_St06, CalbezoMaxWidth_St06;
	/// <summary>
	/// Bitmap font that OnCalbezoCubeLabelSetting puts on every UILabel under a Calbezo cube
	/// parent, together with black text.
	/// </summary>
	public UIFont Calbezo_120Font;
		
	private UITexture texture;
	/// <summary>
	/// Spell_Label_01 always shows the character expected next and Spell_Label_02 the distractor;
	/// after each correct pick both are re-bound to the two tagged labels in random order, so the
	/// right answer changes position.
	/// </summary>
	private UILabel Spell_Label_01, Spell_Label_02;

	/// <summary>
	/// Scene objects found by name or tag in Init; everything that touches the cubes, panels or
	/// timer depends on Init having run first.
	/// </summary>
	private GameObject _mainCamera, contentPanel, MainContents, centerCube;
	private GameObject Study01, Study02, Study03, Study04, Study05, Study06;
	/// <summary>
	/// tryAgain is the Study_TryAgain(Clone) child of the timer controller, bound in GameSettings;
	/// hiddenO, hiddenX and ValidationSpell check its activeSelf so no panel advances while the
	/// retry prompt is up.
	/// </summary>
	private GameObject TimeGaugeController, tryAgain;

	/// <summary>
	/// A permutation of 1 to 4 from getRandomLabelNumber; each value names a quiz button group, and
	/// random02 is the group holding the correct meaning, which ValidationAnswer compares against.
	/// </summary>
	private int random01, random02, random03, random04;

	/// <summary>
	/// The three wrong meanings shown beside the correct one in the quiz.
	/// </summary>
	private string Study04_Str_01, Study04_Str_02, Study04_Str_03;
	
	/// <summary>
	/// Index in Replace_Answer_spell of the character the learner must pick next; it is set back to
	/// 0 for each new word, on retry and on skip.
	/// </summary>
	private int no = 0;
	/// <summary>
	/// The current word as shown on its cube's English face; Replace_Answer_spell drops the spaces
	/// so multi-word entries are spelled letter by letter, and Answer_Hangul is the text of the
	/// translation face.
	/// </summary>
	private string Answer_spell;
	private string Replace_Answer_spell;
	private string Answer_Hangul;

	/// <summary>
	/// Camera target for ZoomIn, set in OnOpenFinished from aX and aY for the cube's grid slot; mZ
	/// is always set to -1.07 there.
	/// </summary>
	private float mX = 0f;
	private float mY = 0f;
	private float mZ = 0f;
	
	private GameObject targetCube;
	/// <summary>
	/// Index into list and arrData of the word being studied: the cube number parsed from its name
	/// plus cubePlusNumber.
	/// </summary>
	private int cubeIndex = 0;
	/// <summary>
	/// Grows by 8 each time the grid moves to the next batch of words, so cube 1 maps to word 9,
	/// then 17, and so on.
	/// </summary>
	private int cubePlusNumber = 0;
	
	private GameObject currentStudy;
	/// <summary>
	/// nextNumber is the list position of the word to play next. For positions past 8, calNumber is
	/// the grid slot, nextNumber minus minusNumber: at 9 the offset becomes 8 and the slot is 1, at
	/// 16 the slot is 8, and at 17 the offset becomes 16 and the slot is 1 again.
	/// </summary>
	private int nextNumber = 0;
	private int minusNumber = 0;
	private int calNumber = 0;
	/// <summary>
	/// Last list index written onto the grid; starts at 8 for words 0 to 8 and is raised by
	/// CubeEffect for each new batch.
	/// </summary>
	private int nextLength = 8;
	
	/// <summary>
	/// Number of cubes filled at load: the word count, capped at 9.
	/// </summary>
	private int count = 0;
	/// <summary>
	/// True while a word is in its study panels; OnOpenFinished only sets up a word when it is
	/// false, and each path that finishes a word sets it back to false before advancing.
	/// </summary>
	private bool isProcess = false;
	/// <summary>
	/// Set once StartCube finishes; NextSeq only advances nextNumber when it is set, and the
	/// end-of-word handlers then go on to the next word without waiting for the whole grid to be
	/// played.
	/// </summary>
	private bool isAutoPlay = false;
	/// <summary>
	/// True when any word has a non-empty origin. The centre cube is then painted red, its word
	/// goes through the intro panel, and the score averages divide by one word fewer.
	/// </summary>
	private bool isWordRoot = false;
	
	/// <summary>
	/// Cube textures: red marks the root cube, brown a word that has been played, ivory a freshly
	/// loaded cube; isNextTable compares materials against red and brown to decide whether the grid
	/// is done.
	/// </summary>
	public Texture red;
	public Texture yellow;
	public Texture brown;
	public Texture ivory;
	
	private string GameMode;

	private const float VOCA_MIN_SECOND = 1.5f;
	/// <summary>
	/// Seconds per letter used for the timer length in BASIC and EXPERT mode; see SetTimegaugeTime.
	/// </summary>
	private const float VOCA_SPELL_BASIC_SECOND = 1.5f;
	private const float VOCA_SPELL_EXPERT_SECOND = 1f;
	
	/// <summary>
	/// TOTAL_LIFE_GAUGE is the timer length for one life on the current word; WORD_TOTAL_TIME is
	/// three times that, the budget across three lives, used to turn remaining time into a
	/// percentage.
	/// </summary>
	private float TOTAL_LIFE_GAUGE = 0f;
	private float WORD_TOTAL_TIME = 0f;
	
	private string goods_code;
	private string chapter_code;
	private string goods_name;
	/// <summary>
	/// Code of the word on screen, read from the list when the game is paused.
	/// </summary>
	private string chap_sent_cd;
	/// <summary>
	/// Comma-separated chap_sent_cd values of every word, built in getWord and sent with each
	/// result.
	/// </summary>
	private string chap_sent_cd_list;
	
	/// <summary>
	/// Running sum of per-word time percentages added in StartStudy06; the averaged string is what
	/// the result request carries.
	/// </summary>
	private float s4_score = 0;

	private string s4_score_avg = "0";
	
	/// <summary>
	/// Tallies sent with the result: clickCount counts every spelling attempt, word_spell_count the
	/// letters of fully spelled words, comboCount the combo total gathered at each completed word.
	/// </summary>
	private int correct_count = 0;
	private int clickCount = 0;
	private int comboCount = 0;
	private int feverCount = 0;
	private int word_spell_count = 0;
	private int word_count = 0;

	/// <summary>
	/// Sum of the avg_score values returned by the speaking panel; averaged over the scored words
	/// in NextSeq.
	/// </summary>
	private int s6_score = 0;
	private string s6_score_avg = "0";
	
	/// <summary>
	/// Tween length for cube and button rotations; the 0.35-second waits in SwipeHangul and
	/// SwipeEnglish match it.
	/// </summary>
	private float durationTime = 0.35f;
	
	private string level_mode = "";
	
	/// <summary>
	/// Base life count that VocaSendResult adjusts by the lives lost.
	/// </summary>
	private int lifeCount = 3;
	
	private string chapter_number = "";
	private string _chapter_name = "";
	private string total_chapter_count = "";
	/// <summary>
	/// Difficulty factor from Rule.GoodsLevel that scales the timer length per letter.
	/// </summary>
	private float goods_level = 0f;
	
	// 1차원 배열에는 x값,
	private float[] aX = { -0.015f, -0.52f, -0.015f, 0.492f, 0.492f, 0.492f, -0.015f, -0.52f, -0.52f };
	
	// z값은 항상 -1.07f
	// 2차원 배열에는 y값
	private float[] aY = { -0.006f, 0.5f, 0.5f, 0.5f, -0.006f, -0.514f, -0.514f, -0.514f, -0.006f };
	
	/// <summary>
	/// list is the raw server array and arrData a copy made in getWord; both are indexed by the
	/// same word position and hold Hashtables.
	/// </summary>
	private IList list;
	private ArrayList arrData;

	private ComboManager comboManager = null;
	
	#region Sound Variable
	private AudioSource mp3Source;
	#endregion

	/// <summary>
	/// Tracks spelling progress for the current word; rebuilt in OnOpenFinished from Answer_spell
	/// and reset on retry or skip.
	/// </summary>
	VocaWordInfo _wordInfo;

	/// <summary>
	/// While true, Update forwards typed characters to ValidationSpell; it is on only while the
	/// spelling panel waits for input.
	/// </summary>
	bool _isPcModeStudy5State;
	/// <summary>
	/// Keeps the keyboard state across a pause so OnClickPauseExit can restore it.
	/// </summary>
	bool _pausedPcModeStudy5State;

	public GameObject PcModeKeyboardIcon;

	/// <summary>
	/// Set by Update before a typed character is checked; while true, ValidationSpell skips fading
	/// in the o and x markers on the buttons.
	/// </summary>
	public bool IsKeyboardPress;

	/// <summary>
	/// Quiz time-outs and fever starts counted over the run; NextSeq multiplies s4_score by 0.8 per
	/// time-out and 1.1 per fever before averaging.
	/// </summary>
	int _s4TryagainCount;
	int _s4FeverCount;

    /// <summary>
    /// Measures play time for the run_time parameter; paused on time-over and pause, resumed on
    /// retry and pause exit.
    /// </summary>
    private StudyRunTimeCalculator _runtime;
    /// <summary>
    /// Seconds added to the 4-second penalty for a wrong spelling pick: -2 under the kid bomb type,
    /// so the penalty becomes 2 seconds.
    /// </summary>
    private float KidSecond;
	#endregion

	#region Awake
	/// <summary>
	/// Runs before Start: switches the session channel to VOCAING, which OnDestroy switches back to
	/// IN_MAIN, and zeroes every counter and flag so a reloaded scene begins a fresh run.
	/// </summary>
	private void Awake() {
		BattleSocketManager.ChangeChannelState(SessionStateType.VOCAING);
		
		this.isProcess = false;
		this.isAutoPlay = false;
		this.isWordRoot = false;
		
		this.nextNumber = 0;
		this.calNumber = 0;
		this.nextLength = 8;
		this.count = 0;
		
		this.cubeIndex = 0;
		this.cubePlusNumber = 0;

		this.correct_count = 0;
		this.clickCount = 0;
		this.comboCount = 0;
		this.feverCount = 0;
		
		this.word_spell_count = 0;
		_s4TryagainCount = 0;
		_s4FeverCount = 0;

		this.word_count = 0;

		this.s6_score = 0;
		this.s4_score = 0;
		
		this.s6_score_avg = "0";
		
		this.level_mode = "";
		this.lifeCount = 3;
		
		this.chapter_number = "";
		this.total_chapter_count = "";
		this.goods_level = 0f;
		////////////////////////////////////////

		PcModeKeyboardIcon.SetActive(false);
		
		this.arrData = new ArrayList();

		if( ValueManager.getInstance != null )
		{
			ValueManager.getInstance.hashValue["study_kind"] = "voca";
		}

		// The company option lookup falls back to an empty string, so a missing key leaves
		// KidSecond at 0.
		if( ExtensionMethods.getObject(ValueManager.getInstance.OnCompanyOption, "speed_voca_bomb_type", "").ToString().Equals("kid") )
		{
			KidSecond = -2f;
		}
		else
		{
			KidSecond = 0f;
		}
	}
	#endregion
	
	/// <summary>
	/// Creates and starts the play-time timer before Init so run_time covers the whole scene.
	/// </summary>
	private void Start() {

		_runtime = new StudyRunTimeCalculator();
		_runtime.Start();

		// sound stop 
		SoundManager.StopNoLoopingSound();
		this.Init ();
	}
	
	#region Init	
	/// <summary>
	/// Binds the scene objects by name, reads the goods and chapter codes from the shared
	/// ValueManager hash and the mode from PlayerPrefs, then restarts the timer gauge.
	/// Transform.Find returns null for a missing child, so a renamed object fails here at the
	/// .gameObject access.
	/// </summary>
	private void Init () {

		// object find
		this.contentPanel 	= GameObject.Find("ContentPanel");
		this._mainCamera 		= GameObject.FindGameObjectWithTag("MainCamera");
		this.MainContents 	= GameObject.Find("VocaCube");
		this.TimeGaugeController = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause"); 
		this.mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();

		// 0Cube is the centre of the grid; it holds word 0 and is the root cube when isWordRoot is
		// set.
		this.centerCube = MainContents.transform.Find("0Cube").gameObject;

		this.Study01 = contentPanel.transform.Find("01Study").gameObject;
		this.Study02 = contentPanel.transform.Find("02Study").gameObject;
		this.Study03 = contentPanel.transform.Find("03Study").gameObject;

		this.Study04 = contentPanel.transform.Find("04Study").gameObject;	
		this.Study05 = contentPanel.transform.Find("05Study").gameObject;
		this.Study06 = contentPanel.transform.Find("06Study").gameObject;

		// These first bindings are replaced with the tagged spell labels after each correct pick
		// in ValidationSpell.
		this.Spell_Label_01 = Study05.transform.Find( "AnswerBtn01" ).transform.Find( "Label" ).GetComponent<UILabel>();
		this.Spell_Label_02 = Study05.transform.Find( "AnswerBtn02" ).transform.Find( "Label" ).GetComponent<UILabel>();

		_isPcModeStudy5State = false;
		PcModeKeyboardIcon.SetActive( false );

		goods_code = ValueManager.getInstance.hashValue[ "goods_code" ].ToString();
		goods_name = ValueManager.getInstance.hashValue[ "goods_name" ].ToString();
		chapter_code = ValueManager.getInstance.hashValue[ "chapter_code" ].ToString();
		
		// Only BASIC and EXPERT are handled downstream; for any other value StartStudy01 shows
		// nothing for ordinary cubes and SetTimegaugeTime keeps the previous timer length.
		level_mode = PlayerPrefs.GetString( "VOCA_MODE" );
		
		TimeGaugeController.SendMessage("ReStartTimeGauage");
	}

	/**
		global event 등록
	*/
	IEnumerator EventRegister()
	{
		// subScript에 등록하기
		Study_TimeGauage_Manager.OnClickReplay += new EventHandler(OnClickReplay);
		// Every handler added here is a static event subscription and OnDestroy removes each one;
		// removing a freshly built delegate works because delegates compare equal by target and
		// method.
		Study_TimeGauage_Manager.OnClickItem += new EventHandler(OnClickItem);
		Study_TimeGauage_Manager.OnClickMode += new EventHandler(OnClickMode);
		Study_TimeGauage_Manager.OnClickTutorial += new EventHandler(OnClickTutorial);
		Study_TimeGauage_Manager.TimeGauageOver += new EventHandler(TimeGauageOver);
		Study_TimeGauage_Manager.OnClickPause += new EventHandler(OnClickPause);
		Study_TimeGauage_Manager.OnClickPauseExit += new EventHandler(OnClickPauseExit);
		
		Study_TryAgain_Manager.TryAgain_Next += new EventHandler(TryAgainNext);
		Study_TryAgain_Manager.TryAgain_Replay += new EventHandler(TryAgainReplay);
		
		ComboManager.ComboFinished += new EventHandler(ComboFinished);
		ComboManager.FeverStart += new EventHandler(FeverStart);

		MissionReward.MissionRewardEnd += new EventHandler(MissionRewardEnd);
				
		//타이머 UI 설정
		Study_TimeGauage_Manager.ht_label_setting = new Hashtable() {
														{"GameName"			,	"Vocabulary"},
														{"NowChapterNumber"	,	this.chapter_number},
														{"TotalChapterNumber",	this.total_chapter_count},
														{"ChapterName"		,	this.goods_name},
														{"GameMode"			,	this.level_mode},
														{"chapter_code"		,	this.chapter_code},
														{"chap_serv_type"	,	"VO"},
														{"goods_code"		,	this.goods_code},
														{"chap_sent_cd"		,	this.chap_sent_cd},
														};
		
		// The label hashtable above copies the chapter values at this moment, which is why
		// EventRegister runs at the end of LoadData, after chapter_number and total_chapter_count
		// are filled.
		Study_TimeGauage_Manager.isItemState = true;
		yield return null;
	}
	#endregion
	
	#region Command
	/// <summary>
	/// Awaits the whole of LoadData, event registration included, before showing the ReadyGo
	/// prefab; ReadyGoEnd then calls GameSettings, which starts the cubes.
	/// </summary>
	IEnumerator SetReadygo() {
		// Init normally fills these codes; they are re-read only if it has not.
		if(string.IsNullOrEmpty(goods_code)) {
			goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
			goods_name = ValueManager.getInstance.hashValue["goods_name"].ToString();
			chapter_code = ValueManager.getInstance.hashValue["chapter_code"].ToString();
		}
		
		yield return StartCoroutine ("LoadData", "tp4004");
		
		GameObject obj = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
		obj.GetComponent<ReadyGoInit>().setLabel(this.chapter_number, this._chapter_name);
		
		/// <summary>
		/// readyGO에서 이벤트 처리가 필요해서 등록 하였습니다.
		/// </summary>
		ReadyGoInit.ReadyGoEnd += new EventHandler(ReadyGoEnd);
	}
	
	/// <summary>
	/// Requests the chapter word list with the given job id. On result code 0000 it stores chapter
	/// details, the goods level and the list, sets word_count and count, detects a word root and
	/// writes the grid labels; any other code shows the server message. On both success and failure
	/// it then dismisses the indicator, resets the MP3 pitch and registers the event handlers.
	/// </summary>
	IEnumerator LoadData( string jobId ) {
		this.StartIndicator();
		Hashtable parameters = new Hashtable ();
		parameters.Add ("goods_code", goods_code);
		parameters.Add ("chapter_code", chapter_code);
		parameters.Add ("country_code", ValueManager.getInstance.OnCountryCode);

        // WWWRetry may retry the request, so the final WWW is read back from the wrapper after
        // isResult completes.
        WWW www = WWWFactory.create(jobId, parameters);
        var www_retry = new WWWRetry(www, jobId, parameters);
        yield return StartCoroutine(WWWFactory.isResult(www_retry));
        www = www_retry.WWW;
        if (string.IsNullOrEmpty(www.error))
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                StartCoroutine("DismissIndicator");
                this.showAlert("COM_MSG_SYSTEM_FAILURE");
                throw new Exception(www.error);
            }
            else
            {

                Hashtable result_hash = JSonUtils.JSONStringToHashtable(www.text.ToString());

                if (result_hash.get("result_code", "").ToString().Equals("0000"))
                {
                    Hashtable chapter_info = (Hashtable)result_hash["chapter_info"];
                    // Missing chapter fields fall back to chapter 1 and an empty name and count.
                    this.chapter_number = chapter_info.getObject("chapter_number", "1").ToString();
                    this._chapter_name = chapter_info.getObject("chapter_name", "").ToString();
                    this.total_chapter_count = chapter_info.getObject("total_chapter_count", "").ToString();

                    Hashtable goods_info = (ExtensionMethods.getObject(result_hash, "goods_info", new Hashtable()) as Hashtable);
                    // The goods level must be a single character, default C; char.Parse throws on
                    // a longer or empty string.
                    this.goods_level = Rule.GoodsLevel(char.Parse(goods_info.getObject("goods_level", "C").ToString()));

                    this.list = result_hash["list"] as IList;
                    
                    // With Arabic as the interface language, each translation is rewritten in
                    // place through ConvertToArabic before any label uses it.
                    if (PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()))
                    {
                        foreach (Hashtable item in this.list)
                        {
                            item["l_trans_sent_kr"] = (item.getObject("l_trans_sent_kr", "") ?? "").ToString().ConvertToArabic();
                        }
                    }

                    this.word_count = list.Count;
                    // Only nine cubes exist, so count caps at 9: 12 words give count 9 and 5 words
                    // give count 5.
                    if (this.word_count > 8)
                    {
                        this.count = 9;
                    }
                    else
                    {
                        this.count = this.word_count;
                    }

                    // isOrigin must run before StartCube reads isWordRoot to colour the centre
                    // cube.
                    this.isOrigin();
                    this.getWord(this.list);
                }
                else
                {
                    this.showAlert(((Hashtable)result_hash).get("result_message", "").ToString());
                }
            }
        }
        else
        {
            this.showAlert("COM_MSG_SYSTEM_FAILURE");
        }
        StartCoroutine("DismissIndicator");
        
        yield return new WaitForSeconds(0.2f);
        SoundManager.TweenPitchTo(mp3Source, 1f, 0);
		// Registration happens only here, after the data arrives, so the timer labels see the
		// loaded chapter values.
		yield return StartCoroutine("EventRegister");
	}
	
	/// <summary>
	/// Sets isWordRoot when any word has a non-empty origin, stopping at the first one; it never
	/// clears the flag.
	/// </summary>
	private void isOrigin() {
		for (int i = 0; i < this.list.Count; i++) {
			if (!((Hashtable) list[i]).getObject( "origin", "").ToString().Equals("")) {
				this.isWordRoot = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Copies the list into arrData, writes the first count words onto cubes 0 to count-1, and
	/// collects the sentence codes.
	/// </summary>
	private void getWord(IList mList) {
		foreach (Hashtable item in mList) {
			arrData.Add(item);
		}

		string temp = "";
		string transTemp = "";
		for (int i = 0; i < this.count; i++)
		{
			Hashtable wordItem = (Hashtable)arrData [i];
			temp = wordItem.getObject("eng_sentence", "").ToString();
			transTemp = wordItem.getObject("l_trans_sent_kr", "").ToString();
			
			// Each cube has an English face (ScaleObject/Label) and a translation face
			// (ScaleObject02/HLabel); the spelling and speaking steps rotate the cube between
			// them.
			MainContents.transform.Find ( i.ToString() + "Cube").Find("ScaleObject").Find("Label").GetComponent<UILabel>().text = temp;
			MainContents.transform.Find ( i.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().text = transTemp;
		}
		
		// chap_sent_cd_list starts null and string concatenation treats null as empty, so codes A,
		// B and C become A,B,C with no comma after the last word.
		for (int i = 0; i < this.word_count; i++) {
			Hashtable ht = (Hashtable)arrData [i];
			if (ht["chap_sent_cd"] != null) {
				if (i == this.word_count  - 1) {
					chap_sent_cd_list += ht.getObject("chap_sent_cd", "").ToString(); 
				}
				else {
					chap_sent_cd_list += ht.getObject("chap_sent_cd", "").ToString() + ",";
				}
			}
		}
	}

	/// <summary>
	/// Reveals all nine cubes, one every 0.1 seconds, prepares the Calbezo translation labels for
	/// JP, then after one second turns on autoplay and plays the centre cube. With no words it
	/// shows a content error whose OK button runs MoveToMy.
	/// </summary>
	IEnumerator StartCube(){

		// Marks the ready-go as done; OnClickReplay sets it back to YES before reloading the
		// scene.
		PlayerPrefs.SetString("VC_IS_READY_GO", "NO");

		if( count > 0 )
		{
			for(int i = 0; i < 9; i ++)
			{
				// 0.1초 간격으로 큐브를 생성
				yield return new WaitForSeconds(0.1f);

				// 큐브 보이게
				MainContents.transform.Find ( i.ToString() + "Cube").gameObject.SetActive(true);
				
				// 단어가루트일 경우에는 첫번째 큐브 색상 빨간색
				if ( this.isWordRoot == true ) {
					this.centerCube.GetComponent<Renderer>().material.mainTexture = this.red;
				}
			}
			
			// 0번 큐브 애니메이션 완료 후 자동 실행
			string hanglue = "";
			GameObject target = null;

			for(int i = 0; i < count; i ++)
			{

				Hashtable ht = (Hashtable)arrData[i];

				ht.getObject("eng_sentence", "").ToString();
				hanglue = ht.getObject("l_trans_sent_kr", "").ToString();

				// For JP the plain translation label is made transparent and the cube's Calbezo
				// label is filled, turned to face the translation side, moved to DiceLayer and
				// styled, then hidden until StartStudy05 shows it.
				if ( ValueManager.getInstance.OnCountryCode == "JP" ) {
					
					MainContents.transform.Find ( i.ToString() + "Cube" ).Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().color = Vector4.zero;
					target = MainContents.transform.Find ( i.ToString() + "Cube" ).Find("ScaleObject02").Find("CalbezoLabelParent_Cube_" + i.ToString() ).gameObject;
					target.SetActive (true);
					
					target.SendMessage( "setLabel", hanglue );
					
					target.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 270, 0));
					ChangeLayersRecursively ( target.transform, "DiceLayer" );
					
					OnCalbezoCubeLabelSetting ( target.transform );
				
					// Single-line text sits further back the longer it is, e.g. a
					// CalbezoWordLength of 4 gives z -1.4; each line change raises it by 0.5, e.g.
					// two line changes give y 0.7 at z -1.9.
					int lineCount = target.GetComponent<Calbezo_Explain>().LineChangeCount;
					if ( lineCount == 0 ) {
						target.transform.localPosition = new Vector3 ( 0, -0.3f, -(target.GetComponent<Calbezo_Explain>().CalbezoWordLength * 0.35f));
					}
					else {
						target.transform.localPosition = new Vector3 ( 0, -0.3f + lineCount * 0.5f, -1.9f);
					}
					target.SetActive (false);	
				}
			}

			yield return new WaitForSeconds(1f);
			// isAutoPlay must be set before AutoPlay so NextSeq advances nextNumber after each
			// word.
			this.isAutoPlay = true;
			StartCoroutine("AutoPlay", this.centerCube);
		}
		else
		{
			this.showAlert("COM_MSG_CONTENTS_ERROR", "MoveToMy");
			Consts.bDetailView = false;
		}
	}

	/// <summary>
	/// Sets the layer on the transform and all of its descendants, depth first.
	/// </summary>
	private void ChangeLayersRecursively(Transform trans, string name) {
		trans.gameObject.layer = LayerMask.NameToLayer (name);
		foreach (Transform child in trans) {
			ChangeLayersRecursively(child, name);
		}
	}
	
	/// <summary>
	/// For a cube's Calbezo parent it paints Label_1, Label_2 and every other label below black in
	/// Calbezo_120Font; the CalbezoWord(Clone) child must exist or Find returns null and this
	/// throws. For every node, including those without the marker in the name, the first label in
	/// its subtree gets an outline, and the method recurses into each child.
	/// </summary>
	private void OnCalbezoCubeLabelSetting ( Transform trans ) {
		if ( trans.name.Contains ("CalbezoLabelParent_Cube_") ) {
			UILabel label_0 = trans.Find ( "CalbezoWord(Clone)" ).transform.Find ( "Label_1" ).GetComponent<UILabel>();
			UILabel label_1 = trans.Find ( "CalbezoWord(Clone)" ).transform.Find ( "Label_2" ).GetComponent<UILabel>();
			
			label_0.color = new Vector4( 0f, 0f, 0f, 1f );
			label_0.bitmapFont = Calbezo_120Font;

			label_1.color = new Vector4( 0f, 0f, 0f, 1f );
			label_1.bitmapFont = Calbezo_120Font;
			
			UILabel[] labelArray = trans.gameObject.GetComponentsInChildren<UILabel>();

			foreach ( UILabel temp in labelArray ) {
				temp.color = new Vector4( 0f, 0f, 0f, 1f );
				temp.bitmapFont = Calbezo_120Font;
			}
		}
		
		if ( trans.GetComponentInChildren<UILabel>() != null )
			trans.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Outline;
		
		foreach (Transform child in trans) {
			OnCalbezoCubeLabelSetting(child);
		}
	}
	
	/// <summary>
	/// One-shot callback from MP3Player once the word's audio opens: both handlers are removed so
	/// the next AutoPlay can add them again without doubling. When no word is in progress it sets
	/// cubeIndex, marks the cube, zooms onto its grid slot, reads the spelling and translation from
	/// the cube and starts StartStudy01.
	/// </summary>
	private void OnOpenFinished(object sender, EventArgs e) {
		MP3Player.OnPlayError -= new EventHandler(OnPlayError);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);

		if( isProcess == false )
		{
			this.cubeIndex = int.Parse(targetCube.name.Replace("Cube", ""));

			// Maps a grid slot back to a list position: slot 3 with cubePlusNumber 8 gives word
			// 11.
			cubeIndex += this.cubePlusNumber;
			
			// setCubeColor runs while isProcess is still false, so a non-root cube gets the brown
			// texture here, which isNextTable later counts as played.
			setCubeColor(targetCube);
			
			// Slots 0 to 8 map to camera positions in aX and aY; from word 9 on the slot is
			// calNumber. Slot 4, for example, gives x 0.492 and y -0.006.
			if( nextNumber > 8 )
			{
				this.mX = aX [this.calNumber];
				this.mY = aY [this.calNumber];
			}
			else
			{
				this.mX = aX [this.nextNumber];
				this.mY = aY [this.nextNumber];
			}
	
			this.mZ = -1.07f;
			
			ZoomIn(this.mX, this.mY, this.mZ);
			
			//spell answer
			this.Answer_spell  = targetCube.transform.Find ( "ScaleObject" ).Find ( "Label" ).GetComponent<UILabel>().text;
			this.Replace_Answer_spell = this.Answer_spell.Replace (" ", "");
			this.Answer_Hangul = targetCube.transform.Find ( "ScaleObject02" ).Find ( "HLabel" ).GetComponent<UILabel>().text;

			_wordInfo = new VocaWordInfo( Answer_spell );
		}
		
		// The gauge is restarted and resized for the word's spelling length every time audio
		// opens, even when a word is already in progress.
		TimeGaugeController.SendMessage("ReStartTimeGauage");
		this.SetTimegaugeTime (cubeIndex);
		
		if( isProcess == false )
		{
			isProcess = true;
			no = 0;
			StartCoroutine("StartStudy01");
		}

		SoundManager.TweenPitchTo(mp3Source, 1f, 0);
	}
	
	/// <summary>
	/// Removes both handlers and shows the MP3 error popup, whose OK runs OnSoundErrorNextPlay.
	/// </summary>
	private void OnPlayError(object sender, EventArgs e) {
		MP3Player.OnPlayError -= new EventHandler(OnPlayError);
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		
		OnShowPopup( "COM_MSG_MP3_ERROR" );
	}
	

	/// <summary>
	/// The OK button calls OnSoundErrorNextPlay on this object, which reports the missing file and
	/// leaves the scene.
	/// </summary>
	private void OnShowPopup( string msg ) {
		PopupManager.AlertWindow( PopupManager.Hash(new object[] {
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", this.gameObject,
			"Event_OK_Message", "OnSoundErrorNextPlay",
			"Set_Label", msg
		}) );
	}
	
	private void OnSoundErrorNextPlay() {
		StartCoroutine( initErrorReportSend() );
	}
	
	/// <summary>
	/// Posts an MP3-not-found report for this goods and chapter, then loads the library main scene;
	/// a request error throws before the scene change.
	/// </summary>
	IEnumerator initErrorReportSend() {
		
		Hashtable parameters = new Hashtable ();
		parameters.Add ("goods_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue,"goods_code","").ToString());
		parameters.Add ("chapter_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue,"chapter_code","").ToString());
		parameters.Add ("chap_serv_type", "VO");
		parameters.Add ("chap_sent_cd_list", "");
		parameters.Add ("division", "S");
		parameters.Add ("report_content", "MP3 Not found.");
		
		WWW www = WWWFactory.create("tp4030", parameters);
        var www_retry = new WWWRetry(www, "tp4030", parameters);
        yield return StartCoroutine(WWWFactory.isResult(www_retry));
        www = www_retry.WWW;
		if (!string.IsNullOrEmpty(www.error)) {
            throw new Exception(www.error);
		}

		if( SceneManager.getInstance() != null )
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
	}
	
	/// <summary>
	/// Starts audio for the word at nextNumber. targetCube is replaced only when no word is in
	/// progress, and both MP3Player handlers are added before Open so the OnOpenFinished callback
	/// is not missed. A missing file shows the error popup instead.
	/// </summary>
	IEnumerator AutoPlay(GameObject target) {
		
		if( isProcess == false )
			this.targetCube = target;

		Hashtable ht = (Hashtable)list[nextNumber];

		if ( ht != null ) {
			
			MP3Player.OnPlayError += new EventHandler(OnPlayError);
			MP3Player.OnOpenFinished += new EventHandler(OnOpenFinished);

			string goods_code_path = "";
			if( ValueManager.getInstance != null )
			{
				goods_code_path = ValueManager.getInstance.hashValue["goods_code"].ToString();
			}

			string mp3_nm = ht.getObject( "sound_nm", "" ).ToString();
			// The path joins the contents root, the goods code folder and the sound file name.
			string mp3FilePath = Consts.contentsRootPath + goods_code_path + System.IO.Path.DirectorySeparatorChar + mp3_nm;

			if( System.IO.File.Exists(mp3FilePath) )
			{
				MP3Player.Open( mp3FilePath );
			}
			else
			{
				//파일 없음
				OnShowPopup( "COM_MSG_MP3_ERROR" );
			}
			
		} else {
			OnShowPopup( "COM_MSG_MP3_ERROR" );
		}
		yield return null;
	}

	/// <summary>
	/// Opens a panel with a 0.15-second scale-up from 1%, records it as currentStudy for the
	/// time-over, retry and skip handlers, mutes the study BGM for the speaking panel and copies
	/// the word into the panel's Label child if it has one.
	/// </summary>
	private void ShowGame(GameObject target) {
		target.SetActive(true);
		currentStudy = target;
		
		AudioSource vocaSource = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
		if ( target == this.Study06 && vocaSource != null ) {
			SoundManager.TweenVolumeTo( vocaSource, 0f, 0f );
		}
		if ( target.transform.Find ( "Label" ) != null ) {
			target.transform.Find ( "Label" ).GetComponent<UILabel>().text = this.Answer_spell;
		}
		
		target.transform.localScale = 0.01f * Vector3.one;

		TweenScale.Begin(target, 0.15f, Vector3.one);
	}

	/// <summary>
	/// Chooses the first panel for a word. The root cube, when a root exists, gets the intro panel
	/// with its translation, sound and the origin and synonym of the first item carrying an origin
	/// key. In BASIC mode other words go to the example panel, or to the meaning panel when both
	/// example fields are blank; in EXPERT mode they go straight to the quiz.
	/// </summary>
	private IEnumerator StartStudy01() {
		this.statusBtn.SetActive (false);
		if ( this.targetCube == this.centerCube && this.isWordRoot ) {
			this.ShowGame(this.Study01);
			
			if ( ValueManager.getInstance.OnCountryCode == "JP" ) {
				this.Study01.transform.Find ( "Description" ).GetComponent<UILabel>().text = "";
				
				this.OnCalbezoLabelSetting ( CalbezoLabelParent_St01, CalbezoMaxWidth_St01, this.Answer_Hangul );
			}
			else {
				this.Study01.transform.Find ( "Description" ).GetComponent<UILabel>().text = this.Answer_Hangul;
			}
			
			Hashtable ht = (Hashtable)list[this.cubeIndex];
			if( ht != null ) {
				Study01.SendMessage("Init", ht.getObject( "sound_nm", "" ).ToString());	
			}
			
			for( int i = 0; i < this.arrData.Count; i ++ ){
				Hashtable item = ( Hashtable )arrData [i];
				if( item["origin"] != null ){
					this.originLabel.text = item.getObject("origin", "").ToString();
					this.synonymLabel.text = item.getObject("synonym", "").ToString();
					break;
				}
			}
		
		}
		else {
			Hashtable item = ( Hashtable )arrData [this.cubeIndex];
			string exa = item.getObject ( "exam", "" ).ToString();
			string exaT = item.getObject ( "exam_trans", "" ).ToString();

			if ( this.level_mode.Equals("BASIC") ) {
				if ( exa.Trim().Equals("") && exaT.Trim().Equals("") ) {
					this.ZoomIn( this.mX, this.mY, this.mZ );
					yield return new WaitForSeconds(0.25f);
					this.StartStudy03 ();
				}
				else {
					this.StartStudy02 ( item );
				}
			}
			else if ( this.level_mode.Equals("EXPERT") ) {
				StartCoroutine(this.StartStudy04());
			}
		}
	}

	/// <summary>
	/// Called when the intro panel ends: it closes the panel, zooms out, frees the word and moves
	/// on, at once under autoplay and otherwise only once every cube is played.
	/// </summary>
	private void bridgeToNext() {
		Study01.SetActive(false);
		this.ZoomOut ();
		
		this.isProcess = false;

		if(this.isAutoPlay) {
			StartCoroutine("NextSeq");
		}
		else {
			if(this.isNextTable()) {
				StartCoroutine("NextSeq");
			}
		}
	}

	/// <summary>
	/// Moves from the example panel to the meaning panel.
	/// </summary>
	private void bridgeToStudy03() {
		Study02.SetActive (false);
		this.StartStudy03 ();
	}
	
	//////////////////STUDY 02///////////////////
	private void StartStudy02(Hashtable hash) {
		this.statusBtn.SetActive (false);
		ShowGame(Study02);

		//Image load
		Hashtable ht = (Hashtable)hash;
		Study02.BroadcastMessage( "LoadTextureFromFile", ht.getObject( "image_nm", "" ).ToString() );
		Debug.Log("보카 이미지 ============="+ht.getObject( "image_nm", "" ).ToString());

		if( ht != null )
		{
			Study02.SendMessage("Init", ht.getObject( "exam_sound", "" ).ToString());	
		}

		if ( ValueManager.getInstance.OnCountryCode == "JP" ) {
			EngDescription.text = ht.getObject ( "exam", "" ).ToString();
			this.OnCalbezoLabelSetting ( CalbezoLabelParent_St02, CalbezoMaxWidth_St02, ht.getObject ( "exam_trans", "" ).ToString() );
		}
		else {
			EngDescription.text = ht.getObject ( "exam", "" ).ToString();
			HDescription.text = ht.getObject ( "exam_trans", "" ).ToString();
		}
	}
	
	//////////////////STUDY 03///////////////////
	private void StartStudy03(){
		this.statusBtn.SetActive (false);
		ShowGame(this.Study03);

		Hashtable ht = (Hashtable)arrData [this.cubeIndex];
		
		if( ht != null ) {
			Study03.SendMessage( "Init", ht );
		}
		
		synonymLabelStudy03.text = ht.getObject ( "synonym", "" ).ToString();

		if ( ValueManager.getInstance.OnCountryCode == "JP" ) {
			this.OnCalbezoLabelSetting ( CalbezoLabelParent_St03, CalbezoMaxWidth_St03, ht["l_trans_sent_kr"].ToString() );
		}
		else {
			Study03.transform.Find ( "Description" ).GetComponent<UILabel>().text = ht.getObject ( "l_trans_sent_kr", "" ).ToString();
		}
	}
	
	/// <summary>
	/// Draws 1 to 4 until it finds one not yet used, giving a random permutation; Range(1,5) on
	/// ints excludes 5. Draws 3, 3, 1, 4, 2 give 3, 1, 4, 2.
	/// </summary>
	private IEnumerator getRandomLabelNumber() {
		int[] resultArray = new int[4];
		int temp = 0;
		bool flag = false;
		
	    for (int i=0; i < 4; i++)
	    {
	        flag = true;
	        while(flag)
	        {
	            temp = UnityEngine.Random.Range(1,5);
	            flag = false;
	            
	            for(int j = 0; j < i; j++ )
	            {
	                if(resultArray[j] == temp)
	                {
	                    flag = true;
	                    break;
	                }
	            }
	        }
	        resultArray[i] = temp;
	    }
	    
	    this.random01 = resultArray[0];
	    this.random02 = resultArray[1];
	    this.random03 = resultArray[2];
	    this.random04 = resultArray[3];
			
		yield return null;
	}
	
	//////////////////STUDY 04///////////////////
	private IEnumerator StartStudy04() {
		this.ChangeSprite("icon_quiz");
		this.statusBtn.SetActive (true);
		
		this.StartCoroutine ("RotationStatusButton");
		yield return new WaitForSeconds(0.3f);
		
		TimeGaugeController.SendMessage("StartTimeGauage");
		
		// StartCoroutine runs a coroutine up to its first yield at once, and getRandomLabelNumber
		// sets its fields before yielding, so the lines below already see the new permutation.
		StartCoroutine("getRandomLabelNumber");

		// Distractors come from the other words among the first count list entries; arr[3] needs
		// at least four of them. With count 9 and cubeIndex 2, arr is 0, 1, 3, 4 and so on, and
		// words 4, 3 and 1 are used.
		ArrayList arr = new ArrayList ();
		for ( int i = 0; i < count; i ++ ) {
			if ( i != this.cubeIndex ) {
				arr.Add ( i );
			}
		}

		this.Study04_Str_01 = ((Hashtable)arrData[(int)arr[3]])["l_trans_sent_kr"].ToString();
		this.Study04_Str_02 = ((Hashtable)arrData[(int)arr[2]])["l_trans_sent_kr"].ToString();
		this.Study04_Str_03 = ((Hashtable)arrData[(int)arr[1]])["l_trans_sent_kr"].ToString();
		
		ShowGame(this.Study04);

		this.setEnableStudy04Btn ( true );

		if ( ValueManager.getInstance.OnCountryCode == "JP" ) {
			// In JP mode the correct text goes to parent random02 - 1, that parent is removed from
			// the local list, and the remaining three take the distractors in order.
			ArrayList arr1 = new ArrayList();
			
			arr1.Add ( this.CalbezoLabelParent_St04_01 );
			arr1.Add ( this.CalbezoLabelParent_St04_02 );
			arr1.Add ( this.CalbezoLabelParent_St04_03 );
			arr1.Add ( this.CalbezoLabelParent_St04_04 );
			
			(arr1[this.random02-1] as GameObject).SendMessage( "setLabel", this.Answer_Hangul );
			this.OnCalbezoCubeLabelSetting( (arr1[this.random02-1] as GameObject).transform );
			arr1.RemoveAt ( this.random02-1 );
			
			(arr1[0] as GameObject).SendMessage( "setLabel", this.Study04_Str_01 );
			(arr1[1] as GameObject).SendMessage( "setLabel", this.Study04_Str_02 );
			(arr1[2] as GameObject).SendMessage( "setLabel", this.Study04_Str_03 );

			for ( int i = 0; i < arr1.Count; i ++ ) {
				this.OnCalbezoCubeLabelSetting ( (arr1[i] as GameObject).transform );
			}
		}
		else {
			// Group0 plus random02 holds the correct meaning; ValidationAnswer later compares the
			// pressed group number with random02.
			Study04.transform.Find ( "_ButtonArea" ).Find ( "Group0" + this.random01.ToString() ).Find ( "Button" ).Find ( "Label" ).GetComponent<UILabel>().text = this.Study04_Str_01;
			Study04.transform.Find ( "_ButtonArea" ).Find ( "Group0" + this.random02.ToString() ).Find ( "Button" ).Find ( "Label" ).GetComponent<UILabel>().text = this.Answer_Hangul;
			Study04.transform.Find ( "_ButtonArea" ).Find ( "Group0" + this.random03.ToString() ).Find ( "Button" ).Find ( "Label" ).GetComponent<UILabel>().text = this.Study04_Str_02;
			Study04.transform.Find ( "_ButtonArea" ).Find ( "Group0" + this.random04.ToString() ).Find ( "Button" ).Find ( "Label" ).GetComponent<UILabel>().text = this.Study04_Str_03;
		}
		
		Hashtable ht = (Hashtable)arrData [this.cubeIndex];
		Study04.transform.Find ( "Label" ).GetComponent<UILabel>().text = ht.getObject( "eng_sentence", "" ).ToString();
	}
	
	//////////////////STUDY 05///////////////////
	private IEnumerator StartStudy05() {

		currentStudy.SetActive(false);
		ComboManager.getInstance.Init ();

		TimeGaugeController.SendMessage("PauseTimeGauage");
		
		this.ChangeSprite("icon_spelling");
		this.statusBtn.SetActive (true);

		ZoomOut();
		StartCoroutine("RotationStatusButton");
		
		int target = 0;

		// Words past 8 sit in grid slot calNumber, earlier ones in slot nextNumber.
		if( this.nextNumber > 8 )
		{
			target = this.calNumber;
		}
		else
		{
			target = this.nextNumber;
		}

		MainContents.transform.Find ( target.ToString() + "Cube" ).Find("ScaleObject02").Find("HLabel").gameObject.SetActive(true);
		MainContents.transform.Find ( target.ToString() + "Cube" ).Find("ScaleObject").Find("Label").gameObject.SetActive(false);
		MainContents.transform.Find ( target.ToString() + "Cube" ).Find("ScaleObject02").Find ( "CalbezoLabelParent_Cube_" + target.ToString() ).gameObject.SetActive(true);
		
		// SwipeHangul turns the cube 90 degrees so the translation face shows; this coroutine
		// waits for it before the one-second pause.
		yield return StartCoroutine("SwipeHangul", MainContents.transform.Find ( target.ToString() + "Cube").gameObject);
		yield return new WaitForSeconds(1f);
		
		this.ZoomIn( this.mX, this.mY, this.mZ );

		TimeGaugeController.SendMessage("StartTimeGauage");
		
		ShowGame(this.Study05);

		this.setEnableStudy05Btn(true);

		if ( ValueManager.getInstance.OnCountryCode == "JP" ) {
			Study05.transform.Find ( "Label" ).GetComponent<UILabel>().text = "";
			this.OnCalbezoLabelSetting ( CalbezoLabelParent_St05, CalbezoMaxWidth_St05, this.Answer_Hangul );
		}
		else {
			Study05.transform.Find ( "Label" ).GetComponent<UILabel>().text = this.Answer_Hangul;
		}
		int mNumber = this.getRandomNumber();

		this.Spell_Label_01.text = this.Replace_Answer_spell[no].ToString();
		this.Spell_Label_02.text = this.Replace_Answer_spell[mNumber].ToString();

		_isPcModeStudy5State = true;
		PcModeKeyboardIcon.SetActive( true );
	}
	
	/// <summary>
	/// Picks the index of a distractor character for the two spelling buttons. Longer words loop
	/// until an index differs from no and holds a different character, e.g. cat with no 0 gives 1
	/// or 2. A one-letter word returns 0, the same character; a two-letter word returns the other
	/// index without comparing characters.
	/// </summary>
	private int getRandomNumber() {
		int length = this.Replace_Answer_spell.Length;
		int resultNumber = 0;
		
		if( length > 2 )
		{
			while (true) {
				// Range's upper bound is exclusive, so passing length lets every character be chosen as a
				// distractor. A word whose other letters all equal the expected one never exits
				// this loop, for example "aaa".
				resultNumber = UnityEngine.Random.Range(0, length );
				if ( this.no != resultNumber ) {
					if ( !this.Replace_Answer_spell[this.no].ToString().Equals(this.Replace_Answer_spell[resultNumber].ToString()) ) {
						break;
					}
				}
			}
		}
		else if ( length == 1 ) {
			resultNumber = 0;
		}
		else {
			if ( this.no == 0 ) {
				resultNumber = 1;
			}
			else {
				resultNumber = 0;
			}	
		}
		
		return resultNumber;
	}
		
	
	//////////////////STUDY 06///////////////////
	private IEnumerator StartStudy06() {
		_isPcModeStudy5State = false;
		PcModeKeyboardIcon.SetActive(false);
		// STUDY05 타이머 스탑
		TimeGaugeController.SendMessage("PauseTimeGauage");

		float lifeTime = 0f;
		float lifeFullTime = 0f;
		if(Study_TimeGauage_Manager.iLifeCount == 2)
		{
			lifeFullTime = this.TOTAL_LIFE_GAUGE;
		}
		else if(Study_TimeGauage_Manager.iLifeCount == 3)
		{
			lifeFullTime = this.TOTAL_LIFE_GAUGE * 2;
		}

		lifeTime = this.TOTAL_LIFE_GAUGE - Study_TimeGauage_Manager.fNowTime + lifeFullTime;
		this.s4_score += (lifeTime / this.WORD_TOTAL_TIME) * 100;
		Study05.SetActive(false);
		
		this.ChangeSprite("icon_mike");
		this.statusBtn.SetActive (true);
		StartCoroutine("RotationStatusButton");
		ZoomOut();
		
		int target = 0;
		
		if( this.nextNumber > 8 )
		{
			target = this.calNumber;
		}
		else
		{
			target = this.nextNumber;
		}
		
		// Turns the cube back toward its English face and hides the translation labels shown for
		// spelling.
		MainContents.transform.Find ( target.ToString() + "Cube" ).Find("ScaleObject02").Find("HLabel").gameObject.SetActive(false);
		MainContents.transform.Find ( target.ToString() + "Cube" ).Find("ScaleObject").Find("Label").gameObject.SetActive(true);
		MainContents.transform.Find ( target.ToString() + "Cube" ).Find("ScaleObject02").Find ( "CalbezoLabelParent_Cube_" + target.ToString() ).gameObject.SetActive(false);
		
		yield return StartCoroutine("SwipeEnglish", MainContents.transform.Find ( target.ToString() + "Cube").gameObject);
		yield return new WaitForSeconds(1.5f);

		this.ZoomIn( this.mX, this.mY, this.mZ );
		ShowGame(this.Study06);
		
		this.HideBottom();
		
		// The speaking panel's Init receives the whole word entry.
		Hashtable ht = (Hashtable)list[this.cubeIndex];
		Study06.SendMessage( "Init", ht );
		
		Study06.transform.Find ( "Contents/Label" ).GetComponent<UILabel>().text = this.Answer_spell;

		if ( ValueManager.getInstance.OnCountryCode == "JP" ) {
			Study06.transform.Find ( "Contents/Description" ).GetComponent<UILabel>().text = "";

			this.OnCalbezoLabelSetting ( CalbezoLabelParent_St06, CalbezoMaxWidth_St06, Answer_Hangul );
		}
		else {
			Study06.transform.Find ( "Contents/Description" ).GetComponent<UILabel>().text = Answer_Hangul;
		}
		yield return null;
	}
	
	/// <summary>
	/// Moves to the next word. Positions under 9 play their own cube; from 9 on, the first word of
	/// each batch shifts the offsets by 8, a finished grid is refilled by CubeEffect and the slot's
	/// cube is played. Past the last word it computes the averages and sends the result.
	/// </summary>
	private IEnumerator NextSeq() {
		
		if(isAutoPlay)
			nextNumber ++;
	
		if( nextNumber < arrData.Count ) {

			if( nextNumber < 9 ) {
				yield return StartCoroutine("AutoPlay", MainContents.transform.Find(nextNumber.ToString() + "Cube").gameObject);
			}
			else if( nextNumber >= 9 ) {
				// True at 9, 17, 25 and so on, the first word of each new batch.
				if( ( nextNumber - 1 ) % 8 == 0 )
				{
					this.cubePlusNumber += 8;
					this.minusNumber += 8;
				}

				this.calNumber = nextNumber - this.minusNumber;
				if ( this.calNumber >= 0 ) {	
					if(this.isNextTable())
						yield return StartCoroutine("CubeEffect");
					
					if(isAutoPlay)
						yield return StartCoroutine("NextCube");
				}
			}
		}
		else {

			// The root word only has the intro panel, so it is left out of the average.
			float scoreCount =  isWordRoot ? word_count - 1 : word_count;

			// tryagain 횟수만큼 차감(0.8제곱)
			for(int i = 0; i < _s4TryagainCount; i++) {
				s4_score = s4_score * 0.8f;
			}
			// fevertime 횟수만큼 가산(1.1제곱)
			for(int i = 0; i < _s4FeverCount; i++) {
				s4_score = s4_score * 1.1f;
			}

			// Example: s4_score 400 with one time-out and one fever becomes 400 * 0.8 * 1.1 = 352,
			// and over 5 words the average is 70.4; averages above 100 are capped.
			this.s4_score_avg = (this.s4_score / scoreCount).ToString();

			if(Convert.ToSingle(this.s4_score_avg)  > 100)
			{
				this.s4_score_avg = "100";
			}

			this.s6_score_avg = ( this.s6_score / scoreCount ).ToString();
		
			StartCoroutine ( "VocaSendResult", "tp4021" );
		}
	}
	
	/// <summary>
	/// Posts the completed run's counts and averages. Mission clears in the reply take priority and
	/// show their popup; otherwise result code 0000 with result_yn Y goes to the chapter clear
	/// scene after half a second, N shows the retry panel with the point deduction, and any other
	/// code shows the server message.
	/// </summary>
	IEnumerator VocaSendResult( string jobId ) {
		
		this.StartIndicator();
		int new_fever = ComboManager.getInstance.feverCount;
		// The fever count sent is never below 1.
		new_fever = new_fever == 0 ? 1 : new_fever;

		int life_remain_cnt = Study_TimeGauage_Manager.iLifeCount;

		// 남은 생명 수 최소 감소 1
		int life_remain_dp = life_remain_cnt == 3 ? 0 : -3 + life_remain_cnt;
		// With lifeCount 3, life_remain is 3 when no life is lost, 2 after one loss (dp -1) and 1
		// after two (dp -2).
		int life_remain = this.lifeCount + life_remain_dp;

		Hashtable parameters = new Hashtable ();
		parameters.Add ("goods_code", this.goods_code);
		parameters.Add ("chapter_code", this.chapter_code);
		parameters.Add ("chap_sent_cd_list", this.chap_sent_cd_list);
		parameters.Add ("word_count", this.word_count);
		parameters.Add ("run_time", _runtime.Stop ());
		// Remaining time is the gauge total scaled by 1000 minus runLifeTime.
		parameters.Add ("remain_time", (Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime).ToString ());
		parameters.Add ("remain_life", life_remain);
		parameters.Add ("remain_life_dp", life_remain_cnt);

		parameters.Add ("combo", this.comboCount);
		parameters.Add ("fever", new_fever);
		parameters.Add ("s4_score", this.s4_score_avg);

		parameters.Add ("correct_count", this.correct_count);
		parameters.Add ("s5click_count", this.clickCount);
		parameters.Add ("s5spell_count", this.word_spell_count);
		
		parameters.Add ("s6_score", this.s6_score_avg);

		parameters.Add ("complete_yn", "Y");
        
		WWW www = WWWFactory.create(jobId, parameters);
        var www_retry = new WWWRetry(www, jobId, parameters);
        yield return StartCoroutine(WWWFactory.isResult(www_retry));
        www = www_retry.WWW;
        if (string.IsNullOrEmpty(www.error))
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                StartCoroutine("DismissIndicator");
                this.showAlert("COM_MSG_SYSTEM_FAILURE");
                throw new Exception(www.error);
            }
            else
            {
                var result_hash = JSonUtils.JSONStringToHashtable(www.text.ToString());

                string result_code = "";
                string result_message = "";
                string result_yn = "";
                string point = "";
                IList mission_clear_list = null;
                if (result_hash != null)
                {
                    result_code = result_hash.getObject("result_code", "").ToString();
                    result_message = result_hash.getObject("result_message", "").ToString();
                    result_yn = result_hash.getObject("result_yn", "N").ToString();
                    point = result_hash.getObject("remove_point", "0").ToString();
                    mission_clear_list = result_hash.getObject("mission_clear_list", new ArrayList()) as IList;

                    // getObject falls back to an empty list, so a reply without missions takes the
                    // result-code branch.
                    if (mission_clear_list.Count > 0)
                    {
                        MissionClearPopup(mission_clear_list);
                    }
                    else if (result_code.Equals("0000"))
                    {
                        if (result_yn.Equals("Y"))
                        {
                            // ChapterClear Step1
                            yield return new WaitForSeconds(0.5f);
                            ChapterClear();
                        }
                        else if (result_yn.Equals("N"))
                        {
                            GameObject tryAgain = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>().TryAgain;
                            tryAgain.SetActive(true);
                            tryAgain.GetComponent<Study_TryAgain_Manager>().label.text = "-" + point;
                        }
                    }
                    else
                    {
                        this.showAlert(result_message);
                    }
                }
            }
        }
        else
        {
            this.showAlert("COM_MSG_SYSTEM_FAILURE");
        }
        StartCoroutine("DismissIndicator");
	}
	
	/// <summary>
	/// Returns true when every cube from 1 to count-1 is brown and cube 0 is red (with a word root)
	/// or brown. count keeps its load-time value, so cubes not refilled in a short last batch stay
	/// brown and still pass.
	/// </summary>
	private bool isNextTable() {
		bool resultFlag = true;
		
		for (int i = 1; i < this.count; i ++) {
			if ( MainContents.transform.Find(i.ToString() + "Cube").GetComponent<Renderer>().material.mainTexture != this.brown ) {
				resultFlag = false;
				break;
			}
		}
		
		if ( isWordRoot ) {
			if ( this.MainContents.transform.Find("0Cube").GetComponent<Renderer>().material.mainTexture != this.red ) {
				resultFlag = false;
			}
		}		
		else {
			if ( MainContents.transform.Find("0Cube").GetComponent<Renderer>().material.mainTexture != this.brown ) {
				resultFlag = false;
			}
		}
		
		return resultFlag;
	}
	
	/// <summary>
	/// Loads the next batch into cubes 1 upward: nextLength grows by 8, or by the words left, and
	/// positions nextNumber to nextLength inclusive are written. With 12 words and nextNumber 9,
	/// nextLength goes from 8 to 11 and words 9 to 11 fill cubes 1 to 3.
	/// </summary>
	private IEnumerator CubeEffect() {
		
		this.ZoomOut();
		
		if ( arrData.Count - nextNumber > 8) {
			nextLength += 8;
		} else {
			nextLength += arrData.Count - nextNumber;
		}
		
		int num = 0;

		string temp = "";
		string transTemp = "";
		for(int i = nextNumber; i <= nextLength; i++ ) {

			num += 1;
			
			Hashtable ht = (Hashtable)arrData[i];
			
			temp = ht.getObject("eng_sentence", "").ToString();
			transTemp = ht.getObject("l_trans_sent_kr", "").ToString();

			MainContents.transform.Find ( num.ToString() + "Cube").Find("ScaleObject").Find("Label").GetComponent<UILabel>().text = temp;
			MainContents.transform.Find ( num.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().text = transTemp;
			
			GameObject CubeObj = MainContents.transform.Find(num.ToString() + "Cube").gameObject;
			
			// 큐브 초기화
			CubeObj.transform.localRotation = Quaternion.Euler (new Vector3(0,-90,0));
			// Ivory clears the brown mark, so isNextTable waits for the new batch; each cube is
			// turned away and rotated back in, 0.2 seconds apart.
			CubeObj.GetComponent<Renderer>().material.mainTexture = this.ivory;
			TweenRotation.Begin (CubeObj, durationTime, Quaternion.Euler (new Vector3 (0, 0, 0)));
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Plays the cube at grid slot calNumber after a short delay.
	/// </summary>
	private IEnumerator NextCube() {
		
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("AutoPlay", MainContents.transform.Find(calNumber.ToString() + "Cube").gameObject);
	}
	
	/// <summary>
	/// Colours targetCube yellow while a word is in progress and brown otherwise; the centre cube
	/// keeps its red when a word root exists.
	/// </summary>
	private void setCubeColor(GameObject cube) {
		if(cube != null) {

			// word root가 처음 on일 경우
			if ( cube == this.centerCube ) {
				if ( !isWordRoot ) {
					if (this.isProcess) {
						targetCube.GetComponent<Renderer>().material.mainTexture = this.yellow;
					}
					else {
						targetCube.GetComponent<Renderer>().material.mainTexture = this.brown;
					}
				}
			}
			else
			{
				if(this.isProcess) {
					targetCube.GetComponent<Renderer>().material.mainTexture = this.yellow;
				}
				else {
					targetCube.GetComponent<Renderer>().material.mainTexture = this.brown;
				}
			}
			
			
		}
	}

	private IEnumerator SwipeHangul(GameObject cube) {
		TweenRotation.Begin (cube, durationTime, Quaternion.Euler (new Vector3 (0, 90, 0)));
		yield return new WaitForSeconds(0.35f);
	}
	
	private IEnumerator SwipeEnglish(GameObject cube) {
		TweenRotation.Begin (cube, durationTime, Quaternion.Euler (new Vector3 (0, 0, 0)));
		yield return new WaitForSeconds(0.35f);
	}
	
	/// <summary>
	/// Spins the status button in four 90-degree steps, 0.25 seconds apart; sums of 90 are exact in
	/// float, so the loop ends at 360.
	/// </summary>
	private IEnumerator RotationStatusButton() {
		
		float angle = 0f;
		do
		{
			angle += 90f;
			TweenRotation.Begin (this.statusBtn, durationTime, Quaternion.Euler (new Vector3 (0, angle, 0)));
			yield return new WaitForSeconds(0.25f);
		} while(angle != 360f);
	}
	
	//////////////////FUNCITON///////////////////
	private void ValidationAnswer(string idx) {
		
		int target = int.Parse (idx);
		
		TweenAlpha.Begin ( GameObject.Find("04Study").transform.Find("_AnswerImg").gameObject, 0f, 0f, 0f );
		TweenAlpha.Begin ( GameObject.Find("04Study").transform.Find("_IncorrectImg").gameObject, 0f, 0f, 0f);
		// 보기버튼 비활성화
		setEnableStudy04Btn ( false );
		
		if( target == this.random02 ) {
			SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
			TweenAlpha.Begin ( GameObject.Find("04Study").transform.Find("_AnswerImg").gameObject, 0.3f, 1f, 0f );
			StartCoroutine ("hiddenO");
		}
		else {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin ( GameObject.Find("04Study").transform.Find("_IncorrectImg").gameObject, 0.3f, 1f, 0f);
			StartCoroutine ("hiddenX");
		}
	}

	/// <summary>
	/// Enables or disables the four quiz button colliders only while the quiz panel is active,
	/// tweening them back to white when enabling.
	/// </summary>
	private void setEnableStudy04Btn(bool isCollider) {
		if(Study04.activeSelf)
		{
			for ( int i = 1; i < 5; i ++ ) {
				Study04.transform.Find ( "_ButtonArea").Find ( "Group0" + i.ToString() ).Find ( "Button" ).GetComponent<Collider>().enabled = isCollider;
				if(isCollider)
				{
					TweenColor.Begin(Study04.transform.Find ( "_ButtonArea").Find ( "Group0" + i.ToString() ).Find ( "Button" ).gameObject, 0.1f, Color.white);
				}
			}
		}
	}
	
	/// <summary>
	/// Asks the timer gauge to deduct t seconds.
	/// </summary>
	private void MinusTime(float t) {
		TimeGaugeController.SendMessage("MinusTimeGauage", t);
	}

	/// <summary>
	/// After the correct-answer marker fades, moves to spelling unless the retry panel has appeared
	/// meanwhile.
	/// </summary>
	private IEnumerator hiddenO() {
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin (GameObject.Find("04Study").transform.Find("_AnswerImg").gameObject, 0.2f, 0f, 0f);
		yield return new WaitForSeconds(0.5f);
		if( !this.tryAgain.activeSelf )
			yield return StartCoroutine("StartStudy05");
	}
	
	/// <summary>
	/// A wrong quiz answer costs 6 seconds and pauses the gauge; unless the retry panel is up, the
	/// word is then reviewed through the example or meaning panel, as in BASIC mode.
	/// </summary>
	private IEnumerator hiddenX() {
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin (GameObject.Find("04Study").transform.Find("_IncorrectImg").gameObject, 0.2f, 0f, 0f);
		MinusTime(6f);
		TimeGaugeController.SendMessage("PauseTimeGauage");
		
		yield return new WaitForSeconds(0.5f);
		if( !this.tryAgain.activeSelf) {
			this.currentStudy.SetActive (false);

			Hashtable ht = (Hashtable)arrData[this.cubeIndex];

			string exaT = ht.getObject ( "exam_trans", "" ).ToString();
			string exa = ht.getObject ( "exam", "" ).ToString();

			if ( exa.Trim().Equals("") && exaT.Trim().Equals("") ) {
				this.StartStudy03 ();
			}
			else {
				this.StartStudy02 ( ht );
			}
		}
	}
	
	/// <summary>
	/// inputString holds the characters typed this frame; frames with Enter held are ignored, and
	/// each other non-empty frame is checked as one string.
	/// </summary>
	void Update()
	{
		// 스펠링 문자용
		if(!string.IsNullOrEmpty( UnityEngine.Input.inputString) && _isPcModeStudy5State)
		{
			if( Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter) ) {
				return;
			}
			IsKeyboardPress = true;
			StartCoroutine( ValidationSpell(UnityEngine.Input.inputString) );
		}
	}

	/// <summary>
	/// Checks one spelling pick against _wordInfo. A wrong pick breaks the combo, marks the
	/// distractor button and costs 4 seconds plus KidSecond. A right pick extends the combo and
	/// appends the next shown text to the answer label; when the word is complete it waits 0.55
	/// seconds and opens speaking unless the retry panel is up, otherwise it advances no and deals
	/// new buttons.
	/// </summary>
	private IEnumerator ValidationSpell(string spell) {
		clickCount ++;
		int length = this.Replace_Answer_spell.Length;
		int mNumber = 0;
		int target = 0;
		
		// The marker buttons are found by name across the scene, and both markers on both buttons
		// are reset before the new result shows.
		for ( int i = 1; i < 3; i ++ ) {
			TweenAlpha.Begin ( GameObject.Find("AnswerBtn0" + i.ToString()).transform.Find("o").gameObject, 0f, 0f, 0f);
			TweenAlpha.Begin ( GameObject.Find("AnswerBtn0" + i.ToString()).transform.Find("x").gameObject, 0f, 0f, 0f);
		}
		
		int random1 = 0;
		int random2 = 0;
		
		if ( !_wordInfo.EqualsChar( spell ) ) {
			ComboManager.getInstance.IncorrectAnswer();
			if (IsKeyboardPress == false)
			{
				TweenAlpha.Begin( Spell_Label_02.transform.parent.Find( "x" ).gameObject, 0.5f, 1f, 0f );
			}
			StartCoroutine("hiddenOX2");
			MinusTime(4f + KidSecond);
		}
		else {
			ComboManager.getInstance.CorrectAnswer();
			if (IsKeyboardPress == false)
			{
				TweenAlpha.Begin( Spell_Label_01.transform.parent.Find( "o" ).gameObject, 0.3f, 1f, 0f );
			}
			// The answer label is cleared on the first correct character so text from the last
			// word does not remain.
			if ( _wordInfo.GetCurrentIndex() == 0 ) {
				Spell_Answer_Label.GetComponent<UILabel>().text = "";
			}
			_wordInfo.NextChar();
			Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();
			
			StartCoroutine("hiddenOX2");
			
			if ( _wordInfo.IsCompleted() ) {
				_isPcModeStudy5State = false;
				// word_spell_count grows by the full word length once the word is done.
				word_spell_count += _wordInfo._correctWord.Length;
				this.setEnableStudy05Btn(false);
				yield return new WaitForSeconds(0.55f);
				if( !this.tryAgain.activeSelf) {
					int cCount = ComboManager.getInstance.comboCount;
					
					this.comboCount += cCount;

					Spell_Answer_Label.text = "";

			        StartCoroutine ("StartStudy06");
					yield break;
				}
				else {
					yield return false;
				}
			}
			
			// no stops at the last index, so Replace_Answer_spell[no] stays in range.
			if ( no < length - 1 ) {
				no ++;
			}
		
			mNumber = getRandomNumber();

			// Range(1,3) yields 1 or 2 and the loop repeats until the two differ, so the pair is
			// (1,2) or (2,1), swapping which tagged label shows the correct character.
			do {
				random1 = UnityEngine.Random.Range(1,3);
				random2 = UnityEngine.Random.Range(1,3);
				
			} while (random1 == random2);
			
			Spell_Label_01 = GameObject.FindGameObjectWithTag ( "spell_label_0" + random1.ToString()).GetComponent<UILabel>(); 
			Spell_Label_02 = GameObject.FindGameObjectWithTag ( "spell_label_0" + random2.ToString()).GetComponent<UILabel>();
			
			Spell_Label_01.text = Replace_Answer_spell[no].ToString();
			Spell_Label_02.text = Replace_Answer_spell[mNumber].ToString();
		}
	}

	/// <summary>
	/// Enables or disables the two spelling button colliders only while the spelling panel is
	/// active, tweening them to white when enabling.
	/// </summary>
	private void setEnableStudy05Btn(bool isCollider) {
		if(Study05.activeSelf)
		{
			for ( int i = 1; i < 3; i ++ ) {
				Study05.transform.Find ( "AnswerBtn0" + i.ToString() ).GetComponent<Collider>().enabled = isCollider;
				if(isCollider)
				{
					TweenColor.Begin(Study05.transform.Find ( "AnswerBtn0" + i.ToString() ).gameObject, 0.1f, Color.white);
				}
			}
		}
	}

	/// <summary>
	/// Fades all four o and x markers out 0.2 seconds after a pick.
	/// </summary>
	private IEnumerator hiddenOX2() { 
		
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin ( Spell_Label_01.transform.parent.Find ( "o" ).gameObject, 0.2f, 0f, 0f);
		TweenAlpha.Begin ( Spell_Label_01.transform.parent.Find ( "x" ).gameObject, 0.2f, 0f, 0f);
		TweenAlpha.Begin ( Spell_Label_02.transform.parent.Find ( "o" ).gameObject, 0.2f, 0f, 0f);
		TweenAlpha.Begin ( Spell_Label_02.transform.parent.Find ( "x" ).gameObject, 0.2f, 0f, 0f);
	}
	
	#endregion
	
	/// <summary>
	/// Sets the status icon and resizes it to the sprite's pixel size.
	/// </summary>
	private void ChangeSprite(string mSpriteName) {
		this.statusSprite.spriteName = mSpriteName;
		this.statusSprite.MakePixelPerfect ();
	}
	
	#region StudyS06

	// 학습결과 타이틀 이미지 셋팅 ( next_time 이미지 세팅 )
	private void S6TitleImageSetting() {
		
		// Moves the contents up, shows the hidden result area and sets the next-time title.
		this.Study06.transform.Find ( "Contents" ).localPosition = new Vector3(0f,100f,0f);
		
		this.Study06.transform.Find ( "Hidden" ).gameObject.SetActive (true);
		
		this.S6_RESULT_LABEL_IMAGE.spriteName = "h5_title_nexttime";
	}
	
	// StudyS06에서 S5와 S6에서 켜지는 정보
	private IEnumerator showBottom( Hashtable ht ) {
		// Shows the speaking result for one word: restores the study BGM to 0.3 volume, adds
		// avg_score to s6_score, picks a title by score band and, after 3 seconds, closes the
		// panel, marks the cube and moves on as bridgeToNext does.
		AudioSource vocaSource = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
		if ( vocaSource != null ) {
			SoundManager.TweenVolumeTo( vocaSource, 0.3f, 0f );
		}
		
		// avg_score must be an integer string; a null hashtable counts as 0.
		int avg_score = ht != null ? int.Parse(ht.getObject ( "avg_score", "0" ).ToString()) : 0;
		this.s6_score += avg_score;
		
		this.Study06.transform.Find ( "Contents" ).Find ("Slider").gameObject.SetActive(false);

		this.Study06.transform.Find ( "Hidden" ).gameObject.SetActive (true);
		
		// Bands: 90 and up give title 01, 80 to 89 title 02, 70 to 79 title 03, 60 to 69 title 04,
		// anything lower title 05; a score of 85 gives result_title_02.
		if ( avg_score >= 90 ) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_01";
		}
		else if ( avg_score >= 80 && avg_score < 90 ) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_02";
		}
		else if ( avg_score >= 70 && avg_score < 80 ) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_03";
		}
		else if ( avg_score >= 60 && avg_score < 70 ) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_04";
		}
		else if ( avg_score >= 50 && avg_score < 60 ) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}
		else if ( avg_score >= 0 && avg_score < 50 ) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}
		else {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}
		
		S6_RESULT_LABEL_IMAGE.MakePixelPerfect();
		
		float tempX = this.S6_RESULT_LABEL_IMAGE.transform.localScale.x;
		float tempY = this.S6_RESULT_LABEL_IMAGE.transform.localScale.y;
		
		// MakePixelPerfect resets the scale to the sprite's size, so the 90% shrink has to follow
		// it.
		this.S6_RESULT_LABEL_IMAGE.transform.localScale = new Vector3( tempX * 0.9f, tempY * 0.9f, 1f );

		yield return new WaitForSeconds (3f);
		
		Study06.SetActive(false);
		this.isProcess = false;
		
		this.setCubeColor(this.targetCube);
		ChangeSprite("icon_sound");
		
		if( this.isAutoPlay ) {
			this.StartCoroutine("NextSeq");
		}
		else {
			if( this.isNextTable() ) {
				StartCoroutine("NextSeq");
			}
		}
	}
	
	/// <summary>
	/// Finishes the speaking step without a score, so this word adds 0 to s6_score but still counts
	/// in the average, then moves on like showBottom.
	/// </summary>
	private void noMicrophoneWithNextSeq() {
		Study06.SetActive(false);
		
		this.isProcess = false;
		this.setCubeColor(this.targetCube);
		ChangeSprite("icon_sound");
		
		AudioSource vocaSource = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
		if ( vocaSource != null ) {
			SoundManager.TweenVolumeTo( vocaSource, 0.3f, 0f );
		}
		
		if( this.isAutoPlay ) {
			this.StartCoroutine("NextSeq");
		}
		else {
			if( this.isNextTable() ) {
				StartCoroutine("NextSeq");
			}
		}
	}
	
	// Hidden으로 시작하기
	private void HideBottom() {
		// Returns the speaking panel to its input state: slider shown, result area hidden.
		Study06.transform.Find ( "Contents" ).Find ("Slider").gameObject.SetActive(true);
	
		this.Study06.transform.Find ( "Hidden" ).gameObject.SetActive (false);
	}
	
	// StudyS06(음성인식)에서 건너뛰기
	private IEnumerator ignoreStep() {
		// Skips the rest of the current word from the retry panel's next button: it restores the
		// BGM, marks the cube and undoes the open panel's state before moving on.
		AudioSource vocaSource = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
		if ( vocaSource != null ) {
			SoundManager.TweenVolumeTo( vocaSource, 0.3f, 0f );
		}
		
		this.isProcess = false;
		
		this.setCubeColor(targetCube);

		ChangeSprite("icon_sound");
		if ( currentStudy == this.Study04 ) {
			TweenAlpha.Begin ( GameObject.Find("04Study").transform.Find("_IncorrectImg").gameObject, 0f, 0f, 0f);
		}
		// Leaving spelling resets the word progress and turns all nine cubes back to their English
		// face.
		if ( currentStudy == this.Study05 ) {
			this._wordInfo.Reset ();
			this.no = 0;
			this.Spell_Answer_Label.GetComponent<UILabel>().text = "";

			for(int i = 0; i < 9; i++)
			{
				MainContents.transform.Find ( i.ToString() + "Cube" ).Find("ScaleObject02").Find("HLabel").gameObject.SetActive(false);
				MainContents.transform.Find ( i.ToString() + "Cube" ).Find("ScaleObject").Find("Label").gameObject.SetActive(true);
				MainContents.transform.Find ( i.ToString() + "Cube" ).Find("ScaleObject02").Find ( "CalbezoLabelParent_Cube_" + i.ToString() ).gameObject.SetActive(false);
				
				TweenRotation.Begin ( MainContents.transform.Find ( i.ToString() + "Cube" ).gameObject, this.durationTime, Quaternion.Euler (new Vector3(0,0,0)));
			}
		}
		
		if( currentStudy == this.Study06 ) {
			// StopCoroutine with a name stops coroutines of that name that were started by name on
			// this behaviour.
			StopCoroutine("StartRec");
		}
		
		this.ZoomOut();
		currentStudy.SetActive(false);
		
		if( this.isAutoPlay ) {
			StartCoroutine("NextSeq");
		}
		else {
			if( this.isNextTable() ) {
				StartCoroutine("NextSeq");
			}
		}
		yield return null;
	}
	#endregion
	
	#region Callback
	#region Result
	// STEP4, STEP6 종료여부 확인 saveVocaOx
	private IEnumerator getRemovePoint ( string jobId ) {
		
		// Posts an unfinished run (complete_yn N) with zero time, lives, quiz score and correct
		// count, then shows the retry panel with the remove_point from the reply.
		int new_fever = ComboManager.getInstance.feverCount;
		new_fever = new_fever == 0 ? 1 : new_fever;

		Hashtable parameters = new Hashtable ();
		parameters.Add ("goods_code", this.goods_code);
		parameters.Add ("chapter_code", this.chapter_code);
		parameters.Add ("chap_sent_cd_list", this.chap_sent_cd_list);
		parameters.Add ("word_count", this.word_count);
		parameters.Add ("run_time", _runtime.Stop ());
		parameters.Add ("remain_time", 0);
		parameters.Add ("remain_life", 0);
		parameters.Add ("remain_life_dp", 0);
		parameters.Add ("combo", this.comboCount);
		parameters.Add ("fever", new_fever);
		parameters.Add ("s4_score", "0");
		parameters.Add ("correct_count", 0);
		parameters.Add ("s5click_count", this.clickCount);
		parameters.Add ("s5spell_count", this.word_spell_count);
		parameters.Add ("s6_score", this.s6_score_avg);
		parameters.Add ("complete_yn", "N");

		WWW www = WWWFactory.create(jobId, parameters);
        var www_retry = new WWWRetry(www, jobId, parameters);
        yield return StartCoroutine(WWWFactory.isResult(www_retry));
        www = www_retry.WWW;
        if (string.IsNullOrEmpty(www.error))
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                this.showAlert("COM_MSG_SYSTEM_FAILURE");
                throw new Exception(www.error);
            }
            else
            {
                Hashtable result_hash = JSonUtils.JSONStringToHashtable(www.text.ToString());

                if (result_hash != null)
                {
                    string point = result_hash.getObject("remove_point", "0").ToString();

                    GameObject tryAgain = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>().TryAgain;
                    tryAgain.SetActive(true);
                    tryAgain.GetComponent<Study_TryAgain_Manager>().label.text = "-" + point;
                }

            }
        }
        else
        {
            this.showAlert("COM_MSG_SYSTEM_FAILURE");
        }
	}
	#endregion
	
	#region Timegauage
	/// <summary>
	/// Sets the ready-go flag to YES and reloads the vocabulary scene.
	/// </summary>
	void OnClickReplay(object sender, EventArgs e) {
		PlayerPrefs.SetString("VC_IS_READY_GO", "YES");
		
		// ReStartGame
		if ( SceneManager.getInstance() != null ) {
			SceneManager.getInstance ().LoadScene (Scene.SC_VC.Attribute(), true );
		}
	}
	
	// 미구현
	void OnClickItem(object sender, EventArgs e) {}
	
	
	/// <summary>
	/// Swaps BASIC and EXPERT in PlayerPrefs, logs the new type and reloads the scene, where Init
	/// reads the new mode; any other mode leaves the preference unchanged and sends an empty log.
	/// </summary>
	void OnClickMode(object sender, EventArgs e) 
	{
		Hashtable ht_input = new Hashtable();

		if( level_mode.Equals( "BASIC" ) )
		{
			PlayerPrefs.SetString( "VOCA_MODE", "EXPERT" );
			ht_input.Add("vo_game_type", "EXPERT");
		}
		else if( level_mode.Equals( "EXPERT" ) )
		{
			PlayerPrefs.SetString( "VOCA_MODE", "BASIC" );
			ht_input.Add("vo_game_type", "BASIC");
		}
		StartCoroutine(SavePlayingLog(ht_input));
		// ReStartGame
		if ( SceneManager.getInstance() != null ) {
			SceneManager.getInstance ().LoadScene (Scene.SC_VC.Attribute(), true );
		}
	}

	/// <summary>
	/// Flags TutorialAgain in ValueManager and loads the tutorial scene.
	/// </summary>
	void OnClickTutorial(object sender, EventArgs e) {
		// tutorial inform to study_manager.cs
		if( ValueManager.getInstance != null ){
			ValueManager.getInstance.strValues = "TutorialAgain";
		}
		
		// LoadScene tutorial
		if ( SceneManager.getInstance() != null ) {
			SceneManager.getInstance ().LoadScene (Scene.SC_VC_TUT.Attribute(), true );
		}
	}

	/// <summary>
	/// Runs when the gauge empties: pauses the play timer, stops every coroutine on this behaviour
	/// so no pending panel change fires, clears the markers and buttons of an open quiz or spelling
	/// panel, then requests the point deduction.
	/// </summary>
	void TimeGauageOver(object sender, EventArgs e) {

		_runtime.Pause();

		// 인터넷 에러 코드
		if ( tryAgain.activeSelf ) {
			StopAllCoroutines ();
		}
		
		StopAllCoroutines ();
		
		if( this.currentStudy == this.Study04 ) {
			// Quiz time-outs are counted here for the 0.8 penalty applied at the end.
			_s4TryagainCount++;
			TweenAlpha.Begin ( GameObject.Find("04Study").transform.Find("_AnswerImg").gameObject, 0f, 0f, 0f);
			TweenAlpha.Begin ( GameObject.Find("04Study").transform.Find("_IncorrectImg").gameObject, 0f, 0f, 0f);
			setEnableStudy04Btn ( false );
		}
		else if( this.currentStudy == this.Study05 ) {
			_isPcModeStudy5State = false;
			TweenAlpha.Begin( Spell_Label_01.transform.parent.Find( "o" ).gameObject, 0f, 0f, 0f );
			TweenAlpha.Begin( Spell_Label_01.transform.parent.Find( "x" ).gameObject, 0f, 0f, 0f );
			TweenAlpha.Begin( Spell_Label_02.transform.parent.Find( "o" ).gameObject, 0f, 0f, 0f );
			TweenAlpha.Begin( Spell_Label_02.transform.parent.Find( "x" ).gameObject, 0f, 0f, 0f);
			setEnableStudy05Btn(false);
		}
		else if( this.currentStudy == this.Study06 ) {
			if( Study_TimeGauage_Manager.iLifeCount == 3 ) {
				StopAllCoroutines();
			}
		}

		StartCoroutine ( "getRemovePoint", "tp4021" );
	}
		
	/// <summary>
	/// Saves and disables keyboard spelling, stores the current word's code and pauses whichever of
	/// the example, meaning and speaking panels is open.
	/// </summary>
	void OnClickPause( object sender, EventArgs e) {
		// VC는 따로 생명란에서 pause 호출 gui버튼 뿐임
		_runtime.Pause();
		_pausedPcModeStudy5State = _isPcModeStudy5State;
		_isPcModeStudy5State = false;
		Hashtable ht = (Hashtable)list[this.cubeIndex];
		chap_sent_cd = ht.getObject ( "chap_sent_cd", "" ).ToString();

		if(Study02 != null && Study02.activeSelf == true)
			Study02.SendMessage("SetPause", true);
		if(Study03 != null && Study03.activeSelf == true)
			Study03.SendMessage("SetPause", true);
		if(Study06 != null && Study06.activeSelf == true)
			Study06.SendMessage("SetPause", true);
	}
	
	/// <summary>
	/// Reverses OnClickPause: restores keyboard spelling to its saved state and unpauses the open
	/// panels.
	/// </summary>
	void OnClickPauseExit( object sender, EventArgs e) {
		// VC는 따로 생명란에서 pause 호출 gui버튼 뿐임
		_runtime.Resume();
		_isPcModeStudy5State = _pausedPcModeStudy5State;
		if(Study02 != null && Study02.activeSelf == true)
			Study02.SendMessage("SetPause", false);
		if(Study03 != null && Study03.activeSelf == true)
			Study03.SendMessage("SetPause", false);
		if(Study06 != null && Study06.activeSelf == true)
			Study06.SendMessage("SetPause", false);
	}
	#endregion
	
	#region TimeCalulator
	/// <summary>
	/// Sets the gauge length for the word at index: letters times 1.5 seconds in BASIC or 1 second
	/// in EXPERT, times goods_level, plus 3. A five-letter word at goods_level 1 gets 10.5 in BASIC
	/// and 8 in EXPERT, making WORD_TOTAL_TIME 31.5 or 24; a missing sentence counts as one letter
	/// from the default string.
	/// </summary>
	private void SetTimegaugeTime ( int index ) {
		
		int targetLength = ((Hashtable)this.arrData[index]).getObject("eng_sentence", "0").ToString().Length;
		if ( this.level_mode.Equals("BASIC") ) {
			this.TOTAL_LIFE_GAUGE = ( targetLength * VOCA_SPELL_BASIC_SECOND * goods_level ) + 3f;
			
			Study_TimeGauage_Manager.fTotalTime = this.TOTAL_LIFE_GAUGE;
		}
		else if ( this.level_mode.Equals("EXPERT") ) {
			this.TOTAL_LIFE_GAUGE = ( targetLength * VOCA_SPELL_EXPERT_SECOND * goods_level ) + 3f;
			Study_TimeGauage_Manager.fTotalTime = this.TOTAL_LIFE_GAUGE;
		}
		// 3인칭 하기 때문에 3배 계산
		this.WORD_TOTAL_TIME = ( TOTAL_LIFE_GAUGE * 3f );
	}
	#endregion
	
	#region TryAgainReplay
	/// <summary>
	/// Retry for the open panel: the quiz re-enables its buttons and restarts the gauge, spelling
	/// starts the word over with fresh buttons and combo, and speaking restarts the gauge and
	/// re-initialises the panel.
	/// </summary>
	private void TryAgainReplay(object sender, EventArgs e){
		_runtime.Resume();
		// 현재 진행중인 스터디
		if( currentStudy == this.Study04 ) {
			this.setEnableStudy04Btn( true );
			TimeGaugeController.SendMessage("StartTimeGauage");
		}
		else if( currentStudy == this.Study05 ) {
			_isPcModeStudy5State			= true;
			this.setEnableStudy05Btn ( true );
			ComboManager.getInstance.Init ();
			this.no = 0;
			this._wordInfo.Reset ();
			this.Spell_Answer_Label.GetComponent<UILabel>().text = "";
			
			int mNumber = this.getRandomNumber();
				
			this.Spell_Label_01.text = Replace_Answer_spell[no].ToString();
			this.Spell_Label_02.text = Replace_Answer_spell[mNumber].ToString();
			
			TimeGaugeController.SendMessage("StartTimeGauage");
		}
		else if( currentStudy == this.Study06 ) {
			TimeGaugeController.SendMessage("ReStartTimeGauage");
			Study06.SendMessage("DestroyVocaItem");
			this.HideBottom ();
			Study06.SendMessage("ReInit");
		}
	}
	#endregion
	
	#region TryAgainNext
	/// <summary>
	/// Resumes the play timer and skips the rest of the current word.
	/// </summary>
	private void TryAgainNext(object sender, EventArgs e) {
		_runtime.Resume();
		StartCoroutine(this.ignoreStep());
	}
	#endregion
	
	#region ReadyGo
	private void ReadyGoEnd(object sender, EventArgs e) {
		this.GameSettings();
	}
	
	/// <summary>
	/// Starts the looping study BGM, binds tryAgain, which later steps read, and reveals the cubes.
	/// </summary>
	private void GameSettings() {
		
		SoundManager.PlaySound( Sound.BGM_STU_VC, true );

		this.tryAgain = TimeGaugeController.transform.Find ( "Study_TryAgain(Clone)" ).gameObject;
		StartCoroutine("StartCube");
	}
	
	/// <summary>
	/// Reloads the word list and starts the cubes again without the ReadyGo prefab.
	/// </summary>
	private IEnumerator RestartGame() {
		yield return StartCoroutine("LoadData", "tp4004");

		GameSettings();
	}
	
	#region Combo
	private void ComboFinished(object sender, EventArgs e) {
	
	}
	
	/// <summary>
	/// sender carries the fever amount as a boxed int; the cast throws for anything else.
	/// </summary>
	private void FeverStart(object sender, EventArgs e) {
		// Fever 횟수 측정
		_s4FeverCount++;
		this.feverCount += (int)sender;
	}
	#endregion
	#endregion
	
	#region Move
	/// <summary>
	/// Moves the camera to the cube's position over 0.15 seconds.
	/// </summary>
	void ZoomIn(float x, float y, float z) {
		// -1.07f
		iTween.MoveTo (_mainCamera, iTween.Hash ("x", x, "y", y, "z", z, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
	}
	
	/// <summary>
	/// Returns the camera to the overview position at z -2.
	/// </summary>
	void ZoomOut() {
		iTween.MoveTo (_mainCamera, iTween.Hash ("x", 0f, "y", 0f, "z", -2f, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
	}
	#endregion
	
	#region Popup
	private void showAlert(string msg) {
		PopupManager.AlertWindow( PopupManager.Hash(new object[] {
		  "Controller_Name" , "Prefabs/AlertWindowController",
		  "Set_Label", msg
		}) );
	}
	
	/// <summary>
	/// The OK button calls the method named event_ok on this object.
	/// </summary>
	private void showAlert(string msg, string event_ok) {
		PopupManager.AlertWindow( PopupManager.Hash(new object[] {
		  "Controller_Name" , "Prefabs/AlertWindowController",
		  "Event_OK_Target", this.gameObject,
		  "Event_OK_Message", event_ok,
		  "Set_Label", msg
		}) );
	}
	
	private void MoveToMy() {
		if ( SceneManager.getInstance() != null ) {
			SceneManager.getInstance ().LoadScene (Scene.SC_LIB_MAIN.Attribute());
		}
	}
	
	private void StartIndicator() {
		LoadingManager.IndicatorStart( LoadingManager.Hash(new object[] {
			  "Controller_Name" , "Prefabs/LoadingIndicatorController"}) );
	}
	
	/// <summary>
	/// Hides the loading indicator after half a second.
	/// </summary>
	IEnumerator DismissIndicator() {
		yield return new WaitForSeconds (0.5f);
		LoadingManager.IndicatorStop();
	}
	#endregion
	#endregion
	
	#region MissionComplete
	
	/// <summary>
	/// Shows the mission clear popup; its MissionRewardEnd event leads to ChapterClear.
	/// </summary>
	private void MissionClearPopup(IList list)
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/MissionClear")) as GameObject;
		obj.SendMessage( "MissionClearReward", list );
	}

	private void MissionRewardEnd(object sender, EventArgs e)
	{
		ChapterClear();
	}
	
	#endregion
	
	#region CalbezoLabelSetting
	/// <summary>
	/// Fills a Calbezo label and positions it. Single-line text is centred by its total length: a
	/// length of 200 at x scale 1 sits at x -85 and z -1. Multi-line text starts at half the width
	/// object's x scale.
	/// </summary>
	private void OnCalbezoLabelSetting ( GameObject parent, GameObject width, string str ) {
		parent.SendMessage( "setLabel", str );
		
		if ( parent.GetComponent<Calbezo_Explain>().LineChangeCount == 0 ) {
			float totalCalbezoWordLength = parent.GetComponent<Calbezo_Explain>().CalbezoTotalWordLength;
			parent.transform.localPosition = new Vector3 ( -totalCalbezoWordLength * parent.transform.localScale.x / 2 + 15f, parent.transform.localPosition.y, -1f );
		}
		else {
			parent.transform.localPosition = new Vector3 ( -width.transform.localScale.x / 2, parent.transform.localPosition.y, parent.transform.localPosition.z );
		}
		
		this.OnCalbezoCubeLabelSetting ( parent.transform );
	}
	#endregion
	
	#region ChapterClear
	private void ChapterClear() {
		if ( SceneManager.getInstance() != null ) {
			SceneManager.getInstance ().LoadScene (Scene.SC_CHPTER_CLEAR.Attribute(), true );
		}
	}

	
	#endregion
	
	#region OnDestroy()
	/// <summary>
	/// Stops the play timer and all audio, returns the session channel to IN_MAIN and removes every
	/// static event handler so those events no longer reach this destroyed controller.
	/// </summary>
	void OnDestroy()
	{

		_runtime.Stop();
		BattleSocketManager.ChangeChannelState(SessionStateType.IN_MAIN);

		AudioSource vocaSource = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
		if ( vocaSource != null ) {
			vocaSource.Stop();
		}

		if( mp3Source != null )
		{
			mp3Source.Stop();
			mp3Source.clip = null;
		}

		MP3Player.Stop();

		SoundManager.TweenPitchTo(mp3Source, 1f, 0);
		
		// Event Unregister	
		Study_TimeGauage_Manager.OnClickReplay -= new EventHandler(OnClickReplay);
		Study_TimeGauage_Manager.OnClickItem -= new EventHandler(OnClickItem);
		Study_TimeGauage_Manager.OnClickMode -= new EventHandler(OnClickMode);
		Study_TimeGauage_Manager.OnClickTutorial -= new EventHandler(OnClickTutorial);
		Study_TimeGauage_Manager.TimeGauageOver -= new EventHandler(TimeGauageOver);
		Study_TimeGauage_Manager.OnClickPause -= new EventHandler(OnClickPause);
		Study_TimeGauage_Manager.OnClickPauseExit -= new EventHandler(OnClickPauseExit);
		
		Study_TryAgain_Manager.TryAgain_Next -= new EventHandler(TryAgainNext);
		Study_TryAgain_Manager.TryAgain_Replay -= new EventHandler(TryAgainReplay);
		
		ReadyGoInit.ReadyGoEnd -= new EventHandler(ReadyGoEnd);
		
		ComboManager.ComboFinished -= new EventHandler(ComboFinished);
		ComboManager.FeverStart -= new EventHandler(FeverStart);
		
		MissionReward.MissionRewardEnd -= new EventHandler(MissionRewardEnd);
		
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		MP3Player.OnPlayError -= new EventHandler(OnPlayError);
		
	}
	#endregion

    /// <summary>
    /// Posts the play log built by OnClickMode; a request error throws.
    /// </summary>
    IEnumerator SavePlayingLog( Hashtable ht_input )
    {
        WWW www = WWWFactory.create("tp1053", ht_input);
        var www_retry = new WWWRetry(www, "tp1053", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(www_retry));
        www = www_retry.WWW;
        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }
    }
}

/*
 * Runs one vocabulary mission scene. It loads a chapter's word list from the server, puts up to
 * nine words on cubes, and walks the player through each word in turn. For each word it zooms the
 * camera onto that word's cube and shows a study panel (Study03). It then runs a spelling stage
 * (Study05): letters are picked from buttons in two fixed sequences, followed by randomly chosen
 * mini-games, until _gameInfo.fStarCount is no longer below 5, and then the score is saved.
 * Progress lives in shared fields: nextNumber is the position in the list, cubePlusNumber and
 * calNumber give the block of nine shown on the cubes and the slot within it, and pass_yn_list
 * holds the per-word Y/N flags that save responses update. Control moves through coroutines
 * started by name, SendMessage calls to other scene objects, and static events from the gauge,
 * try-again and score screens; EventRegister subscribes to them after loading and OnDestroy
 * removes them.
 */
using UnityEngine;
using System.Collections;
using System;
using ICSharpCode.SharpZipLib.GZip;
using System.Collections.Generic;
using System.Text;
using NAudio.Wave;
using NAudio;
using com.timecontents.tp.client;
using ArabicSupport;

public class VocaMissionController : MonoBehaviour {
    
    /// <summary>
    /// Used twice: as the pause after a finished answer before scoring, and as the per-letter
    /// seconds factor in SetTimegaugeTime.
    /// </summary>
    private const float VOCA_SPELL_BASIC_SECOND = 0.55f;
    /// <summary>
    /// Lower bound for one third of the life gauge; SetTimegaugeTime substitutes a fixed total when
    /// a short word would fall below it.
    /// </summary>
    private const float VOCA_SPELL_MIN_SECOND = 10f;
	
    /// <summary>
    /// Per-letter multiplier in SetTimegaugeTime, so the gauge total is letters × 0.55 × 13 ×
    /// goods_level.
    /// </summary>
    private const int VOCA_MULTIPLY_NUMBER = 13;
	
	
    private const float TIMEGAUGE_MINUS_TIME = 1.0f;
	
	
    /// <summary>
    /// Duration of every cube and status-button rotation tween; SwipeHangul and SwipeEnglish also
    /// wait exactly this long.
    /// </summary>
    private const float CUBE_ROTATION_TIME = 0.35f;
	
	
    private const int SPELL_TYPE_01 = 1;
	
	
    private const int SPELL_TYPE_02 = 2;
	
	
    private const int SPELL_TYPE_03 = 3;
	
	
        public GameObject grayLayer;

	
        public GameObject statusBtn;

	
        public UISprite statusSprite;

	
        public UILabel spell_mean_label;

	
        public UILabel Spell_Answer_Label;

	
        public UILabel Spell_Bg_Label;

	
        public UIPanel Answer_Panel;

	
        public UIButton AnswerBtn01;

	
        public UIButton AnswerBtn02;

	
        public UIButton AnswerBtn03;

	
        public UISlider starSlider;

	
        public UILabel synonymLabelStudy03;

	
        public UILabel EngDescription;

	
        public UILabel HDescription;

	
        public GameObject TimeGauage_TryAgain;

	
        public Texture red;

	
        /// <summary>
        /// yellow marks the cube being studied and brown a cube that is finished (see
        /// setCubeColor); ivory is applied when cubes are refilled, and isNextTable compares
        /// against brown.
        /// </summary>
        public Texture yellow;

	
        public Texture brown;

	
        public Texture ivory;

	
        /// <summary>
        /// The Calbezo parent and width objects are used when the country code is JP;
        /// OnCalbezoLabelSetting centres a parent from its own word length or from the width
        /// object's x scale.
        /// </summary>
        public GameObject CalbezoLabelParent_St01;

	
        public GameObject CalbezoMaxWidth_St01;

	
        public GameObject CalbezoLabelParent_St02;

	
        public GameObject CalbezoMaxWidth_St02;

	
        public GameObject CalbezoLabelParent_St03;

	
        public GameObject CalbezoMaxWidth_St03;

	
        public GameObject CalbezoLabelParent_St04_01;

	
        public GameObject CalbezoLabelParent_St04_02;

	
        public GameObject CalbezoLabelParent_St04_03;

	
        public GameObject CalbezoLabelParent_St04_04;

	
        public GameObject CalbezoMaxWidth_St04;

	
        public GameObject CalbezoLabelParent_St05;

	
        public GameObject CalbezoMaxWidth_St05;

	
        public GameObject CalbezoLabelParent_St06;

	
        public GameObject CalbezoMaxWidth_St06;

	
        public UIFont Calbezo_120Font;

	
        /// <summary>
        /// Shared label object shown in the O/X meaning and spelling games under JP and fed through
        /// SendMessage("SetLabel").
        /// </summary>
        public GameObject CalbezoLabelParent;

	private UITexture texture;

	private GameObject mainCamera;

	private GameObject contentPanel;

	private GameObject MainContents;

	private GameObject centerCube;

	private GameObject Study01;

	private GameObject Study02;

	private GameObject Study03;

	private GameObject Study04;

	private GameObject Study05;

	private GameObject Study06;

        private GameObject TimeGaugeController;

	private GameObject tryAgain;

	/// <summary>
	/// Index in Replace_Answer_spell of the next letter the player must pick; it is reset to 0
	/// whenever a word is completed, skipped or replayed.
	/// </summary>
	private int no;

	private UILabel Spell_Label_01;

	private UILabel Spell_Label_02;

	private UILabel Spell_Label_03;

	/// <summary>
	/// English text read from the target cube's front label in AutoPlay; Replace_Answer_spell is
	/// the same text with spaces removed, and all letter buttons draw from it.
	/// </summary>
	private string Answer_spell;

	private string Replace_Answer_spell;

	/// <summary>
	/// Translation read from the cube's HLabel; it is the correct meaning the O/X meaning game
	/// compares against.
	/// </summary>
	private string Answer_Hangul;
        /// <summary>
        /// Last random game type chosen; goRandomGame never picks the same type twice in a row, and
        /// because Awake sets it to 1 the first random game is type 2 or 3.
        /// </summary>
        private int preview_index;

	/// <summary>
	/// Camera target of the current cube, kept so StartStudy05 can zoom back onto the same cube
	/// after zooming out.
	/// </summary>
	private float mX;

	private float mY;

	private float mZ;

	private GameObject targetCube;

	/// <summary>
	/// Index into arrData of the word being studied: the cube slot plus cubePlusNumber, clamped to
	/// the last row.
	/// </summary>
	private int cubeIndex;

	/// <summary>
	/// Offset of the block of nine words currently on the cubes (0, 9, 18, …); NextSeq uses a
	/// change in it to decide whether the cubes need refilling.
	/// </summary>
	private int cubePlusNumber;

	private GameObject currentStudy;

	/// <summary>
	/// Position of the current word in the whole list; NextSeq advances it and may jump it to the
	/// next unpassed word.
	/// </summary>
	private int nextNumber;

	private int minusNumber;

	/// <summary>
	/// Cube slot of the current word inside its block, nextNumber − minusNumber; AutoPlay and
	/// StartStudy05 use it instead of nextNumber once nextNumber passes 8.
	/// </summary>
	private int calNumber;

	/// <summary>
	/// End (exclusive) of the arrData rows that CubeEffectWithNextQuestion writes onto the cubes.
	/// </summary>
	private int nextLength;

	/// <summary>
	/// Number of cubes filled at load time, min(word_count, 9); for example, 12 words give 9 and 5
	/// words give 5.
	/// </summary>
	private int count;

	/// <summary>
	/// Camera x for cube slots 0–8; aY holds the matching y values, and AutoPlay picks both by slot
	/// before ZoomIn.
	/// </summary>
	private float[] aX = new float[] {-0.015f, -0.52f, -0.015f, 0.492f, 0.492f, 0.492f, -0.015f, -0.52f, -0.52f};

	private float[] aY = new float[] {-0.006f, 0.5f, 0.5f, 0.5f, -0.006f, -0.514f, -0.514f, -0.514f, -0.006f};

	/// <summary>
	/// True while a word is being studied. It stops AutoPlay from re-reading the cube, and it makes
	/// setCubeColor choose yellow instead of brown.
	/// </summary>
	private bool isProcess;

	private string GameMode;

	private float TOTAL_LIFE_GAUGE;

	private float WORD_TOTAL_TIME;

	private string goods_code;

	private string chapter_code;

	private string goods_name;

	private string chap_sent_cd;

	private int correct_count;

	private int clickCount;

	private int comboCount;

	private int feverCount;

	private int word_spell_count;

	private int word_count;

	/// <summary>
	/// Starts at 3; TimeGauageOver subtracts 3 on each timeout.
	/// </summary>
	private int lifeCount;

	private string mission_seq;

	private string sentence_code;
	
	private string chapter_number;

	private string total_chapter_count;

	/// <summary>
	/// Difficulty multiplier from Rule.GoodsLevel that scales the gauge time in SetTimegaugeTime.
	/// </summary>
	private float goods_level;

	private IList list;

	/// <summary>
	/// The server rows in list order; nextNumber and cubeIndex index into it.
	/// </summary>
	private ArrayList arrData;

	/// <summary>
	/// eng_list and trans_list hold every word and translation as decoy pools for the O/X games;
	/// pass_yn_list holds each word's pass flag by position.
	/// </summary>
	private ArrayList eng_list;

	private ArrayList trans_list;

	private ArrayList pass_yn_list;

	/// <summary>
	/// chap_sent_cd values of the rows that have that key; StartCube finds sentence_code in it to
	/// choose the starting word.
	/// </summary>
	private ArrayList chapter_list;

	private ComboManager comboManager;

	private AudioSource mp3Source;

    private VocaWordInfo _wordInfo;

    private VocaGameInfo _gameInfo;

    /// <summary>
    /// Set by CubeEffectWithNextQuestion; when NextSeq runs past the list with an unpassed word
    /// left, this flag sends the player to the mission list instead of looping.
    /// </summary>
    private bool isNextEffect;

    /// <summary>
    /// Gates keyboard input in Update; it is enabled for the keyboard-capable spelling stages and
    /// cleared for the O/X games, pause and timeout.
    /// </summary>
    private bool _isPcModeStudy5State;

    public  GameObject PcModeKeyboardIcon;
    public  bool IsKeyboardPress = false;

     public GameObject PcModeStudy5Button;

     private int randomGame_1_count = 0;

    void Awake(){
        // Switches the battle socket to the vocabulary channel; OnDestroy switches it back.
        BattleSocketManager.ChangeChannelState(SessionStateType.VOCABULARY_CHANNEL);
        isNextEffect = false;
        isProcess = false;
		
        nextNumber = 0;
        calNumber = 0;
        // Initial refill end; NextSeq resets it to count before refilling the first block.
        nextLength = 8;
        count = 0;

        cubeIndex = 0;

        cubePlusNumber = 0;
		
		
        correct_count = 0;
        clickCount = 0;
        comboCount = 0;
        feverCount = 0;
        word_spell_count = 0;
        word_count = 0;
        lifeCount = 3;

        // Set to 1 so the first goRandomGame draw excludes type 1.
        preview_index = 1;
		
        chapter_number = "1";
        total_chapter_count = "1";
		
        goods_level = 1.0f;
        chap_sent_cd = "";
		
        arrData = new ArrayList();
        eng_list = new ArrayList();
        trans_list = new ArrayList();
        pass_yn_list = new ArrayList();
        chapter_list = new ArrayList();
		
        if(ValueManager.getInstance !=  null){
            // Marks the study kind in the shared value table for other scenes.
            ValueManager.getInstance.hashValue["study_kind"] = "voca";
        }
		
        // Init needs the lists above to exist, because it starts the loading coroutines that fill
        // them.
        Init();

    }
	
		
    void Start(){
        // Stops any non-looping sound left from the previous scene.
        SoundManager.StopNoLoopingSound();
    }

    void Init(){
        //다른 오브젝트 참조
        contentPanel = GameObject.Find("ContentPanel");
        // GameObject.Find returns null for a missing object, so the scene must contain every named
        // object; otherwise the lines below throw.
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        MainContents = GameObject.Find("VocaCube");
        TimeGaugeController = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		
        mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();
		

        //스터디 참조
        centerCube = MainContents.transform.Find("0Cube").gameObject;
        Study01 = contentPanel.transform.Find("01Study").gameObject;
        Study02 = contentPanel.transform.Find("02Study").gameObject;
        Study03 = contentPanel.transform.Find("03Study").gameObject;
        Study04 = contentPanel.transform.Find("04Study").gameObject;
        Study05 = contentPanel.transform.Find("05Study").gameObject;
        Study06 = contentPanel.transform.Find("06Study").gameObject;
		

        //전역 변수에서 받아온 해쉬테이블
        if(ValueManager.getInstance  !=  null){
            // An empty sentence_code means StartCube starts at the first unpassed word rather than
            // a given one.
            goods_code = ValueManager.getInstance.hashValue.get("goods_code", "");
            goods_name = ValueManager.getInstance.hashValue.get("goods_name", "");
            chapter_code = ValueManager.getInstance.hashValue.get("chapter_code", "");
            mission_seq = ValueManager.getInstance.hashValue.get("mission_seq", "");
            sentence_code = ValueManager.getInstance.hashValue.get("sentence_code", "");
        }
                
		
        //타임 게이지
        TimeGaugeController.SendMessage("ReStartTimeGauage");
		
        // The question button in the pause menu is disabled for this mission.
        TimeGaugeController.transform.Find("PauseMenu").transform.Find("BtnQuestion").GetComponent<UIButton>().Disable();

        // OnClickReplay stores "YES" before reloading the scene, so a replay skips the ReadyGo
        // intro; StartCube writes "NO" back once the cubes start.
        if(PlayerPrefs.GetString("VC_IS_READY_GO").Equals("YES")) { 
            StartCoroutine("RestartGame");
        } else {
            StartCoroutine("SetReadygo");
        }


        // Shows the keyboard hint icon from the start.
        PcModeKeyboardIcon.SetActive(true);

    }

    /// <summary>
    /// Posts the mission keys, with WWWRetry retrying the request. On result code "0000" it fills
    /// arrData and the three parallel lists; otherwise it alerts. Whatever the outcome, it then
    /// dismisses the indicator, fills the gauge labels and registers the events, so a failed load
    /// still subscribes the handlers.
    /// </summary>
    IEnumerator LoadData(string jobId){
        StartIndicator();
		
        Hashtable data = new Hashtable();
        data.Add("goods_code", goods_code);
        data.Add("chapter_code", chapter_code); 
        data.Add("mission_seq", mission_seq); 
		data.Add("country_code",ValueManager.getInstance.OnCountryCode); 

        WWW www = WWWFactory.create(jobId, data); 
        WWWRetry retry = new WWWRetry(www, jobId, data);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if(String.IsNullOrEmpty(www.error)){
            if(!String.IsNullOrEmpty(www.error)){
                StartCoroutine("DismissIndicator");
                showAlert("COM_MSG_SYSTEM_FAILURE");
                throw new Exception(www.error);
            }else{
				
                Hashtable reqData = JSonUtils.JSONStringToHashtable(www.text);
				
                if(reqData.get("result_code", "").Equals("0000")){
					
                    Hashtable goods_item = reqData.getObject("goods_info", new Hashtable()) as Hashtable;
                    // char.Parse needs the goods_level value to be exactly one character, or it
                    // throws; a missing goods_info falls back to "C".
                    goods_level = Rule.GoodsLevel(char.Parse(goods_item.getObject("goods_level", "C").ToString()));
					
                    list = reqData["list"] as IList;
					
					// Converted before getWord and the list loop, so the cube labels and the decoy
					// pool get the same converted text.
					if(PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString())){
						foreach(Hashtable ht in list){
							ht["l_trans_sent_kr"] = ((ht.getObject("l_trans_sent_kr", "") ?? "").ToString()).ConvertToArabic();
						}
					}
					
                    word_count = list.Count;
                    // Only nine cubes exist, so count is capped at 9 while word_count keeps the
                    // full total.
                    if(word_count > 8){
                        count = 9;
                    }else{
                        count = word_count;
                    }
					
                    total_chapter_count = word_count.ToString();
                    // getWord must run before the loop below, which reads arrData.
                    getWord(list);
					
                    for(int i = 0;  i < word_count; i++){
                        Hashtable targetData = (Hashtable)arrData[i];
						
                        string eng_sentence = targetData.getObject("eng_sentence", "").ToString();
                        string l_trans_sent_kr = targetData.getObject("l_trans_sent_kr", "").ToString();
						
                        eng_list.Add(eng_sentence);// 영어
                        trans_list.Add(l_trans_sent_kr);// 뜻
                        pass_yn_list.Add(targetData.getObject("pass_yn", "N").ToString());
                    }//for eng_list, trans_list, pass_yn_list 
                } else {
                    showAlert(reqData.get("result_message", ""));
                }//result_code "0000" 
            }//www.error 
        }else{
            showAlert("COM_MSG_SYSTEM_FAILURE");
        }//not www.error 
		
        StartCoroutine("DismissIndicator");
        yield return new WaitForSeconds(0.2f);
		
        SoundManager.TweenPitchTo(mp3Source, 1f, 0f);
        // The gauge labels are built here before the first word sets chapter_number and
        // chap_sent_cd; AutoPlay rebuilds them per word.
        SetTimeGuageData();
		
        //통신 성공 , arrData 저장 되면 실행 되도록
        yield return StartCoroutine("EventRegister");
    }//LoadData()


    /// <summary>
    /// Appends every row to arrData, writes the first count words and translations onto cubes 0 to
    /// count−1, and collects chap_sent_cd for the rows that have one.
    /// </summary>
    void getWord(IList mList){
        foreach(Hashtable data in mList){
            arrData.Add(data);
        }
		
        string msg = "";
        string msg02 = "";
        for(int i = 0; i < count; i++){
            Hashtable target = (Hashtable)arrData[i];
			
            msg = target.getObject("eng_sentence", "").ToString();
            msg02 = target.getObject("l_trans_sent_kr", "").ToString();
			
            MainContents.transform.Find(i.ToString() + "Cube").Find("ScaleObject").Find("Label").GetComponent<UILabel>().text = msg;
            MainContents.transform.Find(i.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().text = msg02;
        }//모든 단어와 뜻을 큐브에 매핑
		
        for(int i = 0; i < word_count; i++){
            Hashtable target = (Hashtable)arrData[i];
            if(target["chap_sent_cd"]  !=  null){
                string chap_sent_cd = target.get("chap_sent_cd", "");
                chapter_list.Add(chap_sent_cd);
            }
        }
    }//getWord()
	
    /// <summary>
    /// Called from GameSettings once data is loaded. It reveals the cubes one by one, prepares the
    /// JP labels, then picks the starting word and hands control to ControlNextTable, or shows an
    /// error alert when there are no words.
    /// </summary>
    IEnumerator StartCube(){
		
        PlayerPrefs.SetString("VC_IS_READY_GO", "NO");
		
        if(count > 0){
			
            // All nine cubes are activated 0.1 s apart, even when count is below nine.
            for(int i = 0; i < 9; i++){
                yield return new WaitForSeconds(0.1f);
                MainContents.transform.Find(i.ToString() + "Cube").gameObject.SetActive(true);
			}


            string msg = ""; 
            string msg02 = ""; 
            GameObject obj = null;
			
            for(int i = 0; i < count; i++){
                Hashtable target = (Hashtable)arrData[i];
				
                msg = target.getObject("eng_sentence", "").ToString();
                msg02 = target.getObject("l_trans_sent_kr", "").ToString();
				
                if(ValueManager.getInstance.OnCountryCode == "JP"){
                    // 일본어 설정 시 로마자 제거
                    MainContents.transform.Find(i.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().color = Vector4.zero;
					
					
                    // 로마자에 매칭되는 위치의 고급 한자 붙임
                    obj = MainContents.transform.Find(i.ToString() + "Cube").Find("ScaleObject02").Find("CalbezoLabelParent_Cube_" + i.ToString()).gameObject;
                    // The per-cube label is built while active so its layer, font and size can be
                    // set, then it is hidden again; StartStudy05 shows it for the current cube.
                    obj.SetActive(true);
                    obj.SendMessage("setLabel", msg02);
                    obj.gameObject.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 270f, 0f));
                    ChangeLayersRecursively(obj.transform, "DiceLayer");
                    OnCalbezoCubeLabelSetting(obj.transform);
                    int LineChangeCount = obj.GetComponent<Calbezo_Explain>().LineChangeCount;
                    if (LineChangeCount == 0)
                    {
                        // A single-line label sits back by its word length; for example,
                        // CalbezoWordLength 4 gives z = −1.4.
                        obj.transform.localPosition = new Vector3(0f, -0.3f, -obj.GetComponent<Calbezo_Explain>().CalbezoWordLength * 0.35f);
                    }
                    else
                    {
                        // Multi-line labels move up half a unit per break; for example, 2 breaks
                        // give y = 0.7 at fixed z = −1.9.
                        obj.transform.localPosition = new Vector3(0f, -0.3f + LineChangeCount * 0.5f, -1.9f);
                    }
                    obj.SetActive(false);
                }//JP 설정 시
            }//for
            yield return new WaitForSeconds(1f);
			
            // When every word has passed, the saved sentence_code picks the word; if it is not
            // found, np ends at chapter_list.Count.
            if(isPassYn()){//모든 항목이 Y인 경우  
                int np = 0;
                foreach(String data in chapter_list){
                    if(data.Equals(sentence_code)){
                        break;
                    }
                    np++;//값이 저장된 숫자
                }

                nextNumber = np;
                StartCoroutine("ControlNextTable");
            } else {
                int np = 0;
                bool isAllP = true;
				
                //키 값이 들어올 경우 맞는 단어로
                if(!sentence_code.Equals("")){
                    foreach(String data in chapter_list){
                        if(data.Equals(sentence_code)){
                            break;
                        }
                        np++;//값이 저장된 숫자
                    }

                    nextNumber = np;
                    StartCoroutine("ControlNextTable");
                } else {
                    //첫번째 부터 시작-------------------------------
                    foreach(String data in pass_yn_list){
                        if(data.Equals("N")){
                            isAllP = false;
                            break;
                        }
                        np++;//값이 저장된 숫자
                    }

					
                    if(isAllP){
                        StartCoroutine("AutoPlay", centerCube);
						
                    } else {
                        nextNumber = np;
                        StartCoroutine("ControlNextTable");
                    }
                }
            }
			
            // Shown as the 1-based word number on the gauge.
            chapter_number = (nextNumber + 1).ToString();
			
        }else{
            // The OK button sends MoveToMission to this object.
            showAlert("COM_MSG_CONTENTS_ERROR", "MoveToMission");
        }//if else
		
    }//StartCube()
	
    /// <summary>
    /// Starting words from nine upward need their block on the cubes first. For example, nextNumber
    /// 20 gives multiply 2, cubePlusNumber 18 and slot calNumber 2; the cubes are refilled with
    /// rows 18+, and then NextCube plays slot 2.
    /// </summary>
    IEnumerator ControlNextTable(){
        if(nextNumber >= 9){
            int multiply = GetMultipleValue();
            cubePlusNumber = 9 * multiply;
            minusNumber = 9 * multiply;
            calNumber = nextNumber - minusNumber;
			
            if(calNumber >= 0){
                yield return StartCoroutine("CubeEffectWithNextQuestion");
                yield return StartCoroutine("NextCube");
            }
        }else{
            StartCoroutine("AutoPlay", MainContents.transform.Find(nextNumber.ToString() + "Cube").gameObject);
        }
    }
	
    /// <summary>
    /// Begins study of one cube. The first time through it derives cubeIndex from the cube name
    /// plus the block offset, colours the cube, zooms in and builds the word helpers. Every time
    /// through it refreshes the sentence code, gauge labels and gauge time, then starts Study03.
    /// </summary>
    IEnumerator AutoPlay(GameObject target){
        if(!isProcess){
			
			
            targetCube = target;
            // The name "3Cube" gives slot 3; with cubePlusNumber 18 this becomes word 21, which is
            // then clamped to the list's last index.
            cubeIndex = int.Parse(targetCube.name.Replace("Cube", ""));//0부터 8
			
            cubeIndex += cubePlusNumber;
            if(cubeIndex >=  list.Count){
                cubeIndex = list.Count - 1;
            }//9개씩 증가하는 큐브의 단어저장
			
            setCubeColor(targetCube);
			
            // Slots beyond 8 do not exist, so later words use calNumber, their slot within the
            // block.
            if(nextNumber > 8){
                mX = aX[calNumber];
                mY = aY[calNumber];
            }else{
                mX = aX[nextNumber];
                mY = aY[nextNumber];
            }
            mZ = -1.07f;
            ZoomIn(mX, mY, mZ);
			
            Answer_spell = targetCube.transform.Find("ScaleObject").Find("Label").GetComponent<UILabel>().text;
            Answer_Hangul = targetCube.transform.Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().text;
			
            // Letter buttons and gauge time count letters without spaces; for example, "ice cream"
            // yields 8 letters.
            Replace_Answer_spell = Answer_spell.Replace(" ", "");
            
            _wordInfo = new VocaWordInfo(Answer_spell);
            _gameInfo = new VocaGameInfo(Answer_spell, Answer_Hangul);
			
        }
		
        // Runs even when isProcess is already true, so the sentence code and gauge follow
        // cubeIndex on a repeated call.
        Hashtable data = (Hashtable)arrData[cubeIndex];
		
        chap_sent_cd = data.getObject("chap_sent_cd", "").ToString();
        sentence_code = chap_sent_cd;
				
        chapter_number = (nextNumber + 1).ToString();
		
        TimeGaugeController.SendMessage("ReStartTimeGauage");
        SetTimeGuageData();
        // Must follow SetTimeGuageData and uses the cubeIndex set above.
        SetTimegaugeTime(cubeIndex);
		
		
        if(!isProcess){
			
            isProcess = true;//startstudy03 실행전 flag true로 변경 back누를 시 에러 방지
            no = 0;
			
            StartStudy03();
        }
		
        yield return new WaitForSeconds(0.2f);
        SoundManager.TweenPitchTo(mp3Source, 1f, 0f);
    }//AutoPlay()
	
    /// <summary>
    /// Records the panel as currentStudy, which later code checks to tell Study03 from Study05, and
    /// pops it in from 1% scale to full size over 0.15 s.
    /// </summary>
    void ShowGame(GameObject target){
        currentStudy = target;
		
        target.SetActive(true);
		
        if(target.transform.Find("Label")  !=  null){
            target.transform.Find("Label").GetComponent<UILabel>().text = Answer_spell;
        }
        target.transform.localScale = 0.01f * Vector3.one;
        TweenScale.Begin(target, 0.15f, Vector3.one);
		
    }//ShowGame()
	
    /// <summary>
    /// Resets Study05 to the two-button first spelling sequence. JP shows the Calbezo meaning label
    /// in place of spell_mean_label. The panel is shifted to x = 85 with the third button hidden.
    /// The answer label is left-pivoted at the background label's left edge so typed letters grow
    /// rightward; a 300-wide background puts it at x = −150.
    /// </summary>
    void spellStudyInit(){
		
        if(ValueManager.getInstance.OnCountryCode == "JP"){
            CalbezoLabelParent_St05.SetActive(true);
            spell_mean_label.gameObject.SetActive(false);
        } else {
            CalbezoLabelParent_St05.SetActive(false);
            spell_mean_label.gameObject.SetActive(true);
        }
		
        Spell_Answer_Label.gameObject.SetActive(true);
        CalbezoLabelParent.SetActive(false);
		
        // Rebinding to fixed buttons means spellCheckSeq1 always puts the correct letter on
        // AnswerBtn01 at first.
        Spell_Label_01 = Answer_Panel.transform.Find("AnswerBtn01").transform.Find("Label").GetComponent<UILabel>();
        Spell_Label_02 = Answer_Panel.transform.Find("AnswerBtn02").transform.Find("Label").GetComponent<UILabel>();
        Spell_Label_03 = Answer_Panel.transform.Find("AnswerBtn03").transform.Find("Label").GetComponent<UILabel>();
        //5단계 위치
        Answer_Panel.transform.localPosition = new Vector3(85f, 0f, 0f);
        spell3rdBtnHidden();
		
        Spell_Answer_Label.pivot = UIWidget.Pivot.Left;
        Spell_Answer_Label.text = "";
        Spell_Answer_Label.width = 0;
        Spell_Bg_Label.gameObject.SetActive(true);
        Spell_Bg_Label.transform.localPosition = new UnityEngine.Vector3(0f, -4f, 0f);
        Spell_Answer_Label.gameObject.SetActive(true);
        Spell_Answer_Label.transform.localPosition = new UnityEngine.Vector3(-(Spell_Bg_Label.GetComponent<UILabel>().width / 2), -4f, 0f);

        randomGame_1_count = 0;
    }//spellStudyInit()
	
    /// <summary>
    /// Finishes the current word and moves on. It clears stars and game state, hides the panel and
    /// marks the cube brown, then advances nextNumber to the next unpassed word, refills the cubes
    /// if the block changes, and plays that word. Past the end of the list it either loops back to
    /// an unpassed word or leaves for the mission list.
    /// </summary>
    IEnumerator NextSeq(){
		
        initStar();
        _gameInfo.init();
        spellCheckSeq1();
        
        currentStudy.SetActive(false);
        // isProcess must be false before setCubeColor so the finished cube turns brown, not
        // yellow.
        isProcess = false;
        setCubeColor(targetCube);
        ChangeSprite("icon_sound");
		
        nextNumber++;
        if(pass_yn_list.Count - 1 >= nextNumber){
            string pass_yn = pass_yn_list[nextNumber].ToString();
            bool isAll = true;

            // A passed next word is skipped. For example, [N,Y,Y,N] with nextNumber 1 jumps to 3;
            // if no "N" lies ahead, it wraps to the first "N" from the start.
            if(pass_yn.Equals("Y")){
                for(int i=nextNumber;i < pass_yn_list.Count;i++){
                    if(pass_yn_list[i].ToString().Equals("N")){
                        nextNumber = i;
                        isAll=false;
                        break;
                    }
                }

            
                if(isAll){
                    for(int i=0;i < pass_yn_list.Count;i++){
                        if(pass_yn_list[i].ToString().Equals("N")){
                            nextNumber = i;
                            break;
                        }
                    }
                }
            }// Y 인 경우
        }//Count 보다 커지지 않도록.
		
        if(nextNumber < arrData.Count){
            if(nextNumber  <  9){
                // Returning to the first block from a later one needs the first count rows written
                // back onto the cubes.
                if(cubePlusNumber > 0){
                    cubePlusNumber = 0;
                    nextLength = count;
                    yield return StartCoroutine("CubeEffectWithNextQuestion");
                }
                yield return StartCoroutine("AutoPlay", MainContents.transform.Find(nextNumber.ToString() + "Cube").gameObject);
            } else if(nextNumber  >=  9){
                //미리 그 자리로 이동시키기
                int multiply = GetMultipleValue();
                // Cubes are refilled only when the block changes; for example, moving from word 10
                // to word 11 keeps cubePlusNumber 9 and skips the refill.
                bool isNewBlock = cubePlusNumber != 9 * multiply;
				
                cubePlusNumber = 9 * multiply;
                minusNumber = 9 * multiply;
                calNumber = nextNumber - minusNumber;
				
                if(calNumber >= 0){
                    if (isNewBlock)
                    {
                        yield return StartCoroutine("CubeEffectWithNextQuestion");
                    }
                    yield return StartCoroutine("NextCube");
                }
            }
        }else{
			
			
            TimeGaugeController.SendMessage("PauseTimeGauage");
			
            yield return new WaitForSeconds(0.2f);
            bool isNext = true;
            // nextNumber is set one before the first "N" so the next NextSeq increment lands on
            // it; for example, with 5 words and [Y,N,Y,Y,Y] it becomes 0 and then 1.
            if(arrData.Count == nextNumber)
            {
                for (int index = 0; index < pass_yn_list.Count; index++)
                {
                    if (pass_yn_list[index].ToString().Equals("N"))
                    {
                        nextNumber = index - 1;
                        isNext = false;
                        break;
                    }
                }
            }
            if (isNext)
            {
                if (SceneManager.getInstance()  !=  null){
                    SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
                }
            }
            else
            {
                // Once a block refill has happened, leftover unpassed words end the mission
                // instead of looping.
                if (isNextEffect)
                {
                    if (SceneManager.getInstance() != null)
                    {
                        SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
                    }
                }
                else
                {
                   StartCoroutine("NextSeq");
                }
            }
        }//if count
    }//NextSeq()
	
	
    /// <summary>
    /// Block number for nextNumber, floored and never below 1: 8→1, 9→1, 17→1, 18→2. That is why
    /// ControlNextTable and NextSeq only call it for nextNumber ≥ 9.
    /// </summary>
    int GetMultipleValue(){
        int multiple = System.Convert.ToInt32(System.Math.Truncate(nextNumber / 9d));
        if(multiple == 0){
            multiple = 1;
        }
        return multiple;
    }
	
	
    /// <summary>
    /// Opens the step-clear screen. The static score table must be filled before SetScore is sent,
    /// and the star count is floored, so 4.5 stars is reported as "4".
    /// </summary>
    void WordResult(string highScore, Hashtable mission_info){
		
		
        GameObject step_score = Instantiate(Resources.Load("Prefabs/StepClear")) as GameObject;
        step_score.transform.localPosition = new Vector3(0f, 0f, 0f);
        step_score.transform.localScale = new Vector3(1f, 1f, 1f);
		
			GameScore_Multiscreen.ht_Score_Setting = new Hashtable
        {
        	{"add_point",     "0"},
	        {"plus_point",    "0" },
	        {"high_score",    highScore}, 
	        {"score",         _gameInfo.score.ToString()},
	        {"starcount",     Mathf.FloorToInt(_gameInfo.fStarCount).ToString()},
			{ 
				"mission_info",  mission_info
			}
	};
			
		step_score.SendMessage("SetScore", true);
    }
	
	private void MissionChapterClear(Hashtable ht){
		
		// Spawns the chapter-clear prefab and hands it the result table.
		GameObject loadPrefab = Instantiate(Resources.Load("Prefabs/MissionChapterClear")) as GameObject;
		loadPrefab.SendMessage("setMissionChapterClear", ht);
	}
	
	
	
    /// <summary>
    /// Saves the finished word's score and floored star count, with the gauge paused so it cannot
    /// expire during the request. The server's pass flag replaces this word's entry in
    /// pass_yn_list. On "0000" the score screen opens, and its StepScoreEnd event later drives
    /// NextSeq.
    /// </summary>
    IEnumerator VocaMissionSave(string jobId){
        TimeGaugeController.SendMessage("PauseTimeGauage");
		
        StartIndicator();
		
        Hashtable data = new Hashtable();
        data.Add("mission_seq", mission_seq);
        data.Add("goods_code", goods_code);
        data.Add("chapter_code", chapter_code);
        data.Add("chap_sent_cd", chap_sent_cd);//DB sent_code (임시.. 정상적인 건 string sentence_code)
        data.Add("score", _gameInfo.score);
        data.Add("starcount", Mathf.FloorToInt(_gameInfo.fStarCount));
        
        WWW www = WWWFactory.create(jobId, data);
        WWWRetry retry = new WWWRetry(www, jobId, data);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if(String.IsNullOrEmpty(www.error)){
            if(!String.IsNullOrEmpty(www.error)){
                StartCoroutine("DismissIndicator");
                showAlert("COM_MSG_SYSTEM_FAILURE");
                throw new Exception(www.error);
            }else{
                Hashtable reqData = JSonUtils.JSONStringToHashtable(www.text);
                if(reqData != null){
                    string result_code = reqData.get("result_code", "");
                    string result_message = reqData.get("result_message", "");
                    string high_score = reqData.get("high_score", "");
                    Hashtable mission_info = reqData.getObject("mission_info", null) as Hashtable;
                    if(mission_info != null){
                        string chap_pass_yn = mission_info.get("chap_pass_yn", "");
                        string pass_yn = mission_info.get("pass_yn", "N");

                        // RemoveAt followed by Insert at the same index keeps the list length and
                        // order while replacing one flag.
                        pass_yn_list.RemoveAt(nextNumber);
                        pass_yn_list.Insert(nextNumber, pass_yn);

                        if(result_code.Equals("0000")){
                            yield return new WaitForSeconds(0.5f);
                            WordResult(high_score, mission_info);
                        }else{
                            showAlert(result_message);
                        }//result_code
                    } else { 
                        showAlert("COM_MSG_SYSTEM_FAILURE", "MoveToMission");
                    }//mission_info != null
                }
            }
        }else{
        	showAlert("COM_MSG_SYSTEM_FAILURE");
        }
		
        StartCoroutine("DismissIndicator");
    }//VocaMissionSave
	
    /// <summary>
    /// True when cubes 1 to count−1 all carry the brown texture; cube 0 is not checked, and count ≤
    /// 1 returns true.
    /// </summary>
    bool isNextTable(){
        bool flag = true;
        for(int i = 1; i < count; i++){
            if(MainContents.transform.Find(i.ToString() + "Cube").GetComponent<Renderer>().material.mainTexture  !=  brown){
                flag = false;
                break;
            }
        }
		
        return flag;
    }

    /// <summary>
    /// Shows the study panel for the current row; it hands the row to the panel's Init and fills
    /// the synonym and meaning labels.
    /// </summary>
    void StartStudy03(){
		statusBtn.SetActive(false);
        ShowGame(Study03);
        
        Hashtable data = (Hashtable)arrData[cubeIndex];
        if(data != null){
            Study03.SendMessage("Init", data);
        }
		
		
		
        synonymLabelStudy03.text = data.getObject("synonym", "").ToString();
		
        if(ValueManager.getInstance.OnCountryCode == "JP"){
            // JP uses the Calbezo label centred with the St03 width object instead of the plain
            // Description label.
            OnCalbezoLabelSetting(CalbezoLabelParent_St03, CalbezoMaxWidth_St03, data["l_trans_sent_kr"].ToString());
        } else {
            Study03.transform.Find("Description").GetComponent<UILabel>().text = data.getObject("l_trans_sent_kr", "").ToString();
        }
		
    }
	
    /// <summary>
    /// Moves from Study03 to spelling. It hides Study03, resets combos and pauses the gauge while
    /// the camera zooms out and the cube turns to its translation face, waits a second, zooms back
    /// in and resumes the gauge. It then shows Study05 in the first spelling sequence and enables
    /// keyboard input.
    /// </summary>
    IEnumerator StartStudy05(){
        currentStudy.SetActive(false);

        ComboManager.getInstance.Init();


        TimeGaugeController.SendMessage("PauseTimeGauage");
		
        ChangeSprite("icon_spelling");
		
        statusBtn.SetActive(true);

        ZoomOut();

        StartCoroutine("RotationStatusButton");


        // Cube slot within the block, the same choice AutoPlay made for the camera.
        int temp = 0;
        if (nextNumber > 8)
        {
            temp = calNumber;
        }
        else
        {
            temp = nextNumber;
        }
        MainContents.transform.Find(temp.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").gameObject.SetActive(true);
        MainContents.transform.Find(temp.ToString() + "Cube").Find("ScaleObject").Find("Label").gameObject.SetActive(false);
        // Shows this cube's JP label, which StartCube hid after building it.
        MainContents.transform.Find(temp.ToString() + "Cube").Find("ScaleObject02").Find("CalbezoLabelParent_Cube_" + temp.ToString()).gameObject.SetActive(true);
        yield return StartCoroutine("SwipeHangul", MainContents.transform.Find(temp.ToString() + "Cube").gameObject);
        yield return new WaitForSeconds(1f);

        // Reuses the camera target AutoPlay stored for this cube.
        ZoomIn(mX, mY, mZ);

        TimeGaugeController.SendMessage("StartTimeGauage");

        ShowGame(Study05);
        setEnableStudy05Btn(true);
		
        spellCheckSeq1();
		
        Hashtable data = (Hashtable)arrData[cubeIndex];
        if(data != null){
            Study05.SendMessage("Init", data);
        }
		
        labelPositionInit();
        if(ValueManager.getInstance.OnCountryCode == "JP"){
            spell_mean_label.text = "";
            CalbezoLabelParent_St05.SetActive(true);
            OnCalbezoLabelSetting(CalbezoLabelParent_St05, CalbezoMaxWidth_St05, Answer_Hangul);
        }

        _isPcModeStudy5State = true;
        PcModeKeyboardIcon.SetActive(true);
    }//StartStudy05
	
    /// <summary>
    /// The background label shows the whole word, and the answer label starts at its left edge at x
    /// = −width/2.
    /// </summary>
    void labelPositionInit(){
        spell_mean_label.text = Answer_Hangul;
        Spell_Bg_Label.text = Answer_spell;
        float w = Spell_Bg_Label.GetComponent<UILabel>().width / 2f;
        Spell_Bg_Label.transform.localPosition = new Vector3(0f, -4f, 0f);
        Spell_Answer_Label.transform.localPosition = new Vector3(-w, -4f, 0f);
    }
	
    /// <summary>
    /// Two-button layout used by the first sequence and the O/X games.
    /// </summary>
    void spell3rdBtnHidden(){
        AnswerBtn01.gameObject.SetActive(true);
        AnswerBtn02.gameObject.SetActive(true);
        AnswerBtn03.gameObject.SetActive(false);
    }
	
    void spellBtnAllVisible(){
        AnswerBtn01.gameObject.SetActive(true);
        AnswerBtn02.gameObject.SetActive(true);
        AnswerBtn03.gameObject.SetActive(true);
    }
	
    int getRandomNumber(){
        int length = Replace_Answer_spell.Length;
        int number = 0;
        // Range(0, length - 1) with ints never returns length - 1, so the decoy comes from every
        // letter but the last. The loop keeps drawing until the decoy differs from the expected
        // letter by index, and also by character when some drawable letter differs.
        if(length > 2){
            bool hasOther = Replace_Answer_spell.Substring(0, length - 1).Replace(Replace_Answer_spell[no].ToString(), "").Length > 0;
            do{
                number = UnityEngine.Random.Range(0, length - 1);
            } while (no == number || (hasOther && Replace_Answer_spell[no].ToString().Equals(Replace_Answer_spell[number].ToString())));
        }else if(length == 1){
            // A single letter leaves no other index, so the decoy is the answer letter itself.
            number = 0;
        }else{
            // Two letters: the decoy is the other index; for example, no 1 gives 0.
            if(no == 0){
                number = 1;
            }else{
                number = 0;
            }
        }
		
        return number;
    }
	
	/// <summary>
	/// Keyboard input for the spelling stage. While _isPcModeStudy5State is set, a typed key is
	/// written into PcModeStudy5Button's label and validated through bridgeValidation, just like a
	/// tap on that button.
	/// </summary>
	void Update(){

        if(!String.IsNullOrEmpty(Input.inputString) && _isPcModeStudy5State)
        {
            if(Input.GetKey(KeyCode.Return)
            || Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey(KeyCode.Space))
            {
                // Enter and space are ignored
                return;
            }

            IsKeyboardPress = true;
            // In the meaning game only O and X rewrite the label; any other key still validates
            // whatever text the button already holds.
            if(_gameInfo.isMeanGame){
                if(Input.GetKey(KeyCode.O)){
                    PcModeStudy5Button.transform.Find("Label").GetComponent<UILabel>().text = "O";
                }else if(Input.GetKey(KeyCode.X)){
                    PcModeStudy5Button.transform.Find("Label").GetComponent<UILabel>().text = "X";
                }
            }else{
                PcModeStudy5Button.transform.Find("Label").GetComponent<UILabel>().text = Input.inputString;
            }
            StartCoroutine(bridgeValidation(PcModeStudy5Button));
        }
    
    }

    /// <summary>
    /// Picks the validator from the sequence flags: the first and second spelling sequences, then
    /// in sequence three whichever random game is active.
    /// </summary>
    IEnumerator bridgeValidation(GameObject obj){
        if(_gameInfo.isSequence01){
            StartCoroutine("ValidationSpellType1", obj);
        }else if(_gameInfo.isSequence02){
            StartCoroutine("ValidationSpellType2", obj);
        }else if(_gameInfo.isSequence03){
            if(_gameInfo.isMeanGame){
                StartCoroutine("ValidationMean",obj);
            }else if(_gameInfo.isSpellGame){
                StartCoroutine("ValidationEnWord",obj);
            }else if(_gameInfo.is3btnSpellGame){
                StartCoroutine("ValidationSpellCheck",obj);
            }
        }
        yield return null;
    }
	
    /// <summary>
    /// First spelling sequence, with two buttons. A correct letter advances _wordInfo, appends it
    /// to the answer label and flashes the "o" mark. Finishing the word twice grants half a star
    /// and 10 points and moves to sequence two. A wrong letter only flashes "x", with no time
    /// penalty.
    /// </summary>
    IEnumerator ValidationSpellType1(GameObject obj){
		
        clickCount++;
		
        int length = Replace_Answer_spell.Length;
        int ram = 0;

        string arg = obj.GetComponentInChildren<UILabel>().text;
		
        for(int i = 1; i < 3; i++){
            // These buttons are looked up scene-wide by name, not under Answer_Panel.
            TweenAlpha.Begin(GameObject.Find("AnswerBtn0" + i.ToString()).transform.Find("o").gameObject, 0f, 0);
            TweenAlpha.Begin(GameObject.Find("AnswerBtn0" + i.ToString()).transform.Find("x").gameObject, 0f, 0);
        }
		
        if(_wordInfo.EqualsChar(arg)){

            Spell_Answer_Label.width = 480;
            // Index 0 means a new attempt, so any earlier text is cleared before the first letter.
            if(_wordInfo.GetCurrentIndex() == 0)
            {
                Spell_Answer_Label.GetComponent<UILabel>().text = "";
            }

            _wordInfo.NextChar();
			
            Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();

            if(!_wordInfo.IsCompleted()){
		        SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			}
            TweenAlpha.Begin(obj.transform.Find("o").gameObject, 0.3f, 1);
            StartCoroutine("hiddenOX2", obj);
            //------------------
            if(no < length - 1){
                no++;
            }

            if(_wordInfo.IsCompleted()){
                Debug.Log("================================ 1    " + no.ToString());
                SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
                word_spell_count += _wordInfo._correctWord.Length;
                setEnableStudy05Btn(false);
                yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
                // An open try-again screen means the gauge ran out during the pause, so the
                // completion is not scored.
                if(!tryAgain.activeSelf){

                    int count = ComboManager.getInstance.comboCount;
                    comboCount += count;

                    Spell_Answer_Label.text = "";
                    _wordInfo.Reset();
                    no = 0;
                    _gameInfo.sequence_1_count += 1;
                    if(_gameInfo.sequence_1_count == 2){
                        _gameInfo.isSequence01 = false;
                        _gameInfo.isSequence02 = true;
                        _gameInfo.fStarCount += 0.5f;
                        _gameInfo.score += 10;
                        
                        setStar();
                        spellCheckSeq2();

                    }else{
                        spellCheckSeq1();
                    }
                    
                    // yield return false suspends for one frame only; execution then continues to
                    // the relabelling below.
                    yield return false;
                }else{
                    yield return false;
                }
            }
			
            ram = getRandomNumber();
            int which;
            int whichBtn;

            // Both draws come from 1..2 and must differ, so the correct letter and the decoy land
            // on the two tagged labels in random order.
            do{
                which = UnityEngine.Random.Range(1, 3);
                whichBtn = UnityEngine.Random.Range(1, 3);
            } while(which == whichBtn);

            Spell_Label_01 = GameObject.FindGameObjectWithTag("spell_label_0" + which.ToString()).GetComponent<UILabel>();
            Spell_Label_02 = GameObject.FindGameObjectWithTag("spell_label_0" + whichBtn.ToString()).GetComponent<UILabel>();
			
            Spell_Label_01.text = Replace_Answer_spell[no].ToString();
            Spell_Label_02.text = Replace_Answer_spell[ram].ToString();
        }else{
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);

            TweenAlpha.Begin(obj.transform.Find("x").gameObject, 0.5f, 1f);
            
            StartCoroutine("hiddenOX2", obj);
        }
    }
	
	//단어 카드 - 기본
    IEnumerator ValidationSpellType2(GameObject obj){
        
		// Second spelling sequence, with three buttons. It follows the first, but completing the
		// word three times grants half a star and 10 points, stops Study05 and switches to the
		// random games.
		clickCount++;
		
        int length = Replace_Answer_spell.Length;

        string arg = obj.GetComponentInChildren<UILabel>().text;
        for(int i = 1; i < 4; i++){
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("o").gameObject, 0f, 0);
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("x").gameObject, 0f, 0);
        }

        if(_wordInfo.EqualsChar(arg)){
            Spell_Answer_Label.width = 480;

            if(_wordInfo.GetCurrentIndex() == 0)
            {
                Spell_Answer_Label.GetComponent<UILabel>().text = "";
            }
            _wordInfo.NextChar();
			
            Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();

            if(!_wordInfo.IsCompleted()){
                SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			}

            TweenAlpha.Begin(obj.transform.Find("o").gameObject, 0.3f, 1f);
            StartCoroutine("hiddenOX2", obj);
            //------------------
            if(no < length - 1){
                no++;
            }

            if(_wordInfo.IsCompleted()){
                SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
                setEnableStudy05Btn(false);
                yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
                if(!tryAgain.activeSelf){

                    int count = ComboManager.getInstance.comboCount;
                    comboCount += count;

                    Spell_Answer_Label.text = "";
                    _wordInfo.Reset();
                    no = 0;
                    _gameInfo.sequence_2_count += 1;
                    if(_gameInfo.sequence_2_count == 3){
                        _gameInfo.isSequence01 = false;
                        _gameInfo.isSequence02 = false;
                        _gameInfo.isSequence03 = true;
                        _gameInfo.fStarCount += 0.5f;
                        _gameInfo.score += 10;
                        setStar();

                        Study05.SendMessage("Stop");

                        goRandomGame();
                    }else{
                        spellCheckSeq2();
                    }
					
                    // yield break ends here, so this completion does not reach the relabelling
                    // below.
                    yield break;
                }else{
                    yield return false;
                }
            }

            int[] intArray = getRandomNumberThreeButton();
			
            int which = 0;
            int whichBtn = 0;
            int whichBtn02 = 0;

            // Three distinct draws from 1..3 give a random order of the three tagged labels.
            do{
                which = UnityEngine.Random.Range(1, 4);
                whichBtn = UnityEngine.Random.Range(1, 4);
                whichBtn02 = UnityEngine.Random.Range(1, 4);
            } while(which == whichBtn || which == whichBtn02 || whichBtn == whichBtn02);

            Spell_Label_01 = GameObject.FindGameObjectWithTag("spell_label_0" + which.ToString()).GetComponent<UILabel>();
            Spell_Label_02 = GameObject.FindGameObjectWithTag("spell_label_0" + whichBtn.ToString()).GetComponent<UILabel>();
            Spell_Label_03 = GameObject.FindGameObjectWithTag("spell_label_0" + whichBtn02.ToString()).GetComponent<UILabel>();
			
            Spell_Label_01.text = Replace_Answer_spell[no].ToString();
            Spell_Label_02.text = Replace_Answer_spell[intArray[0]].ToString();
            Spell_Label_03.text = Replace_Answer_spell[intArray[1]].ToString();
        }else{
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);

            TweenAlpha.Begin(obj.transform.Find("x").gameObject, 0.5f, 1f);
            StartCoroutine("hiddenOX2", obj);
        }
    }//ValidationSpellType2
    
    /// <summary>
    /// Draws a game type from 1..3 that differs from the previous one; for example, after type 1
    /// the result is 2 or 3.
    /// </summary>
    void goRandomGame(){
        int random;
        do {
            random = UnityEngine.Random.Range(1,4);
        } while(random == preview_index);

        preview_index = random;
        randomGame(random);
    }
	
	//단어 카드 - 성공시 3단계
    IEnumerator ValidationSpellCheck(GameObject obj){

        // Three-button spelling random game (type 1). Each completed word grants half a star and
        // 10 points. Below 5 stars another random game follows; otherwise the result is saved. A
        // wrong letter also takes 1 off the gauge.
        clickCount++;

        int length = Replace_Answer_spell.Length;

        string arg = obj.GetComponentInChildren<UILabel>().text;
        for(int i = 1; i < 4; i++){
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("o").gameObject, 0f, 0);
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("x").gameObject, 0f, 0);
        }

        if(_wordInfo.EqualsChar(arg)){
            Spell_Answer_Label.width = 480;
            if(_wordInfo.GetCurrentIndex() == 0)
            {
                Spell_Answer_Label.GetComponent<UILabel>().text = "";
            }

            _wordInfo.NextChar();
			
            Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();

            if(!_wordInfo.IsCompleted()){
                SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			}
            TweenAlpha.Begin(obj.transform.Find("o").gameObject, 0.3f, 1f);
            StartCoroutine("hiddenOX2", obj);
            //------------------
            if(no < length - 1){
                no++;
            }

            if(_wordInfo.IsCompleted()){
                SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
                setEnableStudy05Btn(false);
                yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
                if(!tryAgain.activeSelf){
					
                    int count = ComboManager.getInstance.comboCount;
                    comboCount += count;
					

                    Spell_Answer_Label.text = "";
                    _gameInfo.fStarCount += 0.5f;
                    _gameInfo.score += 10;
                    setStar();
                    
                    //3단계 넘어가면 랜덤게임으로

                    if(_gameInfo.fStarCount < 5){
                        _wordInfo.Reset();
                        no = 0;

                        goRandomGame();
                    }else{
                        StartCoroutine("VocaMissionSave", "tp4026");
                    }

                    yield return false;
                }else{
                    yield return false;
                }
            }

            int[] intArray = getRandomNumberThreeButton();

            int which = 0;
            int whichBtn = 0;
            int whichBtn02 = 0;

            do{
                which = UnityEngine.Random.Range(1, 4);
                whichBtn = UnityEngine.Random.Range(1, 4);
                whichBtn02 = UnityEngine.Random.Range(1, 4);
            } while(which == whichBtn || which == whichBtn02 || whichBtn == whichBtn02);

            Spell_Label_01 = GameObject.FindGameObjectWithTag("spell_label_0" + which.ToString()).GetComponent<UILabel>();
			
            Debug.Log("label number 01 ============ 1460  " + which.ToString());
            Spell_Label_02 = GameObject.FindGameObjectWithTag("spell_label_0" + whichBtn.ToString()).GetComponent<UILabel>();
            Spell_Label_03 = GameObject.FindGameObjectWithTag("spell_label_0" + whichBtn02.ToString()).GetComponent<UILabel>();
			
            Spell_Label_01.text = Replace_Answer_spell[no].ToString();
            Spell_Label_02.text = Replace_Answer_spell[intArray[0]].ToString();
            Spell_Label_03.text = Replace_Answer_spell[intArray[1]].ToString();
        }else{
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);

            TweenAlpha.Begin(obj.transform.Find("x").gameObject, 0.5f, 1f);
            StartCoroutine("hiddenOX2", obj);
            MinusTime(1);
        }
    }
	
	
    /// <summary>
    /// O/X meaning game: the tapped label is compared with _gameInfo.correctValue. A right answer
    /// scores as the other games do. A wrong answer takes the length of _gameInfo.getWord() off the
    /// gauge (for example, 5 for a five-letter word) and starts another random game after 0.5 s.
    /// </summary>
    IEnumerator ValidationMean(GameObject obj){
        clickCount++;
		
        int length = Replace_Answer_spell.Length;

        string arg = obj.GetComponentInChildren<UILabel>().text;

        // Only the O and X buttons, 1 and 2, are visible in this game.
        for(int i = 1; i < 3; i++){
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("o").gameObject, 0f, 0);
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("x").gameObject, 0f, 0);
        }

        if(arg.Equals(_gameInfo.correctValue)){
            SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
            TweenAlpha.Begin(obj.transform.Find("o").gameObject, 0.3f, 1f);
            StartCoroutine("hiddenOX2", obj);
            //------------------
            setEnableStudy05Btn(false);
            yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
            if(!tryAgain.activeSelf){
               

                int count = ComboManager.getInstance.comboCount;
                comboCount += count;

                _gameInfo.fStarCount += 0.5f;
                _gameInfo.score += 10;
                setStar();

                if(_gameInfo.fStarCount < 5){
                    goRandomGame();
                }else{
                    StartCoroutine("VocaMissionSave", "tp4026");
                }

                yield return false;
            }else{
                yield return false;
            }

        }else{
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);

            TweenAlpha.Begin(obj.transform.Find("x").gameObject, 0.5f, 1f);
            StartCoroutine("hiddenOX2", obj);
            MinusTime(_gameInfo.getWord().Length * 1);
            yield return new WaitForSeconds(0.5f);
            goRandomGame();
        }
    }
	
    /// <summary>
    /// O/X spelling game; it scores and penalises the same way as ValidationMean, but for
    /// randomGame type 3.
    /// </summary>
    IEnumerator ValidationEnWord(GameObject obj){
        clickCount++;
		
        int length = Replace_Answer_spell.Length;

        string arg = obj.GetComponentInChildren<UILabel>().text;

        for(int i = 1; i < 3; i++){
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("o").gameObject, 0f, 0);
            TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("x").gameObject, 0f, 0);
        }

        if(arg.Equals(_gameInfo.correctValue)){
            SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
            TweenAlpha.Begin(obj.transform.Find("o").gameObject, 0.3f, 1f);
            StartCoroutine("hiddenOX2", obj);
            //------------------
            setEnableStudy05Btn(false);
            yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
            if(!tryAgain.activeSelf){

                int count = ComboManager.getInstance.comboCount;
                comboCount += count;

                _gameInfo.fStarCount += 0.5f;
                _gameInfo.score += 10;
                setStar();

                if(_gameInfo.fStarCount < 5){
                    goRandomGame();
                } else {
                    StartCoroutine("VocaMissionSave", "tp4026");
                }

                yield return false;
            }else{
                yield return false;
            }

        }else{
            SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);

            TweenAlpha.Begin(obj.transform.Find("x").gameObject, 0.5f, 1f);
            StartCoroutine("hiddenOX2", obj);
            MinusTime(_gameInfo.getWord().Length * 1);
            yield return new WaitForSeconds(0.5f);
            goRandomGame();
            yield return false;
        }
    }
	
    void setStar(){
        // 0.1 per half star, so the slider fills at fStarCount 5.
        starSlider.value += 0.1f;
    }
	
    /// <summary>
    /// Sets the slider from the whole-star count: 1 gives 0.1, and 3 gives 0.6.
    /// </summary>
    void addStarCount(){
        int count = _gameInfo.starCount;
        if(count == 1){
            starSlider.value = 0.1f;
        }else if(count > 1){
            starSlider.value = count * 0.2f;
        }
    }
	
    void initStar(){
        starSlider.value = 0;
    }
	
    /// <summary>
    /// Enters the first spelling sequence: the layout is reset and AnswerBtn01 gets the expected
    /// letter while AnswerBtn02 gets a decoy.
    /// </summary>
    void spellCheckSeq1(){//철자 체크 1단계
        setEnableStudy05Btn(true);
        spellStudyInit();
        int ram = getRandomNumber();
        Spell_Label_01.text = Replace_Answer_spell[no].ToString();
        Spell_Label_02.text = Replace_Answer_spell[ram].ToString();
    }
	
    void spellCheckSeq2(){//철자 체크 2단계
        setEnableStudy05Btn(true);
        spellCheckWith3Button();
    }
	
    /// <summary>
    /// Shows two of the three buttons in random places. The loops make position and position03
    /// differ, and random03 is the one slot left, so exactly that button is hidden while the
    /// correct letter and the decoy stay visible.
    /// </summary>
    void shakeButton(){
        int ram = getRandomNumber();
        int position = 0;
        int position02 = 0;
        int position03 = 0;

        do{
            position = UnityEngine.Random.Range(1, 4);
            position02 = UnityEngine.Random.Range(1, 4);
            position03 = UnityEngine.Random.Range(1, 4);
        } while(position == position02 || position == position03);

        int random03 = 0;

        do{
            random03 = UnityEngine.Random.Range(1, 4);
        } while(random03 == position || random03 == position03);

        spellBtnAllVisible();
        Answer_Panel.transform.Find("AnswerBtn0" + random03.ToString()).gameObject.SetActive(false);
		
        Spell_Label_01 = GameObject.FindGameObjectWithTag("spell_label_0" + position.ToString()).GetComponent<UILabel>();
        Spell_Label_03 = GameObject.FindGameObjectWithTag("spell_label_0" + position03.ToString()).GetComponent<UILabel>();
		
        Spell_Label_01.text = Replace_Answer_spell[no].ToString();
        Spell_Label_03.text = Replace_Answer_spell[ram].ToString();
    }
	
    /// <summary>
    /// Centred three-button layout (x = 0 instead of 85) with a cleared answer label; the first
    /// draw always puts the correct letter on AnswerBtn01, and later draws shuffle it.
    /// </summary>
    void spellCheckWith3Button(){

        Answer_Panel.transform.localPosition = new Vector3(0, 0, 0);
        Spell_Answer_Label.text = "";
        Spell_Answer_Label.width = 0;
        Spell_Answer_Label.transform.localPosition = new Vector3(-(Spell_Bg_Label.GetComponent<UILabel>().width / 2), -4f, 0f);

        Spell_Label_01 = Answer_Panel.transform.Find("AnswerBtn01").transform.Find("Label").GetComponent<UILabel>();
        Spell_Label_02 = Answer_Panel.transform.Find("AnswerBtn02").transform.Find("Label").GetComponent<UILabel>();
        Spell_Label_03 = Answer_Panel.transform.Find("AnswerBtn03").transform.Find("Label").GetComponent<UILabel>();
        spellBtnAllVisible();
        int[] intArray = getRandomNumberThreeButton();
		
        Spell_Label_01.text = Replace_Answer_spell[no].ToString();
        Spell_Label_02.text = Replace_Answer_spell[intArray[0]].ToString();
        Spell_Label_03.text = Replace_Answer_spell[intArray[1]].ToString();
    }
	
    /// <summary>
    /// Switches Study05 to the two-button O/X layout and turns off keyboard input and the JP
    /// meaning label.
    /// </summary>
    void spellCheckOX(){//OX체크

        _isPcModeStudy5State = false;

        PcModeKeyboardIcon.SetActive(false);

        if(ValueManager.getInstance.OnCountryCode == "JP"){
            CalbezoLabelParent_St05.SetActive(false);
        }
        Answer_Panel.transform.localPosition = new Vector3(85f, 0f, 0f);
        Spell_Answer_Label.width = 480;
        Spell_Label_01 = Answer_Panel.transform.Find("AnswerBtn01").transform.Find("Label").GetComponent<UILabel>();
        Spell_Label_02 = Answer_Panel.transform.Find("AnswerBtn02").transform.Find("Label").GetComponent<UILabel>();
        Spell_Label_03 = Answer_Panel.transform.Find("AnswerBtn03").transform.Find("Label").GetComponent<UILabel>();
        spell3rdBtnHidden();
        Spell_Label_01.text = "O";
        Spell_Label_02.text = "X";
    }
	
    /// <summary>
    /// Sets up one random game and its flags, which bridgeValidation reads. Type 1 is three-button
    /// spelling with the keyboard. Type 2 shows the word with either its translation or a random
    /// one and asks O or X. Type 3 shows either the word or a random English word beside the
    /// translation.
    /// </summary>
    void randomGame(int type){
        Spell_Bg_Label.gameObject.SetActive(false);
        setEnableStudy05Btn(true);

        if(type == 1){
            _isPcModeStudy5State = true;
            PcModeKeyboardIcon.SetActive(true);
			spellCheckWith3Button();
			
            _gameInfo.isMeanGame = false;
            _gameInfo.isSpellGame = false;
            _gameInfo.is3btnSpellGame = true;
			
			if(ValueManager.getInstance.OnCountryCode == "JP"){
				CalbezoLabelParent_St05.SetActive(true);
                spell_mean_label.gameObject.SetActive(false);
			}
			CalbezoLabelParent.gameObject.SetActive(false);
		
			Spell_Answer_Label.gameObject.SetActive(true);
			Spell_Answer_Label.pivot = UIWidget.Pivot.Center;
			Spell_Bg_Label.transform.localPosition = new UnityEngine.Vector3(0f, -4f, 0f);
            Spell_Answer_Label.transform.localPosition = new Vector3(0, -4f, 0f);
			spell_mean_label.text = Answer_Hangul;
        }else if(type == 2){
            PcModeKeyboardIcon.SetActive(false);
            spellCheckOX();
            _gameInfo.isMeanGame = true;
            _gameInfo.isSpellGame = false;
            _gameInfo.is3btnSpellGame = false;
            string trans;

            if(isCorrect()){
                trans = Answer_Hangul;
            }else{
                int word_count = trans_list.Count;
                // The random pick may be this word's own translation.
                int random = UnityEngine.Random.Range(0, word_count);
                trans = trans_list[random].ToString();
            }

            spell_mean_label.gameObject.SetActive(true);
            spell_mean_label.text = Answer_spell;
            if(ValueManager.getInstance.OnCountryCode == "JP"){
				Spell_Answer_Label.text = trans;
                Spell_Answer_Label.gameObject.SetActive(true);
                CalbezoLabelParent.transform.localPosition = new Vector3(15f, 70f, -1f);
                CalbezoLabelParent.transform.localScale = Vector3.one;
                CalbezoLabelParent.SetActive(true);
                CalbezoLabelParent.SendMessage("setMeanLabel", true);
                CalbezoLabelParent.SendMessage("SetLabel", trans);
            }else{
				CalbezoLabelParent.SetActive(false);
				Spell_Answer_Label.gameObject.SetActive(true);
                Spell_Answer_Label.text = trans;
            }
            // Correctness is decided by comparing text, so a random pick equal to the answer
            // counts as "O".
            if(trans.Equals(Answer_Hangul)){
                _gameInfo.correctValue = "O";
            }else{
                _gameInfo.correctValue = "X";
            }
            Spell_Answer_Label.pivot = UIWidget.Pivot.Center;
            Spell_Answer_Label.transform.localPosition = new Vector3(0, -4f, 0f);
        }else if(type == 3){
            spellCheckOX();
            _gameInfo.isMeanGame = false;
            _gameInfo.isSpellGame = true;
            _gameInfo.is3btnSpellGame = false;
            string spell;
			
            if(isCorrect()){
                spell = Answer_spell;
            }else{
                int word_count = eng_list.Count;
                int random = UnityEngine.Random.Range(0, word_count);
                spell = eng_list[random].ToString();
            }
            Spell_Answer_Label.gameObject.SetActive(true);
			Spell_Answer_Label.text = spell;
			if(ValueManager.getInstance.OnCountryCode == "JP"){
				spell_mean_label.gameObject.SetActive(false);
				CalbezoLabelParent_St05.SetActive(true);
				CalbezoLabelParent.transform.localPosition = new Vector3(15f, 240f, -1f);
				CalbezoLabelParent.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				CalbezoLabelParent.SetActive(true);
                CalbezoLabelParent.SendMessage("setMeanLabel", false);
                CalbezoLabelParent.SendMessage("SetLabel", Answer_Hangul);
            }else{
				CalbezoLabelParent.SetActive(false);
				CalbezoLabelParent_St05.SetActive(false);
				spell_mean_label.gameObject.SetActive(true);
				spell_mean_label.text = Answer_Hangul;
            }
            if(spell.Equals(Answer_spell)){
                _gameInfo.correctValue = "O";
            }else{
                _gameInfo.correctValue = "X";
            }
            Spell_Answer_Label.pivot = UIWidget.Pivot.Center;
            Spell_Answer_Label.transform.localPosition = new Vector3(0, -4f, 0f);
        }
    }
	
    /// <summary>
    /// Ten draws are made but only the last is kept, so this returns true with probability one
    /// half.
    /// </summary>
    bool isCorrect(){
        bool flag;
        int num = 0;
        for(int i = 0; i < 10; i++){
            num = UnityEngine.Random.Range(0, 2);
        }
        if(num == 0){
            flag = true;
        }else{
            flag = false;
        }
        return flag;
    }
	
    /// <summary>
    /// Left-pivots the answer label at minus half of its own width; a width of 480 puts it at x =
    /// −240.
    /// </summary>
    void setLabelPosition(UILabel label){
        float width = Spell_Answer_Label.GetComponent<UILabel>().width;
        int fSize = Spell_Answer_Label.fontSize;
        float w = width / 2;
        Spell_Answer_Label.pivot = UIWidget.Pivot.Left;
        Spell_Bg_Label.transform.localPosition = new Vector3(0f, -4f, 0f);
        Spell_Answer_Label.transform.localPosition = new Vector3(-w, -4f, 0f);
    }
	
    /// <summary>
    /// Returns two decoy indices for the three-button layouts. From 4 letters up they are distinct,
    /// drawn from 0 to length−2, and never equal to no; for example, "apple" with no 2 draws from
    /// {0,1,3}. Three letters give 0 and 1 in either order, two letters give 0 and 1, and shorter
    /// words give 0 twice.
    /// </summary>
    int[] getRandomNumberThreeButton(){
        int length = Replace_Answer_spell.Length;
        int[] arrayNumber = new int[2];
        int r1 = 0;
        int r2 = 0;

        if(length >= 4){
            do{
                r1 = UnityEngine.Random.Range(0, length - 1);
                r2 = UnityEngine.Random.Range(0, length - 1);
            } while(r1 == r2 || no == r1 || no == r2);
				
            arrayNumber[0] = r1;
            arrayNumber[1] = r2; 
        }else if(length < 4){
            if(length == 2){
                arrayNumber[0] = 0;
                arrayNumber[1] = 1;
            }else if(length == 3){
                do{
                    r1 = UnityEngine.Random.Range(0, length - 1);
                    r2 = UnityEngine.Random.Range(0, length - 1);
                } while(r1 == r2);
				
                arrayNumber[0] = r1;
                arrayNumber[1] = r2;
            }else{
                arrayNumber[0] = 0;
                arrayNumber[1] = 0;
            }
        }
		
        return arrayNumber;
    }
	
    /// <summary>
    /// Acts only while Study05 is active. It toggles all three buttons' colliders, and when
    /// enabling it also tweens their colour back to white.
    /// </summary>
    void setEnableStudy05Btn(bool isCollider){
        if(Study05.activeSelf){
            for(int i = 1; i < 4; i++){
                Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).GetComponent<Collider>().enabled = isCollider;
                if(isCollider){
                    TweenColor.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).gameObject, 0.1f, Color.white);
                }
            }
        }
    }
	
    IEnumerator hiddenOX2(GameObject obj){
        // The mark fades out 0.2 s after it fades in.
        yield return new WaitForSeconds(0.2f);
        TweenAlpha.Begin(obj.transform.Find("o").gameObject, 0.2f, 0f);
        TweenAlpha.Begin(obj.transform.Find("x").gameObject, 0.2f, 0f);
    }
	
    void ChangeSprite(string mSpriteName){
        statusSprite.spriteName = mSpriteName;
        statusSprite.MakePixelPerfect();
    }
	
    /// <summary>
    /// Skips the current word without saving. It marks the cube brown, clears the spelling state if
    /// Study05 was running, turns all nine cubes back to their English face, zooms out and
    /// continues with NextSeq.
    /// </summary>
    IEnumerator ignoreStep(){
        AudioSource kor01vc = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
        
        if(kor01vc  !=  null){
            SoundManager.TweenVolumeTo(kor01vc, 0.3f, 0);
        }
        isProcess = false;
        setCubeColor(targetCube);
        ChangeSprite("icon_sound");
		
        if(currentStudy == Study05){
            Study05.SendMessage("Stop");
            _wordInfo.Reset();
            no = 0;
            Spell_Answer_Label.text = "";
            for(int i = 0;i < 9; i++)
            {
            	MainContents.transform.Find(i.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").gameObject.SetActive(false);
                MainContents.transform.Find(i.ToString() + "Cube").Find("ScaleObject").Find("Label").gameObject.SetActive(true);
                MainContents.transform.Find(i.ToString() + "Cube").Find("ScaleObject02").Find("CalbezoLabelParent_Cube_" + i.ToString()).gameObject.SetActive(false);
                TweenRotation.Begin(MainContents.transform.Find(i.ToString() + "Cube").gameObject, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            }
        }
		
        ZoomOut();
        currentStudy.SetActive(false);
        StartCoroutine("NextSeq");
		
        yield return null;
    }
	
	/// <summary>
	/// Writes the current block's rows onto the cubes one by one, each starting at −90° and turning
	/// to face forward over 0.2 s steps. For example, nextNumber 20 with 25 words writes rows 18–24
	/// to cubes 0–6; cubes past the block size are left unchanged. For nextNumber below 9, a stays
	/// 0 and the caller's nextLength is used.
	/// </summary>
	IEnumerator CubeEffectWithNextQuestion(){
        
		ZoomOut();
        isNextEffect = true;

        int num; 
        string source = "";
        string target = "";

		int a = 0;
        if (nextNumber >= 9)
        {
            a = GetMultipleValue() * 9;
            nextLength = a + 9;
            if(nextLength > arrData.Count)
            {
                nextLength = arrData.Count;
            }
        }
        for (num = 0; a < nextLength; a++)
        {

            Hashtable target2 = (Hashtable)arrData[a];

            source = target2.get("eng_sentence", "");
            target = target2.get("l_trans_sent_kr", "");

            MainContents.transform.Find(num.ToString() + "Cube").Find("ScaleObject").Find("Label").gameObject.SetActive(true);

            MainContents.transform.Find(num.ToString() + "Cube").Find("ScaleObject").Find("Label").GetComponent<UILabel>().text = source;

            MainContents.transform.Find(num.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().text = target;

            GameObject parent = MainContents.transform.Find(num.ToString() + "Cube").gameObject;
            
            parent.transform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            parent.GetComponent<Renderer>().material.mainTexture = ivory;
            TweenRotation.Begin(parent, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            yield return new WaitForSeconds(0.2f);
            num++;
        }
    }
	
    /// <summary>
    /// Extends nextLength by up to 8 rows and writes rows nextNumber through nextLength onto cubes
    /// starting at 1; row i goes to cube i − nextNumber + 1.
    /// </summary>
    IEnumerator CubeEffect(){
        ZoomOut();
        
        if(arrData.Count - nextNumber > 8){
            nextLength += 8;
        }else{
            nextLength += arrData.Count - nextNumber;
        }
        int num;
        string source = "";
        string target = "";

        for(int i = nextNumber, j = 0; i <= nextLength; i++){
            num = ++j;
            Hashtable target2 = (Hashtable)arrData[i];

            source = target2.getObject("eng_sentence", "").ToString();
            target = target2.getObject("l_trans_sent_kr", "").ToString();

            MainContents.transform.Find(num.ToString() + "Cube").Find("ScaleObject").Find("Label").gameObject.SetActive(true);

            MainContents.transform.Find(num.ToString() + "Cube").Find("ScaleObject").Find("Label").GetComponent<UILabel>().text = source;

            MainContents.transform.Find(num.ToString() + "Cube").Find("ScaleObject02").Find("HLabel").GetComponent<UILabel>().text = target;
			
            GameObject parent = MainContents.transform.Find(num.ToString() + "Cube").gameObject;
			
            parent.transform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            parent.GetComponent<Renderer>().material.mainTexture = ivory;
            TweenRotation.Begin(parent, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator NextCube(){
        yield return new WaitForSeconds(0.1f);
        // calNumber was set by the caller to the slot within the new block.
        StartCoroutine("AutoPlay", MainContents.transform.Find(calNumber.ToString() + "Cube").gameObject);
    }
	
    /// <summary>
    /// Colours targetCube rather than the argument; callers pass targetCube, so the null check
    /// covers it.
    /// </summary>
    void setCubeColor(GameObject cube){
        if(cube  !=  null){
            if(isProcess){
                targetCube.GetComponent<Renderer>().material.mainTexture = yellow;
            }else{
                targetCube.GetComponent<Renderer>().material.mainTexture = brown;
            }
        }
    }
    //----------------------------------------------------

    IEnumerator SwipeHangul(GameObject cube){

        // Turns the cube 90° to its translation face; waiting the tween time lets callers that
        // yield on this resume after the turn.
        TweenRotation.Begin(cube, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0f, 90f, 0f)));
        yield return new WaitForSeconds(CUBE_ROTATION_TIME);
    }
	
    IEnumerator SwipeEnglish(GameObject cube){
        // Turns the cube back to its English face.
        TweenRotation.Begin(cube, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
        yield return new WaitForSeconds(CUBE_ROTATION_TIME);
    }
	
    IEnumerator RotationStatusButton(){
        // Four 90° steps, 0.25 s apart, bring the button to exactly 360, which ends the loop.
        float angle = 0f;
        do {
            angle += 90f;
            TweenRotation.Begin(statusBtn, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0f, angle, 0f)));
            yield return new WaitForSeconds(0.25f);
        } while(angle  !=  360f);
    }
	
    void MinusTime(float time){
        // The gauge's MinusTimeGauage handler receives the amount.
        TimeGaugeController.SendMessage("MinusTimeGauage", time);
    }
	
    /// <summary>
    /// When only one word is left unpassed, it is replayed. Otherwise, on the last row, nextNumber
    /// is set one before the first "N" so NextSeq lands on it; for example, [Y,N,N] at row 2
    /// becomes 0 and then 1.
    /// </summary>
    void TimeOverNext(){
        if(pass_yn_list  !=  null){
            int conut = 0; 
            foreach(string data in pass_yn_list){
                if(data.Equals("N")){
                    conut++;
                }
            }
            if(conut == 1){
                replay();
            }else{
                if(arrData.Count - 1 == nextNumber){
                    for(int i = 0; i < pass_yn_list.Count; i++){
                        if(pass_yn_list[i].ToString().Equals("N")){
                            nextNumber = i - 1;
                            break;
                        }//if
                    }//for
                }//if
                
                
                StartCoroutine("NextSeq");

            }

        }
    }
    /// <summary>
    /// Saves after a timeout. Unlike VocaMissionSave it leaves the gauge alone, and it writes the
    /// server's pass flag only while some word is still unpassed.
    /// </summary>
    IEnumerator TryAgainMissionSave(string jobId){
        StartIndicator();
		
        Hashtable data = new Hashtable();
        data.Add("mission_seq", mission_seq);
        data.Add("goods_code", goods_code);
        data.Add("chapter_code", chapter_code);
        data.Add("chap_sent_cd", chap_sent_cd);//DB sent_code (임시.. 정상적인 건 string sentence_code)
        data.Add("score", _gameInfo.score);
        data.Add("starcount", Mathf.FloorToInt(_gameInfo.fStarCount));
		
        WWW www = WWWFactory.create(jobId, data);
        WWWRetry retry = new WWWRetry(www, jobId, data);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if(String.IsNullOrEmpty(www.error)){
            if(!String.IsNullOrEmpty(www.error)){
                StartCoroutine("DismissIndicator");
                showAlert("COM_MSG_SYSTEM_FAILURE");
                throw new Exception(www.error);
            }else{
				
                Hashtable reqData = JSonUtils.JSONStringToHashtable(www.text);
                if(reqData != null){
                    string result_code = reqData.get("result_code", "");
                    string result_message = reqData.get("result_message", "");
                    string high_score = reqData.get("high_score", "");

                    Hashtable mission_info = reqData.getObject("mission_info", null) as Hashtable;
					
                    string chap_pass_yn = mission_info.get("chap_pass_yn", "");
                    string pass_yn = mission_info.get("pass_yn", "N");
					
                    if(!isPassYn()){
                        pass_yn_list.RemoveAt(nextNumber);
                        pass_yn_list.Insert(nextNumber, pass_yn);
                    }

                    if(result_code.Equals("0000")){
                        yield return new WaitForSeconds(0.5f);
                        WordResult(high_score, mission_info);
                    }else{
                        showAlert(result_message);
                    }
                }
            }
        }else{
            showAlert("COM_MSG_SYSTEM_FAILURE");
        }
        StartCoroutine("DismissIndicator");
    }//TryAgainMissionSave

    /// <summary>
    /// True when no flag is "N", including for an empty list.
    /// </summary>
    bool isPassYn(){
        bool flag = true;
        foreach(string data in pass_yn_list){
            if(data.Equals("N")){
                flag = false;
            }
        }
        return flag;
    }

    /// <summary>
    /// Reloads this scene at the current word: the stored sentence_code is what StartCube looks up,
    /// and "YES" skips the ReadyGo intro.
    /// </summary>
    private void OnClickReplay(object sender, System.EventArgs e){
        _isPcModeStudy5State = true;
        PcModeKeyboardIcon.SetActive(true);
        PlayerPrefs.SetString("VC_IS_READY_GO", "YES");
        ValueManager.getInstance.hashValue["sentence_code"] = sentence_code;
        if(SceneManager.getInstance()  !=  null){
            SceneManager.getInstance().LoadScene(Scene.SC_VC_MISSION.Attribute(), true);
        }
    }

    /// <summary>
    /// Empty handlers still exist so EventRegister and OnDestroy can add and remove them in pairs.
    /// </summary>
    private void OnClickItem(object sender, System.EventArgs e){}

    private void OnClickMode(object sender, System.EventArgs e){}

    private void OnClickTutorial(object sender, System.EventArgs e){}

    /// <summary>
    /// Timeout handler. It stops every coroutine, including running validations and cube effects,
    /// disables input and the spelling panel, then saves the attempt through TryAgainMissionSave.
    /// </summary>
    private void TimeGauageOver(object sender, System.EventArgs e){

        _isPcModeStudy5State = false;

        StopAllCoroutines();
        lifeCount -= 3;

        if(currentStudy == Study05){
            for(int i = 1; i < 4; i++){
                TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("o").gameObject, 0f, 0f);
                TweenAlpha.Begin(Answer_Panel.transform.Find("AnswerBtn0" + i.ToString()).transform.Find("x").gameObject, 0f, 0);
            }
            setEnableStudy05Btn(false);

            if(Study05.activeSelf){
                Study05.SendMessage("Stop");
            }
        }
        StartCoroutine("TryAgainMissionSave", "tp4026");
    }//TimeGauageOver()
	
    /// <summary>
    /// Builds the static label table the gauge reads; it uses the current chapter_number and
    /// chap_sent_cd, so it is rebuilt after AutoPlay updates them.
    /// </summary>
    void SetTimeGuageData(){
        Study_TimeGauage_Manager.ht_label_setting = new Hashtable { 
			{"GameName", "Vocabulary"},
			{
    			"NowChapterNumber",
                chapter_number
			}, {
    			"TotalChapterNumber",
                total_chapter_count
			}, {
    			"ChapterName",
                goods_name
			}, 
			{ 
    			"chapter_code",
                chapter_code
			}, 
			{ 
    			"chap_serv_type",
                "VO"
			},
 			{ 
    			"goods_code",
                goods_code
			},
			{ 
    			"chap_sent_cd",
                chap_sent_cd
			}
		}; 
    }

    /// <summary>
    /// Pausing freezes whichever study panel is active and blocks keyboard input until
    /// OnClickPauseExit.
    /// </summary>
    private void OnClickPause(object sender, System.EventArgs e){
        SetTimeGuageData();

        if(Study03  !=  null){
            if(Study03.activeSelf == true){
                Study03.SendMessage("SetPause",true);
            }
        }
        if(Study05  !=  null){
            if(Study05.activeSelf == true){
                _isPcModeStudy5State = false;
                Study05.SendMessage("SetPause",true);
            }
        }
    }
    
    private void OnClickPauseExit(object sender, System.EventArgs e){
        if(Study03  !=  null){
            if(Study03.activeSelf == true){
            	Study03.SendMessage("SetPause",false);
            }
        }
        if(Study05  !=  null){
            if(Study05.activeSelf == true){
                _isPcModeStudy5State = true;
                Study05.SendMessage("SetPause",false);
            }
        }
    }
    
    /// <summary>
    /// Sets the gauge time from the word's letter count. For "good morning" (11 letters) at level 1
    /// the total is 11 × 0.55 × 13 = 78.65, so fTotalTime is 26.2. For "cat" the total is 21.45, a
    /// third of that (7.15) is under 10, so the total becomes 30 × level and fTotalTime is 10.
    /// </summary>
    void SetTimegaugeTime(int index)
    {
        int wordLength = ((Hashtable)arrData[index]).get("eng_sentence", "").Replace(" ", "").Length;
		
        TOTAL_LIFE_GAUGE = wordLength * VOCA_SPELL_BASIC_SECOND * VOCA_MULTIPLY_NUMBER * goods_level;
        if(TOTAL_LIFE_GAUGE / 3 < VOCA_SPELL_MIN_SECOND)
        {
            TOTAL_LIFE_GAUGE = 10 * 3 * goods_level;
        }
        
        Study_TimeGauage_Manager.fTotalTime = TOTAL_LIFE_GAUGE / 3;
        WORD_TOTAL_TIME = TOTAL_LIFE_GAUGE;
    }//SetTimegaugeTime()
	
    private void TryAgainReplay(object sender, System.EventArgs e){
        replay();
    }

    /// <summary>
    /// Same branching as TimeOverNext, except that a timeout before the last row skips the word
    /// through ignoreStep.
    /// </summary>
    private void TryAgainNext(object sender, System.EventArgs e){
        if(pass_yn_list  !=  null){
            int conut = 0; 
            foreach(string data in pass_yn_list){
                if(data.Equals("N")){
                    conut++;
                }
            }
            if(conut == 1){
                replay();
            }else{
                if(arrData.Count - 1 == nextNumber){
                    for(int i = 0; i < pass_yn_list.Count; i++){
                        if(pass_yn_list[i].ToString().Equals("N")){
                            nextNumber = i - 1;
                            break;
                        }//if
                    }//for
                    StartCoroutine("NextSeq");
                }else{
                    StartCoroutine(ignoreStep());
                }
                
            }

        }
    }

    private void ReadyGoEnd(object sender, System.EventArgs e){
        GameSettings();
    }
    
    /// <summary>
    /// The try-again object must exist under the gauge, because every validator reads
    /// tryAgain.activeSelf.
    /// </summary>
    void GameSettings(){
        SoundManager.PlaySound(Sound.BGM_STU_VC, true);
    	tryAgain = TimeGaugeController.transform.Find("Study_TryAgain(Clone)").gameObject;

        StartCoroutine("StartCube");
    }
    
    /// <summary>
    /// Replay path: it loads data, then starts directly with no ReadyGo intro.
    /// </summary>
    IEnumerator RestartGame(){
        yield return StartCoroutine("LoadData", "tp4004");
        GameSettings();
    }//RestartGame()
	
	
    private void ComboFinished(object sender, System.EventArgs e){}

    private void FeverStart(object sender, System.EventArgs e){}
	
    /// <summary>
    /// Both zooms move the camera over 0.15 s; zooming out returns it to (0, 0, −2).
    /// </summary>
    void ZoomIn(float x, float y, float z){
        iTween.MoveTo(mainCamera, iTween.Hash("x", x, "y", y, "z", z, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
    }
	
    void ZoomOut(){
        iTween.MoveTo(mainCamera, iTween.Hash("x", 0f, "y", 0f, "z", -2f, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
    }

    void showAlert(string msg){
        PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController", 
			"Set_Label", msg
			));
    }
	
    /// <summary>
    /// The OK button calls the method named by event_ok on this object, for example
    /// "MoveToMission".
    /// </summary>
    void showAlert(string msg, string event_ok){
        PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController", 
			"Event_OK_Target", this.gameObject, 
			"Event_OK_Message", event_ok,
			"Set_Label", msg
			));
    }
    void MoveToMy(){
        if(SceneManager.getInstance()  !=  null){
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
        }
    }

    
    void MoveToMission(){
        if(SceneManager.getInstance()  !=  null){
            SceneManager.getInstance().LoadScene(Scene.SC_MISSION.Attribute());
        }
    }

    void StartIndicator(){
        LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
			));
    }
	
    IEnumerator DismissIndicator(){
        // Delayed 0.5 s so the indicator does not vanish the moment it appears.
        yield return new WaitForSeconds(0.5f);
        LoadingManager.IndicatorStop();
    }
	
    /// <summary>
    /// The score screen closing is what advances to the next word after a save.
    /// </summary>
    private void StepScoreEnd(object sender, System.EventArgs e){
        StartCoroutine("NextSeq");
    }

    private void StepScoreReplay(object sender, System.EventArgs e){
        replay();
    }

    /// <summary>
    /// Sets the Calbezo label text and places it. A single-line label is centred from its word
    /// length: a total of 200 at scale 1 gives x = −85. A multi-line label is placed at minus half
    /// the width object's x scale.
    /// </summary>
    void OnCalbezoLabelSetting(GameObject parent, GameObject width, string str)
    {
        parent.SendMessage("setLabel", str);
        if (parent.GetComponent<Calbezo_Explain>().LineChangeCount == 0)
        {
          float CalbezoTotalWordLength = parent.GetComponent<Calbezo_Explain>().CalbezoTotalWordLength;
          parent.transform.localPosition = new Vector3(-(CalbezoTotalWordLength * (parent.transform.localScale.x))/2 + 15f, parent.transform.localPosition.y, -1f);
        }
        else
        {
          parent.transform.localPosition = new Vector3(-width.transform.localScale.x/2, parent.transform.localPosition.y, parent.transform.localPosition.z);
        }
        OnCalbezoCubeLabelSetting(parent.transform);
    }

    IEnumerator SavePlayingLog(Hashtable ht_input)
    {
        // Posts the given table and throws if the request still fails after retries.
        WWW www = WWWFactory.create("tp1053", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        
        www = retry.WWW;
        if(!String.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }

    }
    /// <summary>
    /// Applies the layer to the whole subtree so every part of the label renders on that layer.
    /// </summary>
    void ChangeLayersRecursively(Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
            ChangeLayersRecursively(child, name);
    }
    /// <summary>
    /// Walks the subtree. Under each per-cube Calbezo parent, all labels become opaque black in
    /// Calbezo_120Font, and each visited transform gives its first child label an outline.
    /// </summary>
    void OnCalbezoCubeLabelSetting(Transform trans)
    {
        if(trans.name.Contains("CalbezoLabelParent_Cube_"))
        {
            UILabel label1 = trans.Find("CalbezoWord(Clone)").transform.Find("Label_1").GetComponent<UILabel>();
            UILabel label2 = trans.Find("CalbezoWord(Clone)").transform.Find("Label_2").GetComponent<UILabel>();
            label1.color = new Vector4(0f, 0f, 0f, 1f);
            label1.bitmapFont = Calbezo_120Font;
            label2.color = new Vector4(0f, 0f, 0f, 1f);
            label2.bitmapFont = Calbezo_120Font;
            foreach(UILabel label in trans.gameObject.GetComponentsInChildren<UILabel>()){
                label.color = new Vector4(0f, 0f, 0f, 1f);
                label.bitmapFont = Calbezo_120Font;
            }
        }
        if (trans.GetComponentInChildren<UILabel>() != null)
            trans.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Outline;
        foreach (Transform child in trans)
            OnCalbezoCubeLabelSetting(child);
    }

	/// <summary>
	/// Restarts the current word from the first spelling sequence, with stars, combo and gauge
	/// reset; it does nothing outside Study05.
	/// </summary>
	void replay(){
        if(currentStudy == Study05){
            _isPcModeStudy5State = true;
            ComboManager.getInstance.Init();
            _wordInfo.Reset();
            no = 0;
            initStar();
            _gameInfo.init();
            spellCheckSeq1();
            labelPositionInit();
            setEnableStudy05Btn(true);
            Study05.SendMessage("initVariable");
            Study05.SendMessage("soundPlay");
            TimeGaugeController.SendMessage("StartTimeGauage");
        }
	}

    #region eventregister
	
    /// <summary>
    /// Runs at the end of LoadData, so the handlers receive events only after the data exists.
    /// Because the events are static, OnDestroy must remove each handler, or a destroyed controller
    /// would still be called.
    /// </summary>
    IEnumerator EventRegister(){
        Study_TimeGauage_Manager.OnClickReplay += OnClickReplay;
        Study_TimeGauage_Manager.OnClickItem += OnClickItem;
        Study_TimeGauage_Manager.OnClickMode += OnClickMode;
        Study_TimeGauage_Manager.OnClickTutorial += OnClickTutorial;
        Study_TimeGauage_Manager.TimeGauageOver += TimeGauageOver;
        Study_TimeGauage_Manager.OnClickPause += OnClickPause;
        Study_TimeGauage_Manager.OnClickPauseExit += OnClickPauseExit;
        
        Study_TryAgain_Manager.TryAgain_Next += TryAgainNext;
        Study_TryAgain_Manager.TryAgain_Replay += TryAgainReplay;
        
        ComboManager.ComboFinished += ComboFinished;
        ComboManager.FeverStart += FeverStart;

        GameScore_Multiscreen.StepScoreEnd += StepScoreEnd;
        GameScore_Multiscreen.StepScoreReplay += StepScoreReplay;

        // Enables the gauge's item state for this mission.
        Study_TimeGauage_Manager.isItemState = true;
		
		 yield return null;
    }//EventRegister()

    /// <summary>
    /// Restores the socket channel, stops background music and the MP3 source, resets its pitch,
    /// and removes every static handler, including ReadyGoEnd, which SetReadygo added.
    /// </summary>
    void OnDestroy(){
        BattleSocketManager.ChangeChannelState(SessionStateType.CHANNEL);
        AudioSource kor01vc = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
        if(kor01vc  !=  null){
            kor01vc.Stop();
        }
        
        if(mp3Source  !=  null){
            mp3Source.Stop();
			
            mp3Source.clip = null;
        }
        MP3Player.Stop();

        SoundManager.TweenPitchTo(mp3Source, 1f, 0f);
        Study_TimeGauage_Manager.OnClickReplay -= OnClickReplay;
        Study_TimeGauage_Manager.OnClickItem -= OnClickItem;
        Study_TimeGauage_Manager.OnClickMode -= OnClickMode;
        Study_TimeGauage_Manager.OnClickTutorial -= OnClickTutorial;
        Study_TimeGauage_Manager.TimeGauageOver -= TimeGauageOver;
        Study_TimeGauage_Manager.OnClickPause -= OnClickPause;
        Study_TimeGauage_Manager.OnClickPauseExit -= OnClickPauseExit;
		
        Study_TryAgain_Manager.TryAgain_Next -= TryAgainNext;
        Study_TryAgain_Manager.TryAgain_Replay -= TryAgainReplay;
		
        ReadyGoInit.ReadyGoEnd -= ReadyGoEnd;

        ComboManager.ComboFinished -= ComboFinished;
        ComboManager.FeverStart -= FeverStart;
        GameScore_Multiscreen.StepScoreReplay -= StepScoreReplay;
        GameScore_Multiscreen.StepScoreEnd -= StepScoreEnd;
    }//OnDestroy()
	
    #endregion

    /// <summary>
    /// First-run path: it loads data, then spawns the ReadyGo intro with the chapter number and
    /// name; the game starts only when ReadyGoEnd fires.
    /// </summary>
    IEnumerator SetReadygo(){

        yield return StartCoroutine("LoadData", "tp4004");

        GameObject ready = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
        ready.GetComponent<ReadyGoInit>().setLabel(ValueManager.getInstance.hashValue.getObject("chapter_no", "1").ToString(), ValueManager.getInstance.hashValue.getObject("chapter_name", "").ToString());
        ReadyGoInit.ReadyGoEnd += ReadyGoEnd;

    }
}

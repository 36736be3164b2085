/*
 * Runs a word-ordering dictation step. InitData takes a sentence and a string of extra words and
 * merges them into a pool of word buttons. It sets the time gauge length from the sentence's word
 * count, then lays out hidden sentence labels and shuffled buttons inside a width taken from the
 * top label box. ButtonEvent reveals the first hidden label whose text matches the pressed button.
 * Once no label is hidden, it pauses the gauge and reports the step cleared. The width, word
 * arrays and object lists are shared fields filled by InitData, so InitData must run before
 * ButtonEvent or CheckAllSetActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public class Dict_Sequence02_Setting : MonoBehaviour
{
	/// <summary>
	/// Usable row width for both labels and buttons; InitData replaces this default with the top
	/// box width minus 37.
	/// </summary>
	private float _maxWidth = 1000.0f;
	private float _label_word_Margin = 20.0f;
	private float _label_line_Margin = 10.0f;

	/// <summary>
	/// Buttons are sized from this width. A word whose printed width plus 70 is below it gets a
	/// fixed 75-wide background.
	/// </summary>
	private float _buttonDefaultWidth = 108.0f;
	private float _buttonDefaultHeight = 75.0f;
	private float _buttonInLabelMargin = 30.0f;

    private ArrayList _arrDataList;
    private string _strMergeSentence;
    private string[] _arrExSentenceWords;
    private string[] _arrButtonWords;
    private List<string> _listButtonWords;
    /// <summary>
    /// Sentence labels in word order, created inactive; a label becoming active means its word has
    /// been placed.
    /// </summary>
    private ArrayList _listLabelObj;
    private ArrayList _listLabelObjState;
    private ArrayList _listButtonObj;
    private float _labelPosition_x;
    private float _labelPosition_y;
    private float _btnPosition_x;
    private float _btnPosition_y;
	/// <summary>
	/// Scratch value shared between the sizing, centring and advance steps of one button in
	/// MakeRandomSequenceButton.
	/// </summary>
	private float _buttonWidth;

    public GameObject Mp3Play;

    public GameObject Label_Width;

    public GameObject parent_Ex_Sentence;
    public GameObject parent_Ex_Button;
    public GameObject Prefab_Label;
    public GameObject Prefab_Button;

    public Camera cameraOthSize;

    // top 문자 레이블
    public GameObject TopLabelBG;

    // 타임 게이지
    public GameObject TimeGauage;

	// score
	public GameObject StepScoreEvent;

	// 사운드 progressbar
	private GameObject _dictation_soundTimeGauage;

	private void Awake ()
	{
		// InitData and ButtonEvent read this object's Dict_sound_progress, so an object with this
		// tag must exist when Awake runs.
		_dictation_soundTimeGauage = GameObject.FindGameObjectWithTag ("Dictation_soundTimeGauage");
	}

	//--------------------------------------------------------------------------
	// 문장 완료 여부 체크

	private void CheckAllSetActive()
    {
		int iCheckCount = 0;

		// Entries are the strings "true" or "false", one per label in sentence order.
		_listLabelObjState = new ArrayList ();

		foreach (GameObject obj in _listLabelObj)
		{
			if (obj.activeSelf) {
				_listLabelObjState.Add ("true");
			} else {
				_listLabelObjState.Add ("false");
			}

			iCheckCount++;
		}

		// The states are read before the labels and buttons are destroyed.
		DeleteLabelObject ();

		Mp3Play.SendMessage ("SE02_labelState", _listLabelObjState);

		Mp3Play.SendMessage ("SE02_label", _arrExSentenceWords);
    }

    //--------------------------------------------------------------------------
    // 데이터 초기화
    private void InitData(ArrayList arrList)
    {
        // 콤보 Init
        ComboManager.getInstance.Init();

		// 상단 Label 박스 위치, 크기 세팅
		this.TopLabelBG.transform.localPosition = new Vector3(-this.cameraOthSize.orthographicSize * Screen.width / 2 + 95.0f, 285.0f, 0.0f);
		// The box width is orthographicSize * Screen.width - 115, and its x is minus half that
		// product plus 95. For a product of 1280, the width is 1165, _maxWidth becomes 1128 and x
		// is -545.
		this.TopLabelBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		this.TopLabelBG.GetComponent<UISprite>().width = (int)(this.cameraOthSize.orthographicSize * Screen.width - 20 - 95.0F);
		this.TopLabelBG.GetComponent<UISprite>().height = 150;

		this._maxWidth = TopLabelBG.GetComponent<UISprite>().width - 37.0f;

        _arrDataList = new ArrayList();
        // Keeps a reference to the caller's list: index 0 is the answer sentence and index 1 is a
        // space-separated string of extra words.
        _arrDataList = arrList;

        _arrExSentenceWords = _arrDataList[0].ToString().Split(' ');
        // 단어 버튼 생성을 위하여 전체 단어수의 150%에 해당하는 단어를 추출한다
        string[] arrQuestionSizeWords = _arrDataList[1].ToString().Split(' ');
        string strAddWords = "";
        // If the extra words number fewer than 1.5 times the sentence words, all of them are used;
        // otherwise only the leading ones are taken. With 4 sentence words and 10 extras, 6 is not
        // above 10, so the loop takes extras 0 to 5. Because the count is at least 1.5n here, the
        // loop stays in range.
        if (_arrExSentenceWords.Length * 1.5 > arrQuestionSizeWords.Length) {
            _strMergeSentence = _arrDataList[0].ToString() + " " + _arrDataList[1].ToString();
        } else {
            for (int idex = 0; idex < _arrExSentenceWords.Length * 1.5; idex++)
            {
                strAddWords += " " + arrQuestionSizeWords[idex];
            }
            strAddWords = Regex.Replace(strAddWords.Trim(), @"[ ]{2,}", " ");
            _strMergeSentence = _arrDataList[0].ToString() + " " + strAddWords;
        }

        // 중복 스페이스 삭제
        _strMergeSentence = Regex.Replace(_strMergeSentence.Trim(), @"[ ]{2,}", " ");

        // The sentence words come first in this pool, followed by the extra words.
        _arrButtonWords = _strMergeSentence.Split(' ');

        _listButtonWords = new List<string>();
        _listButtonWords.AddRange(_arrButtonWords);

		//--------------------------------------------------------------------------
		// Setting Width 단계에서 사운드 RemainSound_P에게 문장의 초키만큼 보내줌

		Label_Width.GetComponent<UILabel> ().text = _arrDataList [0].ToString ();

		float fCalcuMode_Basic = 0.9f;
		float fCalcuMode_CalcuFix = 0.7f;
		
		// Total time is a base plus words * factor * difficulty, with a floor. For 5 words at
		// difficulty 1, BASIC gives 1.5 + 4.5 = 6.0, and any other mode gives 1.0 + 3.5 = 4.5,
		// floored at 2.0.
		if ("BASIC".Equals (PlayerPrefs.GetString("DICTATION_MODE"))) {
			// TimeGauage
			Study_TimeGauage_Manager.fNowTime = 0.0f;
			if ( (1.5f + _arrExSentenceWords.Length * fCalcuMode_Basic * Dict_sound_progress.fDifficulty) < 1.5f) {
				Study_TimeGauage_Manager.fTotalTime = 1.5f;
			} else {
				Study_TimeGauage_Manager.fTotalTime = 1.5f + _arrExSentenceWords.Length * fCalcuMode_Basic * Dict_sound_progress.fDifficulty;
			}
		} else {
			// TimeGauage
			Study_TimeGauage_Manager.fNowTime = 0.0f;
			if ( (1.0f + _arrExSentenceWords.Length * fCalcuMode_CalcuFix * Dict_sound_progress.fDifficulty) < 2.0f ) {
				Study_TimeGauage_Manager.fTotalTime = 2.0f;
			} else {
				Study_TimeGauage_Manager.fTotalTime = 1.0f + _arrExSentenceWords.Length * fCalcuMode_CalcuFix * Dict_sound_progress.fDifficulty;
			}
		}

		// 스피치 바 잔여 타임 체크
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress> ().fDictSe02TotTimes = Study_TimeGauage_Manager.fTotalTime * 1000.0f;

		//--------------------------------------------------------------------------
		// Label Object 삭제

		DeleteLabelObject ();

		//--------------------------------------------------------------------------
		// 버튼 재생성 (입력한 문장을 바꿔주기 위해서)
		
		MakeRandomSequenceButton ();

		//--------------------------------------------------------------------------
		// 버튼 삭제

		// 같은 위치에 존재하는 버튼 삭제 처리
		// 버튼 길이에 따라서 배치 순서가 동일 하지 않기 때문
		if (_listButtonObj != null) {

			// This first layout pass is done only to measure. Rows step down by 85 (75 height + 10
			// gap) from y = 0, so y <= -355 selects the sixth row and below. Buttons in the first
			// five rows are kept.
			int iCheckBtnDeleteCount = 0;

			foreach (GameObject obj in _listButtonObj) {
				if (obj.transform.localPosition.y <= -355) {
					iCheckBtnDeleteCount++;
				}
			}

			foreach (GameObject obj in _listButtonObj) {
				NGUITools.Destroy (obj);
			}

			// Buttons are laid out in list order with y only decreasing, so the low buttons are
			// the last words in the list. Trimming that many from the end removes the trailing
			// extra words first.
			_listButtonWords.RemoveRange(_listButtonWords.Count - iCheckBtnDeleteCount, iCheckBtnDeleteCount);
		}

		// 키워드에 해당하는 단어들을 랜덤으로 뽑기
		RandomIndexNumber (_listButtonWords.Count);

		//--------------------------------------------------------------------------
		// 버튼 재생성 (입력한 문장을 바꿔주기 위해서)
		
		MakeRandomSequenceButton ();

		//--------------------------------------------------------------------------
		// Label 재생성 (입력한 문장을 바꿔주기 위해서)

		MakeExampleSentence ();
		
	}

	//--------------------------------------------------------------------------
	// Label Object 삭제

	private void DeleteLabelObject()
	{
		if (_listLabelObj != null)
		{
			foreach (GameObject obj in _listLabelObj)
			{
				NGUITools.Destroy(obj);
			}
		}

		if (_listButtonObj != null)
		{
			foreach (GameObject obj in _listButtonObj)
			{
				NGUITools.Destroy(obj);
			}
		}
	}

	//--------------------------------------------------------------------------
	// 예문 문장 부분
	private void MakeExampleSentence()
	{
		// 단어 Label 생성
		// 합계 길이를 구한다
		_listLabelObj = new ArrayList();
		
		_labelPosition_x = 0.0f;
		_labelPosition_y = 0.0f;

		// Starts with the gaps between words: n words have n - 1 margins.
		float fCurentWidth = (_arrExSentenceWords.Length-1) * this._label_word_Margin;

		// 합계 길이를 구한다
		for (int i = 0; i < _arrExSentenceWords.Length; i++) {
			// Temporary label used only to measure the word and destroyed straight after;
			// measuring the whole sentence decides between one line and wrapping.
			GameObject labelObj = (GameObject)Instantiate (Prefab_Label);
			labelObj.GetComponent<UILabel> ().text = _arrExSentenceWords [i].ToString ();
			labelObj.transform.parent = parent_Ex_Sentence.transform;
			labelObj.GetComponent<UILabel> ().MakePixelPerfect ();
			// Loads this label's font settings into NGUIText so the following CalculatePrintedSize
			// measures with them.
			labelObj.GetComponent<UILabel> ().UpdateNGUIText ();
			Vector3 printedSize;
			printedSize = NGUIText.CalculatePrintedSize (labelObj.GetComponent<UILabel> ().text);

			fCurentWidth += printedSize.x;

			NGUITools.Destroy(labelObj);
		}

		// Single line at y = 0. With a 1000 width and a 20 margin, words 100 and 200 wide total
		// 320, so they fit. The first is placed at x = -480 and the second at -480 + 120 = -360.
		if (fCurentWidth < this._maxWidth) {
			// 레이블 가로 길이 셋팅
			for (int i = 0; i < _arrExSentenceWords.Length; i++) {
				GameObject labelObj = (GameObject)Instantiate (Prefab_Label);
				_listLabelObj.Add (labelObj);
				labelObj.GetComponent<UILabel> ().text = _arrExSentenceWords [i].ToString ();
				labelObj.transform.parent = parent_Ex_Sentence.transform;
				labelObj.GetComponent<UILabel> ().MakePixelPerfect ();
				labelObj.GetComponent<UILabel> ().UpdateNGUIText ();

				Vector3 printedSize;
				printedSize = NGUIText.CalculatePrintedSize (labelObj.GetComponent<UILabel> ().text);

				labelObj.transform.localPosition = new Vector3 (_labelPosition_x - this._maxWidth / 2.0f + this._label_word_Margin, 0.0f, -1);
				// Every label starts hidden; ButtonEvent shows them one by one.
				labelObj.SetActive (false);

				_labelPosition_x = _labelPosition_x + printedSize.x + this._label_word_Margin;
			}
		}
		else 
		{
			int lineCount = Mathf.CeilToInt(fCurentWidth / this._maxWidth);

			// 기준점 설정
			_labelPosition_y = 40.0f;

			for (int i = 0; i < _arrExSentenceWords.Length; i++)
			{
				GameObject labelObj = (GameObject)Instantiate(Prefab_Label);
				_listLabelObj.Add(labelObj);
				labelObj.GetComponent<UILabel>().text = _arrExSentenceWords[i].ToString();
				labelObj.transform.parent = parent_Ex_Sentence.transform;
				labelObj.GetComponent<UILabel>().MakePixelPerfect();
				labelObj.GetComponent<UILabel>().UpdateNGUIText();

				Vector3 printedSize;
				printedSize = NGUIText.CalculatePrintedSize(labelObj.GetComponent<UILabel>().text);

				// Multi-line layout starts at y = 40. A label is placed at the current x and then
				// x advances. If that advance crosses _maxWidth, the same label is moved to the
				// start of the next line, so no label hangs past the edge.
				if (_labelPosition_x <= this._maxWidth)
				{
					//보정
					labelObj.transform.localPosition = new Vector3(_labelPosition_x - this._maxWidth / 2.0f + this._label_word_Margin, _labelPosition_y, -1);
					labelObj.SetActive(false);

					_labelPosition_x = _labelPosition_x + printedSize.x + this._label_word_Margin;

					// 한줄 꽉찬 문장의 한계치를 체크해준다
					if (_labelPosition_x > this._maxWidth)
					{
						_labelPosition_x = 0.0f;
						_labelPosition_y = _labelPosition_y - printedSize.y - this._label_line_Margin;

						// 연속에서 위치 위치 값 계산
						// 라인 마지막에 꽉찬 Label 계산 부분 추가
						labelObj.transform.localPosition = new Vector3(_labelPosition_x - this._maxWidth / 2.0f + this._label_word_Margin, _labelPosition_y, -1);
						_labelPosition_x = _labelPosition_x + printedSize.x + this._label_word_Margin;
					}
				}
				else
				{
					// Reached when x already exceeds the width before placement, for example after
					// a single word wider than a full line.
					_labelPosition_x = 0.0f;
					_labelPosition_y = _labelPosition_y - printedSize.y - this._label_line_Margin;

					//보정
					labelObj.transform.localPosition = new Vector3(_labelPosition_x - this._maxWidth / 2.0f + this._label_word_Margin, _labelPosition_y, -1);
					labelObj.SetActive(false);

					_labelPosition_x = _labelPosition_x + printedSize.x + this._label_word_Margin;
				}
			}
		}
	}

	private void MakeRandomSequenceButton()
    {
        // 버튼 Label 생성
        // 버튼 길이에 따른 버튼 간격을 조정하여 배치한다
        _listButtonObj = new ArrayList();
        _btnPosition_x = 0.0f;
		_btnPosition_y = 0.0f;

        // 버튼 가로 길이 셋팅
        for (int i = 0; i < _listButtonWords.Count; i++)
        {
            GameObject btnObj = (GameObject)Instantiate(Prefab_Button);
            _listButtonObj.Add(btnObj);
			btnObj.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().text = _listButtonWords[i].ToString();
            btnObj.transform.parent = parent_Ex_Button.transform;
			btnObj.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().MakePixelPerfect();
            btnObj.GetComponentInChildren<UILabel>().UpdateNGUIText();

            Vector3 printedSize;
			printedSize = NGUIText.CalculatePrintedSize(btnObj.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().text);

            // Wraps before placing if the previous advance left x at or past the width.
            if (_btnPosition_x >= this._maxWidth)
            {
                _btnPosition_x = 0.0f;
				_btnPosition_y = _btnPosition_y - this._buttonDefaultHeight - 10.0f;
            }

			// 바탕 크기 조정
			btnObj.transform.localPosition = new Vector3(_btnPosition_x - this._maxWidth / 2.0f, _btnPosition_y, -1);
			btnObj.transform.localScale = Vector3.one;

			// With a label 50 wide, 50 + 70 = 120 is not below 108, so the width is 50 + 30 = 80
			// and the label sits at (80 - 50) / 2 = 15. A 30-wide label gives 100, so the
			// background is fixed at 75.
			if (printedSize.x + this._buttonInLabelMargin + 40.0f < this._buttonDefaultWidth)
			{
				_buttonWidth = 75.0f;
			}
			else
			{
				_buttonWidth = printedSize.x + this._buttonInLabelMargin;
			}
			btnObj.transform.Find("Background").GetComponent<UISprite>().width = (int)_buttonWidth;
			btnObj.transform.Find("Background").GetComponent<UISprite>().height = (int)this._buttonDefaultHeight;

			// 텍스트를 Center에 위치하도록 배치
			btnObj.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().transform.localPosition = new Vector3((_buttonWidth - printedSize.x) / 2.0f, 0.0f, -1);

			// 충돌체 크기 재설정
	        int DepthCheck = NGUITools.CalculateNextDepth(btnObj);
	        // The collider is resized to the button's widget bounds after sizing, so it matches
	        // the visible background. It is pushed back by a quarter of the next depth.
	        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(btnObj.transform);
	        btnObj.GetComponent<BoxCollider>().center = b.center + Vector3.back * (DepthCheck * 0.25f);
			btnObj.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0f);

			btnObj.SetActive (true);

			_btnPosition_x = _btnPosition_x + btnObj.transform.Find("Background").GetComponent<UISprite>().width + 10.0f;

			// 가로 max 인 좌표에 도달하는 버튼일 경우 다음 라인에 생성하도록 좌표를 초기화해준다
			if (_btnPosition_x > this._maxWidth)
			{
				_btnPosition_x = 0.0f;
				_btnPosition_y = _btnPosition_y - this._buttonDefaultHeight - 10.0f;

				//보정
				btnObj.transform.localPosition = new Vector3(_btnPosition_x - this._maxWidth / 2.0f, _btnPosition_y, -1);

				_btnPosition_x = _btnPosition_x + btnObj.transform.Find("Background").GetComponent<UISprite>().width + 10.0f;
			}
        }
    }

	//--------------------------------------------------------------------------
  
    // 스택키 순서 버튼 위치 랜덤으로 돌리기
    private void RandomIndexNumber(int iMaxNumber)
    {
        string[] strTempWord = _listButtonWords.ToArray();

		// Shuffles in place; the shuffled array then replaces the list, so the next
		// MakeRandomSequenceButton lays buttons out in the new order.
		ExtensionMethods.ShuffleArray (strTempWord);

		_listButtonWords = new List<string> (strTempWord);
    }

	//--------------------------------------------------------------------------
	// OnPress 된 버튼 정보 체크
	// 문장이 입력 완료시 다시 Timegauge 활성화

    private void ButtonEvent(GameObject ButtonObj)
    {
		int iAllSetActiveCheck = 0;

		string strTemp = ButtonObj.transform.Find("Label").GetComponent<UILabel>().text;

		// Stores remaining time as the total in thousandths minus runLifeTime before any reveal is
		// checked.
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress> ().fDictSe02RemainTime = Study_TimeGauage_Manager.fTotalTime*1000.0f - Study_TimeGauage_Manager.runLifeTime;

        foreach (GameObject obj in _listLabelObj)
        {
			// Reveals only the first hidden label with matching text, so a word used twice needs
			// two presses. A word not in the sentence reveals nothing.
			if (obj.GetComponent<UILabel>().text == strTemp && !obj.activeSelf) {
				obj.SetActive (true);
				obj.GetComponent<UILabel> ().pivot = UIWidget.Pivot.Center;
				PlayerPrefs.SetString ("DICT_SE02_BTN_STATE", "N");
				break;
			}
		}

		// The step is complete only when every label is active.
		foreach (GameObject obj in _listLabelObj)
		{
			if (!obj.activeSelf) {
				iAllSetActiveCheck++;
			}
        }

		//--------------------------------------------------------------------------
		// 단계 종료 체크 및 TimeGauage 멈춤

		if (iAllSetActiveCheck == 0) {

			// The last item of the list marks the chapter cleared with "Y". Any other item stores
			// "N". Both paths pause the gauge and send StepClear.
			if (PlayerPrefs.GetInt ("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt ("DICT_DATA_LIST_TOTAL_COUNT")) {

				PlayerPrefs.SetString ("DICT_CHAPTER_CLEAR", "Y");

				// TimeGauage 체크 종료
				TimeGauage.SendMessage ("PauseTimeGauage");
				StepScoreEvent.SendMessage ("StepClear");
				return;
			}

			PlayerPrefs.SetString ("DICT_CHAPTER_CLEAR", "N");

			// TimeGauage 체크 종료
			TimeGauage.SendMessage ("PauseTimeGauage");
			StepScoreEvent.SendMessage ("StepClear");
		}
    }

    //--------------------------------------------------------------------------
    // 해당 씬을 벗어나는 시점에

    private void OnDestroy()
    {
        // Stops this component's coroutines and the shared MP3Player when the scene object goes
        // away.
        StopAllCoroutines();

        // mp3 Stop
        MP3Player.Stop();
    }
}

/*
 * Lays out three example sentences in three tap boxes, shows their words as separate labels one at
 * a time, and then judges which box the player picked. InitData sizes the boxes from the camera
 * and screen width and reads the sentences from entries 2 to 4 of the list it is given. It then
 * rebuilds the word labels through makeLabelObject1 to 3 and starts one reveal coroutine per
 * sentence. When the country code is "JP", each sentence goes whole to a scene object and no word
 * labels are made. CheckCorrect compares the choice with a stored answer and runs
 * CorrectInCorrectTimer, which shows an icon, stops the reveals or costs gauge time, and after a
 * right answer sends "mp3PlaySequence02".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Dict_Sequence01_Setting : MonoBehaviour {

	/// <summary>
	/// Usable row width for the word labels. InitData replaces the 1000 default with the first
	/// box's width minus 100.
	/// </summary>
	private float _maxWidth = 1000f;
	/// <summary>
	/// Left inset for the first label in a row, so a row starts at -_maxWidth / 2 + 50.
	/// </summary>
	private float _labelMargin = 50f;

	public Camera cameraOthSize;
	public GameObject Prefab_Label;
	public GameObject Label_Width;

	public GameObject Parent_ex01;
	public GameObject Parent_ex02;
	public GameObject Parent_ex03;

	public GameObject Ex_01_BG;
	public GameObject Ex_02_BG;
	public GameObject Ex_03_BG;

	public GameObject Ex_01_BG_SUB;
	public GameObject Ex_02_BG_SUB;
	public GameObject Ex_03_BG_SUB;

	public GameObject Toplabel;

	public GameObject Correct_icon;
	public GameObject Incorrect_icon;

	/// <summary>
	/// The list passed to InitData. Entries 2, 3 and 4 are read as the three sentences, so it needs
	/// at least five entries.
	/// </summary>
	private ArrayList _arrDataList;
	private string[] _arrExample01, _arrExample02, _arrExample03;

	/// <summary>
	/// Word labels for each sentence. The makeLabelObject methods create them inactive and
	/// DeleteLabelObject destroys them.
	/// </summary>
	private ArrayList _listLabelObj01, _listLabelObj02, _listLabelObj03;
	/// <summary>
	/// Layout cursor shared by all three makeLabelObject methods, which is why each one zeroes it
	/// at its start and end.
	/// </summary>
	private float _labelPosition_x, _labelPosition_y;

	/// <summary>
	/// Reveal clocks. _nowTime counts up two units a second and _wordsCountTime holds the word
	/// count where it stops. CorrectInCorrectTimer sets each clock to its limit to end a reveal
	/// early.
	/// </summary>
	private float _nowTime1 = 0,_wordsCountTime1 = 0;
	private float _nowTime2 = 0,_wordsCountTime2 = 0;
	private float _nowTime3 = 0,_wordsCountTime3 = 0;

	public GameObject mp3PlayGauage;

	public GameObject sequence_02;

	public GameObject TimeGauage;

	public GameObject tapGestureState;

	/// <summary>
	/// Reveal orders. Each list holds every index of its label list exactly once.
	/// </summary>
	List<int> _indexNumber1 = new List<int>(),_indexNumber2 = new List<int>(), _indexNumber3 = new List<int>();

	/// <summary>
	/// Its Dict_sound_progress component receives the remaining time whenever an answer is judged.
	/// </summary>
	private GameObject _dictation_soundTimeGauage;

	public GameObject Calbezo_MaxWidth;

    /// <summary>
    /// Seconds sent with "MinusTimeGauage" on a wrong answer. InitData sets 0.6 in "BASIC" mode and
    /// 0.5 otherwise.
    /// </summary>
    float _minusSecond = 0.6f;

    void Awake(){
		// Looked up once here and reused by CheckCorrect and CorrectInCorrectTimer.
		_dictation_soundTimeGauage = GameObject.FindGameObjectWithTag("Dictation_soundTimeGauage");
	}

	/// <summary>
	/// Resets the screen for a new question. The box layout must come before the label building,
	/// because _maxWidth, which the makeLabelObject methods wrap against, is taken from the first
	/// box's width.
	/// </summary>
	private void InitData( ArrayList arrList ){
        if("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
        {
            _minusSecond = 0.6f;
        }
        else
        {
            _minusSecond = 0.5f;
        }
        // CorrectInCorrectTimer switches the tap recognizers off during feedback after a right
        // answer, so every new question turns them back on.
        TapRecognizer[] tr = tapGestureState.GetComponents<TapRecognizer>();
		
		foreach(TapRecognizer _tr in tr){
			_tr.enabled = true;
		}
		// The box's left edge is half the scaled screen width left of centre, plus 98. For
		// example, with orthographicSize 1 and a 1280 pixel screen, x = -640 + 98 = -542 and the
		// width below is 1280 - 125 = 1155.
		Ex_01_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * (-Screen.width) / 2 +98, 0, 1f);
		Ex_01_BG.transform.localScale = new Vector3(1f, 1f, 1f);
		Ex_01_BG.GetComponent<UISprite>().width = (int)( cameraOthSize.orthographicSize * Screen.width - 95 - 30 );
		Ex_01_BG.GetComponent<UISprite>().height = 176;
		
		// The sub sprite sits 15 left of its box and 68 up, in front at z -1. Boxes 2 and 3 repeat
		// the same layout.
		Ex_01_BG_SUB.transform.localPosition = new Vector3( Ex_01_BG.transform.localPosition.x - 15, 68, -1f );
		
		Ex_02_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * (-Screen.width) / 2 + 98, 0, 1f);
		Ex_02_BG.transform.localScale = new Vector3(1f, 1f, 1f);
		Ex_02_BG.GetComponent<UISprite>().width = (int)( cameraOthSize.orthographicSize * Screen.width - 95 - 30 );
		Ex_02_BG.GetComponent<UISprite>().height = 176;
		
		Ex_02_BG_SUB.transform.localPosition = new Vector3( Ex_02_BG.transform.localPosition.x - 15, 68, -1f );
		
		Ex_03_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * (-Screen.width) / 2 + 98, 0, 1f);
		Ex_03_BG.transform.localScale = new Vector3(1f, 1f, 1f);
		Ex_03_BG.GetComponent<UISprite>().width = (int)( cameraOthSize.orthographicSize * Screen.width - 95 - 30 );
		Ex_03_BG.GetComponent<UISprite>().height = 176;
		
		Ex_03_BG_SUB.transform.localPosition = new Vector3( Ex_03_BG.transform.localPosition.x - 15, 68, -1f );
		
		Ex_01_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		// Scaled to the box width less 150 and the box height, e.g. 1005 by 176 for a 1155 wide
		// box.
		Calbezo_MaxWidth.transform.localScale = new Vector3(Ex_01_BG.GetComponent<UISprite>().width - 150 , Ex_01_BG.GetComponent<UISprite>().height, Ex_01_BG.transform.localScale.z );
		
		// Each collider is fitted to the widget bounds under its parent and moved along -z by a
		// quarter unit per depth step of its box.
		int nextDepth01 = NGUITools.CalculateNextDepth( Ex_01_BG);
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds (Parent_ex01.transform);
		
		Parent_ex01.GetComponent<BoxCollider>().center = b.center + Vector3.back * (nextDepth01 * 0.25f);
		
		
		Parent_ex01.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0f);
		
		int nextDepth02 = NGUITools.CalculateNextDepth( Ex_02_BG);
		Bounds b2 = NGUIMath.CalculateRelativeWidgetBounds (Parent_ex02.transform);
		
		Parent_ex02.GetComponent<BoxCollider>().center = b2.center + Vector3.back * (nextDepth02 * 0.25f);
		
		
		Parent_ex02.GetComponent<BoxCollider>().size = new Vector3(b2.size.x, b2.size.y, 0f);
		
		int nextDepth03 = NGUITools.CalculateNextDepth( Ex_03_BG);
		Bounds b3 = NGUIMath.CalculateRelativeWidgetBounds (Parent_ex03.transform);
		
		Parent_ex03.GetComponent<BoxCollider>().center = b3.center + Vector3.back * (nextDepth03 * 0.25f);
		
		
		Parent_ex03.GetComponent<BoxCollider>().size = new Vector3(b3.size.x, b3.size.y, 0f);
		
		
		// Centred horizontally over the first box at a fixed height of 300.
		Toplabel.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + Ex_01_BG.GetComponent<UISprite>().width/2, 300f, 0f);
		
		// Row width for the word layout. A 1155 wide box gives 1055.
		_maxWidth = Ex_01_BG.GetComponent<UISprite>().width - 100;
		
		_arrDataList = new ArrayList();
		// Keeps a reference to the caller's list. The ArrayList created on the line above is
		// replaced at once.
		_arrDataList = arrList;
		
		// Splits on single spaces, so two spaces in a row give an empty word that still gets its
		// own label and gap.
		_arrExample01 = _arrDataList[2].ToString().Split(' ');
		_arrExample02 = _arrDataList[3].ToString().Split(' ');
		_arrExample03 = _arrDataList[4].ToString().Split(' ');
		
		// Each assignment replaces the one before, so the label ends up holding the third
		// sentence.
		UILabel tmpLabel = Label_Width.GetComponent<UILabel>();
		tmpLabel.text = _arrDataList[2].ToString();
		tmpLabel.text = _arrDataList[3].ToString();
		tmpLabel.text = _arrDataList[4].ToString();

		// The old labels must be destroyed before the makeLabelObject methods replace the lists
		// that point to them.
		DeleteLabelObject ();

		makeLabelObject1();
		makeLabelObject2();
		makeLabelObject3();

		// Started only after all three label lists and reveal orders exist, since each coroutine
		// indexes both.
		StartCoroutine( ActiveLabel1(_listLabelObj01) );
		StartCoroutine( ActiveLabel2(_listLabelObj02) );
		StartCoroutine( ActiveLabel3(_listLabelObj03) );
	}

	/// <summary>
	/// Destroys every word label of all three sentences. Lists that are still null before the first
	/// InitData are skipped. The lists keep their destroyed entries until the next makeLabelObject
	/// call replaces them.
	/// </summary>
	private void DeleteLabelObject(){
		if( _listLabelObj01 != null ){
			foreach ( GameObject objDelete01 in _listLabelObj01 ) {
				NGUITools.Destroy(objDelete01);
			}
		}
		if( _listLabelObj02 != null ){
			foreach ( GameObject objDelete02 in _listLabelObj02 ) {
				NGUITools.Destroy(objDelete02);
			}
		}
		if( _listLabelObj03 != null ){
			foreach ( GameObject objDelete03 in _listLabelObj03 ) {
				NGUITools.Destroy(objDelete03);
			}
		}
	}


	
	/// <summary>
	/// Builds the hidden word labels for sentence 1 and a reveal order. In the JP case the sentence
	/// is handed whole to "CalbezoLabelSet_01", and the label list stays empty, so nothing is
	/// revealed word by word.
	/// </summary>
	private void makeLabelObject1(){
		_labelPosition_x = 0; _labelPosition_y = 0;

		_listLabelObj01 = new ArrayList();

		if(ValueManager.getInstance.OnCountryCode == "JP"){
			GameObject obj = GameObject.Find("CalbezoLabelSet_01");
			obj.SendMessage( "setLabel", _arrDataList[2].ToString() );
			// The scene object is raised 27 units for each LineChangeCount it reports after
			// receiving the sentence.
			int iLineCount = obj.GetComponent<Calbezo_Explain>().LineChangeCount;
			obj.transform.localPosition = new Vector3( Ex_01_BG_SUB.transform.localPosition.x + 80, iLineCount * 27, obj.transform.localPosition.z);
		}else{
			//英語の場合、座標を取る
			float totalDistance = (_arrExample01.Length - 1) * 20;
			// This first pass only measures. Each word gets a temporary label so NGUIText is set
			// up for its font, its printed width is added to totalDistance, and then the label is
			// destroyed. The starting value already holds the 20 unit gaps between words, e.g. 80
			// for five words.
			for(int i = 0; i < _arrExample01.Length; i++){
				GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;
				tmpObject.GetComponent<UILabel>().text = _arrExample01[i];
				tmpObject.transform.parent = Parent_ex01.transform;
				tmpObject.GetComponent<UILabel>().MakePixelPerfect();
				tmpObject.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
				totalDistance += sizeTmp.x;
				NGUITools.Destroy(tmpObject);
			}

			//１行の距離より短い場合
			if (totalDistance < _maxWidth){
				// Fits in one row. Words are placed left to right at y 0, each one 20 units after
				// the previous word's printed width.
				for(int i = 0; i < _arrExample01.Length; i++){
					GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;
					// Labels are added in word order, so an index in _indexNumber1 maps to a word
					// position.
					_listLabelObj01.Add(tmpObject);
					tmpObject.GetComponent<UILabel>().text = _arrExample01[i];
					tmpObject.transform.parent = Parent_ex01.transform;
					tmpObject.GetComponent<UILabel>().MakePixelPerfect();
					tmpObject.GetComponent<UILabel>().UpdateNGUIText();
					Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
					tmpObject.GetComponent<UILabel>().width = (int)(sizeTmp.x);
					// Example with _maxWidth 1055: the first word lands at -527.5 + 50 = -477.5,
					// and a 100 wide word moves the cursor to 120.
					tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, 0f,-1f);
					tmpObject.SetActive(false);
					_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
				}

				//１行の距離より長い場合
			}else{
				//何行になるか
				int lineNumber = 0;
				// The row count is rounded up. For totalDistance 2500 and _maxWidth 1055,
				// lineNumber is 3 and y starts at 2 * 40 / 2 + 2 * 10 = 60, then falls row by row.
				lineNumber =  Mathf.CeilToInt(totalDistance/_maxWidth);
				_labelPosition_y = (lineNumber - 1 )* 40/2 + (lineNumber - 1)* 10;

				for(int i = 0; i < _arrExample01.Length; i++){
					GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;					
					_listLabelObj01.Add(tmpObject);
					tmpObject.GetComponent<UILabel>().text = _arrExample01[i];
					tmpObject.transform.parent = Parent_ex01.transform;
					tmpObject.GetComponent<UILabel>().MakePixelPerfect();
					tmpObject.GetComponent<UILabel>().UpdateNGUIText();
					Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
					tmpObject.GetComponent<UILabel>().width = (int)(sizeTmp.x);
					//行内に収まる場合
					if ( (_labelPosition_x) <= _maxWidth){
						tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
						tmpObject.SetActive(false);
						_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;

						//行内に収まりきらない場合　次行へ改行
						if(_labelPosition_x >= _maxWidth){
							_labelPosition_x = 0;
							_labelPosition_y = _labelPosition_y -sizeTmp.y - 20;
							tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
							_labelPosition_x = _labelPosition_x + sizeTmp.x + 20;
						}
						//１行の距離より長い場合　次行へ改行
					}else{
						// Reached only when the cursor already exceeds the row width before this
						// word, which follows a single word wider than the row. Here the new row
						// starts at -_maxWidth / 2 with no left inset.
						_labelPosition_x = 0;
						_labelPosition_y = _labelPosition_y -sizeTmp.y - 20;
						tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + 0f, _labelPosition_y,-1f);
						tmpObject.SetActive(false);
						_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
					}
				}
			}
		}
		
		// Draws random indices until the set holds every value from 0 to Count - 1, since
		// Random.Range with int bounds leaves out the upper one. With no labels, as in the JP
		// case, the loop never runs and the order is empty.
		HashSet<int> hashSet = new HashSet<int>();
		while(hashSet.Count < _listLabelObj01.Count)
		{
			hashSet.Add(UnityEngine.Random.Range(0, _listLabelObj01.Count));
		}

		_indexNumber1 = new List<int>(hashSet);

		// Reset so the next makeLabelObject call starts from the origin.
		_labelPosition_x = 0; _labelPosition_y = 0;
	}

	/// <summary>
	/// Same layout as makeLabelObject1, for sentence 2 in "CalbezoLabelSet_02" and Parent_ex02.
	/// </summary>
	private void makeLabelObject2(){
		_labelPosition_x = 0; _labelPosition_y = 0;
		
		_listLabelObj02 = new ArrayList();
		
		if(ValueManager.getInstance.OnCountryCode == "JP"){
			GameObject obj = GameObject.Find("CalbezoLabelSet_02");
			obj.SendMessage( "setLabel", _arrDataList[3].ToString() );
			int iLineCount = obj.GetComponent<Calbezo_Explain>().LineChangeCount;
			obj.transform.localPosition = new Vector3( Ex_02_BG_SUB.transform.localPosition.x + 80, iLineCount * 27, obj.transform.localPosition.z);
		}else{
			// Same measuring pass and two-case layout as in makeLabelObject1, over _arrExample02
			// and Parent_ex02.
			float totalDistance = (_arrExample02.Length - 1) * 20;
			for(int i = 0; i < _arrExample02.Length; i++){
				GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;
				tmpObject.GetComponent<UILabel>().text = _arrExample02[i];
				tmpObject.transform.parent = Parent_ex02.transform;
				tmpObject.GetComponent<UILabel>().MakePixelPerfect();
				tmpObject.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
				totalDistance += sizeTmp.x;
				NGUITools.Destroy(tmpObject);
			}
			
			//１行の距離より短い場合
			if (totalDistance < _maxWidth){
				for(int i = 0; i < _arrExample02.Length; i++){
					GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;
					_listLabelObj02.Add(tmpObject);
					tmpObject.GetComponent<UILabel>().text = _arrExample02[i];
					tmpObject.transform.parent = Parent_ex02.transform;
					tmpObject.GetComponent<UILabel>().MakePixelPerfect();
					tmpObject.GetComponent<UILabel>().UpdateNGUIText();
					Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
					tmpObject.GetComponent<UILabel>().width = (int)(sizeTmp.x);
					tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, 0f,-1f);
					tmpObject.SetActive(false);
					_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
				}
				
				//１行の距離より長い場合
			}else{
				//何行になるか
				int lineNumber = 0;
				lineNumber =  Mathf.CeilToInt(totalDistance/_maxWidth);
				_labelPosition_y = (lineNumber - 1 )* 40/2 + (lineNumber - 1)* 10;
				
				for(int i = 0; i < _arrExample02.Length; i++){
					GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;					
					_listLabelObj02.Add(tmpObject);
					tmpObject.GetComponent<UILabel>().text = _arrExample02[i];
					tmpObject.transform.parent = Parent_ex02.transform;
					tmpObject.GetComponent<UILabel>().MakePixelPerfect();
					tmpObject.GetComponent<UILabel>().UpdateNGUIText();
					Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
					tmpObject.GetComponent<UILabel>().width = (int)(sizeTmp.x);
					//行内に収まる場合
					if ( (_labelPosition_x) <= _maxWidth){
						tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
						tmpObject.SetActive(false);
						_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
						
						//行内に収まりきらない場合　次行へ改行
						if(_labelPosition_x >= _maxWidth){
							_labelPosition_x = 0;
							_labelPosition_y = _labelPosition_y -sizeTmp.y - 20;
							tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
							_labelPosition_x = _labelPosition_x + sizeTmp.x + 20;
						}
						//１行の距離より長い場合　次行へ改行
					}else{
						_labelPosition_x = 0;
						_labelPosition_y = _labelPosition_y -sizeTmp.y - 20;
						// In this method the row opened by an oversized word keeps the
						// _labelMargin inset.
						tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
						tmpObject.SetActive(false);
						_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
					}
				}
			}
		}
		
		// Same full permutation of label indices as in makeLabelObject1.
		HashSet<int> hashSet = new HashSet<int>();
		while(hashSet.Count < _listLabelObj02.Count)
		{
			hashSet.Add(UnityEngine.Random.Range(0,_listLabelObj02.Count));
		}
		_indexNumber2 = new List<int>(hashSet);

		_labelPosition_x = 0; _labelPosition_y = 0;
	}
	
	/// <summary>
	/// Same layout as makeLabelObject1, for sentence 3 in "CalbezoLabelSet_03" and Parent_ex03.
	/// </summary>
	private void makeLabelObject3(){
		_labelPosition_x = 0; _labelPosition_y = 0;
		
		_listLabelObj03 = new ArrayList();
		
		//日本語だったら学習ページを探してセットする
		//英語だったら座標を取る
		if(ValueManager.getInstance.OnCountryCode == "JP"){
			GameObject obj = GameObject.Find("CalbezoLabelSet_03");
			obj.SendMessage( "setLabel", _arrDataList[4].ToString() );
			int iLineCount = obj.GetComponent<Calbezo_Explain>().LineChangeCount;
			obj.transform.localPosition = new Vector3( Ex_03_BG_SUB.transform.localPosition.x + 80, iLineCount * 27, obj.transform.localPosition.z);
		}else{
			//英語の場合、座標を取る
			float totalDistance = (_arrExample03.Length - 1) * 20;
			for(int i = 0; i < _arrExample03.Length; i++){
				GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;
				tmpObject.GetComponent<UILabel>().text = _arrExample03[i];
				tmpObject.transform.parent = Parent_ex03.transform;
				tmpObject.GetComponent<UILabel>().MakePixelPerfect();
				tmpObject.GetComponent<UILabel>().UpdateNGUIText();
				Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
				totalDistance += sizeTmp.x;
				NGUITools.Destroy(tmpObject);
			}
			
			//１行の距離より短い場合
			if (totalDistance < _maxWidth){
				for(int i = 0; i < _arrExample03.Length; i++){
					GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;
					_listLabelObj03.Add(tmpObject);
					tmpObject.GetComponent<UILabel>().text = _arrExample03[i];
					tmpObject.transform.parent = Parent_ex03.transform;
					tmpObject.GetComponent<UILabel>().MakePixelPerfect();
					tmpObject.GetComponent<UILabel>().UpdateNGUIText();
					Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
					tmpObject.GetComponent<UILabel>().width = (int)(sizeTmp.x);
					tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, 0f,-1f);
					tmpObject.SetActive(false);
					_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
				}
				
				//１行の距離より長い場合
			}else{
				//何行になるか
				int lineNumber = 0;
				lineNumber =  Mathf.CeilToInt(totalDistance/_maxWidth);
				_labelPosition_y = (lineNumber - 1 )* 40/2 + (lineNumber - 1)* 10;
				
				for(int i = 0; i < _arrExample03.Length; i++){
					GameObject tmpObject = GameObject.Instantiate(Prefab_Label) as GameObject;					
					_listLabelObj03.Add(tmpObject);
					tmpObject.GetComponent<UILabel>().text = _arrExample03[i];
					tmpObject.transform.parent = Parent_ex03.transform;
					tmpObject.GetComponent<UILabel>().MakePixelPerfect();
					tmpObject.GetComponent<UILabel>().UpdateNGUIText();
					Vector3 sizeTmp = NGUIText.CalculatePrintedSize( tmpObject.GetComponent<UILabel>().text );
					tmpObject.GetComponent<UILabel>().width = (int)(sizeTmp.x);
					//行内に収まる場合
					if ( (_labelPosition_x) <= _maxWidth){
						tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
						tmpObject.SetActive(false);
						_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
						
						//行内に収まりきらない場合　次行へ改行
						if(_labelPosition_x >= _maxWidth){
							_labelPosition_x = 0;
							_labelPosition_y = _labelPosition_y -sizeTmp.y - 20;
							tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
							_labelPosition_x = _labelPosition_x + sizeTmp.x + 20;
						}
						//１行の距離より長い場合　次行へ改行
					}else{
						_labelPosition_x = 0;
						_labelPosition_y = _labelPosition_y -sizeTmp.y - 20;
						tmpObject.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y,-1f);
						tmpObject.SetActive(false);
						_labelPosition_x = _labelPosition_x +sizeTmp.x + 20;
					}
				}
			}
		}

		// Same full permutation of label indices, here for sentence 3.
		HashSet<int> hashSet = new HashSet<int>();
		while(hashSet.Count < _listLabelObj03.Count)
		{
			hashSet.Add (UnityEngine.Random.Range(0, _listLabelObj03.Count));
		}
		
		_indexNumber3 = new List<int>(hashSet);

		_labelPosition_x = 0; _labelPosition_y = 0;
	}

	/// <summary>
	/// Reveals one word every half second. The clock grows two units a second, and each frame
	/// activates the label in the order slot given by the clock's whole part. When the last frame
	/// pushes that whole part to Count, slot Count - 1 is used instead so the index stays in range.
	/// For example, with 4 words a clock of 4.02 shows slot 3 again and the loop then ends. An
	/// empty list ends at once.
	/// </summary>
	private IEnumerator ActiveLabel1( ArrayList listObj ){
		_wordsCountTime1 = listObj.Count;
		_nowTime1 = 0f;
		while(_nowTime1 < _wordsCountTime1){
			_nowTime1 += Time.deltaTime * 2.0f;
			if ((int)_nowTime1 == listObj.Count ){
				GameObject objtemp = listObj[_indexNumber1[(int) (_nowTime1 - 1f)]] as GameObject;
				if ( !objtemp.activeSelf ) {
					objtemp.SetActive(true);
				}
			} else {
				GameObject objtemp = listObj[_indexNumber1[(int) (_nowTime1)]] as GameObject;
				if ( !objtemp.activeSelf ) {
					objtemp.SetActive(true);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same reveal as ActiveLabel1, for sentence 2, driven by _nowTime2 and _indexNumber2.
	/// </summary>
	private IEnumerator ActiveLabel2( ArrayList listObj ){
		_wordsCountTime2 = listObj.Count;
		_nowTime2 = 0f;
		while(_nowTime2 < _wordsCountTime2){
			_nowTime2 += Time.deltaTime * 2.0f;
			if ((int)_nowTime2 == listObj.Count ){
				GameObject objtemp = listObj[_indexNumber2[(int) (_nowTime2 - 1f)]] as GameObject;
				if ( !objtemp.activeSelf ) {
					objtemp.SetActive(true);
				}
			} else {
				GameObject objtemp = listObj[_indexNumber2[(int) (_nowTime2)]] as GameObject;
				if ( !objtemp.activeSelf ) {
					objtemp.SetActive(true);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same reveal as ActiveLabel1, for sentence 3, driven by _nowTime3 and _indexNumber3.
	/// </summary>
	private IEnumerator ActiveLabel3( ArrayList listObj ){
		_wordsCountTime3 = listObj.Count;
		_nowTime3 = 0f;
		while(_nowTime3 < _wordsCountTime3){
			_nowTime3 += Time.deltaTime * 2.0f;
			if ((int)_nowTime3 == listObj.Count ){
				GameObject objtemp = listObj[_indexNumber3[(int) (_nowTime3 - 1f)]] as GameObject;
				if ( !objtemp.activeSelf ) {
					objtemp.SetActive(true);
				}
			} else {
				GameObject objtemp = listObj[_indexNumber3[(int) (_nowTime3)]] as GameObject;
				if ( !objtemp.activeSelf ) {
					objtemp.SetActive(true);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// All three boxes are set to the off sprite, and the branch for the chosen number sets the
	/// same name again, so every call leaves the three boxes alike.
	/// </summary>
	private void CheckOnTap( int iSelectNumber ){

		Ex_01_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";

		if( iSelectNumber == 1 ){
			Ex_01_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		}else if( iSelectNumber == 2 ){
			Ex_02_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		}else if( iSelectNumber == 3 ){
			Ex_03_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		}
	}

	/// <summary>
	/// Judges a choice of box 1, 2 or 3. When Dict_sound_progress.iTotalListCount is 1, any choice
	/// counts as right. Otherwise the choice must equal the stored "DICT_CORRECT_NUMBER".
	/// </summary>
	private void CheckCorrect( int iSelectNumber ){
		
		Ex_01_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		
		if(Dict_sound_progress.iTotalListCount == 1){
			// The returned source is checked for null before its loop flag is cleared.
			AudioSource SE = SoundManager.PlaySound( Sound.EFF_STU_DT_COR );
			if(SE != null){
				SE.loop = false;
			}
			// On a right answer the gauge is paused and the remaining time is stored as fTotalTime
			// * 1000 minus runLifeTime.
			TimeGauage.SendMessage("PauseTimeGauage");
			_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime 
				= Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime;
			// A number outside 1 to 3 still plays the sound and pauses the gauge, but starts no
			// feedback.
			if( iSelectNumber == 1 ){
				StartCoroutine(CorrectInCorrectTimer(Parent_ex01,Ex_01_BG, true, iSelectNumber));
			}else if( iSelectNumber == 2 ){
				StartCoroutine(CorrectInCorrectTimer(Parent_ex02,Ex_02_BG, true, iSelectNumber));
			}else if( iSelectNumber == 3 ){
				StartCoroutine(CorrectInCorrectTimer(Parent_ex03,Ex_03_BG, true, iSelectNumber));
			}
		}else{
			if( iSelectNumber == PlayerPrefs.GetInt("DICT_CORRECT_NUMBER")){
				AudioSource SE = SoundManager.PlaySound( Sound.EFF_STU_DT_COR );
				if(SE != null){
					SE.loop = false;
				}
				TimeGauage.SendMessage("PauseTimeGauage");
				_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime 
					= Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime;
				if( iSelectNumber == 1 ){
					StartCoroutine(CorrectInCorrectTimer(Parent_ex01,Ex_01_BG, true, iSelectNumber));
				}else if( iSelectNumber == 2 ){
					StartCoroutine(CorrectInCorrectTimer(Parent_ex02,Ex_02_BG, true, iSelectNumber));
				}else if( iSelectNumber == 3 ){
					StartCoroutine(CorrectInCorrectTimer(Parent_ex03,Ex_03_BG, true, iSelectNumber));
				}
			}else{
				// A wrong answer plays the warning sound and leaves the gauge running. The time
				// penalty is applied in CorrectInCorrectTimer.
				AudioSource SE = SoundManager.PlaySound( Sound.EFF_STU_BT_WRN );
				if(SE != null){
					SE.loop = false;
				}
				if( iSelectNumber == 1 ){
					StartCoroutine(CorrectInCorrectTimer(Parent_ex01,Ex_01_BG, false, iSelectNumber));
				}else if( iSelectNumber == 2 ){
					StartCoroutine(CorrectInCorrectTimer(Parent_ex02,Ex_02_BG, false, iSelectNumber));
				}else if( iSelectNumber == 3 ){
					StartCoroutine(CorrectInCorrectTimer(Parent_ex03,Ex_03_BG, false, iSelectNumber));
				}
			}
		}
	}

    /// <summary>
    /// Shows feedback for two seconds and, after a right answer, moves on. The remaining time is
    /// stored again here, so wrong answers record it too.
    /// </summary>
    private IEnumerator CorrectInCorrectTimer( GameObject parentGameObj, GameObject BackgroundObj, bool isCorrect , int iSelect){
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime
			= Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime;
		float fTimerCount = 0f;
		// This list is new, so the loop below finds nothing. The list only collects the icon made
		// further down.
		ArrayList iconItem = new ArrayList();
		if( iconItem != null ){
			foreach ( GameObject objDelete04 in iconItem ) {
				NGUITools.Destroy(objDelete04);
			}
		}
		// A right answer shows every word of the chosen sentence at once.
		if( iSelect == 1 && isCorrect == true ){
			foreach(GameObject objtemp in _listLabelObj01){
				objtemp.SetActive(true);
			}
		}else if( iSelect == 2  && isCorrect == true ){
			foreach(GameObject objtemp in _listLabelObj02){
				objtemp.SetActive(true);
			}
		}else if( iSelect == 3 ){
			if(isCorrect == true ){
				foreach(GameObject objtemp in _listLabelObj03){
					objtemp.SetActive(true);
				}
			}
		}
		
		// Setting each clock to its word count makes all three reveal coroutines leave their loops
		// on their next frame.
		if( isCorrect ){
			_nowTime1 = _wordsCountTime1;
			_nowTime2 = _wordsCountTime2;
			_nowTime3 = _wordsCountTime3;

			BackgroundObj.GetComponent<UISprite>().spriteName = "study_step01_box_off";
			
			GameObject tmpObject = GameObject.Instantiate(Correct_icon) as GameObject;
			iconItem.Add(tmpObject);
			tmpObject.transform.parent = parentGameObj.transform;
			// Every icon uses the first box's centre x. InitData gives all three boxes the same
			// local x and width, and z -3 keeps the icon in front of the labels at -1.
			tmpObject.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + Ex_01_BG.GetComponent<UISprite>().width /2 , 0f,-3f);
			tmpObject.transform.localScale = new Vector3(1f,1f,1f);
		}else if( isCorrect == false ){
			BackgroundObj.GetComponent<UISprite>().spriteName = "study_step01_box_off";
			
			GameObject tmpObject = GameObject.Instantiate(Incorrect_icon) as GameObject;
			iconItem.Add(tmpObject);
			tmpObject.transform.parent = parentGameObj.transform;
			tmpObject.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + Ex_01_BG.GetComponent<UISprite>().width /2 , 0f,-3f);
			tmpObject.transform.localScale = new Vector3(1f,1f,1f);
			
			// A wrong answer costs _minusSecond on the gauge and reveals all three sentences,
			// while the reveal coroutines keep running.
			TimeGauage.SendMessage(  "MinusTimeGauage", _minusSecond );
            
            foreach(GameObject objtemp in _listLabelObj01){
				objtemp.SetActive(true);
			}
			foreach(GameObject objtemp in _listLabelObj02){
				objtemp.SetActive(true);
			}
			foreach(GameObject objtemp in _listLabelObj03){
				objtemp.SetActive(true);
			}
		}
        // Taps are blocked only after a right answer. After a wrong one the player can tap again
        // during these two seconds, which starts another timer.
        TapRecognizer[] tr = tapGestureState.GetComponents<TapRecognizer>();
        if (isCorrect == true){
            foreach (TapRecognizer _tr in tr)
            {
                _tr.enabled = false;
            }
        }
        // The icon is destroyed once 0.5 seconds have passed, and the loop then waits out the rest
        // of the two seconds.
        while (fTimerCount < 2f ){
			
			fTimerCount += Time.deltaTime;
			if( fTimerCount > 0.5f && iconItem != null ){
				foreach ( GameObject objDelete03 in iconItem ) {
					NGUITools.Destroy(objDelete03);
				}
			}
			yield return null;
		}
		BackgroundObj.GetComponent<UISprite>().spriteName = "study_step01_box_off";
		
		foreach ( GameObject objDelete02 in iconItem ) {
			NGUITools.Destroy(objDelete02);
		}
		
		// After a right answer, taps are re-enabled, other coroutines are stopped, and the labels
		// are destroyed. This object is then deactivated before the gauge's parent is activated
		// and told to start sequence 2.
		if( isCorrect == true ){
			foreach (TapRecognizer _tr in tr)
			{
				_tr.enabled = true;
			}
			StopAllCoroutines();

			// Records "Y" when "DICT_LIFE_COUNT" is exactly 1, and "N" otherwise.
			if(PlayerPrefs.GetInt("DICT_LIFE_COUNT") == 1){
				PlayerPrefs.SetString("DICT_SE01_ONELIFE","Y");
			}else{
				PlayerPrefs.SetString("DICT_SE01_ONELIFE","N");
			}

			DeleteLabelObject();
			gameObject.SetActive( false );
			mp3PlayGauage.transform.parent.gameObject.SetActive(true);
			mp3PlayGauage.SendMessage( "mp3PlaySequence02" );
		}
		
		// Runs after either kind of answer and removes every object tagged "dict_Inco" with
		// DestroyImmediate.
		GameObject[] incoGameObject = GameObject.FindGameObjectsWithTag("dict_Inco");
		foreach(GameObject obj in incoGameObject){
			DestroyImmediate(obj);
		}
	}
	
	/// <summary>
	/// Stops this component's coroutines and the MP3 playback when the object is destroyed.
	/// </summary>
	void OnDestroy(){
		StopAllCoroutines();
		MP3Player.Stop();
	}
}

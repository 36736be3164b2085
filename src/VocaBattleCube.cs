/*
 * Runs one cube of a two-player spelling game. It stacks floor objects per word, drives a
 * two-button letter choice, and switches between single play, watching and a timed head-to-head
 * mode. Before play, callers supply the word, the UI objects, the button layout strings and the
 * game info; SetInfo and SetJoinState then apply the shared CubeInfo state. Letter clicks arrive
 * at CubeAlphabetButton, which advances the VocaWordInfo cursor, updates the gauge or the
 * single-play checkmarks, and resets the buttons. Results leave through the EventHandler fields,
 * which are invoked directly, so each needs a listener before it can fire.
 */
using UnityEngine;
using System.Collections;

public class VocaBattleCube : MonoBehaviour
{
	//이벤트들
	public System.EventHandler<CubeStateChangedEventArgs> OnCubeStateInfoChanged;

	public System.EventHandler<VocaBattleCubeVsModeGauageEventArgs> OnVsGauageChanging;

	public System.EventHandler<VocaBattleStartEventArgs> OnBattleStart;

	public System.EventHandler<VocaBattleEndEventArgs> OnBattleEnd;

	public System.EventHandler<VocaBattleCubeOutEventArgs> OnCubeOut;

	public System.EventHandler<VocaBattleCubeBingoAlarmEventArgs> OnBingoAlarm;




	public Texture YellowCube;
	public Texture RedCube;
	public Texture LockCube_Y;
	public Texture LockCube_R;

	public GameObject VsGauagebar;
	public GameObject CurrentFloor;

	GameObject _inputLabel;
	GameObject _buttonLeft;
	GameObject _buttonRight;
	GameObject _singleSet;

	GameObject _playingCube;

	GameObject _mainCamera;
	/// <summary>
	/// Offsets from the previous cube's local position for the 2nd to 5th floor; addFloor also
	/// lowers z by 2 for each.
	/// </summary>
	float _fFl2x = -13f;
	float _fFl2y = 35f;
	float _fFl3x = 31f;
	float _fFl3y = 47f;
	float _fFl4x = -40f;
	float _fFl4y = 35f;
	float _fFl5x = 18f;
	float _fFl5y = 43f;

	/// <summary>
	/// Seconds the buttons stay red and disabled after a wrong letter; the punch animation runs 0.3
	/// s shorter.
	/// </summary>
	float _fIncorrectDelay = 1.0f;

	/// <summary>
	/// Tween length for a new floor, and the wait before its drop particle.
	/// </summary>
	float _addFloorDelay = 0.2f;

	/// <summary>
	/// Shared state: CubeIndex, FloorList (one State per floor; -1 gets no player colour) and
	/// JoinState indexed by player type 0 or 1.
	/// </summary>
	public CubeInfo _info;

	string _strFloorLabel;

	/// <summary>
	/// Indexed by the current letter position; "0" puts the correct letter on the left button, so
	/// it needs at least one entry per letter.
	/// </summary>
	string [] _arrRandPos;

	/// <summary>
	/// Completed spellings in single play, one "singleN" checkmark each.
	/// </summary>
	int _iSingleCount;

	/// <summary>
	/// Floors times letters per word: the letter lead that fills one half of the gauge.
	/// </summary>
	float _maxChar;
	float _vsGauageValue;
	int	  _gauageValue;

	VocaBattleGameInfo _vocaBattleGameInfo;

	VocaWordInfo	_wordInfo;
	//===============================================
	void Awake()
	{
		this._info = new CubeInfo ();
		_mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
	}
	//===============================================
	void Start()
	{
		ComboManager.getInstance.Init();
	}

	//===============================================
	public int Index
	{
		get {
			return _info.CubeIndex;
		}
	}

	//===============================================
	public void SetWord( string kor, string eng )
	{
		_strFloorLabel = kor;
		_wordInfo = new VocaWordInfo(eng);
	}

	//===============================================
	public void InitCombomanager()
	{
		ComboManager.getInstance.Init ();
	}

	//===============================================
	public void SetGameObjects( GameObject left, GameObject right, GameObject input, GameObject singleSet )
	{
		this._buttonLeft = left;
		this._buttonRight = right;
		this._inputLabel = input;
		this._singleSet = singleSet;
	}

	//===============================================
	public void SetRandomPositionArray( string [] array )
	{
		_arrRandPos = array;
	}

	//===============================================
	void SetGameInfo( VocaBattleGameInfo gameInfo )
	{
		// Private, so it is reached by SendMessage, as addFloor does for each new floor.
		_vocaBattleGameInfo = gameInfo;
	}

	//===============================================
	public void SetGauage( int gauage )
	{
		_gauageValue = gauage;
		float charCount = _maxChar;
		float unit = 1.0f / (charCount * 2.0f);
		
		// Maps a signed lead onto 0..1 with 0.5 as even. With _maxChar 10, unit is 0.05, so gauge
		// 4 gives (4+10)*0.05 = 0.7; a gauge of 10 or -10 reaches an end and ends the battle at
		// once.
		float a = gauage + charCount;
		
		_vsGauageValue = a * unit;
		this.VsGauagebar.GetComponent<UISlider>().sliderValue = _vsGauageValue;

		if (1f <= VsGauagebar.GetComponent<UISlider> ().sliderValue || 0f >= VsGauagebar.GetComponent<UISlider> ().sliderValue)
		{
			BattleEndEvent();
		}
	}

	//===============================================
	public void SetInfo( CubeInfo info )
	{
		//첫 입장일 경우 필드 갱신이 필요함.
		if (_info.FloorList.Length < info.FloorList.Length)
		{
			// Only floors past the local count are added. Each AddFloor refreshes _info.FloorList
			// before its first yield, so the list grows as this loop runs.
			for(int i= _info.FloorList.Length; i < info.FloorList.Length; i++)
			{
				AddFloor( info.FloorList[i] );
			}

			// An incoming top floor that belongs to a player raises the bingo alarm.
			if( info.FloorList[ info.FloorList.Length-1 ] != -1 )
			{
				VocaBattleCubeBingoAlarmEventArgs ee = new VocaBattleCubeBingoAlarmEventArgs();
				OnBingoAlarm.Invoke(this,ee);
			}
		}

		//game start 방송이 안 온 경우가 있다. 대전 상대가 큐브를 보고있는 사람인 경우... 때문에 계속 체크해줌.
		for (int i=0; i< info.JoinState.Length; i++) {
			// The local slot is skipped; other slots are applied with localOnly false, so they
			// raise no OnCubeStateInfoChanged.
			if(_vocaBattleGameInfo.PlayerType != i)
				SetJoinState(i, info.JoinState[i],false);

		}
	}

	//===============================================
	public void SetJoinState( int playType, bool state )
	{
		SetJoinState( playType, state, true );
	}

	//===============================================
	void SetJoinState( int playType, bool state, bool localOnly )
	{
		// Returning on an unchanged value lets SetInfo poll every slot without restarting vs mode
		// or the countdown.
		if (_info.JoinState [playType] == state) {
			return; //value is not changed.
		}

		_info.JoinState [playType] = state;

		bool selfState = _info.JoinState [_vocaBattleGameInfo.PlayerType];
		// Assumes exactly two player types, 0 and 1.
		bool opponentState = (_vocaBattleGameInfo.PlayerType == 0) ? _info.JoinState [1] : _info.JoinState [0];

		//본인이 이벤트를 받았을 때
		if (playType == _vocaBattleGameInfo.PlayerType & state == true) {
			//갱신 혹은 초기화 해주고
			_wordInfo.Reset();
			// When the local player joins, the word cursor and the single count start over.
			_iSingleCount = 0;
		}

		//나와 상대방이 들어와 있으면
		if (selfState == true && opponentState == true) {

			//vs 큐브를 만들고
			VsGameMode (true);

			//관전은 꺼준다.
			UserPlaying ( false );

			//game 시작!
			_maxChar = _info.FloorList.Length * _wordInfo.GetCount();

			// _maxChar is set just above. The start event fires only when the opponent's join
			// completes the pair. It sends letters typed so far: 2 finished words of 5 letters
			// with the cursor at 3 gives 2*5+3 = 13.
			if(playType != _vocaBattleGameInfo.PlayerType)
			{
				int c_cnt = _iSingleCount * _wordInfo.GetCount() + _wordInfo.GetCurrentIndex();
				BattleStartEvent(c_cnt);
			}

		}else if(opponentState == true ) {

			//관전 모드
			VsGameMode (false);
			// Only the opponent is in, so this cube shows the watching overlay.
			UserPlaying (true);

		} else {

			//if all set is over start normal single mode.

			if (selfState == true)
			{
				//if set is ended, change single mode
				if( this._vocaBattleGameInfo.IsVs == true )
				{
					// IsVs still set while only the local player remains means a battle just
					// ended, so the gauge is turned into single-play checkmarks.
					EndBattleAndContinuePlaying();
				}
			}

			VsGameMode (false);
			UserPlaying ( false );
		}

		if (localOnly == true)
		{
			// Only changes made through the public overload raise OnCubeStateInfoChanged.
			ChangeEvent();
		}
	}

	//===============================================
	void EndBattleAndContinuePlaying()
	{
		_singleSet.SetActive ( true );

		if (_gauageValue <= 0) {
			_iSingleCount = 0;
		} else {
			// Whole words of lead become checkmarks: gauge 7 with 3-letter words gives 2, ticking
			// single0 and single1.
			_iSingleCount = _gauageValue / _wordInfo.GetCount();
		}
		for ( int i=0; i< _iSingleCount;i++)
		{
			_singleSet.transform.Find ( "single" + i.ToString()).transform.Find ( "Sprite").gameObject.GetComponent<UISprite>().spriteName = "img_battle_check_on";
		}
	}

	//===============================================
	void VsGameMode( bool isState ) 
	{
		// addFloor renames the previous holder to "N_END" and gives the newest floor the plain
		// index name, so this finds the top floor.
		GameObject CubeObj = GameObject.Find( this._info.CubeIndex.ToString());

		if (isState == true) {
			ComboManager.getInstance.Init();
			SoundManager.PlaySound(Sound.EFF_BT_VO_PLAYING);
			VsGauagebar.SetActive (true);
			// The gauge sits 260 left and 5 up from the cube, at a fixed z of -10.
			Vector3 posit = new Vector3 ( -260, 5, -10); 
			Vector3 parentpositi = CubeObj.transform.localPosition;
			VsGauagebar.transform.localPosition  = 
				new Vector3( posit.x + parentpositi.x, posit.y + parentpositi.y, posit.z );

			CubeObj.transform.Find("Panel_Sub").transform.Find("SingleCount").gameObject.SetActive(false);

			_vocaBattleGameInfo.BattleCube = this;
			// It is started by name so that StopCoroutine("VsModeCountdown") can cancel it.
			StartCoroutine( "VsModeCountdown" );
		} else {
			StopCoroutine( "VsModeCountdown" );
			CountDownObjectDelete();

			_vocaBattleGameInfo.BattleCube = null;
			VsGauagebar.SetActive (false);
		}
	}
	//===============================================
	public void AddFloor( int playerType )
	{
		StartCoroutine( addFloor( playerType ) );
	}

	//===============================================
	IEnumerator addFloor( int playerType )
	{
		int CubeCount = this._info.CubeIndex;
		// The ordinal of the floor being added. Ordinals 2 to 5 get an offset; the first stays at
		// the previous cube's position, or at zero if there is none.
		int iNowOwnCnt = transform.GetComponentsInChildren<VocaBattleFloor> ().Length + 1; 
		Vector3 tmpv3 = Vector3.zero;

		GameObject CubeObj = GameObject.Find( CubeCount.ToString());
		if (playerType == -1) {
			FillFllorList();
		}

		if (CubeObj != null) {
			// The old holder loses its collider and its plain name, so later lookups by index
			// reach the new floor.
			CubeObj.GetComponent<BoxCollider> ().enabled = false;
			tmpv3 = CubeObj.transform.localPosition;
			CubeObj.name = CubeCount.ToString() + "_END";
		}
		
		if (iNowOwnCnt == 2) {
			
			// Example: a previous cube at (100, 0, 0) and a third floor give (131, 47, -2).
			tmpv3 = new Vector3 (tmpv3.x + _fFl2x, tmpv3.y + _fFl2y, tmpv3.z + -2.0f);
		}
		else if (iNowOwnCnt == 3) {
			
			tmpv3 = new Vector3 (tmpv3.x + _fFl3x, tmpv3.y + _fFl3y, tmpv3.z + -2.0f);
		} else if (iNowOwnCnt == 4) {
			
			tmpv3 = new Vector3 (tmpv3.x + _fFl4x, tmpv3.y + _fFl4y, tmpv3.z + -2.0f);
		} else if (iNowOwnCnt == 5) {
			
			tmpv3 = new Vector3 (tmpv3.x + _fFl5x, tmpv3.y + _fFl5y, tmpv3.z + -2.0f);
		}

		GameObject addFloor = Instantiate (Resources.Load ("Prefabs/VocaBattleCube1")) as GameObject;
		addFloor.transform.parent = this.gameObject.transform;
		
		if (CubeObj != null) {
			// The new floor starts at scale 4 and is tweened to 1 below, so it shrinks into place.
			addFloor.transform.localScale = new Vector3 (4f, 4f, 4f);
		} else {
			addFloor.transform.localScale = Vector3.one;
		}

		addFloor.transform.localPosition = tmpv3;
		
		
		GameObject subPanel = addFloor.transform.Find ("Panel_Sub").gameObject;
		addFloor.transform.Find ("Panel_Label").transform.Find("_CorrectLabel").GetComponent<UILabel>().text = _strFloorLabel;

		if (CubeObj != null) {
			addFloor.transform.Find ("Panel_Label").transform.Find("_CorrectLabel").GetComponent<UILabel>().color = new Vector4(0,0,0,1);
		}

		GameObject calbezoLabel = null;
		GameObject calbezoLabelWidth = null;
		// For JP, the plain label is made fully transparent and a Calbezo label shows the text
		// instead.
		if ( ValueManager.getInstance.OnCountryCode == "JP"){

			addFloor.transform.Find ("Panel_Label").transform.Find("_CorrectLabel").GetComponent<UILabel>().color = new Vector4(0,0,0,0);
			
			
			calbezoLabel = addFloor.transform.Find ("Panel_Label").transform.Find("CalbezoLabelParent").gameObject;
			calbezoLabelWidth =  addFloor.transform.Find ("Panel_Label").transform.Find("CalbezoLabelMaxWidth").gameObject;
			OnCalbezoLabelSetting(calbezoLabel, calbezoLabelWidth, _strFloorLabel );
		}
		addFloor.name = CubeCount.ToString ();
		// A fifth floor is named "Lock"+index. If a player owns it, it gets a lock texture, no
		// collider and no panels.
		if (iNowOwnCnt == 5) {
			addFloor.name = "Lock" + CubeCount;
		}

		addFloor.GetComponent<VocaBattleFloor> ().State = playerType;

		addFloor.SendMessage("SetGameInfo", this._vocaBattleGameInfo );
		addFloor.GetComponent<VocaBattleFloor> ().AddOwnCheck (this._info);

		if (playerType == this._vocaBattleGameInfo.PlayerType) {
			addFloor.transform.Find("Cube_bg").gameObject.GetComponent<UITexture> ().mainTexture = YellowCube;
			if (iNowOwnCnt == 5)
			{
				addFloor.transform.Find ("Cube_bg").gameObject.GetComponent<UITexture> ().mainTexture = LockCube_Y;
				addFloor.GetComponent<BoxCollider> ().enabled = false;
				NGUITools.Destroy (subPanel.gameObject);
				NGUITools.Destroy (addFloor.transform.Find("Panel_Label").gameObject);
			}
		} else if(playerType != -1){
			addFloor.transform.Find("Cube_bg").gameObject.GetComponent<UITexture> ().mainTexture = RedCube;
			if (iNowOwnCnt == 5)
			{
				addFloor.transform.Find ("Cube_bg").gameObject.GetComponent<UITexture> ().mainTexture = LockCube_R;
				addFloor.GetComponent<BoxCollider> ().enabled = false;
				NGUITools.Destroy (subPanel.gameObject);
				NGUITools.Destroy (addFloor.transform.Find("Panel_Label").gameObject);
			}
		}

		subPanel.transform.Find ("SingleCount").gameObject.SetActive (false);

		TweenPosition.Begin(addFloor.gameObject, _addFloorDelay, tmpv3);
		TweenScale.Begin (addFloor.gameObject, _addFloorDelay, Vector3.one);

		if (playerType != -1)
		{
			StartCoroutine( "AddFloorParticle", addFloor );
		}
		
		if (CubeObj != null) {
			NGUITools.Destroy (CubeObj.transform.Find ("Panel_Sub").gameObject);
		}

		this.CurrentFloor = addFloor;

		// This runs before the first yield, so _info.FloorList already includes the new floor when
		// AddFloor returns.
		FillFllorList();

		yield return new WaitForSeconds( 0.2f );
		// The collider comes back after 0.2 s, except on the locked fifth floor.
		if (iNowOwnCnt != 5)
		{
			addFloor.GetComponent<BoxCollider> ().enabled = true;
		}
	}

	//===============================================
	IEnumerator AddFloorParticle( GameObject obj )
	{
		// Waits out the floor tween, then punches this cube and drops a particle under the floor's
		// parent.
		yield return new WaitForSeconds ( this._addFloorDelay );

		SoundManager.PlaySound(Sound.EFF_BT_VO_ADDFLOOR) ;
		iTween.PunchScale (this.gameObject, iTween.Hash("x", 3.1f, "y", 3.1f, "time", this._addFloorDelay ));
		GameObject DropObj = Instantiate ( Resources.Load ("Particles/Prefabs/_VocaBattle_Drop") ) as GameObject;
		DropObj.transform.parent = obj.transform.parent.transform;
		DropObj.transform.localPosition = Vector3.zero;
	}

	//==========================================
	void CubeAlphabetButton ( GameObject obj)
	{
		// obj is the label object of the clicked button; its text is the chosen letter.
		string typeChar = obj.GetComponent<UILabel>().text;

		if (!_wordInfo.EqualsChar(typeChar)) {

			ComboManager.getInstance.IncorrectAnswer();
			ComboManager.getInstance.Init();

			// Returning here skips CubeLeftRightButtonSetting, so the same letters stay on the
			// buttons after a mistake.
			StartCoroutine (IncorrectClickEvent(obj.transform.parent.gameObject ));
			return;

		} else {

			ComboManager.getInstance.CorrectAnswer();

			//정답임을 액자에 표시
			if (_wordInfo.GetCurrentIndex () == 0) {
				// At the start of a spelling, the display is cleared before the first correct
				// letter is appended.
				_inputLabel.GetComponent<UILabel> ().text = "";
			}

			_wordInfo.NextChar();

			_inputLabel.GetComponent<UILabel> ().text += _wordInfo.NextDp();

			//vs일때는 게이지 체크
			if(this._vocaBattleGameInfo.IsVs == true )
			{
				// In vs mode each correct letter reports a gauge change with the fever flag. A
				// completed word is reset so it can be spelled again.
				VocaBattleCubeVsModeGauageEventArgs e = new VocaBattleCubeVsModeGauageEventArgs( ComboManager.getInstance.IsFevered );  
				OnVsGauageChanging.Invoke(this,e);

				if( _wordInfo.IsCompleted() == true )
				{
					_wordInfo.Reset();
				}
			}else if(_wordInfo.IsCompleted())
			{
				_singleSet.transform.Find ( "single" + _iSingleCount.ToString()).transform.Find ( "Sprite").gameObject.GetComponent<UISprite>().spriteName = "img_battle_check_on";

				_iSingleCount += 1;
				_wordInfo.Reset(); //reset. not next word info
				// When completions equal the floor count (for example, the third with 3 floors),
				// the count resets and OnCubeOut fires.
				if(_iSingleCount == transform.GetComponentsInChildren<VocaBattleFloor>().Length )
				{
					_iSingleCount = 0;

					//CubeOut!!!
					VocaBattleCubeOutEventArgs ee = new VocaBattleCubeOutEventArgs();
					OnCubeOut.Invoke(this,ee);
				}
			}
		}

			CubeLeftRightButtonSetting();
	}//func CubeAlphabetButton


	//=========================================================

	//=========================================================
	public void CubeLeftRightButtonSetting()
	{
		// arr is the same array as _arrRandPos, so any reordering by ShuffleArray shows in the
		// lookup below.
		object[] arr = this._arrRandPos;
		arr.ShuffleArray ();
		if( this._arrRandPos[ _wordInfo.GetCurrentIndex() ].Equals("0"))
		{	//맞는 단어 글자 set LeftButton
			this._buttonLeft.GetComponent<UILabel>().text = _wordInfo.GetCurrentWordChar();
			char buff= 'a';
			// Draws random letters until one does not match the expected letter, so the decoy
			// always differs.
			do{
				buff = this.RandomAlphabet();
			}while( _wordInfo.EqualsChar(buff.ToString()));
			_buttonRight.GetComponent<UILabel>().text =  buff.ToString();
		}
		else
		{	//맞는 단어 글자 set RightButton
			this._buttonRight.GetComponent<UILabel>().text =  _wordInfo.GetCurrentWordChar();
			char buff= 'a';
			do{
				buff = this.RandomAlphabet();
			}while( _wordInfo.EqualsChar(buff.ToString()) );
			_buttonLeft.GetComponent<UILabel>().text =  buff.ToString();
		}
	}

	//==========================================
	char RandomAlphabet()
	{
		// The upper bound is exclusive, so iRand is 0 to 25 and adding 97 gives 'a' to 'z'.
		int iRand = Random.Range (0, 26);
		return (char)(iRand + 97);
	}

	//==========================================
	IEnumerator IncorrectClickEvent( GameObject Button )
	{
		GameObject _SelectCube = GameObject.Find( this._info.CubeIndex.ToString());

		// Both buttons and the cube's exit button are blocked, and the buttons turn red. All of
		// this is undone after _fIncorrectDelay.
		_buttonLeft.transform.parent.GetComponent<BoxCollider> ().enabled = false;
		_buttonRight.transform.parent.GetComponent<BoxCollider> ().enabled = false;
		_buttonLeft.transform.parent.gameObject.transform.Find ("Background").GetComponent<UISprite> ().color = Color.red;
		_buttonRight.transform.parent.gameObject.transform.Find ("Background").GetComponent<UISprite> ().color = Color.red;

		_SelectCube.transform.Find ("Panel_Sub").transform.Find ("Common").transform.Find ("ButtonExitCube").GetComponent<BoxCollider> ().enabled = false;

		GameObject IncorrectObj = Instantiate ( Resources.Load ("Prefabs/VocaBattleIncorrect") ) as GameObject;
		IncorrectObj.transform.parent = Button.transform.parent;
		IncorrectObj.transform.localScale = Vector3.one;
		IncorrectObj.transform.localPosition = Button.transform.localPosition;
		iTween.PunchScale ( IncorrectObj.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", this._fIncorrectDelay - 0.3f ) );

		yield return new  WaitForSeconds( this._fIncorrectDelay );


		NGUITools.Destroy ( IncorrectObj.gameObject );
		_buttonLeft.transform.parent.GetComponent<BoxCollider> ().enabled = true;
		_buttonRight.transform.parent.GetComponent<BoxCollider> ().enabled = true;
		_buttonLeft.transform.parent.gameObject.transform.Find ("Background").GetComponent<UISprite> ().color = Color.white;
		_buttonRight.transform.parent.gameObject.transform.Find ("Background").GetComponent<UISprite> ().color = Color.white;


		_SelectCube.transform.Find ("Panel_Sub").transform.Find ("Common").transform.Find ("ButtonExitCube").GetComponent<BoxCollider> ().enabled = true;
	}

	//===============================================
	void UserPlaying( bool isState )
	{
		GameObject cubeObj = GameObject.Find(this._info.CubeIndex.ToString());

		if (isState == true && cubeObj != null) {

			// Only one watching overlay is kept; it is placed 5 units lower in z than the cube.
			if( this._playingCube != null )
				return;


			Vector3 pos = cubeObj.transform.localPosition;

			
			this._playingCube = Instantiate (Resources.Load ("Prefabs/VocaBattleUserPlaying")) as GameObject;
			this._playingCube.transform.parent = cubeObj.transform.parent;
			this._playingCube.transform.localScale = Vector3.one;
			this._playingCube.name = "GamePlaying";
			this._playingCube.transform.localPosition = new Vector3( pos.x, pos.y, pos.z-5 ); 
		} else {
			if( this._playingCube != null )
			{
				NGUITools.Destroy(this._playingCube);
				this._playingCube = null;
			}
		}
	}

	//===============================================
	IEnumerator VsModeCountdown()
	{
		// Ten passes of one second each. When nowTime reaches 2, 1 and 0, a countdown icon appears
		// (default sprite, then ico_countdown_2, then ico_countdown_1), and each is deleted after
		// its second. After about 10 s the battle ends, unless the gauge ends it first or vs mode
		// stops this coroutine.
		int nowTime = 10;
		float screenScale = _mainCamera.GetComponent<Camera> ().orthographicSize;
		float tweenDelay = 0.2f;

		Vector3 vPos = Vector3.one;
		Vector3 mainIcoPos = new Vector3 ( (Screen.width*0.5f* screenScale) - 100, 250, -5 );
		Vector3 mainIcoScale = new Vector3 ( vPos.x*1.5f, vPos.y*1.5f, vPos.z );

		while ( nowTime > 0) {

			nowTime--;
			if( nowTime == 2)
			{
					GameObject CountDownObj = Instantiate ( Resources.Load ("Prefabs/VocaBattleVsCountDown") ) as GameObject;
					CountDownObj.transform.parent = this.gameObject.transform.parent.transform.parent;
					CountDownObj.transform.localPosition = mainIcoPos;
					CountDownObj.transform.localScale = Vector3.one;
					CountDownObj.name = "VocaBattleVsCountDown";
				
					CountDownObj.transform.localScale = mainIcoScale;
					TweenScale.Begin ( CountDownObj.gameObject, tweenDelay, vPos);

			}

			else if( nowTime == 1)
			{

					GameObject CountDownObj = Instantiate ( Resources.Load ("Prefabs/VocaBattleVsCountDown") ) as GameObject;
					CountDownObj.transform.parent = this.gameObject.transform.parent.transform.parent;
					CountDownObj.transform.localPosition = mainIcoPos;
					CountDownObj.transform.localScale = Vector3.one;
					CountDownObj.transform.Find ("sprite").GetComponent<UISprite> ().spriteName = "ico_countdown_2";
					CountDownObj.name = "VocaBattleVsCountDown";
				
					CountDownObj.transform.localScale = mainIcoScale;
					TweenScale.Begin ( CountDownObj.gameObject, tweenDelay, vPos);

			}

			else if( nowTime == 0)
			{

					GameObject CountDownObj = Instantiate ( Resources.Load ("Prefabs/VocaBattleVsCountDown") ) as GameObject;
					CountDownObj.transform.parent = this.gameObject.transform.parent.transform.parent;
					CountDownObj.transform.localPosition = mainIcoPos;
					CountDownObj.transform.localScale = Vector3.one;
					CountDownObj.transform.Find ("sprite").GetComponent<UISprite> ().spriteName = "ico_countdown_1";
					
					CountDownObj.name = "VocaBattleVsCountDown";
				
					CountDownObj.transform.localScale = mainIcoScale;
					TweenScale.Begin ( CountDownObj.gameObject, tweenDelay, vPos);

			}
			yield return new WaitForSeconds( 1f );

			CountDownObjectDelete();
		}
		BattleEndEvent ();
		yield break;
	}

	//===============================================
	void CountDownObjectDelete()
	{
		GameObject obj = GameObject.Find ("VocaBattleVsCountDown");
		if (obj != null) {
			NGUITools.Destroy ( obj.gameObject );
		}
	}

	//===============================================
	public void ChangeEvent() {
		CubeStateChangedEventArgs e = new CubeStateChangedEventArgs( this._info );
		//cubeInfo 로 보냄.
		OnCubeStateInfoChanged.Invoke(this,e);
	}//func

	//===============================================
	public void BattleStartEvent( int curr ) {
		VocaBattleStartEventArgs e = new VocaBattleStartEventArgs( curr );
		OnBattleStart.Invoke(this,e);
	}//func

	//===============================================
	public void BattleEndEvent() {
		_iSingleCount = 0;
		int winner = -1;
		// Above 0.5 the local player wins and below 0.5 the other does; exactly 0.5 gives -1. For
		// example, 0.7 means the local player wins.
		if (_vsGauageValue > 0.5f) {
			winner = _vocaBattleGameInfo.PlayerType;
		}else if(_vsGauageValue < 0.5f)
		{
			winner = ( _vocaBattleGameInfo.PlayerType == 0)? 1: 0;
		}else if(_vsGauageValue == 0.5f)
		{
			winner= -1;
		}
			
		// Only player type 0 raises OnBattleEnd, so the result is reported from one side.
		if (_vocaBattleGameInfo.PlayerType == 0) {
			VocaBattleEndEventArgs e = new VocaBattleEndEventArgs( winner );
			OnBattleEnd.Invoke(this,e);
		}
	}

	//===============================================

	void FillFllorList()
	{
		// Rebuilds the list from the child floors in hierarchy order, taking each floor's State.
		VocaBattleFloor[] floors = this.transform.GetComponentsInChildren<VocaBattleFloor>();
		int[] intArray = new int[floors.Length];
		for (int i=0; i<floors.Length; i++) {
			intArray[i] = floors[i].State;
		}

		this._info.FloorList = intArray;
	}

	//===============================================
	void OnCalbezoLabelSetting(GameObject parent, GameObject width, string str)
	{
		// On a single line, the label is shifted left by a third of its total word length; on
		// several lines, its left edge goes to half the maximum width.
		parent.transform.localScale = new Vector3 ( 2.0f, 2.0f, 2.0f );
		parent.SendMessage( "setLabel", str);
		
		if (parent.GetComponent<Calbezo_Explain> ().LineChangeCount == 0) {
			float value = parent.GetComponent<Calbezo_Explain> ().CalbezoTotalWordLength / 3.0f ;
			parent.transform.localPosition = new Vector3( -value, parent.transform.localPosition.y, -1);
		} else {
			parent.transform.localPosition = new Vector3( width.transform.localScale.x / -2.0f, parent.transform.localPosition.y,-1);
		}
	}
}//class

/*
 * Plays one sentence of the dice battle. OnPrepareSentence shows the question, marks up to five
 * answer words as colored blanks and builds a shuffled dice word pool from them, up to five words
 * of other_sentence and up to four fake words. It then calls
 * SentenceMakingBattle.OnPrepareSentenceMK, which sends Cast back here. Cast launches the pool as
 * rows of dice and flickers the floor collider until CheckAllDiceDown sees them settle.
 * OnSelectWordCheck accepts blank words only in answer order, and a 5-second hint timer, restarted
 * after each correct word, recolors the dice holding the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ArabicSupport;

public class NewSentenceBattleManager : MonoBehaviour 
{
	public float spawnHeight = 1f;
	public string sentenceQ;
	public string sentenceA;
	public static int fakeWordsAmount;
	/// <summary>
	/// Launch force per dice row, indexed by row number; Cast fills the first maxForce entries, so
	/// a layout can use at most 20 rows.
	/// </summary>
	private float[] forces = new float[20];

	private Vector2 startPos;

	public Camera camera;
	private Vector3 cameraPosition;
	private Quaternion cameraRotation;

	private GameObject[] allDices;

	public GameObject wall;
	public GameObject shakeFloor;

	private MeshCollider floorCollider;

    public GameObject CalbezoLabelParent;
    public GameObject CalbezoMaxWidth;

    /// <summary>
    /// NGUI color markup: each blank word is wrapped as _labelColor + word + "[-]", and that exact
    /// wrapped form is what OnSelectWordCheck, IsSentenceClear and the hint timer search for.
    /// </summary>
    private string _labelColor = "[6A3A25]";
    /// <summary>
    /// Red markers placed before the first and after the last blank word, so the blank span is
    /// framed in the answer label.
    /// </summary>
    private string _labelBlankFirst = "[FF0000][[-]";
	private string _labelBlankEnd = "[FF0000]][-]";

	float margin = 0.2f;

	/// <summary>
	/// Dice words as "word|length" after OnPrepareSentence; Cast splits on '|' for the length and
	/// splits the word on '/' into the array passed to InitDice.
	/// </summary>
	private string[] _blankWords;
	private UILabel _labelA;

	public bool IsCorrect = false;

	public GameObject InCorrectTimer;

	/// <summary>
	/// Wrapped blank words in answer order; the head is the next word the player must pick, and the
	/// list shrinks as words are matched.
	/// </summary>
	private List<string> _correctWordList;
	private bool _is5TimerState = false;

	void Start()
	{
		GameObject o = Instantiate(Resources.Load("Prefabs/GameItemCarrier"))  as GameObject;
		o.transform.localPosition = new Vector3(0,0,-2);
		o.transform.localScale = Vector3.one;
		o.transform.localRotation = Quaternion.identity;
	}

	void OnDestroy()
	{
		SoundManager.StopNoLoopingSound();
	}

    //Sentence 세팅.
    public void OnPrepareSentence(Hashtable ht, Hashtable fake)
    {
        PlayerPrefs.SetString("SENTENCE_NEW_BATTLE_PLAYED", "Y");

        fakeWordsAmount = 0;
     
        // Picks the translation field by country code; any code other than CN, JP or VN reads
        // translate_kr.
        if(ValueManager.getInstance.OnCountryCode.Equals("CN"))
        {
            sentenceQ = ht.getObject("translate_ch", "").ToString();
        } else if(ValueManager.getInstance.OnCountryCode.Equals("JP"))
        {
            sentenceQ = ht.getObject("translate_jp", "").ToString();
        } else if (ValueManager.getInstance.OnCountryCode.Equals("VN"))
        {
            sentenceQ = ht.getObject("translate_vn", "").ToString();
        } else {
            sentenceQ = ht.getObject("translate_kr", "").ToString();
        }

        if (PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()))
        {
            sentenceQ = ExtensionMethods.ConvertToArabic(sentenceQ);
        }

		int total_max_Length = 5;
        // Both indexes default to 0 and are parsed with int.Parse, which throws on non-numeric
        // text.
        int spaceIndex = int.Parse(ht.getObject("space_index", "0").ToString ());
		int otherSpaceIndex = int.Parse(ht.getObject("other_space_index", "0").ToString());
        string tempDiceWordString = "";

        sentenceA = ht.getObject("sentence", "").ToString();
        string[] wordListA = sentenceA.Trim().Split(' ');
        string[] wordListAOther = ht.getObject("other_sentence", "").ToString().Trim().Split(' ');

        sentenceA = "";

		string[] fakeStr = fake.getObject("sentence", "").ToString().Trim().Split(' ');
		ExtensionMethods.ShuffleArray(fakeStr);

		_correctWordList = new List<string>();

		// The blank span is at most five words from spaceIndex: with 8 words and spaceIndex 2, 8 >
		// 7 so wordsEnd is 7 and words 2 to 6 become blanks; with 6 words and spaceIndex 3,
		// wordsEnd is 6 and words 3 to 5 are used. A spaceIndex at or past the end leaves no
		// blanks.
		int wordsEnd = wordListA.Length > total_max_Length + spaceIndex ? spaceIndex + total_max_Length : wordListA.Length;
		for (int i = spaceIndex; i < wordsEnd; i++)
		{
			tempDiceWordString += wordListA[i] + " ";
			// The wrapped word goes into _correctWordList before the red markers are added, so
			// later matching sees only the color markup.
			wordListA[i] = _labelColor + wordListA[i] + "[-]";
			_correctWordList.Add(wordListA[i]);

			if (i == spaceIndex)
			{
				wordListA[i] = _labelBlankFirst + wordListA[i];
			}

			if (i == wordsEnd - 1)
			{
				wordListA[i] = wordListA[i] + _labelBlankEnd;
			}
		}
		
		tempDiceWordString = tempDiceWordString.Trim();
		
		for ( int i = 0; i < wordListA.Length; i++ )
		{
			sentenceA += wordListA[i] + " ";
		}
		
		sentenceA = sentenceA.Trim();

		// Up to five words of other_sentence join the dice pool as distractors; they are not added
		// to _correctWordList.
		int otherWordsEnd = wordListAOther.Length > total_max_Length + otherSpaceIndex ? otherSpaceIndex + total_max_Length : wordListAOther.Length;
		for (int i = otherSpaceIndex; i < otherWordsEnd; i++)
		{
			if (i == otherSpaceIndex)
			{
				tempDiceWordString += " " + wordListAOther[i] + " ";
			}
			else
			{
				tempDiceWordString += wordListAOther[i] + " ";
			}
		}

		tempDiceWordString = tempDiceWordString.Trim();

		for ( int i = 0; i < 4; i++ )
		{
			if( i < fakeStr.Length )
			{
				if(i == 0)
				{
					tempDiceWordString += " " + fakeStr[i] + " ";
				}
				else
				{
					tempDiceWordString += fakeStr[i] + " ";
				}
			}
		}
		
		tempDiceWordString = tempDiceWordString.Trim();
		_blankWords = tempDiceWordString.Split(' ');
		
		ExtensionMethods.ShuffleArray(_blankWords);

		for (int i = 0; i < _blankWords.Length; i++ )
		{
			// Appends the length before any markup, e.g. "apple" becomes "apple|5"; Cast reads
			// this number to choose the dice size.
			_blankWords[i] += "|" + ((string)_blankWords[i]).Length.ToString();
		}
		
		_labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
		_labelA.text = sentenceA;
		
		UILabel labelQ = GameObject.FindGameObjectWithTag("SentenceQ").GetComponent<UILabel>();
        // For JP the question goes to CalbezoLabelParent via setLabel instead of the UILabel: it
        // starts at labelQ's position, takes a width of sheetWidth - 125 through CalbezoMaxWidth's
        // x scale, moves to y = -40 and is put on 2DUILayer with all its children.
        if (ValueManager.getInstance.OnCountryCode == "JP")
        {
            //jp는 스프라이트 // label은 숨겨놨다가 셋팅 
            CalbezoLabelParent.transform.localPosition = labelQ.transform.localPosition;
            CalbezoMaxWidth.transform.localScale = new Vector3(QuestionSheet.sheetWidth-125f, 1, 1);
            CalbezoLabelParent.SendMessage("setLabel", sentenceQ);
            CalbezoLabelParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
            CalbezoLabelParent.transform.localPosition = new Vector3(CalbezoLabelParent.transform.localPosition.x, -40, CalbezoLabelParent.transform.localPosition.z);

            ChangeLayersRecursively(CalbezoLabelParent.transform, "2DUILayer");


            
        }
        else {
            labelQ.text = sentenceQ;
            labelQ.width = (int)QuestionSheet.sheetWidth - 125;
        }

        floorCollider = GameObject.FindWithTag("FloorCollider").GetComponent<MeshCollider>();
		
		allDices = new GameObject[_blankWords.Length];
		cameraPosition = camera.transform.position;
		cameraRotation = camera.transform.rotation;

        // Kept last: this call ends in a Cast message, which reads _blankWords and allDices set
        // above.
        GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().OnPrepareSentenceMK();
    }
		
	/// <summary>
	/// Compares the picked word only with the head of _correctWordList, so words must be picked in
	/// answer order. A match removes the head, replaces the wrapped word in the label with plain
	/// text and restarts the hint timer; a miss shows the incorrect timer. With no list or an empty
	/// one nothing changes and IsCorrect keeps its value. The current label text is returned.
	/// </summary>
	public string OnSelectWordCheck(string word)
	{
		if (_correctWordList != null && _correctWordList.Count > 0) 
		{
			if (_correctWordList[0].Equals (_labelColor + word + "[-]")) 
			{
				_correctWordList.RemoveAt (0);
				_labelA.text = _labelA.text.Replace (_labelColor + word + "[-]", word);
				IsCorrect = true;

				On5TimerAnimationStop ();
				On5TimerAnimationStart ();
			} 
			else //false 일때
			{
				InCorrectTimer.SetActive (true);
				InCorrectTimer.GetComponent<NewSentenceBattleIncorrectTimerManager> ().OnInit ();
				IsCorrect = false;
			}
		}
		return _labelA.text;
	}

    /// <summary>
    /// Clear once no _labelColor tag is left in the label, that is once every blank word has been
    /// matched and unwrapped.
    /// </summary>
    public bool IsSentenceClear()
	{		
		if(_labelA.text.IndexOf(_labelColor) == -1)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Destroys every tagged dice, credits this player's round via IsMyRoundAdd, then asks
	/// SentenceMakingBattle for the next sentence.
	/// </summary>
	public void OnRemoveAllDiceAndNextSentence()
	{
		GameObject[] diceObjs = GameObject.FindGameObjectsWithTag("dice");
		for ( int i = 0; i < diceObjs.Length; i++ )
		{
			if ( diceObjs[i] != null )
			{
				Destroy(diceObjs[i]);
			}
		}

		GameObject.Find ("SentenceMaking").GetComponent<SentenceMakingBattle> ().RoundManager.GetComponent<NewSentenceBattleRoundManager>().IsMyRoundAdd();
		GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().OnNextSentenceSetting();
	}

	//5초 애니메이션 관련
	public void On5TimerAnimationStart()
	{
		_is5TimerState = true;
		StartCoroutine("On5TimerStart");
	}
	public void On5TimerAnimationStop()
	{
		_is5TimerState = false;
		StopCoroutine("On5TimerStart");
	}

	//드래그 후 on팅김후.
	IEnumerator On5TimerStart()
	{
		// After 5 s without a restart, finds the first dice whose first child label, wrapped in
		// _labelColor, equals the head of _correctWordList and calls OnDiceColorChange on it.
		yield return new WaitForSeconds(5.0f);

		if (_is5TimerState) {
			GameObject[] diceList = GameObject.FindGameObjectsWithTag ("dice");
			if (_correctWordList.Count > 0) {
				string str = _correctWordList [0];
				foreach (GameObject go in diceList) {
					UILabel[] labelList = go.GetComponentsInChildren<UILabel> ();

					if (str.Equals (_labelColor + labelList [0].text + "[-]")) {
						go.GetComponent<Dice> ().OnDiceColorChange ();
						break;
					}
				}
			}
		}
		yield return null;
	}

	private void ResetCameraPosition()
	{
		camera.transform.position = cameraPosition;
		camera.transform.rotation = cameraRotation;
	}

    /// <summary>
    /// Turns off every tap, long-press, swipe, pinch and drag recognizer on DiceController;
    /// EnableAllControllers is the exact reverse.
    /// </summary>
    private void DisableAllControllers()
	{
		GameObject diceController = GameObject.Find("DiceController");
		TapRecognizer[] tapRecognizers = diceController.GetComponents<TapRecognizer>();
		
		foreach ( TapRecognizer recognizer in tapRecognizers )
		{
			recognizer.enabled = false;
		}
		
		LongPressRecognizer longPressRecognizer = diceController.GetComponent<LongPressRecognizer>();
		longPressRecognizer.enabled = false;
		
		SwipeRecognizer swipeRecognizer = diceController.GetComponent<SwipeRecognizer>();
		swipeRecognizer.enabled = false;
		
		PinchRecognizer pinchRecognizer = diceController.GetComponent<PinchRecognizer>();
		pinchRecognizer.enabled = false;
		
		DragRecognizer dragRecognizer = diceController.GetComponent<DragRecognizer>();
		dragRecognizer.enabled = false;
	}
	
	private void EnableAllControllers()
	{
		GameObject diceController = GameObject.Find("DiceController");
		TapRecognizer[] tapRecognizers = diceController.GetComponents<TapRecognizer>();
		
		foreach ( TapRecognizer recognizer in tapRecognizers )
		{
			recognizer.enabled = true;
		}
		
		LongPressRecognizer longPressRecognizer = diceController.GetComponent<LongPressRecognizer>();
		longPressRecognizer.enabled = true;
		
		SwipeRecognizer swipeRecognizer = diceController.GetComponent<SwipeRecognizer>();
		swipeRecognizer.enabled = true;
		
		PinchRecognizer pinchRecognizer = diceController.GetComponent<PinchRecognizer>();
		pinchRecognizer.enabled = true;
		
		DragRecognizer dragRecognizer = diceController.GetComponent<DragRecognizer>();
		dragRecognizer.enabled = true;
	}
	
	private void EnableDisableCollider()
	{
		floorCollider.enabled = !floorCollider.enabled;
	}
	
	/// <summary>
	/// Stops the hint timer, resets the tap count, starts flipping the floor collider every 0.33 s,
	/// shakes the floor for 1 s and destroys the parent row of each previous dice.
	/// </summary>
	IEnumerator Cast()
	{
		On5TimerAnimationStop ();
		DiceController.diceTapCount = 0;

		InvokeRepeating("EnableDisableCollider", 0.0f, 0.33f);
		
		iTween.ShakePosition(shakeFloor, new Vector3(1, 0.1f, 1), 1f);
		
		foreach(GameObject dice in allDices)
		{
			if ( dice != null && dice.transform.parent != null )
			{
				Destroy(dice.transform.parent.gameObject);
			}
		}
		
		// Row bounds in world space: the left edge starts at ignoredTouchArea.x on screen and the
		// right at the screen width, both projected at a depth equal to the camera height.
		Vector3 vLeft  = camera.ScreenToWorldPoint(new Vector3(QuestionSheet.ignoredTouchArea.x, 0f, camera.transform.position.y));
		Vector3 vRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, 0f, camera.transform.position.y));

		startPos = new Vector2(vLeft.x + 0.5f, vLeft.z);

		Vector2 currentPos = startPos + new Vector2(0, -(2f * margin + Dice.diceSize));

		// This first pass only counts rows: maxForce starts at 1 and rises at each wrap, using the
		// size digits of the prefab name, e.g. dice_07 gives 0.7.
		int j = 0;
		float maxForce = 1.0f;
		for (int i = 0; i < _blankWords.Length; i++) {
			int length = int.Parse (_blankWords [i].Split ('|') [1]);
			float diceSize = int.Parse(selectDice (length).Split ('_') [1])* 0.1f;

			if (currentPos.x + 2f * margin + diceSize > vRight.x) {
				currentPos.x = startPos.x;
				maxForce ++;
			}

			currentPos.x += 2f * margin + diceSize;
		}

		// Earlier rows get stronger launches: with 3 rows the forces are 3/4 + 0.1 = 0.85, 2/4 +
		// 0.1 = 0.6 and 1/4 + 0.1 = 0.35.
		for(int i = 0; i < maxForce; i++)
		{
			forces [i] = (maxForce - (float)i)/(maxForce+1)+0.1f;
		}

		currentPos = startPos + new Vector2(0, -(2f * margin + Dice.diceSize));

		GameObject diceLine = new GameObject ("DiceLine_" + j.ToString ());
		// The second pass spawns the dice and measures each by its BoxCollider width; when a dice
		// would pass vRight, the full row is launched, the coroutine waits 0.25 s and a new
		// DiceLine object starts the next row.
		for (int i = 0; i < _blankWords.Length; i++) {

			int length = int.Parse (_blankWords [i].Split ('|') [1]);
			GameObject dice = Instantiate (Resources.Load ("Prefabs/" + selectDice (length))) as GameObject;

			string [] arrString = _blankWords[i].Split ('|') [0].Split ('/');

			dice.SendMessage ("InitDice", arrString, SendMessageOptions.DontRequireReceiver);

			float diceSize = (dice.GetComponent<Collider>() as BoxCollider).size.x;

			if (currentPos.x + 2f * margin + diceSize > vRight.x) {
				currentPos.x = startPos.x;
				currentPos.y -= Dice.diceSize;
				diceLine.BroadcastMessage ("Gogo", forces [j] / GameManager.gameAreaRatio);
				yield return new WaitForSeconds (0.25f);
				diceLine = new GameObject ("DiceLine_" + (++j).ToString ());
			}
			dice.transform.parent = diceLine.transform;

			// Half the width before and after the centre, each with a margin, so neighbouring dice
			// sit 2 * margin apart.
			currentPos.x += margin + diceSize * 0.5f;
			dice.transform.position = new Vector3 (currentPos.x, 0.23f, startPos.y);
			currentPos.x += margin + diceSize * 0.5f;

			// The last row is moved right by half its unused width so it sits centred, then
			// launched with its force scaled by the screen's height-to-width ratio.
			if (i == _blankWords.Length - 1) {
				diceLine.transform.position += new Vector3 ((vRight.x - currentPos.x) * 0.5f, 0f, 0f);
				diceLine.BroadcastMessage ("Gogo", forces [j] * Screen.height / Screen.width);
			}
		}
		SoundManager.PlaySound (Sound.EFF_DICE_ROLLING);		
		StartCoroutine(CheckAllDiceDown());

        EnableAllControllers();

		On5TimerAnimationStart ();
	}

	/// <summary>
	/// Maps a word length to a prefab: up to 5 letters gives dice_05, 6 gives dice_07, 10 gives
	/// dice_11, 14 or more gives dice_16.
	/// </summary>
	private string selectDice(int length)
	{
		string diceName = "";
		if (length <= 5) {
			diceName = "dice_05";
		} else if (length <= 7) {
			diceName = "dice_07";
		} else if (length <= 9) {
			diceName = "dice_09";
		} else if (length <= 11) {
			diceName = "dice_11";
		} else if (length <= 13) {
			diceName = "dice_13";
		} else {
			diceName = "dice_16";
		}

		return diceName;
	}
	
	/// <summary>
	/// Polls once per frame: a pass yields at the first dice above y = 0.25 and rescans from the
	/// start, skipping destroyed dice. Once all are low it waits 0.5 s, stops the collider flipping
	/// and leaves the floor collider off.
	/// </summary>
	IEnumerator CheckAllDiceDown()
	{
		allDices = GameObject.FindGameObjectsWithTag("dice");
		
		bool allDiceDown = false;
		
		while(!allDiceDown)
		{
			allDiceDown = true;
			
			foreach(GameObject dice in allDices)
			{
				if(dice == null)
				{
					continue;
				}
				
				if( allDiceDown != false )
				{
					if ( dice.transform.position.y > 0.25f )
					{
						allDiceDown = false;
						yield return 0;
						break;
					}
				}
			}
		}

		yield return new WaitForSeconds(0.5f);

		CancelInvoke("EnableDisableCollider");
		floorCollider.enabled = false;
	}

    void ChangeLayersRecursively(Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, name);
        }
    }
    /// <summary>
    /// Plays the earthquake sound and shakes both camera and wall for 8 s.
    /// </summary>
    void EarthQuake()
	{
		SoundManager.PlaySound(Sound.EFF_EARTHQUAKE);

		iTween.ShakePosition(camera.gameObject, 0.3f * Vector3.one, 8f);
		iTween.ShakePosition(wall, 0.3f * Vector3.one, 8f);
	}
}

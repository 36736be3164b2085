/*
 * A word die: each child UILabel of diceRenderLayer holds a word, swipes tip the die over, and a
 * tap judges the word on its upward face. DiceController sets the shared Dice.torqueFrames and
 * then sends a Rotate* message. RotateDice picks the torque axis, and FixedUpdate spends the
 * frames. A tap is judged by the battle manager in the battle scene, against SentenceManager's
 * word order otherwise, or by the tutorial variant when the IS_TUTORIAL preference key exists.
 */
using UnityEngine;
using System;
using System.Collections;

public class Dice : MonoBehaviour {
    public GameObject diceRenderLayer;
    public GameObject particle;
    public GameObject OtherParticle;

	public static float castForce = 3.4f;
	public static int torqueMin = 3;
	public static int torqueMax = 20;
	/// <summary>
	/// Shared by all dice: DiceController writes it from swipe speed, RotateDice clamps it, and
	/// each FixedUpdate that adds torque decrements it.
	/// </summary>
	public static int torqueFrames;
	public static int stopedDiceNum;
	/// <summary>
	/// This is static, so each die's Awake overwrites it with that die's collider z size; the
	/// top-face test uses 0.9 of it.
	/// </summary>
	public static float diceSize;
	public static float diceColliderDelta = 0.25f;
	
	
	private Color originalColor;
	private float mass;
	private Vector3 torque = Vector3.zero;
	private Camera camera;
	
	private Color wrongAnswerColor = new Color (1.0f, 0.2f, 0.2f, 1f);
	private Color fakeColor = new Color (0.2470588f, 0.8980392f, 0.9372549f, 1);
	private Color hintColor = new Color (1.0f, 0.90196079f, 0.254901975f, 1);
	
	private float sleepVelocity = 0.5f;
	public bool disableSwipe;
	
	private GameObject _sentenceManager;
    bool isUpdate = false;
	
    private string[] labels;
	
	void Awake() {
		_sentenceManager = GameObject.Find( "SentenceManager" );
		mass = GetComponent<Rigidbody>().mass;
		diceSize = (((Collider)GetComponent<Collider>()) as BoxCollider).size.z;
		camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		originalColor = diceRenderLayer.GetComponent<Renderer>().material.color;		
	}
	
	IEnumerator Gogo(float force){
		for(int i =0;i<5;i++)
		{
			GetComponent<Rigidbody>().AddForce(new Vector3(0, 0.1f, 1).normalized * force * mass * castForce, ForceMode.VelocityChange);
			yield return null;
		}

        for (int i = 0; i < 20; i++) {
			GetComponent<Rigidbody>().AddTorque(Vector3.right * mass * force, ForceMode.VelocityChange);
			yield return null;			
		}
	}
	
	
	/// <summary>
	/// The top face is the first child label whose world y exceeds 0.9 * diceSize. With diceSize 1,
	/// a label at 0.95 passes and one at 0.5 does not. If no label passes, the tap does nothing.
	/// </summary>
	public void OnTapDice() {
		if(!PlayerPrefs.HasKey("IS_TUTORIAL"))
		{
			foreach(Transform child in diceRenderLayer.transform)
			{
				UILabel label = child.GetComponent<UILabel>();
				if ( label != null && label.transform.position.y > diceSize*0.9f ) {
					StartCoroutine( CheckAnswer( label.text ) );
					return;
				}	
			}
		}
		else
		{
			foreach(Transform child in diceRenderLayer.transform)
			{
				UILabel label = child.GetComponent<UILabel>();
				if ( label != null && label.transform.position.y > diceSize*0.9f ) {
					StartCoroutine( CheckAnswerTutorial( label.text ) );
					return;
				}	
			}
		}
	}

    //주사위 제일 위 라벨 정답체크를 위해 반환
    public string DiceTopFaceLabel()
    {
        foreach (Transform child in diceRenderLayer.transform)
        {
            UILabel label = child.GetComponent<UILabel>();
            if (label != null && label.transform.position.y > diceSize * 0.9f)
            {
                return label.text;
            }
        }
        return "";
    }
	
	void OnLongPressDice() {
	}

	void InitDice( string[] words ) {
		labels = words;
		SetLabel( words );		
	}
	
	/// <summary>
	/// Making fakeColor the original colour means the wrong-answer flash also returns to it.
	/// </summary>
	void OnFakeWords()
	{
		diceRenderLayer.GetComponent<Renderer>().material.color = fakeColor;
		originalColor = fakeColor;
	}
	void SetDiceColor(Color color) {
		diceRenderLayer.GetComponent<Renderer>().material.color = color;
	}
	
	void SetDiceOriginalColor() {
		diceRenderLayer.GetComponent<Renderer>().material.color = originalColor;
	}
	
	/// <summary>
	/// Labels reading "X" keep that text. A single word fills every other face. Otherwise words are
	/// handed out in label order after ShuffleArray, so words needs at least one entry per non-X
	/// label, and extra entries go unused.
	/// </summary>
	void SetLabel( string[] words ) {
		UILabel[] labels = diceRenderLayer.GetComponentsInChildren<UILabel>();
		if ( words.Length == 1 ) {
			foreach( UILabel l in labels ) {
				if ( l != null && !l.text.Equals( "X" ) ) {
					l.text = words[0];				
				}
			}
			return;
		}
		
		int index = 0;
		
		labels.ShuffleArray();
		foreach( UILabel l in labels ) {
			if ( l != null && !l.text.Equals( "X" ) ) {
				l.text = words[index++];
			}
		}		
	}
	
	public void OnDiceColorChange() {
		diceRenderLayer.GetComponent<Renderer>().material.color = Color.green;
	}
	
	/// <summary>
	/// Disabling the collider stops further taps on the die during the 0.6 seconds before it is
	/// destroyed. A true isMy shows particle; otherwise OtherParticle is shown and the die is
	/// tinted red.
	/// </summary>
	public void OnDiceDestoryParticle(bool isMy){
		GetComponent<BoxCollider>().enabled = false;
		diceRenderLayer.SetActive(false);
		if(isMy){
			particle.SetActive(true);
		}else{
			OtherParticle.SetActive(true);
			diceRenderLayer.GetComponent<Renderer>().material.color = Color.red;
		}
		
		Destroy(gameObject, 0.6f);
	}
	
	IEnumerator CheckAnswer( string selectedWord ) {
		#region SentenceManager
        if (Application.loadedLevelName.Equals(Scene.SC_SM_BAT.Attribute())){
            if (_sentenceManager != null)
            {
                _sentenceManager.GetComponent<NewSentenceBattleManager>().OnSelectWordCheck(selectedWord);
            }

            if (_sentenceManager.GetComponent<NewSentenceBattleManager>().IsCorrect)
            {
                SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
                OnDiceDestoryParticle(true);
                BattleSocketManager._room.RPC("OnRemoveCorrectDice", new object[] { selectedWord });
            }
            else
            {
                SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
                diceRenderLayer.GetComponent<Renderer>().material.color = wrongAnswerColor;
                yield return new WaitForSeconds(1f);
                diceRenderLayer.GetComponent<Renderer>().material.color = originalColor;
            }

            // This is checked after every pick, right or wrong. When the sentence is clear, the
            // room gets the RPC to remove all dice and the local manager moves on to the next
            // sentence.
            if (_sentenceManager.GetComponent<NewSentenceBattleManager>().IsSentenceClear())
            {
                BattleSocketManager._room.RPC("OnSentenceClearAndRemoveAllDice", new object[] { });
                _sentenceManager.GetComponent<NewSentenceBattleManager>().OnRemoveAllDiceAndNextSentence();
            }
            yield return null;
        }
		#endregion
		else if ( SentenceManager.wordsOrder[SentenceManager.currentWordIndex].Equals( selectedWord ) ) {
			GameObject.Find( "SentenceMaking" ).SendMessage( "CorrectAnswer", SendMessageOptions.DontRequireReceiver );
			SentenceManager.currentWordIndex++;
			diceRenderLayer.SetActive(false);
			if (particle != null)
			{
				particle.SetActive(true);
			}
			ComboManager.getInstance.CorrectAnswer();
			SentenceManager.SettingLabelA();
			// Once the index reaches the length (for example 5 of 5 words), the time gauge pauses
			// and FinishTheGame follows 0.6 seconds later.
			if (SentenceManager.wordsOrder.Length == SentenceManager.currentWordIndex) {
				GameObject.Find( "SentenceMaking" ).SendMessage( "PauseTimeGauage");
				yield return new WaitForSeconds( 0.6f );
				GameObject.Find( "SentenceMaking" ).SendMessage( "FinishTheGame");
				Destroy(gameObject);
			}
			Destroy( gameObject, 0.6f );
		}
		

		
		else {
			// A wrong pick is reported to ComboManager and the time gauge, and the die shows
			// wrongAnswerColor for one second.
			GameObject.Find( "SentenceMaking" ).SendMessage( "WrongAnswer", SendMessageOptions.DontRequireReceiver );
			ComboManager.getInstance.IncorrectAnswer();
			GameObject.Find( "SentenceMaking" ).SendMessage( "MinusTimeGauage");
			diceRenderLayer.GetComponent<Renderer>().material.color = wrongAnswerColor;
			yield return new WaitForSeconds( 1f );
			diceRenderLayer.GetComponent<Renderer>().material.color = originalColor;
		}
	}
	
	
	
	/// <summary>
	/// Same word-order check as the single-player branch of CheckAnswer, but with sounds instead of
	/// combo and gauge messages. Finishing sends SetEventTarget "Tutorial_Skip" to Btn_next, and a
	/// wrong pick sends SetErrorMessage there.
	/// </summary>
	IEnumerator CheckAnswerTutorial( string selectedWord ) {
		
		if ( SentenceManager.wordsOrder[SentenceManager.currentWordIndex].Equals( selectedWord ) ) {
			diceRenderLayer.SetActive(false);
			if (particle != null)
			{
				particle.SetActive(true);
			}
			
			SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			SentenceManager.currentWordIndex++;
			
			SentenceManager.SettingLabelA();
			
			if (SentenceManager.wordsOrder.Length == SentenceManager.currentWordIndex) {
				yield return new WaitForSeconds( 0.6f );
				GameObject.Find ("Btn_next").BroadcastMessage("SetEventTarget", "Tutorial_Skip");
				Destroy(gameObject);
			}
			Destroy( gameObject, 0.6f );
		}
		
		
		
		else {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			GameObject.Find ("Btn_next").BroadcastMessage("SetErrorMessage");
			diceRenderLayer.GetComponent<Renderer>().material.color = wrongAnswerColor;
			yield return new WaitForSeconds( 1f );
			diceRenderLayer.GetComponent<Renderer>().material.color = originalColor;
			
		}
		
	}
	
	
	void OnFinished() {
		Destroy( gameObject );
	}
	
	/// <summary>
	/// A swipe up tips the die about +x and a swipe left about +z. Opposite swipes negate the axis,
	/// and diagonal swipes sum two axes, which RotateDice normalizes.
	/// </summary>
	void RotateUp() {
		StartCoroutine (RotateDice (Vector3.right));
	}
	void RotateDown() {
		StartCoroutine (RotateDice (-Vector3.right));
	}
	void RotateLeft() {
		StartCoroutine (RotateDice (Vector3.forward));
	}
	void RotateRight() {
		StartCoroutine (RotateDice (-Vector3.forward));
	}
	void RotateLowerLeft() {
		StartCoroutine (RotateDice (new Vector3( -1, 0, 1 )));
	}
	void RotateLowerRight() {
		StartCoroutine (RotateDice (new Vector3( -1, 0, -1 )));
	}
	void RotateUpperLeft() {
		StartCoroutine (RotateDice (new Vector3( 1, 0, 1 )));
	}
	void RotateUpperRight() {
		StartCoroutine (RotateDice (new Vector3( 1, 0, -1 )));
	}

	/// <summary>
	/// With disableSwipe set, no torque is queued but the roll sound still plays. The clamp turns a
	/// count of 1 into 3 and a count of 50 into 20.
	/// </summary>
	IEnumerator RotateDice(Vector3 vector) {
		if ( !disableSwipe ) {
			torqueFrames = Mathf.Clamp( torqueFrames, torqueMin, torqueMax );
			torque = vector.normalized * mass;
            isUpdate = true;
		}

	 	yield return null;
		SoundManager.PlaySound(Sound.EFF_STU_SM_DIC_ROL).PlayDelayed( 0.15f );
	}

    /// <summary>
    /// Each physics step with isUpdate set and frames left adds one torque impulse and lowers the
    /// shared count, so torqueFrames 8 gives 8 pushes. Every die with isUpdate set draws from the
    /// same count.
    /// </summary>
    void FixedUpdate()
    {    
            if (isUpdate && torqueFrames > 0)
            {
                torqueFrames--;
                GetComponent<Rigidbody>().AddTorque(torque, ForceMode.VelocityChange);
            }
            else {
                isUpdate = false;
            }
    }


}

/*
 * Runs one round of the sentence battle. Awake subscribes to the slider timer's end event, zeroes
 * the room's balance and finish values and raises the round counter; OnDataSettingAndStartBattle
 * then loads the sentence list, passes the current sentence and a neighbouring one, used for fake
 * words, to NewSentenceBattleManager and starts the timer. Each solved sentence returns through
 * OnNextSentenceSetting. The round ends in FinishOneRound once IsMyWin is set or the timer runs
 * out, which stops the timer, clears dice and items and posts the result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SentenceMakingBattle : MonoBehaviour
{
	public GameObject sentenceManager;
	public GameObject particleCamera;

	//return data
	private ArrayList _dataList;
	private Hashtable _currentData;

	private Hashtable chapterInfo;
	private Hashtable goodsInfo;
	private Hashtable scoreDataHolder;
	
	private int currSentenceIndex;

	private static bool isTimeGauageOver = false;
    public static bool isAllSentenceFinished = false;
	public GameObject RoundManager;
    public GameObject BattleSliderBar; //SentenceBattleSlider bar

    void Awake()
	{
        
        // The event is static, so the handler is removed again in OnDestroy.
        SentenceBattleLeftTimer.OnSliderBarEnd += OnSliderBarEnd;
		// Item state is on during the round, off from FinishOneRound and back on in OnDestroy.
		Study_TimeGauage_Manager.isItemState = true;

        SoundManager.StopLoopingSound();
        SoundManager.PlaySound(Sound.BGM_BATTLE_GAME, true);

		BattleSocketManager._room.SetServerValue ("BalanceBarValue", 0);
		BattleSocketManager._room.SetServerValue ("OneRoundFinishValue", 0);

		//DB 저장 round_count 1증가.
		BattleSocketManager.battleRoundCount += 1;
		BattleSocketManager.InitRound ();

        isAllSentenceFinished = false;
    }

	// Use this for initialization
	void Start()
	{
		BattleSocketManager.OnSentenceBattleStartSync ();
    }

	public void OnDataSettingAndStartBattle()
	{
        // Expects sentenceDataHolder to be a Dictionary<string, object> whose "list" entry is an
        // IList of dictionaries; a different shape makes these casts throw.
        _dataList = new ArrayList((((Dictionary<string, object>)BattleSocketManager.sentenceDataHolder)["list"] as IList));
        IDictionary temp = (IDictionary)_dataList[currSentenceIndex];

        _currentData = new Hashtable(temp);
        Hashtable fakeHt = new Hashtable();

        // Fake words come from the next sentence for index 0 and from the previous one otherwise,
        // so index 0 needs at least two entries in the list.
        if (currSentenceIndex == 0)
        {
            fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex + 1]);
        }
        else if (currSentenceIndex == _dataList.Count - 1)
        {
            fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
        }
        else
        {
            fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
        }

        if (_currentData != null)
        {
            sentenceManager.GetComponent<NewSentenceBattleManager>().OnPrepareSentence(_currentData, fakeHt);
        }

        BattleSliderBar.GetComponent<SentenceBattleLeftTimer>().OnTimerStart();

    }

    public void OnNextSentenceSetting()
    {
        // The index moves on before the win check, so a win ends the round without preparing
        // another sentence.
        currSentenceIndex += 1;

        if (RoundManager.GetComponent<NewSentenceBattleRoundManager>().IsMyWin)
        {
            BattleSocketManager.SentenceFinished();
            FinishOneRound();
            return;
        }

        // Past the last sentence nothing is prepared here; the round is then ended by the timer's
        // end event.
        if (_dataList.Count > currSentenceIndex)
        {
            _currentData = new Hashtable((IDictionary)_dataList[currSentenceIndex]);

            Hashtable fakeHt = new Hashtable();

            if (currSentenceIndex == 0)
            {
                fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex + 1]);
            }
            else if (currSentenceIndex == _dataList.Count - 1)
            {
                fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
            }
            else
            {
                fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
            }

            if (_currentData != null)
            {
                sentenceManager.GetComponent<NewSentenceBattleManager>().OnPrepareSentence(_currentData, fakeHt);
            }
        }
    }

    /// <summary>
    /// Switches the particle camera off and on when it is set, then sends Cast so the sentence
    /// manager rolls the new dice.
    /// </summary>
    public void OnPrepareSentenceMK()
    {
        if (particleCamera != null)
        {
            particleCamera.SetActive(false);
        }

        if (particleCamera != null)
        {
            particleCamera.SetActive(true);
        }

        sentenceManager.SendMessage("Cast");
    }

    /// <summary>
    /// Timer expiry ends the round the same way as a win.
    /// </summary>
    void OnSliderBarEnd(object sender, EventArgs e)
    {
        BattleSocketManager.SentenceFinished();
        FinishOneRound();
    }

    //Set next
    void FinishTheGame()
	{
		// Looks up SentenceManager by name, turns off its input and resets its camera, clears all
		// dice, then prepares the next sentence or, past the end and unless isAllSentenceFinished
		// is set, finishes the round.
		GameObject sentenceManager = GameObject.Find("SentenceManager");
		
		if ( sentenceManager != null )
		{
			sentenceManager.SendMessage("DisableAllControllers");
			sentenceManager.SendMessage("ResetCameraPosition");
		}
		
		GameObject[] diceObjs = GameObject.FindGameObjectsWithTag("dice");
		for ( int i = 0; i < diceObjs.Length; i++ )
		{
			if ( diceObjs[i] != null )
			{
				Destroy(diceObjs[i]);
			}
		}
        
        currSentenceIndex += 1;
        
        if (_dataList.Count > currSentenceIndex)
        {
            _currentData = new Hashtable ((IDictionary)_dataList [currSentenceIndex]);

            if (_currentData != null)
            {
                Hashtable fakeHt = new Hashtable();

                if (currSentenceIndex == 0)
                {
                    fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex + 1]);
                }
                else if (currSentenceIndex == _dataList.Count - 1)
                {
                    fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
                }
                else
                {
                    fakeHt = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
                }

                if (_currentData != null)
                {
                    sentenceManager.GetComponent<NewSentenceBattleManager>().OnPrepareSentence(_currentData, fakeHt);
                }
            }
        } 
		else 
		{
            if (isAllSentenceFinished == false)
            {
                BattleSocketManager.SentenceFinished();
                FinishOneRound();
            }
		}
	}

	void FinishOneRound()
	{
		// Any exception in these steps is caught and dropped; the catch covers only the start of
		// SendRoundResult, so errors after its first yield are not caught here.
		try
		{
            BattleSliderBar.GetComponent<SentenceBattleLeftTimer>().OnTimerStop();
            
            GameObject[] diceObjs = GameObject.FindGameObjectsWithTag("dice");
			for ( int i = 0; i < diceObjs.Length; i++ )
			{
				if ( diceObjs[i] != null )
				{
					Destroy(diceObjs[i]);
				}
			}

			Study_TimeGauage_Manager.isItemState = false;
			
			ItemManager.StopItem(Item.ITEM_BLACK_INK);
			ItemManager.StopItem(Item.ITEM_EARTHQUAKE);

			StartCoroutine("SendRoundResult");
		}
		catch(System.Exception)
		{
		}

	}

	IEnumerator SendRoundResult()
	{
		Hashtable hashTable = new Hashtable();
		hashTable ["room_id"] = BattleSocketManager._room.RoomId;
		// The round number sent is the current round counter.
		hashTable ["round_no"] = BattleSocketManager.battleRoundCount.ToString ();
		hashTable ["score"] = RoundManager.GetComponent<NewSentenceBattleRoundManager>().MyWinCount;

		// Posts room id, round number and win count through WWWFactory with a WWWRetry wrapper,
		// and throws if the final request reports an error.
		WWW www = WWWFactory.create ("tp4120", hashTable);
		WWWRetry retry = new WWWRetry (www, "tp4120", hashTable);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;

		if(!string.IsNullOrEmpty(www.error)) 
		{
			throw new System.Exception(www.error);
		}

		BattleSocketManager.rivalBattlePoint = BattleSocketManager._room.RPC ("GetRivalBattlePoint").ToString ();

		//Balance Value 갱신.
		int balanceValue = Mathf.Abs(BattleSocketManager.myBattlePoint) - Mathf.Abs(int.Parse(BattleSocketManager.rivalBattlePoint));
		if (balanceValue > 0) 
		{
			BattleSocketManager._room.AddServerValue ("WinRoundCount", BattleBalanceBar.balanceBarDirection);
		} 
		else 
		{
			BattleSocketManager._room.AddServerValue ("OneRoundFinishValue", 1);
		}            
	}

    void OnDestroy()
    {
        SentenceBattleLeftTimer.OnSliderBarEnd -= OnSliderBarEnd;
        
        // Stops the battle music source if it is stored, then turns item state back on.
        AudioSource src = SoundManager.StoredAudioSource[Sound.BGM_BATTLE_GAME.Name()] as AudioSource;
        if (src != null) {
            src.Stop();
        }

		Study_TimeGauage_Manager.isItemState = true;
	}

}

/*
 * Turns streaks of correct answers into combo sounds, combo number sprites and a fever phase,
 * judged by the times the answers arrive. CorrectAnswer compares the new time with the previous
 * one: a gap within gameComboTime extends pComboCount, and a longer gap restarts it at 1.
 * SendCombo maps the running count to a sound and to ShowCombo or SendFever, and it sets the
 * public comboCount. IncorrectAnswer and Init reset the streak, static events report progress, and
 * Awake stores the single static instance.
 */
using UnityEngine;
using System;
using System.Collections;

public class ComboManager : MonoBehaviour
{
	public GameObject Panel;
	public float gameComboTime;
	
	/// <summary>
	/// Holds answer times. resizeList leaves one entry between calls, so each answer is compared
	/// only with the previous one.
	/// </summary>
	private ArrayList timeList = new ArrayList(2);
	private float comboTime;
	public int comboCount;
	public int feverCount;
	/// <summary>
	/// Streak length in answers. Combo display starts once it passes 3.
	/// </summary>
	private int pComboCount;
	/// <summary>
	/// Part of the last broken streak beyond 3, which is added to comboCount from then on.
	/// </summary>
	private int pComboCount2;
	/// <summary>
	/// True when the last answer did not continue a streak; CorrectAnswer then plays the plain
	/// correct sound itself.
	/// </summary>
	private bool flag = true;
	private static ComboManager instance;
	private AudioSource comboSource;
	private AudioSource feverSource;
	/// <summary>
	/// Set once any streak has broken, after which SendCombo adds pComboCount2. Only Init clears
	/// it.
	/// </summary>
	private bool secondFlag = false;

	private bool isComboORFevers = false;
	public static event EventHandler ComboFinished;
	public static event EventHandler ComboIng;
	public static event EventHandler FeverStart;
	public static event EventHandler FeverFinished;

	private bool _isFevered = false;

	public bool IsFevered
	{
		get
		{
			return _isFevered;
		}
	}

	void Awake () {
		instance = this;
	}

	void Start()
	{
		// Overrides any inspector value, so answers must come at most 1.5 s apart to chain.
		gameComboTime = 1.5f;
	}
	
	public static ComboManager getInstance
	{
		get{
			return instance;
		}
	}

	public void Init(){
		flag = true;
		secondFlag = false;
		isComboORFevers = false;
		comboCount = 0;
		pComboCount = 0;
		pComboCount2 = 0;
		timeList.Clear();
	}
	
	/**
	 * 콤보,열정모드에 진입했는지 검사하여 리턴합니다.
	 **/
	public bool isComboORFever(){
		return isComboORFevers;
	}
	
	/**
	 * 문제를 맞췄을 때 호출합니다.
	 **/
	public void CorrectAnswer()
	{
		// The first answer of a streak counts as 1, and the loop below makes the next chained
		// answer 2.
		if(timeList.Count == 0)
		{
			pComboCount = 1;
		}
		comboTime = Time.time;
		
		timeList.Add(comboTime);
		
		float listData;
		float diff;
		// The list is [previous, new], and the new entry's diff of 0 matches neither branch. E.g.
		// previous 10.0 and new 11.2: diff 1.2 ≤ 1.5, so the count goes 1→2. A new answer at 12.0
		// instead resets the count to 1 and leaves only the new time in the list.
		for(int i=0;i<timeList.Count;i++)
		{
			listData = (float)timeList[i];
			diff = comboTime - listData;
			
			if(0 < diff && diff <= gameComboTime)
			{
				flag = false;
				pComboCount ++;
				SendCombo(pComboCount);
			}else if(gameComboTime < diff)
			{
				flag = true;
				secondFlag = true;
				if(pComboCount > 3){
					pComboCount2 = pComboCount - 3;
				}
				pComboCount = 1;
				timeList.Clear();
				timeList.Add(comboTime);
			}
		}
		
	    // Only a streak start or restart plays the sound here; chained answers get theirs from
	    // SendCombo.
	    if(flag){
			SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
		}
		// Drops the older time so only the newest is compared against on the next call.
		resizeList();
		if (ComboIng != null)
		{
			// The sender passed is the boxed comboCount, not this object.
			ComboIng(comboCount, null);
		}
	}
	
	/**
	 * 문제를 틀렸을 때 호출합니다.
	 **/
	public void IncorrectAnswer()
	{
		SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
		flag = true;
		secondFlag = true;
		isComboORFevers = false;
		// secondFlag was just set, so this keeps the part beyond 3; e.g. a 7-answer streak leaves
		// 4.
		if(secondFlag && pComboCount > 3){
			pComboCount2 = pComboCount - 3;
		}
		// Zero, not 1: the next correct answer finds the list empty and sets 1 itself.
		pComboCount = 0;
		timeList.Clear();
	}
	
	/** 
	 * 2개의 원소 이상이 있을 경우, List를 앞에서 부터 clear합니다.
	 **/
	private void resizeList()
	{
		if(timeList.Count == 2)
		{
			timeList.RemoveAt(0);
			timeList.TrimToSize();
		}
	}
	/** 
	 * 콤보 카운트에 따라 효과음을 재생하고 콤보를 표시합니다.
	 * 파라미터는 콤보 카운트
	 **/
	private void SendCombo(int count){

		// count is the streak length: 4–6 show 1–3, 7 starts fever with no sprite, 8–12 show
		// count−3, and anything higher shows 13.
		switch(count){
			case 1: case 2: case 3:
				SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
				break;
			case 4:	SoundManager.PlaySound(Sound.EFF_STU_BT_CB1); ShowCombo(1); break;
			case 5:	SoundManager.PlaySound(Sound.EFF_STU_BT_CB2); ShowCombo(2); break;
			case 6:	SoundManager.PlaySound(Sound.EFF_STU_BT_CB3); ShowCombo(3); break;
			case 7: feverSource = SoundManager.PlaySound(Sound.EFF_STU_BT_FEV); StartCoroutine(SendFever()); break;
			case 8: SoundManager.PlaySound(Sound.EFF_STU_BT_CB5); ShowCombo(5); break;
			// Kept so the counts from 10 to 12 can check whether this clip is still playing.
			case 9: comboSource = SoundManager.PlaySound(Sound.EFF_STU_BT_CB6); ShowCombo(count - 3); break;
			case 10: case 11: case 12:
				// The clip is restarted at lower volume only while it is still playing; otherwise
				// only the sprite changes.
				if(comboSource.isPlaying){
					comboSource.Stop();
					comboSource = SoundManager.PlaySound(Sound.EFF_STU_BT_CB6);
					comboSource.volume = 0.3f;
				}
				ShowCombo(count - 3); break;
			default: SoundManager.PlaySound(Sound.EFF_STU_BT_COR); ShowCombo(13); break;
		}
		
		// The displayed combo: count 6 gives 3, plus pComboCount2 after a break, so a prior
		// 7-answer streak makes it 7.
		if(count>3){
			comboCount = count - 3;
            if (secondFlag)
            {
                comboCount += pComboCount2;
            }
		}
	}
	
	private void ShowCombo(int idx){
		isComboORFevers = true;
		// Every piece built below is named ComboItem, and Find returns one match, which is
		// removed.
		GameObject s = GameObject.Find("ComboItem");
		if(s!=null){
			DestroyImmediate(s);
		}
		
		var Combo = Resources.Load( "Prefabs/Combo" ) as GameObject;
		GameObject go_s = NGUITools.AddChild(Panel, Combo);
		go_s.transform.localPosition = new Vector3(0f, 0.5f, -1f);
		go_s.GetComponent<UISprite>().MakePixelPerfect();
		go_s.name = "ComboItem";
		// Digit sprite names come from idx, so only idx below 10 adds the number and plus pieces.
		if(idx<10) {
			var Combo_n = Resources.Load("Prefabs/ComboLabel") as GameObject;
			var ComboPlus = Resources.Load("Prefabs/ComboPlus") as GameObject;
			GameObject go_n = NGUITools.AddChild(Panel, Combo_n);
			GameObject pp = NGUITools.AddChild(Panel,ComboPlus);
			go_n.transform.localPosition = new Vector3(18f, -47f, -1f);
			pp.transform.localPosition = new Vector3(-16, -46.5f, -1f);
			pp.GetComponent<UISprite>().MakePixelPerfect();
			
			UISprite sp = go_n.GetComponent<UISprite>();
	        sp.spriteName = "icon_educombo_num" + idx.ToString();
	        sp.MakePixelPerfect();
			go_n.name = "ComboItem";
			pp.name = "ComboItem";

		}
	}

	/// <summary>
	/// Raises FeverStart with the fever count as sender and shows the Fever prefab. It then sets
	/// the SoundManager object's AudioSource pitch to 1.5 for the length of the fever clip before
	/// returning it to 1.
	/// </summary>
	IEnumerator SendFever()
	{
		isComboORFevers = true;
		_isFevered = true;
		feverCount++;
		if(FeverStart != null)
		{
			FeverStart(feverCount, null);
		}
		var Fever = Resources.Load("Prefabs/Fever") as GameObject;
		GameObject go_f = NGUITools.AddChild(Panel, Fever);
		go_f.transform.localPosition = new Vector3(0f, 0.5f, -1f);
		go_f.GetComponent<UISprite>().MakePixelPerfect();
		//BGM조정
		AudioSource source = GameObject.Find("SoundManager").GetComponent<AudioSource>();
		// feverSource was returned when count 7 played the fever sound, so the higher pitch lasts
		// as long as that clip.
		float feverLen = feverSource.clip.length;
		if (source != null)
		{
			yield return new WaitForSeconds(0.5f);
			SoundManager.TweenPitchTo(source, 1.5f, 0f);
			yield return new WaitForSeconds(feverLen);
			if (FeverFinished != null)
			{
				FeverFinished(this, null);
			}
			SoundManager.TweenPitchTo(source, 1f, 0f);
		}
		// When no AudioSource is found, this runs at once and FeverFinished is not raised.
		_isFevered = false;
		yield return null;
	}
}

/*
 * Shows a ranking-change popup from two Hashtables, one for the player and one for the entry being
 * passed. RankingChangeFadeIn stores both tables, plays a sound and starts a coroutine. The
 * coroutine fills the name labels and hands level, up/down, image and score data to scene objects
 * through SendMessage or BroadcastMessage. It then tweens the two ranking panels into place. Every
 * target is looked up by tag or name when the coroutine runs, so a target that is absent at that
 * moment simply gets no data.
 */
using UnityEngine;
using System.Collections;

public class RankingChangeController : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened controller, and nothing in this
	/// class clears it when the object is destroyed.
	/// </summary>
	public static RankingChangeController Instance {get; private set;}
	
	public UILabel myName;
	public UILabel beforeName;
	
	private GameObject Ranking_01, Ranking_02;

	private Hashtable rankingMyInfo;
	private Hashtable rankingBeforeInfo;
	
	private GameObject myScore;
	private GameObject otherScore;
	
	#region 
	void Awake(){
		Instance = this;
	}
	#endregion
	
	/// <summary>
	/// Both tables are stored in fields before the coroutine starts, because every private setter
	/// below reads them from there.
	/// </summary>
	public void RankingChangeFadeIn(Hashtable myinfo , Hashtable beforeinfo){
		rankingMyInfo = myinfo;
		rankingBeforeInfo = beforeinfo;

		SoundManager.PlaySound(Sound.EFF_MIS_RKC);

		StartCoroutine(RangkingChangeStart());
	}

	#region ::::::::::::: private method :::::::::::::
	
	/// <summary>
	/// All steps run in the first frame, before the single yield. Ranking_01 and Ranking_02 must be
	/// found first, since ChangeRanking tweens them.
	/// </summary>
	private IEnumerator RangkingChangeStart() {
		
		Ranking_01 = GameObject.FindGameObjectWithTag("Ranking_01");
		Ranking_02 = GameObject.FindGameObjectWithTag("Ranking_02");

		setName();
		
		setLevel();
		
		setUpdown();
		
		setUserImg();
		
		ChangeRanking();
		effectScore();	

		yield return null;
		

	}
	
	private void setName(){
		// A missing member_name gives an empty label rather than an exception.
		myName.text = rankingMyInfo.getObject("member_name", "").ToString();
		beforeName.text = rankingBeforeInfo.getObject("member_name", "").ToString();
	}
	
	private void setUserImg(){
		GameObject myImg = GameObject.FindGameObjectWithTag("userImg01");
		GameObject otherImg = GameObject.FindGameObjectWithTag("userImg02");
		
		if(myImg != null){
			myImg.SendMessage("LoadTextureFromFileOrWWW", rankingMyInfo);
		}
		
		if(otherImg != null){
			otherImg.SendMessage("LoadTextureFromFileOrWWW", rankingBeforeInfo);
		}
	}

	private void setUpdown(){
		GameObject myLevelUpdown = GameObject.Find("LvUpdown01");
		GameObject otherLevelUpdown = GameObject.Find("LvUpdown02");
		
		if(myLevelUpdown !=null){
			myLevelUpdown.SendMessage("LoadNumber", rankingMyInfo);
		}
		
		if(otherLevelUpdown !=null){
			otherLevelUpdown.SendMessage("LoadNumber", rankingBeforeInfo);
		}
	}
	
	private void setLevel(){
		// BroadcastMessage reaches this object and all of its children, so each child with a
		// LoadMyLevel or LoadOtherLevel handler builds its level display from the matching table.
		this.gameObject.BroadcastMessage("LoadMyLevel", rankingMyInfo);
		this.gameObject.BroadcastMessage("LoadOtherLevel", rankingBeforeInfo);
	}
	
	private void effectScore(){
		// A missing hi_score falls back to the string "0", which the score effect receives as
		// text.
		string beforeScore = rankingBeforeInfo.getObject("hi_score", "0").ToString();
		string myScore = rankingMyInfo.getObject("hi_score", "0").ToString();
		
		this.myScore = GameObject.FindGameObjectWithTag("Score_01");
		this.otherScore = GameObject.FindGameObjectWithTag("Score_02");		
		
		if(this.myScore != null){
			this.myScore.SendMessage("EffectMyScore",beforeScore);
		}
		if(this.otherScore != null){
			this.otherScore.SendMessage("EffectMyScore",myScore);
		}
	}
	
	private void ChangeRanking() {
		
		// Moves the upper panel and the lower panel to their end positions over 0.75 seconds.
		TweenPosition.Begin(Ranking_01 ,0.75f , new Vector3(-37f, 120f, -10f));// 위에꺼 
		TweenPosition.Begin(Ranking_02 ,0.75f , new Vector3(100f, -97f, -1f));// 아래꺼 
		
	}
	
	private void returnRanking(){
		TweenPosition.Begin(Ranking_01 ,0.75f , new Vector3(-78f, -150f, -10f));// 위에꺼 
		TweenPosition.Begin(Ranking_02 ,0.75f, new Vector3(120, 70, -1f));// 아래꺼 	
	}
	
	
	/// <summary>
	/// RankingClickEventReceiver reaches this method through SendMessage. It tells
	/// UIRootChapterClear, if present, to run setStarCount before the popup is destroyed.
	/// </summary>
	private void DestroyRoot() {//랭킹 바뀌는 액션이 이미 삭제되었을때도 참조하게됨
		
		GameObject chapterClear = GameObject.Find("UIRootChapterClear");
		
		if(chapterClear != null){
			chapterClear.SendMessage("setStarCount");
		}
		Destroy(gameObject);//삭제
	}
	
	/// <summary>
	/// Unlike DestroyRoot, this destroys the popup without notifying the chapter-clear root.
	/// </summary>
	public void DestroyRanking(){//외부에서 랭킹바뀌는 액션 tween 인스턴스를 강제로 날릴때
		Destroy(gameObject);//삭제
	}

	#endregion
	
}

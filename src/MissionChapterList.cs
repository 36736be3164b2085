/*
 * Builds the chapter screen for the current study. It reads the selected goods, mission, chapter
 * and study kind from ValueManager, highlights the matching study tab and clears any earlier list.
 * For study kind "5" it hands off by sending getMovieList to objects tagged RootChapterList. For
 * any other kind it requests the chapter data, retrying through WWWRetry. The "svoca" kind gets a
 * single chapter row with stars and a pass mark. Other kinds get a chapter row with a passed-count
 * label and one sub-row per sentence, which setSentenceData lays out using the shared vertical
 * offset posy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;




/// <summary>
/// Mission chapter list
/// </summary> 
public class MissionChapterList : MonoBehaviour
{
	private GameObject 	panelForGrid;
	/// <summary>
	/// Captured once in Start and written back on every rebuild, so a panel the user has scrolled
	/// returns to its starting offset and clip area.
	/// </summary>
	private Vector3 	panelPosition;
	private Vector4 	panelClippingRange;

	private GameObject 	PrefabItem;
	/// <summary>
	/// Running vertical offset for the next chapter row. Both data setters reset it to 0, and
	/// setSentenceData moves it down after placing a row.
	/// </summary>
	private float 		posy = 0;
	private UIScrollBar 	ScrollBarPos;

	CommonFunction			 _commonFunction = new CommonFunction();

	string 					selStudy				= "";
	/// <summary>
	/// Request code passed to both WWWFactory.create and WWWRetry, so a retry repeats the same
	/// request.
	/// </summary>
	string			tpNum 			        = "tp4014";

	/// <summary>
	/// These values are copied from ValueManager in getSentenceList and sent as request parameters;
	/// chap_serv_type is derived from selStudy just before the request.
	/// </summary>
	string 					goods_code 				= "";
	string 					mission_seq 			= "";
	string 					chapter_code			= "";
	string 					chap_serv_type			= "";
    
    void Awake()
    {
        // Runs in Awake, so the background music starts before Start begins building the list.
        CommonFunction.BGMPlayStart();
    }

    // Use this for initialization
    void Start()
	{
		// The panel's position and clip region must be read here, before getSentenceList first
		// runs, because every later rebuild restores these values.
		ScrollBarPos = GameObject.Find ("ScrollBar").GetComponent<UIScrollBar>();

		panelForGrid  = GameObject.Find ("TP406_ScrollPanel");
		panelPosition = panelForGrid.transform.localPosition;
		panelClippingRange = panelForGrid.GetComponent<UIPanel>().baseClipRegion;

		getSentenceList();
	}


	//
	// 통신 후 Chapter Sentence List 설정
	//
	private void getSentenceList()
	{
		// 현재 chapter seq 를 담아둔다.
		if(ValueManager.getInstance != null) 
		{
			// If ValueManager has no instance, these fields keep their empty defaults. The empty
			// selStudy then matches no tab and takes the network branch.
			goods_code    = ValueManager.getInstance.hashValue["goods_code"].ToString();
			mission_seq   = ValueManager.getInstance.hashValue["mission_seq"].ToString();
			chapter_code  = ValueManager.getInstance.hashValue["chapter_code"].ToString();
			selStudy      = ValueManager.getInstance.hashValue["study_kind"].ToString();
		}

		// Every tab's collider is disabled, so none of the tabs can be clicked on this screen;
		// they only show which study kind is active.
		UIButton[] _Tap = GameObject.Find("TP406_EducationTabButtons").GetComponentsInChildren<UIButton>();
		for(int i=0; i<_Tap.Length;i++)
		{
			// The third '_'-separated part of a tab's name is compared with selStudy; a name like
			// A_B_5 matches study kind "5". A name with fewer than three parts would make index 2
			// out of range.
			string[] _TapName	= _Tap[i].name.Split('_');
			UISprite[] _TapSprite	= _Tap[i].GetComponentsInChildren<UISprite>();
			_Tap[i].GetComponent<BoxCollider>().enabled = false;

			if(_TapName[2].Equals(selStudy))
			{
				_TapSprite[0].spriteName	= _TapSprite[0].spriteName.Replace("_off","_on");
				_Tap[i].EnableButtonSprite ();
			}
			else
			{
				_TapSprite[0].spriteName	= _TapSprite[0].spriteName.Replace("_on","_off");
				_Tap[i].DisableButtonSprite ();
			}
		}

		// Removes the rows from any earlier build by tag, so calling this again does not stack
		// duplicate rows under the grid.
		GameObject[] allSentenceItem = GameObject.FindGameObjectsWithTag("TP406_SentenceMainGrid");

		foreach(GameObject go in allSentenceItem) {
			GameObject.Destroy(go.gameObject);
		}//end foreach.

		// Resets the scroll bar, the panel offset and the clip region together, so the new list
		// starts at the top with the original viewport.
		ScrollBarPos.value = 0;
		panelForGrid.transform.localPosition = panelPosition;
		panelForGrid.GetComponent<UIPanel>().baseClipRegion = panelClippingRange;

		GameObject.Find("TP406_ScrollPanel_Chapter_Grid").GetComponent<UIGrid>().Reposition();

		// Study kind "5" is handled elsewhere via getMovieList; this screen then requests nothing
		// itself and shows no indicator.
		if(selStudy == "5")
		{
			GameObject[] _RootDao = GameObject.FindGameObjectsWithTag ("RootChapterList");
			foreach(GameObject go in _RootDao) 
			{
				go.SendMessage("getMovieList");
			}//end foreach.
		}
		else
		{
			// Starts the request as a coroutine, so getSentenceList returns before any data
			// arrives.
			StartCoroutine("initSceneData");
		}
	}

	// 독립 Schedule List
	IEnumerator initSceneData() 
	{
		StartIndicator();

		// The study kind is mapped to the service type just before the request, so it always
		// follows the latest selStudy.
		chap_serv_type		= _commonFunction.SelStudyKind(selStudy);

		Hashtable inputHash	= new Hashtable();
		inputHash.Add ("mission_seq", 	mission_seq);					// 주차시퀀스
		inputHash.Add ("goods_code", 	goods_code);					// 상품시퀀스
		inputHash.Add ("chapter_code",	chapter_code);					// chapter시퀀스
		inputHash.Add ("chap_serv_type",chap_serv_type);				// 챕터구분

		WWW www				= WWWFactory.create(tpNum, inputHash);
		// The retry wrapper may replace the request, so once isResult finishes, www is reread from
		// retry.WWW to use the final attempt.
		WWWRetry retry		= new WWWRetry(www, tpNum, inputHash);
		yield return StartCoroutine( WWWFactory.isResult(retry) );
		www					= retry.WWW;

		// Exception
		if(!string.IsNullOrEmpty(www.error)) {
			StopIndicator();
			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// The indicator is stopped and the popup shown before the throw. The throw ends the
			// coroutine, so no parsing happens, and NetworkOKPressed later returns to the main
			// scene.
			throw new Exception(www.error);
		}//end if.

		// 네트워크 데이타 정상 수신 체크
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

		// "svoca" gets the chapter-only layout, and every other kind gets the sentence list. Both
		// run as nested coroutines, so StopIndicator waits until the items are built.
		if(selStudy == "svoca")
		{
			yield return StartCoroutine ("SetDataChapterForItems", ht_output);
		}
		else
		{
			yield return StartCoroutine ("SetDataForItems", ht_output);
		}

		// Loading Image Hide.
		StopIndicator();
	}// function initSceneData Coroutine ..

	/// <summary>
	/// Invoked by name from the error popups, so renaming it means changing the string passed to
	/// NetworkCheckPopup as well.
	/// </summary>
	void NetworkOKPressed ()
	{
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}

	// start loading indicator.
	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	// stop loading indicator.
	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	//
	// chapter tap Data Setting.
	//
	IEnumerator SetDataChapterForItems(Hashtable ht_output)
	{
	    // Clears the offset; this layout places its single row at a fixed y of -40 rather than
	    // using posy.
	    posy = 0;

		// 정상 데이타 체크
		if(ht_output.getObject("result_code", "").Equals("0000")) 
		{
			// Only "0000" counts as success; any other code, or a missing one (default ""), shows
			// the failure popup instead.
			Hashtable result_data = ht_output["chap_info"] as Hashtable;
			GameObject.Find("txt_Study_Title").GetComponent<UILabel>().text = result_data.getObject("chapter_name","").ToString();

			// 기준 별갯수 표시 위치
			UISprite[] MarPos = GameObject.Find("PassMarkStarCount").GetComponentsInChildren<UISprite>();
			// The pass threshold defaults to "2" when absent. Each sprite with an index below it
			// is switched on; for example, a threshold of 3 over five sprites turns on indices 0,
			// 1 and 2.
			string basic_starcount = result_data.getObject("basic_starcount", "2").ToString();
			for(int i=0; i<MarPos.Length; i++)
			{
				if(i < float.Parse(basic_starcount))
				{
					MarPos[i].spriteName = MarPos[i].spriteName.ToString().Replace("_off","_on");
				}//end if.
			}// end for.

			// The same prefab serves both layouts; this path trims it down to the chapter row
			// afterwards.
			GameObject item				= Instantiate(Resources.Load("Prefabs/TP406_SentenceMainGrid")) as GameObject;

			item.transform.parent		= GameObject.Find("TP406_ScrollPanel_Sentence_Grid").transform;
			item.transform.localScale	= Vector3.one;

			// Main Item Setting.
			item.name					= result_data.getObject("chapter_code", "").ToString();
			// The chapter code becomes the object's name, its label text and a value on
			// TP406_SentenceMainGrid_New.
			item.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code = result_data.getObject("chapter_code", "").ToString();

			item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel>().text = result_data.getObject("chapter_code", "").ToString();

			// 사용성 여부 활성화.
			item.transform.Find("TP406_ChapterMain").Find("chaptermain").GetComponent<UIButtonScale>().enabled = true;

			//별별별별별
			UISprite[] sprites = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => item.gameObject.name).ToArray();
			// The OrderBy key is identical for every sprite, and LINQ ordering is stable, so the
			// sprites keep their hierarchy order. Stars fill from the first child, one per
			// chapter_starcount.
			for(int i=0; i<sprites.Length; i++)
			{
				if(i < float.Parse(result_data["chapter_starcount"].ToString()))
				{
					sprites[i].spriteName	= sprites[i].spriteName.ToString().Replace("_off","_on");
				}//end if.
			}//end for.

			// 하위 Item Setting.
			Destroy(item.GetComponent<UIPanel>());
			// The sub-grid and divider line are removed because this layout has no sentence rows.
			Destroy(item.transform.Find("TP406_SubGrid").gameObject);
			Destroy(item.transform.Find("TP300_Img_viewbooktitle_line").gameObject);

			// lock 표시 안함.
            item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>()[0].enabled = false;
			// The lock is hidden and its collider disabled, so the chapter row is never shown as
			// locked here.
			item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponent<BoxCollider>().enabled = false;

			// Chapter index List
			UISprite[] _num = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber").GetComponentsInChildren<UISprite>();
			// The two index digits are set to fixed sprite names rather than computed from any
			// data.
			_num[0].spriteName = "img_score_num0";
			_num[1].spriteName = "img_score_num1";

			// chapter mission pass
			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().enabled = true;

			// "Y" shows the pass icon and "N" the fail icon; any other value, including a missing
			// one, hides the mark.
			string pass_yn = result_data.getObject("pass_yn", "").ToString();
			if(pass_yn.Equals("Y"))
			{
				item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().spriteName = "ico_pass";
			}
			else if(pass_yn.Equals("N"))
			{
				item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().spriteName = "ico_fail";
			}
			else
			{
				item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().enabled = false;
			}

			// Fixed position, since this layout always shows exactly one row.
			item.transform.localPosition	= new Vector3(0, -40, 0);
		}
		else 
		{// result_code Error

			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}

		yield return null;
	}// function SetDataChapterForItems ..

	//
	// Main Data Setting.
	//
	IEnumerator SetDataForItems(Hashtable ht_output) 
	{
		// Reset so setSentenceData places this row from the top.
		posy = 0;

		// 정상 데이타 체크
		if(ht_output.getObject("result_code", "").Equals("0000")) 
		{
			Hashtable result_data = ht_output["chap_info"] as Hashtable;

			GameObject.Find("txt_Study_Title").GetComponent<UILabel>().text = result_data.getObject("chapter_name","").ToString();

			// 기준 별갯수 표시 위치
			UISprite[] MarPos = GameObject.Find("PassMarkStarCount").GetComponentsInChildren<UISprite>();
			string basic_starcount = result_data.getObject("basic_starcount", "2").ToString();
			for(int i=0; i<MarPos.Length; i++)
			{
				if(i < float.Parse(basic_starcount))
				{
					MarPos[i].spriteName = MarPos[i].spriteName.ToString().Replace("_off","_on");
				}//end if.
			}// end for.

			// Item Setting.
			GameObject item				= Instantiate(Resources.Load("Prefabs/TP406_SentenceMainGrid")) as GameObject;

			item.transform.parent		= GameObject.Find("TP406_ScrollPanel_Sentence_Grid").transform;
			item.transform.localScale	= Vector3.one;

			item.name					= result_data.getObject("chapter_code", "").ToString();
			item.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code 	= result_data.getObject("chapter_code", "").ToString();

			item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel>().text = result_data.getObject("chapter_code", "").ToString();

			// 별갯수 숨기기
			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_StarCount").gameObject.SetActive(false);

			// UIPanel 삭제
			Destroy(item.GetComponent<UIPanel>());

			// lock 표시 안함.
            item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>()[0].enabled = false;

			// Chapter index List
			UISprite[] _num = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber").GetComponentsInChildren<UISprite>();
			// Both index-digit sprites are hidden; only the sub-rows show numbers.
			_num[0].enabled = false;
			_num[1].enabled = false;

			// 통과 현황 표시.
			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapterpassbg").GetComponentInChildren<UISprite>().enabled = true;
			// The pass background and the passed/total label are made visible here;
			// setSentenceData fills in the label text.
			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/txt_chapterpass").GetComponentInChildren<UILabel>().enabled = true;

			// The sentence entries come from "sent_list" at the top level of the response, not
			// from inside "chap_info".
			setSentenceData( item, ht_output["sent_list"] as IList, result_data );

			yield return null;
		}
		else 
		{// result_code Error
			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			yield return null;
		}
	}// function SetDataForItems ..
	
	/// <summary>
	/// Sets the sentence data.
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	/// <param name='sublist'>
	/// Sublist.
	/// </param> 
	/// <param name='mainHt'>
	/// Chapter info.
	/// </param>
	private void setSentenceData( GameObject item, IList sublist, Hashtable mainHt) 
	{
		// Cell height and maxPerLine come from the first UIGrid under the first object found named
		// TP406_SubGrid. The layout maths at the end depends on them.
		UIGrid[] gridList = GameObject.Find("TP406_SubGrid").GetComponentsInChildren<UIGrid>();
		float cellHeight  = gridList[0].cellHeight;	

		// Kept as a float, so the later division by maxPerLine rounds up rather than truncating.
		float count	= sublist.Count;			// 전체 리스트의 갯수 검색.		
		int index	= 1;						// 전체 리스트의 번호 처리
		int tempCount = 0;						// 리스트 패스 처리 갯수
		bool isChaptrPass = false;
		
		// Counts entries whose pass_yn is "Y"; a missing value counts as "N".
		foreach(Hashtable ht in sublist) {
			if(ht.getObject("pass_yn", "N").ToString().Equals("Y")) 
			{
				tempCount++;
			}//end if.
		}//end foreach.
		
		UISprite img_ChapterPass				= item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapterpass").GetComponentInChildren<UISprite>();
		img_ChapterPass.enabled				= true;

		// The chapter counts as passed only when every entry passed. An empty list also satisfies
		// this, since 0 equals 0.
		if(tempCount == sublist.Count) 
		{
			img_ChapterPass.spriteName			= img_ChapterPass.spriteName.Replace("_fail", "_pass");
			isChaptrPass					= true;
		}//end if.
		
		// Shows passed/total, for example 3 passed of 7 gives "3/7".
		item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/txt_chapterpass").GetComponentInChildren<UILabel>().text = tempCount.ToString () + "/" + sublist.Count.ToString();
		
		// Marks whether the first unplayed entry has been seen yet. That entry stays open as the
		// next one to play, and later unplayed entries are locked.
		bool isFirst = false;
		
		// 하위단계 검색.
		foreach(Hashtable subHt in sublist) 
		{

			GameObject subitem 					= Instantiate(Resources.Load("Prefabs/TP406_ChapterSub")) as GameObject;
			subitem.transform.parent 			= item.transform.Find("TP406_SubGrid");
			// Sets the sub-grid's y to -5 on every pass of the loop; the value is the same each
			// time.
			subitem.transform.parent.localPosition = new Vector3(subitem.transform.parent.localPosition.x, -5, subitem.transform.parent.localPosition.z);
			subitem.transform.localScale 		= Vector3.one;
			
			// 문장코드
			subitem.name						= subHt.getObject("chap_sent_cd", "").ToString();
			subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_cd 	= subHt.getObject("chap_sent_cd", "").ToString();
			subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_no 	= subHt.getObject("chap_sent_no", "").ToString();
			//chapter_code
			subitem.transform.Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel>().text = mainHt.getObject("chapter_code", "").ToString();
			
			// SubNumber
			UISprite[] _num = subitem.transform.Find("chaptermain").Find("TP406_SubNumber").GetComponentsInChildren<UISprite>();
			
			// Row numbers start at 1, so the first row gets the digits "0" and "1".
			string[] _each_num			= getNumber(Convert.ToInt32(index));
			// Every '0' in the template sprite name is replaced by the digit, so the template is
			// expected to contain its '0' only where the digit belongs.
			_num[0].spriteName			= _num[0].spriteName.ToString().Replace("0", _each_num[0].ToString());
			_num[1].spriteName			= _num[1].spriteName.ToString().Replace("0", _each_num[1].ToString());
			
			UISprite[] starMark = subitem.transform.Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => subitem.gameObject.name).ToArray();
			
			for(int i=0; i<starMark.Length; i++)
			{
				// The star count defaults to "0" when absent, which leaves every star off.
				if(i < float.Parse(subHt.getObject("sent_starcount", "0").ToString()))
				{
					starMark[i].spriteName	= starMark[i].spriteName.ToString().Replace("_off","_on");
				}//end if.
			}//end for.
			
			UISprite[] chapterLock	= subitem.transform.Find("chapter_lock").GetComponentsInChildren<UISprite>();
			BoxCollider[] chapterLockCollider = subitem.transform.Find("chapter_lock").GetComponentsInChildren<BoxCollider>();
			
			// 통과시
			UISprite img_PassMark	= subitem.transform.Find("chaptermain/chapter_mission_pass").GetComponent<UISprite>();
			
			// The lock collider is read from the first BoxCollider under chapter_lock.
			BoxCollider _collider = chapterLockCollider[0].GetComponent<Collider>() as BoxCollider;
			UIButton[] _button = subitem.transform.Find("chaptermain").GetComponentsInChildren<UIButton>();
			
			// An unplayed entry has play_yn of "N", or no play_yn at all.
			if(subHt.getObject("play_yn", "N").ToString() == "N") 
			{// 비사용성 리턴.
				// Only the first unplayed entry is unlocked and shown active, with no pass mark;
				// each later unplayed entry gets the lock sprite and collider.
				if(isFirst.Equals(false))
				{
					isFirst				= true;
					_button[0].EnableButtonSprite ();
					chapterLock[0].enabled	= false;
					_collider.enabled		= false;
					img_PassMark.enabled	= false;
				}
				else
				{
					_button[0].DisableButtonSprite ();
					chapterLock[0].enabled	= true;
					_collider.enabled		= true;
					img_PassMark.enabled	= false;
				}
			} 
			else 
			{// 사용성 허용
				chapterLock[0].enabled	= false;
				_collider.enabled		= false;
				img_PassMark.enabled	= true;
				// A played entry shows its mark. "N" switches the sprite to the fail variant,
				// while any other value keeps the prefab's pass sprite.
				if(subHt.getObject("pass_yn", "N").ToString().Equals("N")) 
				{
					img_PassMark.spriteName	= img_PassMark.spriteName.Replace("_pass", "_fail");
				}//end if.
				// isChaptrPass
				else if(isChaptrPass.Equals(false))
				{// 버튼 차단
					// A passed entry shows the disabled button sprite until the whole chapter has
					// passed.
					_button[0].DisableButtonSprite ();
				}//end if.
			}//end if.
			
			index++;
			
		}//end foreach.
		
		// Rows needed for the sub-grid. For example, 7 entries at 3 per line gives ceil(2.33) = 3.
		int col					= Mathf.CeilToInt(count / gridList[0].maxPerLine);
		// The divider sits below the last row. With cellHeight 100 and 3 rows: -(50 + 200 + 5) =
		// -255, then -40 gives -295.
		float posGap			= -((cellHeight / 2) + (cellHeight * (col - 1)) + 5f);
		posGap -= 40;
		
		// posy steps down 40 before the row is placed, so the first row sits at y = -40.
		posy -= 40;
		//chapter List 하단 장식.
		item.transform.Find ("TP300_Img_viewbooktitle_line").localPosition = 
			new Vector3(item.transform.Find ("TP300_Img_viewbooktitle_line").localPosition.x, 
				posGap,
				item.transform.Find ("TP300_Img_viewbooktitle_line").localPosition.z
				);
			
			// Sub Grid 다시 정리.
			item.transform.Find("TP406_SubGrid").GetComponent<UIGrid>().repositionNow = true;
			// Places the chapter row at the current offset. It then moves posy down by the
			// sub-grid height plus 20; with 3 rows of 100, posy goes from -40 to -360.
			item.transform.localPosition	= new Vector3(0, posy, 0);
			posy -= (cellHeight * col) + 20;
	}//end function setSentenceData.

	/// <summary>
	/// Gets the number.
	/// </summary> 
	/// <param name="num">int type.</param>
	/// <returns>Number type string array.</returns>
	private string[] getNumber(int num)
	{
		// Splits a row number into two digit strings, zero-padding single digits: 7 gives
		// {"0","7"} and 12 gives {"1","2"}. Only the first two digits are used, so values of 100
		// or more lose their later digits.
		string[] returnStr	= new string[2];
				
		if(num >= 10)
		{// Number에 따라 0채우기.
			returnStr[0]	= num.ToString().Substring(0, 1);
			returnStr[1]	= num.ToString().Substring(1, 1);
		} 
		else
		{// 0으로 처리.
			returnStr[0]	= "0";
			returnStr[1]	= num.ToString().Substring(0, 1);
		}//end if.
		
		return returnStr;
	}//end function getNumber.

}//end class MissionChapterList.

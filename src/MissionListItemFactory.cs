/*
 * Builds the mission list from mission_list. Each mission gets a MissionInfoItem, followed by one
 * ChapterItem per chap_list entry, named chapterItem0, chapterItem1 and onward. It may then queue
 * an all-clear popup from medal_info, enlarge the last chapter's collider and lay out the grid. If
 * the list scrolls, it moves toward the first playable unfinished chapter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionListItemFactory : MonoBehaviour 
{
	private IList _missionClearPopupList;
	void Create(Hashtable data) 
	{
		_missionClearPopupList = new List<IDictionary>();
		int count = 0;
        int priorityIndex = -1;
		
		foreach (IDictionary MissionVO in data.get<IList>("mission_list")) {
			GameObject _missionItem = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/MissionInfoItem") as GameObject);				
			_missionItem.SendMessage("SetDataForView",MissionVO);
			_missionItem.transform.parent =transform;
			_missionItem.transform.localPosition = Vector3.zero;
			_missionItem.transform.localScale = Vector3.one;


			foreach (IDictionary ChapterVO in MissionVO.get<IList>("chap_list")) {
				
				GameObject _chapterItem = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/ChapterItem") as GameObject);
				// Copies the mission's fields into the chapter record before SetDataForView, so
				// the chapter item receives them.
				ChapterVO.Add("mission_seq",MissionVO.get("mission_seq","0"));
				ChapterVO.Add("goods_code",MissionVO.get("goods_code","0"));
				ChapterVO.Add("goods_version",MissionVO.get("goods_version","1"));
				ChapterVO.Add("goods_name",MissionVO.get("goods_name",""));
				ChapterVO.Add("mission_play_yn",MissionVO.get("mission_play_yn","N"));
				_chapterItem.SendMessage("SetDataForView",ChapterVO);
				_chapterItem.transform.parent =transform;
				_chapterItem.transform.localPosition = Vector3.zero;
				_chapterItem.transform.localScale = Vector3.one;
				_chapterItem.name = "chapterItem"+count;
				// The first chapter whose mission is playable and whose complete_sent_count is
				// below sent_count becomes the scroll target. For example, 2 of 5 sent at count 3
				// gives priorityIndex 3.
				if(priorityIndex < 0 && ChapterVO.get("mission_play_yn","N") == "Y" 
				   && int.Parse(ChapterVO.get("complete_sent_count","0")) < int.Parse(ChapterVO.get("sent_count","0")))
				{
					priorityIndex = count;
				}
				count ++;
			}

	
		}
		
		IDictionary medalInfo = data.get<IDictionary>("medal_info");
		if(medalInfo != null)
		{
			AddMissionClearPopupData(medalInfo);
		}
		
		CreateMissionClearPopup();
		BoxCollider collider = transform.Find("chapterItem"+(count-1)).GetComponent<BoxCollider>();
		collider.center = new Vector3(collider.center.x,-135f,collider.center.z);
		collider.size = new Vector3(collider.size.x,470f,collider.size.z);
		transform.GetComponent<UIGrid>().Reposition();
		transform.parent.GetComponent<UIScrollView>().ResetPosition();
		UIScrollBar scrollBar = transform.parent.parent.Find("Scroll Bar").GetComponent<UIScrollBar>();
		// Scrolls only when the target is not the first chapter and the bar size below 1 shows the
		// content is longer than the view.
		if(priorityIndex  > 0 && scrollBar.barSize < 1.0f){
			float from = transform.Find("chapterItem"+(count-1)).localPosition.y+360;
			float to = transform.Find("chapterItem"+priorityIndex).localPosition.y;
			// Takes the larger value. For example, with the last item at y -1000, from is -640; a
			// target at -800 becomes -640, and the list moves up by 640 - 36 = 604.
			if(from > to) to = from;
			
			iTween.MoveTo(gameObject,
			              iTween.Hash("x",transform.localPosition.x,
			            "y",transform.localPosition.y+Mathf.Abs(to)-36,
			            "z",transform.localPosition.z,
			            "easeType",iTween.EaseType.easeInOutBack,
			            "time", 0.5f,
			            "isLocal",true));

			
		}
	}
	
	void AddMissionClearPopupData(IDictionary data)
	{
		// The PlayerPrefs key joins attend_medal, the member number and the mission date. The
		// popup is queued only when that key is unset and the mission date is today in yyyyMMdd
		// form.
		string MissionClearKey = "missionAllClear_" + data.get("attend_medal","1") + "_" 
			+ ValueManager.getInstance.MemberNo + "_" + ValueManager.getInstance.OnMissionDate;
		
		if (!PlayerPrefs.HasKey(MissionClearKey))
		{
			if (System.DateTime.Now.ToString("yyyyMMdd")
				== ValueManager.getInstance.OnMissionDate)
			{
				data.Add("reward_stnd", "4");
				data.Add("misssionClearKey", MissionClearKey);
				_missionClearPopupList.Add(data);
			}
		}
	}
	
	void CreateMissionClearPopup()
	{
		if(_missionClearPopupList.Count > 0)
		{
			GameObject win = Instantiate(Resources.Load("Prefabs/MissionClear")) as GameObject;
			win.SendMessage("MissionClearReward",_missionClearPopupList);
			win.transform.localPosition = Vector3.zero;
		}
	}
}

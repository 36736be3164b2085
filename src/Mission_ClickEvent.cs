/*
 * Handles a chapter-clear button chosen by targetName. "next" opens the mission list and "list"
 * opens the chapter list. "ok" replaces the MissionClear-tagged object with a new MissionClear
 * prefab, passes it missionClearLst, and opens the mission list once MissionRewardEnd fires.
 */
using UnityEngine;
using com.timecontents.tp.common.message;

public class Mission_ClickEvent : MonoBehaviour
{
	public string targetName = "";
	
	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if(targetName.Equals("btn_chapter_clear_next"))
		{
			if (SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
			}
		}
		else if(targetName.Equals("btn_chapter_clear_list"))
		{
			if (SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_MissionChapterList.Attribute(), true);
			}
		}
		else if(targetName.Equals("btn_chapter_clear_ok"))
		{
			Destroy(GameObject.FindGameObjectWithTag("MissionClear"));
			
			GameObject ob = (GameObject)Instantiate(Resources.Load("Prefabs/MissionClear")) ;
			// Removing before adding keeps repeated clicks from subscribing twice.
			MissionReward.MissionRewardEnd -= MissionRewardEnd;
			MissionReward.MissionRewardEnd += MissionRewardEnd;
			// Indexing 0 throws if missionClearLst is empty.
			MissionChapterClearProtocol msg = MissionChapterClear.missionClearLst[0];

			ob.SendMessage("MissionClearReward", MissionChapterClear.missionClearLst);
			ob.transform.localPosition = Vector3.zero;
		}
	}
	
	private void MissionRewardEnd(object sender, System.EventArgs e)
	{
		// The static event is removed so that only this reward sequence triggers the scene change.
		MissionReward.MissionRewardEnd -= MissionRewardEnd;

        if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
		}	
	}
}

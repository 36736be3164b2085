/*
 * Handles clicks on mission-list items by object name. An enabled chapter item sends SenderValues
 * to the root's StartSeletedChapter, CloseButton reloads the mission scene, and VOD stops the BGM
 * and opens the parent chapter's MediaUrl.
 */
using UnityEngine;
using System.Collections;

public class MissionListEventReceiver : MonoBehaviour  {
	private IDictionary _senderValues ;
	
	private void OnClick()
	{		
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);
		// Chapter items whose DisableBackground child is active ignore clicks.
		if (gameObject.name.StartsWith ("chapterItem") && !transform.Find("DisableBackground").gameObject.activeSelf)
		{
			transform.root.SendMessage ("StartSeletedChapter", _senderValues);
		}
		else if(gameObject.name == "CloseButton")
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MISSION.Attribute(),true);
		}
		else if(gameObject.name.Equals("VOD") && !string.IsNullOrEmpty(transform.parent.GetComponent<MissionListChapterItem>().MediaUrl))
		{
			CommonFunction.BGMPlayStop();
			Application.OpenURL(transform.parent.GetComponent<MissionListChapterItem>().MediaUrl);
		}
	}
	
	public IDictionary SenderValues
	{
		set{
			_senderValues = value;
		}
		get{
			return _senderValues;
		}
		
	}
}

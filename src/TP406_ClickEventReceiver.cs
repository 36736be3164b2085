/*
 * Handles clicks on movie cells and popup buttons, choosing the action by targetName. The movie
 * button stops background music, records the chapter for TP406_ChapterListMovie's focus and opens
 * the link. The close button and SentenceMovieSelectClick message the PopupWindow-tagged object.
 */
using UnityEngine;
using System.Collections;
using System;

using Pathfinding.Serialization.JsonFx;
public class TP406_ClickEventReceiver : MonoBehaviour
{
    public string targetName;//클릭일이벤트를 호출한 GameObject 이름
    public UILabel mov_link_url;
	private System.Collections.Hashtable _textList;

	/// <summary>
	/// Reads the saved map, overwrites the entry for the current goods code and writes it back, so
	/// one chapter is kept per goods code. It needs a direct child txt_chapter_no, as btn_vimeo has
	/// in the list cells.
	/// </summary>
	void OnSaveCurrentMovieState()
	{
		_textList = new System.Collections.Hashtable ();

		string chapterNo = this.gameObject.transform.Find("txt_chapter_no").GetComponent<UILabel>().text;
		string goods_code = ExtensionMethods.getObject (ValueManager.getInstance.hashValue, "goods_code", "").ToString ();

		if (!string.IsNullOrEmpty (PlayerPrefs.GetString ("SAVE_LAST_VIDEO_CHAPTER")) )
			_textList = JsonReader.Deserialize<Hashtable> (PlayerPrefs.GetString ("SAVE_LAST_VIDEO_CHAPTER"));

		_textList [goods_code] = chapterNo;
		string jsonString = JsonWriter.Serialize (_textList);

		PlayerPrefs.SetString ("SAVE_LAST_VIDEO_CHAPTER", jsonString);
	}

    void OnClick()
    {
		if ("btn_sentence_movie".Equals (targetName))
		{
			if(!string.IsNullOrEmpty(mov_link_url.text))
			{
				CommonFunction.BGMPlayStop();
				OnSaveCurrentMovieState();

				string _link_url = mov_link_url.text;
				if(_link_url.Contains("youtube.com") || _link_url.Contains("youtu.be"))
				{
					if(_link_url.Contains("watch?v="))
					{
						_link_url = _link_url.Replace("watch?v=", "embed/") + "?autoplay=1";
					}
					else if(_link_url.Contains("youtu.be"))
					{
						string _arrUrl = _link_url.Substring(_link_url.LastIndexOf("/") + 1);
						
						_link_url = "https://www.youtube.com/embed/" + _arrUrl + "?autoplay=1";
					}
				}

				Application.OpenURL(_link_url);
			}
		}
		else if ("btn_window_close".Equals (targetName))
		{
			GameObject go = GameObject.FindGameObjectWithTag("PopupWindow");
			if(go != null)
			{
				go.SendMessage("DestroyMoviePlayWindow");
			}

		}
    }

	void SentenceMovieSelectClick(string tName)
	{
		GameObject go = GameObject.FindGameObjectWithTag("PopupWindow");
		if(go !=null)
		{
			go.SendMessage("ShowMoviePlayWindow");
		}
	}
}

/*
 * Fills one chapter row of the mission list from the dictionary passed to SetDataForView. It
 * stores that dictionary, shares it with the row's MissionListEventReceiver, and then sets the
 * title, VOD marker, progress bar, clear icon, disabled overlay and module icon. _playStatus is
 * read before the other steps because both the progress bar colour and SetStatus depend on it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MissionListChapterItem : MonoBehaviour
{
    /// <summary>
    /// Filled from media_url; a non-empty value turns on the VOD child.
    /// </summary>
    public string MediaUrl = "";
    
    private IDictionary _chapterDictionary;
    private string _playStatus;
	
    private void SetDataForView(IDictionary data)
    {
		_chapterDictionary = data;
		// The receiver gets the same dictionary instance that this row reads from.
		gameObject.GetComponent<MissionListEventReceiver>().SenderValues = _chapterDictionary;
		// A missing key counts as "N", so the row is shown as not playable.
		_playStatus = _chapterDictionary.get("mission_play_yn", "N");
		
		UILabel text = transform.Find("Subject").GetComponent<UILabel>();
		text.text = data.get("chapter_name", "");
		
		// processedText is the text the label actually fits. When it is shorter, the title was
		// cut, so "..." is added and the label is widened by 20 to make room for the dots.
		if(text.text.Length > text.processedText.Length)
		{
            text.text = text.processedText + "...";
            text.width = text.width + 20;
        }
        
		// int.Parse throws on a non-numeric count; missing keys give 0.
		int current	= int.Parse(data.get("complete_sent_count","0"));
		int total = int.Parse(data.get("sent_count","0"));
        MediaUrl = data.get("media_url", "").ToString();

        if (MediaUrl != null && MediaUrl.Length > 0)
        {
            transform.Find("VOD").gameObject.SetActive(true);
        }

		SetSentenceClearProgressBar(current, total);

        // When both counts are missing, 0 == 0 also shows the clear icon.
        if (current == total)
        {
            transform.Find("ClearIcon").gameObject.SetActive(true);
        }

		SetStatus();
        SetStudyModuleButton();
	}

	private void SetStatus()
	{
        // Play Status
        // Y : 플레이 가능
        // N : 플레이 불가
		if (_playStatus == "N")
        {
            transform.Find("DisableBackground").gameObject.SetActive(true);
        }
	}
	
	/// <summary>
	/// Bar value is rounded to tenths: 3 of 7 gives 0.428 * 10 = 4.28, which rounds to 4, so the
	/// value is 0.4. A total of 0 shows a full bar.
	/// </summary>
	private void SetSentenceClearProgressBar(int current, int total)
	{
		Color color = new Color(1f, 1f, 1f, 1f);
        
		// Rows that are not playable draw their digits in grey instead of white.
		if (_playStatus == "N")
		{
			color = new Color(0.4f, 0.4f, 0.4f, 1f);
		}

		Transform progressBar = transform.Find("ProgressBar");
		
		// 1. 프로그래스바
		progressBar.GetComponent<UISlider>().value = total > 0 ? Mathf.Round((float)current / (float)total * 10) / 10 : 1f;
		
		// 2. 문장개수
		Transform totalCountTransform = progressBar.Find("TotalCount");
		totalCountTransform.GetComponent<CommonNumberToSprite>().NumberToString(total.ToString());

        foreach (UISprite numberSprite in totalCountTransform.GetComponentsInChildren<UISprite>())
        {
			numberSprite.color = color;
        }

        // 3. '/' 이미지 
        Transform Division = progressBar.Find ("Division");
        // The last child of TotalCount is used to measure the digit row. Division moves left from
        // its current x by |lastX - (lastWidth / 2 + 6)| and is pinned at y = -2.
        Transform totalImage = totalCountTransform.GetChild (totalCountTransform.childCount - 1);
        Division.localPosition = new Vector3 (Division.localPosition.x - Mathf.Abs (totalImage.localPosition.x - (totalImage.GetComponent<UISprite> ().width * 0.5f + 6)), -2, 0);
        Division.gameObject.SetActive(true);

        // 4. 완료개수
        Transform clearCountTransform = progressBar.Find("ClearCount");
		clearCountTransform.GetComponent<CommonNumberToSprite>().NumberToString(current.ToString());
		
		foreach (UISprite numberSprite in clearCountTransform.GetComponentsInChildren<UISprite>())
		{
			numberSprite.color = color;
		}
        
        Transform clearDigit = clearCountTransform.Find ("numberToImage");
        // ClearCount is placed left of Division by half of its numberToImage sprite width plus 6.
        clearCountTransform.localPosition = new Vector3 (Division.localPosition.x - clearDigit.GetComponent<UISprite> ().width * 0.5f - 6, 0, 0);
    }

	/// <summary>
	/// Maps chap_serv_type (default "WR") to a module icon. Any other type keeps the prefab's
	/// sprite, but the icon is still shown.
	/// </summary>
	private void SetStudyModuleButton()
	{
		GameObject moduleimg = transform.Find("ModuleType").gameObject;
		string serviceType = _chapterDictionary.get("chap_serv_type", "WR");
		
		if(serviceType == "WR")
		{
			moduleimg.GetComponent<UISprite>().spriteName = "dailymission_ico_m";
		}
		else if(serviceType == "VO")
		{
			moduleimg.GetComponent<UISprite>().spriteName = "dailymission_ico_v";
		}
		else if(serviceType == "SP")
		{
			moduleimg.GetComponent<UISprite>().spriteName = "dailymission_ico_s";
		}
		else if(serviceType == "LI")
		{
			moduleimg.GetComponent<UISprite>().spriteName = "dailymission_ico_l";
		}
		else if(serviceType == "DI")
		{
			moduleimg.GetComponent<UISprite>().spriteName = "dailymission_ico_d";
        }
        else if (serviceType == "SVO")
        {
            moduleimg.GetComponent<UISprite>().spriteName = "dailymission_ico_svo";
        }

        moduleimg.SetActive(true);
	}
}

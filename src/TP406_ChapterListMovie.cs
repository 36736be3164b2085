/*
 * Loads the chapter video list for the current goods code from the server and builds one
 * scrollable cell per chapter that has a media URL. getMovieList loads the cell prefab, marks the
 * video tab as selected and starts initSceneData. initSceneData shows a loading indicator, sends
 * the request and, for normal logins, hands the returned list to SetDataChapterForItems. That
 * coroutine first gives each row a status, then builds cells one frame at a time, and finally
 * repositions the grid and writes the completed/total count. The cell to highlight comes from the
 * SAVE_LAST_VIDEO_CHAPTER preference that TP406_ClickEventReceiver writes when a video is opened.
 */
using Pathfinding.Serialization.JsonFx;
using System;
using System.Collections;
using UnityEngine;

public class TP406_ChapterListMovie : MonoBehaviour
{
	private string selStudy = "";

	public GameObject TP406_ScrollPanel;
	public GameObject TP406_ScrollPanel_Other;
	public GameObject TP406_ScrollPanel_Scroll;
	public GameObject TP406_ScrollPanel_Other_Scroll;

	float posy;

	/// <summary>
	/// Number of cells built so far, also used as the zero-based index of the next cell for default
	/// names, title-line removal and default focus.
	/// </summary>
	private int totalCount;
	/// <summary>
	/// Cells whose status is neither X nor N; shown as the numerator of txt_TotalCount.
	/// </summary>
	private int completeCount;

	private GameObject ItemMovie;

	/// <summary>
	/// Comma-separated 1-based chapter positions that are open regardless of progress, or "all";
	/// taken from chapt_open in the response.
	/// </summary>
	string openChapter = "1";
	/// <summary>
	/// 1-based position of the row being classified, counting every row in the list, including rows
	/// with no media.
	/// </summary>
	int chapterNum = 1;
	private int scrollIdx = 1;

	private void getMovieList()
	{
		// Prefab cloned once per playable chapter in SetDataChapterForItems, so it must be loaded
		// before that coroutine runs.
		ItemMovie = Resources.Load ("Prefabs/TP406_ChapterMovie") as GameObject;

		ExtensionFunction.EnableButtonSprite(GameObject.Find("TP406_TabButton_mov").GetComponent<UIButton>());
		GameObject.Find("TP406_TabButton_mov/Background").GetComponent<UISprite>().spriteName.Replace("_off", "_on");
		// Turning off the collider keeps the already selected tab from being pressed again.
		GameObject.Find("TP406_TabButton_mov").GetComponent<BoxCollider>().enabled = false;

		//Loading 표시
		StartCoroutine("initSceneData");
	}

	private IEnumerator initSceneData()
	{
		StartIndicator();

		string _url = "tp4013";

		string _goodsCode = "P000000001";
		// Without a ValueManager the fixed default goods code is sent and study_kind is not
		// recorded.
		if(ValueManager.getInstance != null)
		{
			_goodsCode = ValueManager.getInstance.hashValue["goods_code"].ToString();
			ValueManager.getInstance.hashValue["study_kind"] = "mov";
		}

		// Counters are reset here because SetDataChapterForItems only adds to them.
		totalCount = 0;
		completeCount = 0;

		Hashtable param = new Hashtable();
		param.Add("goods_code", _goodsCode);

		WWW www = WWWFactory.create(_url, param);
		// WWWFactory.isResult is given the retry wrapper and the request is read back from it, so
		// www refers to the last attempt.
		WWWRetry retry = new WWWRetry (www, _url, param);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;

		// On a transport error a popup is shown whose OK handler is NetworkOKPressed, and the
		// exception ends this coroutine here, before StopIndicator.
		if(!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
			throw new Exception(www.error);
		}

		Hashtable resultHashtable = JSonUtils.JSONStringToHashtable(www.text);
		// A result_code other than 0000 shows the same popup but carries on to stop the indicator.
		if(ExtensionMethods.getObject(resultHashtable, "result_code", "").Equals("0000"))
		{
			openChapter = ExtensionMethods.getObject(resultHashtable, "chapt_open", "1").ToString();

			// Only normal logins get the list built; for other login types just chapt_open is
			// read.
			if(PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal"))
				yield return StartCoroutine("SetDataChapterForItems", resultHashtable["list"]);
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
		}

		StopIndicator();
	}

	/// <summary>
	/// Handler for the failure popup's OK button: returns to the main scene.
	/// </summary>
	private void NetworkOKPressed()
	{
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(ExtensionMethods.Attribute(Scene.SC_MAIN), false);
		}
	}

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));

	}

	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();

	}

	/// <summary>
	/// Map from goods code to the last opened chapter number, parsed from SAVE_LAST_VIDEO_CHAPTER.
	/// </summary>
	private System.Collections.Hashtable _textList;

	private IEnumerator SetDataChapterForItems(IList list)
	{

		// Cells go into the Other panel, so it is shown and the primary panel is hidden.
		TP406_ScrollPanel.SetActive (false);
		TP406_ScrollPanel_Scroll.SetActive (false);
		TP406_ScrollPanel_Other.SetActive (true);
		TP406_ScrollPanel_Other_Scroll.SetActive (true);

		string[] _openChapterArr = openChapter.Split (','); // 샘플강의 해금 챕터

		posy = 0;

		// First pass sets complete_yn: X means no media URL, the first N becomes Z, an N right
		// after a row left as Y also becomes Z, and a row at an open position becomes O unless it
		// is X.
		bool isCheckNowChapter = false;
		chapterNum = 1;
        string nextCheckYn = "";
		foreach (Hashtable row in list) 
		{
			// Hashtable.Add throws if NoImagePath already exists, so each row can pass through
			// here only once.
			row.Add ("NoImagePath", "/resources/images/ico_video_on.png");
			row["image_url"] = ExtensionMethods.getObject (row, "image_url", "/resources/images/ico_video_on.png").ToString();

			if (ExtensionMethods.getObject(row, "media_url", "").ToString() == "")
				row["complete_yn"] = "X";

			if(row["complete_yn"].ToString() == "N" && !isCheckNowChapter) 
			{
				row["complete_yn"] = "Z";
				isCheckNowChapter = true;
			}

            if (row["complete_yn"].ToString() == "N" && nextCheckYn == "Y") 
            {
                row["complete_yn"] = "Z";
            }

            // Example: openChapter "1,3" turns the rows at positions 1 and 3 into O whatever their
            // prior status. An entry that is neither a number nor "all" (in any case) makes
            // int.Parse throw.
            for (int i = 0 ; i < _openChapterArr.Length ; i++)
			{
				if(openChapter.ToLower() == "all".ToLower())
				{
					if(row["complete_yn"] != "X")
						row["complete_yn"] = "O";
				}
				else
				{
					if(chapterNum == int.Parse(_openChapterArr[i]) && row["complete_yn"] != "X")
						row["complete_yn"] = "O";
				}
			}
            // Status after all overrides, so an O row does not trigger the Z rule for the next
            // row.
            nextCheckYn = row ["complete_yn"].ToString();
            chapterNum += 1;
		}

		string goods_code = ExtensionMethods.getObject (ValueManager.getInstance.hashValue, "goods_code", "").ToString ();
		if (!string.IsNullOrEmpty (PlayerPrefs.GetString ("SAVE_LAST_VIDEO_CHAPTER")) )
			_textList = JsonReader.Deserialize<Hashtable> (PlayerPrefs.GetString ("SAVE_LAST_VIDEO_CHAPTER"));
		else _textList = new Hashtable ();

		// Stays empty when nothing is saved for this goods code, which makes the first built cell
		// the focused one.
		string nextFocusChapterNo = "";
		if (_textList != null) 
		{
			foreach (string key in _textList.Keys)
			{ 
				if (key.Equals (goods_code)) 
				{
					nextFocusChapterNo =  ExtensionMethods.getObject (_textList, key, "").ToString();
					break;
				}
			}
		}

		// Second pass: a cell is built only for rows with a media URL.
		foreach (Hashtable row in list) 
		{    
			if(!string.IsNullOrEmpty(ExtensionMethods.getObject(row, "media_url", "").ToString()))
			{   
				// 셀 생성함.
				GameObject btnChapter = GameObject.Instantiate(ItemMovie) as GameObject;

				GameObject chapterLock = btnChapter.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>() [0].gameObject;
				BoxCollider chapterButton = btnChapter.transform.Find("TP406_ChapterMain").GetComponent<BoxCollider>();
				UIButton[] btnControl = btnChapter.transform.Find("TP406_ChapterMain").GetComponentsInChildren<UIButton> ();

				btnChapter.transform.Find("TP406_ChapterMain/btn_vimeo/chapter_mov_second/txt_chapter_mov_second").GetComponent<UILabel>().text = ExtensionMethods.getObject(row, "media_time", "").ToString();

				if(btnChapter.GetComponent<UIPanel>() != null)
					GameObject.Destroy(btnChapter.GetComponent<UIPanel>());

				// N shows the lock and keeps the collider on; every other status except X, such as
				// Y, Z or O, counts as complete, hides the lock and turns the collider off.
				if (ExtensionMethods.getObject (row, "complete_yn", "N").ToString () == "X") 
				{
					row["image_url"] = "";
					chapterLock.GetComponent<UISprite>().enabled = false;
				}
				else if(row["complete_yn"].ToString() == "N")
				{
					ExtensionFunction.DisableButtonSprite (btnControl[0]);
					chapterLock.GetComponent<UISprite>().enabled = true;
					chapterButton.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					completeCount += 1;
					chapterLock.GetComponent<UISprite>().enabled = false;
					chapterButton.GetComponent<BoxCollider>().enabled = false;
				}

				btnChapter.transform.parent = TP406_ScrollPanel_Other.transform.Find("TP406_ScrollPanel_Chapter_Mov_Grid_Other").transform;
				btnChapter.transform.localScale = Vector3.one;
				btnChapter.name = row["chapter_code"].ToString();

				btnChapter.transform.Find("TP406_ChapterMain/btn_vimeo/txt_mov_link_url").GetComponent<UILabel>().text = ExtensionMethods.getObject(row, "media_url", "").ToString();

				// Falls back to "Chapter n" when chapter_name is missing or empty, n being the
				// 1-based cell index, e.g. the third cell becomes Chapter 3.
				string chapterName = ExtensionMethods.getObject (row, "chapter_name", "Chapter " + (totalCount+1)).ToString ();
				if(string.IsNullOrEmpty(chapterName))
				{
					chapterName = "Chapter " + (totalCount + 1);
				}

				btnChapter.transform.Find("TP406_ChapterMain/btn_vimeo/txt_chapter_name").GetComponent<UILabel>().text = chapterName;
				btnChapter.transform.Find("TP406_ChapterMain/btn_vimeo/txt_chapter_mov_title").GetComponent<UILabel>().text = ExtensionMethods.getObject(row, "media_title", "").ToString();

				// A non-empty image_url sends the whole row to LoadTextureFromFileOrWWW; X rows
				// had it cleared above and show the NoImage placeholder instead.
				if(!string.IsNullOrEmpty(ExtensionMethods.getObject(row, "image_url", "").ToString()))
				{
					btnChapter.transform.Find ("TP406_ChapterMain/btn_vimeo/Background").BroadcastMessage ("LoadTextureFromFileOrWWW", row);

                    btnChapter.GetComponent<TP406_VodItemSetting>().NoImage.SetActive(false);
                }
				else
				{
                    btnChapter.GetComponent<TP406_VodItemSetting>().NoImage.SetActive(true);

                }

                // Without a duration the time badge is hidden and the placeholder shown, even if
                // an image is loading.
                if (string.IsNullOrEmpty (ExtensionMethods.getObject (row, "media_time", "").ToString ())) 
				{
					btnChapter.transform.Find ("TP406_ChapterMain/btn_vimeo/chapter_mov_second").gameObject.SetActive (false);
                    btnChapter.GetComponent<TP406_VodItemSetting>().NoImage.SetActive(true);
                }

                // TP406_ClickEventReceiver saves this label as the last opened chapter, and the
                // focus test below compares the saved value against chapter_no.
                btnChapter.transform.Find("TP406_ChapterMain").Find("btn_vimeo").Find("txt_chapter_no").GetComponent<UILabel>().text = ExtensionMethods.getObject(row, "chapter_no", "").ToString();

				// The title line is kept only on every fifth cell, at indexes 0, 5, 10 and so on.
				if(totalCount % 5 != 0)
					Destroy (btnChapter.transform.Find ("TP300_Img_viewbooktitle_line").gameObject);

				// The focused cell is the first one when nothing was saved, otherwise the one
				// whose trimmed chapter_no equals the saved value; it gets its border and a yellow
				// name and title.
				if( (string.IsNullOrEmpty(nextFocusChapterNo) && totalCount == 0) )
				{
                    btnChapter.GetComponent<TP406_VodItemSetting>().Border.SetActive(true);
                    btnChapter.GetComponent<TP406_VodItemSetting>().ChapterName.GetComponent<UILabel>().color = new Vector4(1f, 1f, 0f, 1f);
                    btnChapter.GetComponent<TP406_VodItemSetting>().VodTitle.GetComponent<UILabel>().color = new Vector4(1f, 1f, 0f, 1f);
				}
				else if(nextFocusChapterNo.Equals(ExtensionMethods.getObject (row, "chapter_no", "").ToString().Trim()))
				{
                    btnChapter.GetComponent<TP406_VodItemSetting>().Border.SetActive(true);
                    btnChapter.GetComponent<TP406_VodItemSetting>().ChapterName.GetComponent<UILabel>().color = new Vector4(1f, 1f, 0f, 1f);
                    btnChapter.GetComponent<TP406_VodItemSetting>().VodTitle.GetComponent<UILabel>().color = new Vector4(1f, 1f, 0f, 1f);
				}

				totalCount += 1;
			}

			// Yields once per row, including rows with no cell, so building is spread over frames.
			yield return null;
		}

		// 테이블에 셀 추가 후 재정렬.
		TP406_ScrollPanel_Other.transform.Find("TP406_ScrollPanel_Chapter_Mov_Grid_Other").GetComponent<UIGrid>().repositionNow = true;

		// Shows e.g. 3/10 for three completed cells out of ten.
		if(GameObject.Find("txt_TotalCount") != null)
		{
			GameObject.Find("txt_TotalCount").GetComponent<UILabel>().text = completeCount.ToString() + "/" + totalCount.ToString();
		}
	}

	void BGMPlay()
	{
		CommonFunction.BGMPlayStart ();
	}
}

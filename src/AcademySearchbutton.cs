/*
 * Runs the academy search. Start, a click, or Enter in the search input requests tp1020 with the
 * search words. On result code "0000" it keeps the returned list and sends pages of up to 20
 * entries to the grid. Longer lists also get a pager prefab told the current and total page
 * counts. Shorter lists are sent whole. Every new search resets the page to 1.
 */
using UnityEngine;
using System.Collections;

public class AcademySearchbutton : MonoBehaviour
{
	public GameObject goSearchInput;
	public GameObject goBrand;
	public GameObject goNormal;
	public GameObject goGriditem;
	GameObject objPaging;

	int iNowPaging = 1;
	int iPAGINGRANGE = 20;

	IList iListPaging;
	int iTotDataCnt;
	int iTotPaging;
	Hashtable htPaging;
	string strSearchWords;

	public UIInput SearchInput;
	/// <summary>
	/// Input.GetKey stays true on every frame Enter is held. This flag is cleared on the first
	/// frame and restored only when initSceneData ends, so one press sends one request.
	/// </summary>
	private bool isEnterKey = true;
    // Use this for initialization
    void Start()
	{
		// The first query runs before strSearchWords has been assigned.
		StartCoroutine("initSceneData");
	}

	// Update is called once per frame
	void Update()
	{
		if (SearchInput.selected && (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) && isEnterKey)
		{
			isEnterKey = false;
			strSearchWords = SearchInput.text;
			iNowPaging = 1;
			StartCoroutine("initSceneData");
		}
	}

	IEnumerator initSceneData()
	{
		StartCoroutine("StartIndicator");
		Hashtable questParams = new Hashtable();
		questParams.Add("search_word", strSearchWords);
		WWW www = WWWFactory.create("tp1020", questParams);
		WWWRetry retry = new WWWRetry(www, "tp1020", questParams);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		if (!string.IsNullOrEmpty(www.error))
		{
			StartCoroutine("StopIndicator");
			SearchInput.selected = false;
			isEnterKey = true;
			yield break;
		}
		Hashtable DATA = JSonUtils.JSONStringToHashtable(www.text);
		if ("0000".Equals(DATA ["result_code"].ToString()))
		{
			iListPaging = DATA ["list"] as System.Collections.IList;
			htPaging = new Hashtable();
			SetPaging();
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}

		StartCoroutine("StopIndicator");
		SearchInput.selected = false;
		isEnterKey = true;
	}

	void NetworkOKPressed()
	{
	}

	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	void SetPaging()
	{
		iTotDataCnt = iListPaging.Count;
		// For example, 45 entries give 45 / 20 = 2.25, which rounds up to 3 pages.
		iTotPaging = Mathf.CeilToInt((float)iTotDataCnt / (float)iPAGINGRANGE);

		if (iTotDataCnt > iPAGINGRANGE)
		{
			int tempForCnt;

			// The page end is capped at the list size. With 45 entries, page 3 copies indexes 40
			// to 44 and page 2 copies 20 to 39.
			if (iTotDataCnt >= iNowPaging * iPAGINGRANGE)
			{
				tempForCnt = iNowPaging * iPAGINGRANGE;
			}
			else
			{
				tempForCnt = iTotDataCnt;
			}

			Hashtable objlist = new Hashtable();
			IList tmpiList = new System.Collections.ArrayList();

			for (int i = (iNowPaging - 1) * iPAGINGRANGE; i < tempForCnt; i++)
			{
				objlist = iListPaging[i] as Hashtable;
				tmpiList.Add(objlist);
			}

			goGriditem.SendMessage("SetDataForItems", tmpiList);

			// The old pager is destroyed before a new one is loaded, so only one exists at a time.
			if (objPaging != null)
				NGUITools.Destroy(objPaging);
			objPaging = GameObject.Instantiate(Resources.Load("Prefabs/RegistPaging")) as GameObject;
			objPaging.transform.parent = goGriditem.transform;
			objPaging.transform.localScale = new Vector3(1, 1, 1);
			Vector3 scrollview = objPaging.transform.localPosition;
			// The pager takes the z of the first child named AcademySearchList so it draws at the
			// same depth as the rows.
			objPaging.transform.localPosition = new Vector3(scrollview.x, scrollview.y, goGriditem.transform.Find("AcademySearchList").transform.localPosition.z);
			htPaging["totalPage"] = iTotPaging;
			htPaging["curPage"] = iNowPaging;

			objPaging.SendMessage("setPagingStart", htPaging);

			goGriditem.GetComponent<UIGrid>().Reposition();
			goGriditem.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}
		else //해당 페이징 갯수가 적으면 페이징 만들필요 없이 그냥 보여주면 된다.
		{
			if (objPaging != null)
				NGUITools.Destroy(objPaging);
			goGriditem.SendMessage("SetDataForItems", iListPaging);
		}
    }

	/// <summary>
	/// The page stays between 1 and iTotPaging, and a request past either end does nothing.
	/// </summary>
	void PrevPaging()
	{
		if (iNowPaging >= 2)
		{
			--iNowPaging;
			SetPaging();
		}
	}

	void NextPaging()
	{
		if (iNowPaging < iTotPaging)
		{
			++iNowPaging;
			SetPaging();
		}
	}

	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		strSearchWords = goSearchInput.GetComponent<UIInput> ().text;
		iNowPaging = 1;
		StartCoroutine("initSceneData");
	}
	void showPopup(string msg){		
		PopupManager.AlertWindow(PopupManager.Hash( "Controller_Name","Prefabs/AlertWindowController","Sprite_OK","COMMON_00_SD/btn_greenh106_bg","Sprite_BG" ,"Bg_01_SD/img_popup_type03","Set_Label",msg));		
	}
}

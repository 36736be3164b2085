/*
 * Fills the program grid from the server. ProgramListInit destroys the existing buttons, resets
 * the scroll bar and starts initSceneData. That coroutine shows a loading indicator and requests
 * tp3010 through a retry helper. On result code 0000 it sends the list to SetDataForItems; any
 * failure shows a popup whose OK returns to the main scene. SetDataForItems makes one item per
 * entry and names it by program_seq, the value TP300_ProgramClick sends when clicked.
 */
using System;
using System.Collections;
using UnityEngine;

public class TP300_ProgramList : MonoBehaviour
{
	private GameObject GridScroll;

	private UIScrollBar ScrollBarPos;

	private GameObject root;

	private void Awake()
	{
		this.GridScroll = GameObject.Find("ProgramGrid");
		this.ScrollBarPos = GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();
		this.root = GameObject.FindGameObjectWithTag("UIRoot");
	}

	private void ProgramListInit()
	{
		// Lookups repeated so the init works on the objects present when it is called.
		this.GridScroll = GameObject.Find("ProgramGrid");
		this.ScrollBarPos = GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();
		this.root = GameObject.FindGameObjectWithTag("UIRoot");
		UIButton[] componentsInChildren = this.GridScroll.GetComponentsInChildren<UIButton>();
		int i = 0;
		int num = componentsInChildren.Length;
		while (i < num)
		{
			UIButton uibutton = componentsInChildren[i];
			// Object.Destroy takes effect at the end of the frame, so the old buttons still exist
			// while the request begins.
			UnityEngine.Object.Destroy(uibutton.transform.gameObject);
			i++;
		}
		this.ScrollBarPos.value = 0f;
		base.StartCoroutine("initSceneData");
	}

	private IEnumerator initSceneData()
	{
		base.StartCoroutine("StartIndicator");
		Hashtable rtValue = new Hashtable();
		WWW response = WWWFactory.create("tp3010", rtValue);
		WWWRetry wwwRetry = new WWWRetry(response, "tp3010", rtValue);
		// Waits for the retry helper to finish, then reads the response back from it rather than
		// from the first request.
		yield return base.StartCoroutine(WWWFactory.isResult(wwwRetry));
		response = wwwRetry.WWW;
		if (!string.IsNullOrEmpty(response.error))
		{
			StopIndicator();
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", base.gameObject);
			// Thrown after the popup so the coroutine stops here.
			throw new Exception(response.error);
		}
		Hashtable JsonData = JSonUtils.JSONStringToHashtable(response.text);
		// Only result code 0000 counts as success; any other code shows the same failure popup as
		// a network error.
		if (JsonData.getObject("result_code", "").Equals("0000"))
		{
			base.SendMessage("SetDataForItems", JsonData["list"]);
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", base.gameObject);
		}
		base.StartCoroutine("StopIndicator");
	}

	/// <summary>
	/// Callback named in the failure popup; returns to the main scene when a scene manager exists.
	/// </summary>
	private void NetworkOKPressed()
	{
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/LoadingIndicatorController"
		}));
	}

	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	private void SetDataForItems(IList list)
	{
		GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().value = 0f;
		// An empty list only switches the root to its no-result state and creates no items.
		if (list.Count < 1)
		{
			this.root.SendMessage("setNoResult", true);
			return;
		}
		this.root.SendMessage("setNoResult", false);
		foreach (object obj in list)
		{
			Hashtable itemInfo = (Hashtable)obj;
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/TP300_ProgramItem")) as GameObject;
			UILabel[] componentsInChildren = gameObject.GetComponentsInChildren<UILabel>();
			// Labels are filled by position, program_name into the first and member_name into the
			// second, so the prefab's label order matters.
			componentsInChildren[0].text = itemInfo.getObject("program_name", "").ToString();
			componentsInChildren[1].text = itemInfo.getObject("member_name", "").ToString();
			string text = itemInfo.getObject("program_code", "").ToString();
			UISprite component = gameObject.transform.Find("icon_program").GetComponent<UISprite>();
			// An empty program code hides the icon. Otherwise the code replaces junior in the
			// sprite name, so with code abc a name containing junior becomes one containing abc.
			if (text == "")
			{
				component.enabled = false;
			}
			else
			{
				component.enabled = true;
				component.spriteName = component.spriteName.Replace("junior", text);
			}
			gameObject.transform.parent = this.GridScroll.transform;
			// Unlike the other fields, program_seq is read with the indexer and has no default
			// value.
			gameObject.name = itemInfo["program_seq"].ToString();
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(0f, 0f, -1f);
			// Removes the prefab's own UIPanel so the item no longer has a panel of its own inside
			// the grid.
			UnityEngine.Object.Destroy(gameObject.GetComponent<UIPanel>());
		}
		// Repositioned once after all items are parented, laying them out in grid order.
		this.GridScroll.GetComponent<UIGrid>().Reposition();
	}
}

/*
 * On click, calls PcEnterButtonEvent on the ListeningManager of the object tagged ListeningRoot,
 * if that object exists.
 */
using UnityEngine;

public class ListeningPcModeIconButtonEvent : MonoBehaviour
{
	private void OnClick()
	{
			GameObject listenRoot = GameObject.FindGameObjectWithTag("ListeningRoot");
			if(listenRoot != null)
			{
					listenRoot.GetComponent<ListeningManager>().PcEnterButtonEvent();
			}
	}
}

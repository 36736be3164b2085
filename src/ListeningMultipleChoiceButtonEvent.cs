/*
 * On click, reads the text of the child named Label and hands it to the ListeningManager on the
 * object tagged ListeningRoot. If no such object exists, the click does nothing.
 */
using UnityEngine;

public class ListeningMultipleChoiceButtonEvent : MonoBehaviour
{
		private void OnClick()
		{
				string tempSelectName = gameObject.transform.Find("Label").GetComponent<UILabel>().text;
		
				GameObject listenRoot = GameObject.FindGameObjectWithTag("ListeningRoot");
				if(listenRoot != null)
				{
						listenRoot.GetComponent<ListeningManager>().IsChoiceWordCheckAndActiveStateSet(tempSelectName);
				}
		}
}

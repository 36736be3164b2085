/*
 * On click, plays the button sound and asks the UIRoot to list books for the program whose
 * sequence is this object's name.
 */
using System.Collections;
using UnityEngine;

public class TP300_ProgramClick : MonoBehaviour
{
	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		GameObject gameObject = GameObject.FindGameObjectWithTag("UIRoot");
		if (gameObject != null)
		{
			string rtValue = base.name.ToString();
			object obj = new Hashtable
			{
				{
					"program_seq",
					rtValue
				}
			};
			gameObject.SendMessage("BookListSearchProgram", obj);
		}
	}
}

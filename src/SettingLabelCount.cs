/*
 * Shows on its UILabel how many rows in a list have "Y" under key_name, and hides its own
 * gameObject when that count is zero.
 */
using System;
using System.Collections;
using UnityEngine;

public class SettingLabelCount : MonoBehaviour
{
	public string key_name;

	private void LoadCount(IList list)
	{
		UILabel component = base.GetComponent<UILabel>();
		int num = 0;
		Hashtable hashtable;
		for (int i = 0; i < list.Count; i++)
		{
			hashtable = (list[i] as Hashtable);
			// A missing key counts as no; only a value equal to "Y" adds to the total.
			if (hashtable[this.key_name] != null && hashtable[this.key_name].Equals("Y"))
			{
				num++;
			}
		}
		if (num == 0)
		{
			// Once hidden here, this method never makes the object active again.
			base.gameObject.SetActive(false);
		}
		else
		{
			component.text = num.ToString();
		}
	}
}

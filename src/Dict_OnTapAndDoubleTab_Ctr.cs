/*
 * Turns taps on three example objects into the answer numbers 1 to 3 for the first dictation
 * sequence. OnTap passes each tap to TapGestureEx.IgnoreSingleTapWhenOtherGestures and names
 * OnSingleTap as the method to call. OnSingleTap increments a shared PlayerPrefs click counter and
 * sends CheckCorrect only while Sequence_01 is active.
 */
using UnityEngine;

public class Dict_OnTapAndDoubleTab_Ctr : MonoBehaviour {

	public GameObject Sequence_01;
	public GameObject Example_01;
	public GameObject Example_02;
	public GameObject Example_03;

	/// <summary>
	/// Number of the last example tapped; it is overwritten on each matching tap.
	/// </summary>
	int iSelectNumber;

	void OnTap(TapGesture gesture)
	{
		TapGestureEx.IgnoreSingleTapWhenOtherGestures( gameObject, "OnSingleTap", gesture );
	}

	void OnSingleTap(TapGesture gesture)
	{
		if ( gesture.Selection == Example_01 )
		{
			if(Sequence_01 != null) {
				iSelectNumber = 1;	// 1번째 예시 문제			

				// Counted whenever Sequence_01 is assigned, even if it is inactive; taps on any
				// other object change nothing.
				int count = PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT");
				count++;
				PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", count);

				if ( Sequence_01.activeSelf == true )
				{
					Sequence_01.SendMessage("CheckCorrect", iSelectNumber);
				}
			}
		}
		else if ( gesture.Selection == Example_02 )
		{
			if(Sequence_01 != null) {
				iSelectNumber = 2;	// 2번째 예시 문제

				int count = PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT");
				count++;
				PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", count);

				if ( Sequence_01.activeSelf == true )
				{
					Sequence_01.SendMessage("CheckCorrect", iSelectNumber);
				}
			}
		}
		else if ( gesture.Selection == Example_03 )
		{
			if(Sequence_01 != null) {
				iSelectNumber = 3;	// 3번째 예시 문제

				int count = PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT");
				count++;
				PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", count);

				if ( Sequence_01.activeSelf == true )
				{
					Sequence_01.SendMessage("CheckCorrect", iSelectNumber);
				}
			}
		}
	}
}

/*
 * Passes each tap to TapGestureEx with OnSingleTap as the handler name. The single-tap and
 * double-tap handlers are empty.
 */
using UnityEngine;

public class TapGestureExTester : MonoBehaviour {
	
	void OnTap (TapGesture gesture)
	{
		TapGestureEx.IgnoreSingleTapWhenOtherGestures( gameObject, "OnSingleTap", gesture );
	}
	
	void OnSingleTap( TapGesture gesture )
	{
	}
	
	void OnDoubleTap (TapGesture gesture)
	{
	}
}

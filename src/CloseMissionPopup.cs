/*
 * Forwards a click as a MissionClearDestroy message to this object's root transform.
 */
using UnityEngine;

public class CloseMissionPopup : MonoBehaviour
{
	public GameObject MissionPopup;
	 
	private void OnClick()
	{
        transform.root.SendMessage("MissionClearDestroy");
	}
}

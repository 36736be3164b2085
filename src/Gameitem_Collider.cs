/*
 * On click, clears Study_TimeGauage_Manager.isitemOnOff and sends MoveDownEvent to the
 * GameItemCarrier-tagged object.
 */
using UnityEngine;

public class Gameitem_Collider : MonoBehaviour {

	void  OnClick() {
		GameObject itemCarrier = GameObject.FindGameObjectWithTag("GameItemCarrier");
		Study_TimeGauage_Manager.isitemOnOff = false;
		itemCarrier.SendMessage("MoveDownEvent");
	}
}

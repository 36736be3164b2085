/*
 * Plays a one-second punch-scale on this object when it starts, then destroys the object once that
 * second has passed.
 */
using UnityEngine;
using System.Collections;

public class Study_TimeGauage_MinusLife : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine("PunchIcon");
	}
	
	IEnumerator PunchIcon() {
		iTween.PunchScale(gameObject, iTween.Hash("x", 1, "y", 1, "time", 1f));
		yield return new WaitForSeconds (1f);
		Destroy(gameObject);
	}
}

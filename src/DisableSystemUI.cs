/*
 * Declares a component with a static DisableNavUI method, callable without an instance.
 */
using UnityEngine;

public class DisableSystemUI : MonoBehaviour {

	public static void DisableNavUI(){

	}
}

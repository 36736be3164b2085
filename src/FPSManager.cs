/*
 * Caps the application's frame rate at 30 as soon as this component wakes.
 */
using UnityEngine;

public class FPSManager : MonoBehaviour
{
	void Awake()
	{
		Application.targetFrameRate = 30;
	}
}

/*
 * Runs a 60-second countdown bar: TimerStart refills the Slider sprite, lowers fillAmount linearly
 * to 0 frame by frame, and then raises OnSliderBarEnd. Start pins the object to the left screen
 * edge and stores the Battle play mode. OnTimerStart and OnTimerStop start and stop the coroutine
 * by its name.
 */
using System.Collections;
using System;
using UnityEngine;

public class SentenceBattleLeftTimer : MonoBehaviour
{
	public Camera orthCamera;
	
	public GameObject Slider;

    private float _totalTime = 60;
	private bool _isStop;
	
	public static event EventHandler OnSliderBarEnd;
	
	void Start()
	{
		_isStop = true;
        PlayerPrefs.SetString("PLAY_MODE", "Battle");

        Vector3 locLocalPos = gameObject.transform.localPosition;
        
        // Half the screen width times orthographicSize, negated, gives the left edge in local
        // units.
        gameObject.transform.localPosition = new Vector3(-Screen.width * 0.5f * orthCamera.orthographicSize , locLocalPos.y, locLocalPos.z);
	}
	
	public void OnTimerStart()
	{
		_isStop = true;
		StartCoroutine("TimerStart");
	}
	
	public void OnTimerStop()
	{
		// OnTimerStart sets this back to true, so the end event fires only for a run that was not
		// stopped since it began.
		_isStop = false;
		
		StopCoroutine("TimerStart");
	}
	
	IEnumerator TimerStart()
	{
		Slider.GetComponent<UISprite>().fillAmount = 1.0f;
		
		float nowTime = 0f;
		
		while(nowTime <= _totalTime)
		{
			// E.g. after 15 s fillAmount is 0.75; the loop exits once nowTime passes 60.
			Slider.GetComponent<UISprite>().fillAmount = Mathf.Lerp(1.0f, 0f, nowTime / _totalTime);
			
			nowTime += Time.deltaTime;
			
			yield return null;
		}
		
		if(_isStop == true && OnSliderBarEnd != null)
		{
			OnSliderBarEnd(this, null);	
		}

        yield return null;
	}
}

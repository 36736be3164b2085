/*
 * Plays up to four narration MP3 files for the current item in turn through the shared MP3Player,
 * moves a slider along with playback, and then sends StartStudy05 to VocaCube. Init subscribes to
 * the player's open and play-finished events, builds the folder path from goods_code, and starts
 * with the paul sound. Each finished track moves to the next voice in the cycle paul, julie, kate,
 * hyeryun, skipping missing files. Once total play time reaches 15 seconds, or nothing more can
 * play, it moves on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class VocaListen : MonoBehaviour
{
	public UISlider slider = null;
	private float len = 0f;
	private float avg = 0f;
	/// <summary>
	/// Seconds accumulated across all tracks since Init, checked after each track against the
	/// 15-second limit.
	/// </summary>
	private float playTime = 0f;
	private bool isReady = false;
	private bool isPause = false;
	private bool isTutorial = false;
	private string fullPath;
	private string folderName;
	private string kate_sound;
	private string julie_sound;
	private string paul_sound;
	private string hyeryun_sound;
	
	private AudioSource mp3Source;
	
	/// <summary>
	/// Current voice: 1 paul, 2 julie, 3 kate, 4 hyeryun. OnPlayFinished picks the next voice from
	/// this value.
	/// </summary>
	private int mode = 0;
	
	void Init(Hashtable ht )
	{
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;
		
		sliderInit();
		mode = 1;
		playTime = 0f;
		
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();
		
		if(ValueManager.getInstance != null)
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
		
        kate_sound = ht.getObject("kate_sound", "").ToString();
        julie_sound = ht.getObject("julie_sound", "").ToString();
        paul_sound = ht.getObject("paul_sound", "").ToString();
        hyeryun_sound = ht.getObject("hyeryun_sound", "").ToString();
		
		fullPath = Consts.contentsRootPath + folderName + System.IO.Path.DirectorySeparatorChar;
		
		// If none of the four files exist, skip straight to the next step instead of entering the
		// voice chain.
		if(isFile())
		{
			PaulSound();
			return;
		}
		StartCoroutine("MoveToStudy05");
	}
	
	bool isFile()
	{
		bool go = true;
		if(!System.IO.File.Exists(fullPath + kate_sound) && !System.IO.File.Exists(fullPath + julie_sound) && !System.IO.File.Exists(fullPath + paul_sound) && !System.IO.File.Exists(fullPath + hyeryun_sound))
		{
			go = false;
		}
		return go;
	}
	
	void PaulSound()
	{
		mode = 1;
		if(System.IO.File.Exists(fullPath + paul_sound))
		{
			MP3Player.Open(fullPath + paul_sound);
			return;
		}
		JulieSound();
	}
	void JulieSound()
	{
		mode = 2;
		if(System.IO.File.Exists(fullPath + julie_sound))
		{
			MP3Player.Open(fullPath + julie_sound);
			return;
		}
		KateSound();
	}
	void KateSound()
	{
		mode = 3;
		if(System.IO.File.Exists(fullPath + kate_sound))
		{
			MP3Player.Open(fullPath + kate_sound);
			return;
		}
		HyeryunSound();
	}
	void HyeryunSound()
	{
		mode = 4;
		// The hyeryun voice plays only when the country code is KR.
		if(System.IO.File.Exists(fullPath + hyeryun_sound) && ValueManager.getInstance.OnCountryCode.Equals("KR"))
		{
			MP3Player.Open(fullPath + hyeryun_sound);
			return;
		}
		// Reached when the hyeryun file is missing or the country is not KR, so outside KR the
		// rotation ends after kate even if 15 seconds have not passed.
		StartCoroutine("MoveToStudy05");
	}
	
	void SetPause(bool pause)
	{
		isPause = pause;
		if(isPause)
		{
			MP3Player.Pause();
		}
		else
		{
			MP3Player.Play();
		}
	}

	void OnOpenFinished (object sender, EventArgs e)
	{
		if(!gameObject.activeSelf) return;

		len = MP3Player.Length;
		
		// All modes take the same path: a half-second pause, a slider reset, then Play.
		if(mode == 1) StartCoroutine(delayedPlay());
		else if(mode == 2) StartCoroutine(delayedPlay());
		else StartCoroutine(delayedPlay());
	}

	void OnPlayFinished (object sender, EventArgs e)
	{
		if(!gameObject.activeSelf) return;

		// Rounded, so 14.6 seconds already counts as 15.
		if(Mathf.RoundToInt(playTime) >= 15)
		{
			StartCoroutine(delayed());
			return;
		}
		
		if(mode == 1) JulieSound();
		else if(mode == 2) KateSound();
		else if(mode == 3) HyeryunSound();
		else if(mode == 4) PaulSound();
	}

	IEnumerator delayedPlay()
	{
		yield return new WaitForSeconds(0.5f);
		sliderInit();
		isReady = true;
		MP3Player.Play();
	}
	
	IEnumerator delayed()
	{
		yield return StartCoroutine(MoveToStudy05());
	}

	IEnumerator WINPitchNVolume(int pitch)
	{
		PCMP3Player.PitchTo (pitch);
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(delayedPlay());
	}
	
	IEnumerator controlPitchNVolume(float pitch)
	{
		SoundManager.TweenPitchTo(mp3Source, pitch, 0);
		yield return new WaitForSeconds(0.3f);
		mp3Source.volume = 1;
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(delayedPlay());
	}
	
	IEnumerator defaultPitch()
	{
		SoundManager.TweenPitchTo(mp3Source, 1, 0);
		yield return new WaitForSeconds(0.3f);
	}

	void Update()
	{
		if(isReady)
		{
			playTime += Time.deltaTime;
			// avg is the fraction of the current track played; for example, 1 second of a 4-second
			// track adds 0.25. It is reset for each track in delayedPlay.
			avg += Time.deltaTime / len;
			slider.value = avg;
		}
	}

	void sliderInit()
	{
		avg = 0f;
		slider.value = 0f;
	}

	IEnumerator MoveToStudy05()
	{
		// Stops the slider and the play-time count before the half-second wait.
		isReady = false;
		yield return new WaitForSeconds(0.5f);
		GameObject VocaCube = GameObject.Find("VocaCube");
		if(VocaCube != null) VocaCube.SendMessage("StartStudy05");
	}
	
	void OnDisable()
	{
		if(mp3Source != null)
		{
			mp3Source.Stop();
			mp3Source.clip = null;
		}
		MP3Player.Stop();
		
		// MP3Player's events are static, so the handlers must be removed here or they stay
		// attached after this object is gone.
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
}

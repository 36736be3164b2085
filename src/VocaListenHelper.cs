/*
 * Plays a word's recorded voice over and over through the MP3Player wrapper until stopped. Init
 * subscribes to MP3Player's open and finish events and reads the sound file names from the
 * hashtable. It builds the folder path from the goods code and opens the first voice file found.
 * Each open is followed by OnOpenFinished, which plays after 1.5 seconds. OnPlayFinished then
 * opens the next track, alternating with the Korean track when that file exists. OnDisable stops
 * playback and removes the handlers Init added.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class VocaListenHelper : MonoBehaviour {
	float len;
	float avg;
	float playTime;
	bool isReady = false;
	bool isPause = false;
	bool isTutorial = false;
	string fullPath;
	string folderName;
	string 		kate_sound;
	string 		julie_sound;
	string		paul_sound;
	string		hyeryun_sound;
	private string 		sound_name = null;
	private AudioSource mp3Source = null;
	
	/// <summary>
	/// 1 while the first voice track is current and 2 while the Korean track is current.
	/// OnPlayFinished reads it to choose what follows.
	/// </summary>
	int mode;
	bool isStop = false;
	public void Init(Hashtable ht) {
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;
		
		isStop       = false;
		mode                    = 1;            // 처음 소리 순서 영어 => 한국어
		playTime                = 0;
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();
		
		if(ValueManager.getInstance != null) 
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();

		kate_sound = ht.getObject("kate_sound", "").ToString();
		julie_sound = ht.getObject("julie_sound", "").ToString();
		paul_sound = ht.getObject("paul_sound", "").ToString();
		hyeryun_sound = ht.getObject("hyeryun_sound", "").ToString();

		fullPath  = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar;
		sound_name = getSoundName();

		if(sound_name != null) {
			soundPlay();
		}
	}

	/// <summary>
	/// Preference order is kate, julie, then paul. The result is null when none exists, and Init
	/// then plays nothing.
	/// </summary>
	private string getSoundName(){
		string resultValue = null;

		if(File.Exists(fullPath + kate_sound)){
			return fullPath + kate_sound; 
		}else if(File.Exists(fullPath + julie_sound)){
			return fullPath + julie_sound; 
		}else if(File.Exists(fullPath + paul_sound)){
			return fullPath + paul_sound; 
		}

		return resultValue;
	}

	bool isFile() {
		bool isResult = true;
		// The non-short-circuit & runs all three checks. The result is false only when none of the
		// three files exists.
		if(!File.Exists(fullPath + kate_sound) &
		   !File.Exists(fullPath + julie_sound) &
		   !File.Exists(fullPath + paul_sound)) {

			isResult = false;
		}
		
		return isResult;
	}
	
	private void soundPlay() {
		mode = 1;
		if(sound_name != null){
			MP3Player.Open(sound_name);
		}
	}
	
	
	private void EnSound() {
		mode = 1;
		if(File.Exists(fullPath + kate_sound)) {
			MP3Player.Open(fullPath + kate_sound);
		}
	}
	
	private void KrSound() {
		mode = 2;
		
		// The Korean track is opened only for country code KR; otherwise the first voice is
		// played again.
		if(File.Exists(fullPath + hyeryun_sound) && ValueManager.getInstance.OnCountryCode.Equals("KR")) {
			MP3Player.Open(fullPath + hyeryun_sound);
		} else {
			soundPlay();
		}
	}
	
	
	public void SetPause(bool pause) {
		isPause  = pause;
		if(isPause) 
			MP3Player.Pause();
		else 
			MP3Player.Play();
	}

	/// <summary>
	/// While a track is playing, only the flag is set, so playback ends after the current track
	/// instead of cutting off.
	/// </summary>
	public void Stop() {
		if(MP3Player.isPlaying) {
			isStop = true;
		}else {
			MP3Player.Stop();
		}
	}

	private void initVariable(){
		isStop = false;
		mode = 1;
		playTime = 0;
	}

	private bool isKoSound(){
		if(File.Exists(fullPath + hyeryun_sound)){
			return true;
		}else{
			return false;
		}
	}


	void OnOpenFinished(object sender, System.EventArgs e) {
		len = MP3Player.Length;
		StartCoroutine(delayedPlay());
	}
	
	void OnPlayFinished(object sender, System.EventArgs e)
	{
		StartCoroutine(delayed());
		// After Stop, no further track is opened, which ends the loop.
		if(isStop) return;
		if(mode == 1) { 
			if(isKoSound())
			{
				KrSound();
			} else {
				soundPlay(); 
			}
		} else { 
			soundPlay();
		}
	}
	
	IEnumerator delayedPlay() {
		yield return new WaitForSeconds(1.5f);
		isReady = true;
		MP3Player.Play();
	}
	
	IEnumerator delayed() {
		yield return new WaitForSeconds(2f);
	}
	

	/// <summary>
	/// Sets the pitch, waits 0.3 seconds, then runs delayedPlay, which adds its own 1.5-second wait
	/// before playing.
	/// </summary>
	IEnumerator WINPitchNVolume(int pitch) {
		PCMP3Player.PitchTo(pitch);

		yield return new WaitForSeconds(0.3f);

		yield return StartCoroutine(delayedPlay());
	}

	IEnumerator controlPitchNVolume(float pitch) {
		SoundManager.TweenPitchTo(mp3Source, pitch);
		
		yield return new WaitForSeconds(0.3f);
		
		// Volume is reset to full between the pitch tween and playback.
		mp3Source.volume = 1f;
		
		yield return new WaitForSeconds(0.3f);
		
		yield return StartCoroutine(delayedPlay());
	}

	IEnumerator defaultPitch() {
		SoundManager.TweenPitchTo(mp3Source, 1f);
		
		yield return new WaitForSeconds(0.3f);
	}

	void OnDisable() {
		if(mp3Source != null) {
			mp3Source.Stop();
			mp3Source.clip = null;
		}

		MP3Player.Stop();
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
}

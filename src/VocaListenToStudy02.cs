/*
 * Plays one named MP3 from the item's folder, then sends bridgeToStudy03 to VocaCube after a
 * pause. isWait chooses the pause length: 1.5 seconds after a clip of at least 2.5 seconds. The
 * pause is 2.5 seconds when the file is missing or the clip is shorter, so short or absent audio
 * still leaves time before moving on.
 */
using UnityEngine;
using System.Collections;
using System;

public class VocaListenToStudy02 : MonoBehaviour {
	
	private float len = 0f;
	private bool isPause = false;
	private bool isWait = false;
	private bool isTutorial = false;
	private string fullPath;
	private string fileName;
	private string folderName;

	void Init(string mFileName)
	{
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;

		if(ValueManager.getInstance != null) 
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();

		fileName = mFileName;
		fullPath = Consts.contentsRootPath + folderName + System.IO.Path.DirectorySeparatorChar + fileName;

		if(System.IO.File.Exists(fullPath))
		{
			isWait = true;
			PrepareMp3Play();
			return;
		}
		isWait = false;
		StartCoroutine(MoveToStudy03());
	}

	void PrepareMp3Play()
	{
		MP3Player.Open(fullPath);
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
		
		// For example, a 2-second clip clears isWait, giving the longer 2.5-second pause after it
		// ends.
		if(len < 2.5f) isWait = false;
		
		MP3Player.Play();
	}

	void OnPlayFinished (object sender, EventArgs e)
	{
		if(!gameObject.activeSelf) return;

		StartCoroutine(MoveToStudy03());
	}

	IEnumerator MoveToStudy03()
	{
		if(isWait) yield return new WaitForSeconds(1.5f);
		else yield return new WaitForSeconds(2.5f);
		
		GameObject VocaCube = GameObject.Find("VocaCube");
		if(VocaCube != null) VocaCube.SendMessage("bridgeToStudy03");
	}
	
	void OnDisable()
	{
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
}

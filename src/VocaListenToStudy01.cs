/*
 * Plays one named MP3 from the current item's folder, then sends bridgeToNext to VocaCube one
 * second after it finishes. Init subscribes to MP3Player's open and finish events and opens the
 * file. Playback starts once opening completes; if the file is missing, it moves on straight away.
 * Handlers ignore events while this object is inactive, and the subscriptions are removed on
 * disable and destroy.
 */
using UnityEngine;
using System.Collections;
using System;

public class VocaListenToStudy01 : MonoBehaviour {
	
	private bool isPause = false;
	private bool isTutorial = false;
	private string fullPath;
	private string fileName;
	private string folderName;
	
	void Init(string mFileName)
	{
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;

		// Without a ValueManager the folder name stays null, and the path is built from the root
		// alone.
		if(ValueManager.getInstance != null)
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();

		fileName = mFileName;
		fullPath = Consts.contentsRootPath + folderName + System.IO.Path.DirectorySeparatorChar + fileName;
		
		if(System.IO.File.Exists(fullPath))
		{
			PrepareMp3Play();
			return;
		}
		StartCoroutine(MoveToNext());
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

		MP3Player.Play();
	}

	void OnPlayFinished (object sender, EventArgs e)
	{ 
		if(!gameObject.activeSelf) return;

		StartCoroutine(MoveToNext());
	}

	IEnumerator MoveToNext()
	{ 
		yield return new WaitForSeconds(1.0f);
		GameObject VocaCube = GameObject.Find("VocaCube");
		if(VocaCube != null) VocaCube.SendMessage("bridgeToNext");
	}
	
	void OnDisable()
	{
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;		
	}
	
	void OnDestroy()
	{
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
}

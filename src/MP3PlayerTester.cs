/*
 * A test panel for the static MP3Player. Its buttons open one of three fixed local files or play,
 * pause or stop playback. One text shows the playing state and position over length every frame,
 * and the other switches to OnPlayFinished when that event fires.
 */
using UnityEngine;
using System;

public class MP3PlayerTester : MonoBehaviour {
	
	public UnityEngine.UI.Text _guiText;
	public UnityEngine.UI.Text _guiText1;
	
	void Start () {
		_guiText.text = "debug:\n";
		_guiText1.text = "finished???";
		MP3Player.OnPlayFinished += OnPlayFinished;
	}
	
	void OnPlayFinished (object sender, EventArgs e)
	{
		_guiText1.text = "OnPlayFinished";
	}
	
	void Update () {
		// Rebuilt every frame by polling the static properties, so it needs no event to stay
		// current.
		_guiText.text = "isPlaying:" + MP3Player.isPlaying + " (" + MP3Player.CurrentPosition + "/" + MP3Player.Length + ")" ;
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(10, 10, 100, 30), "open 1"))
		{
			MP3Player.Open("c://1.mp3");
		}
		if(GUI.Button(new Rect(150, 10, 100, 30), "open 2"))
		{
			MP3Player.Open("c://2.mp3");
		}
		if(GUI.Button(new Rect(290, 10, 100, 30), "open 3"))
		{
			MP3Player.Open("c://3.mp3");
		}
		if(GUI.Button(new Rect(10, 50, 100, 30), "play"))
		{
			MP3Player.Play();
		}
		if(GUI.Button(new Rect(10, 90, 100, 30), "pause"))
		{
			MP3Player.Pause();
		}
		if(GUI.Button(new Rect(10, 170, 100, 30), "stop"))
		{
			MP3Player.Stop();
		}
	}
	
	
}

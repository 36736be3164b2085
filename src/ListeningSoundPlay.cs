/*
 * Plays a stage's audio through the static MP3Player and passes on its events.
 * OnSettingSoundFileAndPlay opens a file from the content folder of the current goods code. The
 * open callback waits one second, then plays. The finish callback either reopens the same file
 * when IsLoop is set or raises OnPlay3TimeFinished. OnStopMp3 sets a flag so that the next finish
 * event stops the player instead.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class ListeningSoundPlay : MonoBehaviour
{
		public ListeningSequenceType	SeqType;
		public bool 					IsLoop;

		/// <summary>
		/// Both events are static, so listeners hear them from every instance.
		/// </summary>
		public static event EventHandler OnPlay3TimeFinished;
		public static event EventHandler OnMpFileNotFoundError;

		private bool									_isStop;

		private AudioSource 							_mp3Source;
		private float									_length;
		private string 									_name;
		private int										_loopPlayCount;
		
		private string[]								_velocityData;

		private float 									_pinch= 1;

		private bool 									_isError = false;

		private void Start()
		{
				// Every live instance is subscribed, so each one reacts to every open, finish and
				// error from the shared player.
				MP3Player.OnOpenFinished 				+= OnOpenFinished;
				MP3Player.OnPlayFinished 				+= OnPlayFinished;
				MP3Player.OnPlayError 					+= OnPlayError;

				// Needs a GameObject named MP3Player with an AudioSource.
				_mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();

				_velocityData = ExtensionMethods.getObject(ValueManager.getInstance.OnCompanyOption, "listening_speed", "").ToString().Trim().Split('/');
				if(_velocityData.Length != 5)
				{
						_velocityData = new string[5];
						for(int i = 0; i < _velocityData.Length; i++)
						{
								_velocityData.SetValue("1.0",i);
						}
				}
		}

		/// <summary>
		/// Unhooks the static handlers. When an audio source was found, it also stops the source,
		/// clears its clip, stops the player and resets it to normal speed.
		/// </summary>
		private void OnDestroy()
		{
				MP3Player.OnOpenFinished 				-= OnOpenFinished;
				MP3Player.OnPlayFinished 				-= OnPlayFinished;
				MP3Player.OnPlayError 					-= OnPlayError;

				if(_mp3Source != null)
				{
						_mp3Source.Stop();
						_mp3Source.clip = null;
						MP3Player.Stop();
						MP3Player.OnPinch1x();
				}
		}

		//■■■■■■■■■■■■■■■■■■■ MP3SoundEvent
		private void OnPlayError(object sender, EventArgs e)
		{
				_isError = true;
			
				if (OnMpFileNotFoundError != null)
						OnMpFileNotFoundError(this, null);
		}

		private void OnOpenFinished(object sender, EventArgs e)
		{
				// A successful open clears any earlier error.
				_isError = false;
			
				StartCoroutine(OnWaitTime());
		}

		IEnumerator OnWaitTime()
		{
				// The length is read only after the one-second wait, just before playback starts.
				yield return new WaitForSeconds(1.0f);
				_length = MP3Player.Length;
				if(!IsLoop)
				{
						_loopPlayCount++;
				}
				MP3Player.Play();
		}

		private void OnPlayFinished(object sender, EventArgs e)
		{
				// After OnStopMp3, the finish event resets the count and stops the player. It
				// neither replays nor reports completion.
				if(_isStop)
				{
						_loopPlayCount = 0;
						MP3Player.Stop();
						return;
				}

				if(IsLoop)
				{
						// Looping reopens the stored file, so each repeat goes through the
						// one-second wait again.
						OnSettingSoundFileAndPlay(_name);
				}
				else
				{
						if(!IsLoop)
						{
								_loopPlayCount = 0;

								if (OnPlay3TimeFinished != null)
										OnPlay3TimeFinished (this, null);
						}
				}
		}

		public void OnSettingSoundFileAndPlay(string name)
		{
				this._name = name;
				
				_isStop = false;
					
				string fileName = Path.GetFileName(name);
				// Only the file name part of name is kept. For example, "a/b/track.mp3" becomes
				// contentsRootPath + goods code + separator + "track.mp3".
				string path = Consts.contentsRootPath + ValueManager.getInstance.hashValue["goods_code"].ToString()+Path.DirectorySeparatorChar +fileName;
					
				MP3Player.Open(path);
				Debug.Log("Listening Sound : "+path);
		}
			
		public void OnStopMp3()
		{
				// While the last open has failed, this does nothing and the stop flag stays
				// unchanged.
				if(!_isError)
				{
						_isStop = true;
						MP3Player.Stop();
				}
		}
			
		public void OnPauseMp3()
		{
				MP3Player.Pause();
		}
			
		public void OnContinuePlay()
		{
				MP3Player.Play();
		}

		/// <summary>
		/// Pitch stands in for speed: SEQ_1_1 plays at 2x, and SEQ_2 to SEQ_6 use config slots 0 to
		/// 4.
		/// </summary>
		public void OnPinch(ListeningSequenceType value)
		{	
				// Reset to 1 first so that any type not listed plays at normal pitch.
				_pinch = 1;
			
				if(value == ListeningSequenceType.SEQ_1_1)
				{
						_pinch = 2f;
				}
				else if(value == ListeningSequenceType.SEQ_1_2)
				{
						_pinch = 1.5f;
				}
				else if(value == ListeningSequenceType.SEQ_1_3)
				{
						_pinch = 1.2f;
				}
				else if(value == ListeningSequenceType.SEQ_2)
				{
						// Convert.ToSingle parses with the current culture and throws on a slot
						// that is not a number, such as "fast".
						_pinch = Convert.ToSingle(_velocityData[0]);
				}
				else if(value == ListeningSequenceType.SEQ_3)
				{
						_pinch = Convert.ToSingle(_velocityData[1]);
				}
				else if(value == ListeningSequenceType.SEQ_4)
				{
						_pinch = Convert.ToSingle(_velocityData[2]);
				}
				else if(value == ListeningSequenceType.SEQ_5)
				{
						_pinch = Convert.ToSingle(_velocityData[3]);
				}
				else if(value == ListeningSequenceType.SEQ_6)
				{
						_pinch = Convert.ToSingle(_velocityData[4]);
				}
				
				SoundManager.TweenPitchTo(_mp3Source, _pinch, 0);
		}
}

/*
 * Records microphone audio into a clip, plays it back, and builds a padded copy with one second of
 * silence before and after. Recording starts a coroutine that records for nTime seconds at 44100
 * Hz, waits one extra second, stops the microphone and sends "SpeechRecordSave" to the root
 * object. The play methods and SilenceGapAudioClip then read that clip. All of them size their
 * sample buffers as 44100 × nRecodingTime, taken from the most recent call, so they should be
 * given the same nTime used for recording.
 */
using UnityEngine;

using System.Collections;
using System.IO;
using System.Collections.Generic;

/*===========================================================================================================*/
public class MicrophoneHelper : MonoBehaviour , IMicrophoneHelper
{
	//원본
	private AudioClip RecodingClip;
	//재생용
	private AudioClip PlayClip;
	//공백용
	private AudioClip SilenceGapClip;

	private bool bMicCheck;
	
	int nRecodingTime = -1;		//interface용 데이터값

	float[] play_samples;
	float[] recoding_samples;
	float[] silencegap_samples;
	float[] total_samples;
	
	int nTemp;
	int nTotalLen;
	long nSilence;
	
	bool RecordPlayState = false;
	
	public AudioClip GetRecodingClip()
	{
		return RecodingClip;
	}
	
	public AudioClip GetPlayClip()
	{
		return PlayClip;
	}
	
	void Awake()
	{
		// One second of mono samples at 44100 Hz, placed before and after the recording.
		silencegap_samples = new float[44100];
		nTemp = 0;
		while ( nTemp < silencegap_samples.Length )
		{
			silencegap_samples[nTemp] = 0;
			nTemp++;
		}
	}
	
	void Start()
	{
		if ( Microphone.devices.Length > 0)
		{
			foreach(string device in Microphone.devices)
			{
				int minFreq;
				int maxFreq;
				Microphone.GetDeviceCaps ( device, out minFreq, out maxFreq );
			}
			
			bMicCheck = true;
		}
		else
		{
			bMicCheck = false;
		}
	}
	
	void OnDestroy()
	{
		RecodingClip = null;
		PlayClip = null;
		SilenceGapClip = null;
		
		play_samples = null;
		recoding_samples = null;
		silencegap_samples = null;
		total_samples = null;
	}

	/// <summary>
	/// Reads the device list again on each call, so a microphone plugged in after Start is seen.
	/// </summary>
	public bool GetMicCheck()
	{
		if ( Microphone.devices.Length > 0)
		{
			bMicCheck = true;
		}
		else
		{
			bMicCheck = false;
		}
		
		return bMicCheck;
	}

	//마이크 녹음기능 start
	public void Recording( int nTime )
	{
		nRecodingTime = nTime;
		RecodingClip = null;
		PlayClip = null;
		StartCoroutine( "BeginRecding" );
	}
	
	public void RecordingStop()
	{
		if( RecodingClip != null )
		{
			// Stopping the coroutine by the same name it was started with means "SpeechRecordSave"
			// is not sent for a stopped recording.
			StopCoroutine( "BeginRecding" );
			
			RecodingClip = null;
			Microphone.End(null);
		}
	}

	IEnumerator BeginRecding()
	{
		// Each device is tried in turn and the loop stops at the first one that reports it is
		// recording; RecodingClip keeps the clip from the last Start call.
		for ( int i = 0 ; i < Microphone.devices.Length ; i++ ) 
		{
			// Non-looping clip of nRecodingTime seconds at 44100 Hz; 3 seconds gives 132300
			// samples.
			RecodingClip = Microphone.Start( Microphone.devices[i], false, nRecodingTime, 44100);

			if ( Microphone.IsRecording( Microphone.devices[i] ) )
			{
				break;
			}
		}
		
		yield return new WaitForSeconds( nRecodingTime+1 );
		
		Microphone.End(null);
		
		if( RecodingClip != null )
		{
			gameObject.transform.root.SendMessage("SpeechRecordSave");
		}
	}

	private void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Set_Label", msg ));
	}
    //마이크 녹음기능 end

	//마이크 재생 start
	public void Recording_Play( int nTime )
	{
		nRecodingTime = nTime;

		StartCoroutine("Recording_Play_Go");
	}
	
	IEnumerator Recording_Play_Go()
	{
		if( RecodingClip != null )
		{
			play_samples = null;
			play_samples = new float[ 44100 * nRecodingTime ];
			
			RecodingClip.GetData(play_samples, 0 );
			
			PlayClip = AudioClip.Create("playaudio", play_samples.Length , 1, 44100, false, false);
			PlayClip.SetData(play_samples, 0);

			if ( PlayClip != null )
			{
				GetComponent<AudioSource>().PlayOneShot( PlayClip );
			}
			
			// Waits one second less than the clip length, so "SpeechRecordPlayComplete" arrives
			// before playback ends; with nTime 1 it is sent at once.
			yield return new WaitForSeconds( nRecodingTime-1 );

			gameObject.transform.root.SendMessage("SpeechRecordPlayComplete");
		}
	}
    //마이크 재생 end

    //마이크 소리 다시 녹음기능 start

	public void RecordingSound_Play( int nTime )
	{
		nRecodingTime = nTime;
		RecordPlayState = true;
		StartCoroutine("RecordingSound_Play_Go");
	}

	IEnumerator RecordingSound_Play_Go()
	{
		play_samples = null;
		play_samples = new float[ 44100 * nRecodingTime ];
		RecodingClip.GetData(play_samples, 0 )
			;
		PlayClip = AudioClip.Create("playaudio", play_samples.Length , 1, 44100, false, false);
		PlayClip.SetData(play_samples, 0);
		
		if ( PlayClip != null )
		{
			GetComponent<AudioSource>().PlayOneShot( PlayClip );
		}

		yield return new WaitForSeconds( nRecodingTime );
	}
	
	/// <summary>
	/// Acts only after RecordingSound_Play set the flag; stopping the AudioSource also ends the
	/// one-shot started there.
	/// </summary>
	public void RecordingSound_Stop()
	{
		if( RecordPlayState == true )
		{
			RecordPlayState = false;
			StopCoroutine( "RecordingSound_Play_Go" );
			GetComponent<AudioSource>().Stop();
		}
	}
    //마이크 소리 다시 녹음기능 end
	
	//공간값을 앞뒤로 붙여서 옴니에서 사용하는 값을 별도로 공간값을 붙여 묵음값을 생성시켜 본다
	public AudioClip SilenceGapAudioClip()
	{
		if( RecodingClip != null )
		{
			recoding_samples = null;
			recoding_samples = new float[ 44100 * nRecodingTime ];
			
			RecodingClip.GetData(recoding_samples, 0 );
			
			// For a 3-second recording: 44100 + 132300 + 44100 = 220500 samples, a 5-second clip.
			nTotalLen = silencegap_samples.Length + recoding_samples.Length + silencegap_samples.Length;
			
			nSilence = 0;
			total_samples = null;
			total_samples = new float[nTotalLen];
			
			foreach ( float fValue in silencegap_samples )
			{
				total_samples.SetValue(fValue, nSilence);
				nSilence++;
			}
	
			foreach ( float fValue in recoding_samples )
			{
				total_samples.SetValue(fValue, nSilence);
				nSilence++;
			}
			
			foreach ( float fValue in silencegap_samples )
			{
				total_samples.SetValue(fValue, nSilence);
				nSilence++;
			}
			
			//1차적으로 패스시킨 파일이 일정시간동안 앞뒤로 무음구간이 다 채워진 파형이다~
			SilenceGapClip = null;
			SilenceGapClip = AudioClip.Create("recordaudio", nTotalLen , 1, 44100, false, false);
			SilenceGapClip.SetData(total_samples, 0);

			return SilenceGapClip;
		}
		else
		{
			return null;
		}
	}
	
	public void coroutineStop()
	{
	}
}
/*=======================================================*/

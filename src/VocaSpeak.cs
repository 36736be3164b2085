/*
 * Runs one vocabulary speaking attempt: it plays the word's MP3 if one exists, shows a three-step
 * countdown, records the microphone for a time derived from the MP3 length, plays the take back,
 * saves it as WAV and posts it with the goods, chapter and sentence codes to the server. Control
 * passes from Init through the MP3Player open and play events to StartNumber, StartRec, RecPlay,
 * MyRecordPlay, createByteFile and SpeechSaveComplete as a chain of coroutines. Fields such as
 * recTime, saveFilename, avg and isEnd are shared along that chain and with Update, which drives
 * the time slider. A first N reply restarts through ReInit; other outcomes end in
 * SendMessageWithShowBottom, an equivalent ending or an alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Net;

public class VocaSpeak : MonoBehaviour
{
	/// <summary>
	/// Sample rate in Hz for both the microphone capture and the rebuilt playback clip; RecPlay
	/// sizes its sample buffer as this times recTime.
	/// </summary>
	private int			PREQUENCY 	= 44100;
	/// <summary>
	/// Recording length in whole seconds; OnOpenFinished replaces it with the MP3 length rounded
	/// plus one, and Update divides by it, so it must stay above zero.
	/// </summary>
	private int			recTime		= 1;
	public	UISlider 	slider;
	public	UISprite[]	StartNumbers;

	private GameObject	tryAgain;
	private AudioSource audioSource;	// 마이크로 부터 받는 오디오 소스
	private AudioClip	recClip;
	private AudioClip	playClip;
	/// <summary>
	/// Slider progress accumulated in Update; Init and ReInit reset it to 0.
	/// </summary>
	private float		avg;
	
	private float		mp3Length;
	private string      saveFilename;	// 저장할 파일 이름

	private string		goods_code;
	private string		chapter_code;

	private string      chap_send_cd;
	/// <summary>
	/// Score parsed from a successful reply; ScoreSoundPlay picks its effect sound from this value.
	/// </summary>
	private int         avg_score;
	/// <summary>
	/// Last parsed server reply, forwarded to VocaCube and the study scene when the attempt ends;
	/// null if the reply could not be parsed.
	/// </summary>
	private Hashtable	ht_output;

	/// <summary>
	/// While false, Update advances the slider; StartRec sets it false when recording begins.
	/// </summary>
	private bool		isEnd		= false;
	private bool		isPause		= false;

	private	GameObject 	TimeGaugeController;

	void Start()
	{
		// 타임게이지 제어 컨트롤러
		TimeGaugeController = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		// The TryAgain child must exist under the time gauge object; its active state later
		// decides whether results are shown or recording is stopped.
		tryAgain = TimeGaugeController.transform.Find("Study_TryAgain(Clone)").gameObject;
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();
	}

	string fullPath, fileName, folderName;
	// 단어학습 완료로 이동할때만 실행됨. 한번도 시도할 안했을 경우의 시소스 시작점이 됨.
	Hashtable			ht;
	/// <summary>
	/// Starts a fresh attempt from the sentence data in hash (sound_nm, chap_sent_cd). The save
	/// name is fixed here, e.g. code A01 becomes A01_ followed by 14 timestamp digits and .wav, and
	/// retries reuse it.
	/// </summary>
	private void Init(Hashtable hash)
	{
		// Mp3 Load
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;

		// Start Number Start
		if (GameObject.Find("LoadingIndicatorController") != null)
		{
			StartCoroutine(DismissIndicator());
		}
		slider.gameObject.SetActive(true);

		this.ht = hash;
		// Keeps the slider still until recording actually starts.
		this.isEnd		= true;

		if(ValueManager.getInstance !=null)
		{
			// Without a ValueManager folderName keeps its previous value, null at first, which
			// concatenates into fullPath as empty.
			folderName 		= ValueManager.getInstance.hashValue["goods_code"].ToString();
		}
		fileName		= ht.getObject("sound_nm","").ToString();
		fullPath		= Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar + fileName;

		Debug.Log("==========> full Path  : " + fullPath); 
		Debug.Log("=============> File name  : " + fileName);
		
		goods_code		= "";
		chapter_code	= "";
		chap_send_cd    = ht.getObject("chap_sent_cd","").ToString();
		System.DateTime time = System.DateTime.Now;

		avg				= 0f;
		slider.value	= 0f;
		saveFilename    = chap_send_cd + "_" + time.ToString("yyyyMMddHHmmss") + ".wav";

		if (ValueManager.getInstance != null)
		{
			goods_code		= ValueManager.getInstance.hashValue["goods_code"].ToString();
			chapter_code	= ValueManager.getInstance.hashValue["chapter_code"].ToString();
		}

		// ======================================================
		//		mp3파일을 재생하고 끝난다음에 레코딩을 시작함.
		// ======================================================
		if(File.Exists(fullPath))
		{
			// With an MP3 the countdown waits for OnOpenFinished and OnPlayFinished; without one
			// it starts at once and recTime keeps its current value.
			PrepareMp3Play();
			Debug.Log("===================> prepare mp3 play  : ");
		}
		else
		{
			Debug.Log("===================> coroutine  : ");
			// Started by name so that StopCoroutine("StartNumber") in ReInit can cancel it.
			StartCoroutine("StartNumber");
		}
	}

	/// <summary>
	/// Restarts after the server answered N: waits half a second, cancels any running countdown and
	/// resets the slider. saveFilename and recTime are not recomputed, so the retry keeps the same
	/// file name and length.
	/// </summary>
	private IEnumerator ReInit()
	{
		yield return new WaitForSeconds(.5f);

		StopCoroutine("StartNumber");

		if(GameObject.Find("LoadingIndicatorController")!=null)
		{
			StartCoroutine(DismissIndicator());
		}

		isEnd			= true;
		avg				= 0f;
		slider.value 	= 0f;

		// No new attempt starts while the TryAgain panel is shown.
		if(!tryAgain.activeSelf)
		{
			if(File.Exists(fullPath))
			{
				PrepareMp3Play();
			}
			else
			{
				StartCoroutine("StartNumber");
			}

		}

	}

	/// <summary>
	/// Pauses or resumes the countdown beep and the MP3 playback together.
	/// </summary>
	private void SetPause(bool pause)
	{
		this.isPause 	= pause;

		if(this.isPause)
		{
			if (beep != null)
			{
				beep.Pause();
			}
			MP3Player.Pause();
		}
		else
		{
			if (beep != null)
			{
				beep.Play();
			}
			MP3Player.Play();
		}
	}

	private void PrepareMp3Play()
	{
		MP3Player.Open(fullPath);
	}


	///	마이크로 음성 받아오기.
	private IEnumerator StartRec()
	{
		// ==============================
		//		마이크 장치 검사
		// ==============================
		bool isMicrophone = false;
		if(Microphone.devices.Length > 0)
		{
			isMicrophone = true;
		}

		if(isMicrophone)
		{
			//============ active timegauge slider from 0 to 1 ==============
			isEnd			= false;

			// ==============================
			//		마이크로 부터 받은 소스를 새로 생성
			// ==============================
			audioSource 	= GetComponent<AudioSource>();

			//====================>
			for(int i=0; i<Microphone.devices.Length; ++i)
			{
				// Tries each device in order and keeps the first clip whose device reports
				// recording; the clip is non-looping, recTime seconds long, at PREQUENCY.
				audioSource.clip = Microphone.Start(Microphone.devices[i], false, recTime, PREQUENCY);
				if(Microphone.IsRecording(Microphone.devices[i]))
				{
					break;
				}
			}
			//<====================
			yield return new WaitForSeconds(recTime);

			// Passing null stops the default device.
			Microphone.End(null);

			// ==============================
			//		시간을 극복한 소리를 가짐.
			// ==============================
			recClip			= audioSource.clip;
			StartCoroutine("RecPlay");
		}
		else
		{
			// Without a microphone the alert's OK button calls SpeakPassOK, which moves on without
			// recording.
			showAlertWithMessage("STUDY_ERROR_DEF_NOMIC");
		}
	}

	// mic의 소리보다 target의 소리가 좀 더 작음.
	private IEnumerator RecPlay()
	{

		// 오디오 쿨립에서 배열함.
		float[] samples		= new float[PREQUENCY * recTime];
		// Copies PREQUENCY * recTime samples, e.g. 44100 * 3 = 132300 for recTime 3, into a new
		// one-channel clip at the same rate.
		recClip.GetData(samples,0);

		// 새로운 쿨립을 만듬.
		playClip			= AudioClip.Create("recFile",samples.Length, 1, PREQUENCY, false);

		// 새로운 쿨립에 샘플의 데이타를 넣음.
		playClip.SetData(samples,0);

		//beep 소리가 언제 끝나는지 알아내는게 어려움.
		// 단어 소리에 대한 clip의 길이로 녹음시간을 결정하는게 좋을듯.

		StartCoroutine(MyRecordPlay());

		yield return null;
	}


	/// 재생 후 . 찍기 펑션
	/// http://answers.unity3d.com/questions/668437/coroutines-wait-for-seconds-inaccurate.html
	/// yield return new WaitForSeconds: the time moment it is activated is not at 100% predictable
    ///So, If you want to wait, for example, 10 seconds from the start of gameplay before the coroutine to say “Hello”
	///https://answers.unity.com/questions/459135/how-can-i-wait-from-exact-last-frame-but-not-for-t.html

	private IEnumerator MyRecordPlay()
	{
        // Shows the loading indicator, plays the take back half a second later, then waits three
        // seconds before saving and uploading.
        StartCoroutine("StartIndicator");

		yield return new WaitForSeconds(0.5f);
	    GetComponent<AudioSource>().PlayOneShot(playClip, 1.0f);

		yield return new WaitForSeconds(3.0f);
		
		//====================>
		try {
			StartCoroutine(createByteFile());

		}catch(TimeoutException e){
			if(GameObject.Find("LoadingIndicatorController")!=null)
			{
				StartCoroutine(DismissIndicator());
			}
			SendMessageWithShowBottom();
		}catch(WebException e){
			if(GameObject.Find("LoadingIndicatorController")!=null)
			{
				StartCoroutine(DismissIndicator());
			}
			SendMessageWithShowBottom();
		}catch(Exception e){
			if(GameObject.Find("LoadingIndicatorController")!=null)
			{
				StartCoroutine(DismissIndicator());
			}
			SendMessageWithShowBottom();
		}
		//<====================
	}

	// 파일받고, POST로 송신하고 고음이나옴.
	private IEnumerator createByteFile()
	{

		// 클립을 wav파일로 저장하는 작업
		if(!SaveToWav.Save(saveFilename, playClip))
		{
			// If saving fails the attempt ends through SendMessageWithShowBottom without any
			// upload.
			if(GameObject.Find("LoadingIndicatorController")!=null)
			{
				StartCoroutine(DismissIndicator());
			}
			SendMessageWithShowBottom();
		}
		else
		{
			// The WAV is read back from the voca_record folder under contentsRootPath; if it is
			// not there nothing is sent and the chain stops here.
			string filePath = Consts.contentsRootPath+"voca_record" + Path.DirectorySeparatorChar + saveFilename;
			
			if(File.Exists(filePath))
			{
				try
				{
					FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
					byte[] bytes = new byte[fileStream.Length];
					fileStream.Read(bytes, 0, bytes.Length);
					fileStream.Close();
	
					// Hashtable copy2저장용
					WWWForm postParameters = new WWWForm();
					postParameters.AddField("goods_code", goods_code);
					postParameters.AddField("chapter_code", chapter_code);
					postParameters.AddField("chap_sent_cd", chap_send_cd);
					// The form carries the three codes plus the WAV bytes as the field file.
					postParameters.AddBinaryData("file", bytes, saveFilename, "sound/wav");
					
					// Started by name, passing the form as its single argument.
					StartCoroutine("SpeechSaveComplete", postParameters);
				}catch(Exception e) 
				{
					if(GameObject.Find("LoadingIndicatorController")!=null)
					{
						StartCoroutine(DismissIndicator());
					}
					SendMessageWithShowBottom();
				} 
			}
		}
		yield return null;
	}


	/// <summary>
	/// Posts the form as request tp4025, waits for WWWFactory's retry handling, then parses the
	/// JSON reply. Code 0000 with N retries once, Y shows the result unless TryAgain is active, any
	/// other code shows result_message, and an unparsable reply ends the attempt.
	/// </summary>
	private IEnumerator SpeechSaveComplete(WWWForm postParameters)
	{
		WWW www = WWWFactory.createRecord("tp4025", postParameters);
		// Retry 처리
        WWWRetry retry = new WWWRetry(www, "tp4025", postParameters);

        yield return StartCoroutine(WWWFactory.isCreateRecordResult(retry));
        www = retry.WWW;

		ht_output = JSonUtils.JSONStringToHashtable(www.text);
		DestroyVocaItem();
		
		string result_yn		= "";
		string result_message	= "";

		if(ht_output != null) {

			result_yn		= ht_output.getObject("result_yn","N").ToString();		//	Y,N
			string result_code    = ht_output.getObject("result_code","").ToString();
			result_message  = ht_output.getObject("result_message","").ToString();

			if(result_code.Equals("0000"))
			{
				// avg_score is parsed only on result code 0000; a non-integer value throws here.
				avg_score		= int.Parse(ht_output.getObject("avg_score","0").ToString());

				if(result_yn.Equals("N"))
				{
					yield return StartCoroutine(DismissIndicator());

			        if (TimeGaugeController != null)
			        {
						// Counts N replies only when TimeGaugeController exists: the first (count
						// 1) restarts via ReInit, the second resets the count to 0 and ends the
						// attempt like SendMessageWithShowBottom but without the score sound.
						_reRectCount++;
						if(_reRectCount<2)
						{
							StartCoroutine(ReInit());
						}
						else
						{
							_reRectCount =0;
							slider.gameObject.SetActive(false);

							GameObject root = GameObject.Find("VocaCube");
							if (root != null)
							{
								root.SendMessage("showBottom", ht_output);
							}

							// VocaNumber destroy
							DestroyVocaItem();

							// 학원 scene에서 사항.
							GameObject study = GameObject.Find("06Study");
							if (study != null && ht_output != null)
							{
								study.BroadcastMessage("LoadNumber", ht_output);
							}

							saveFilename	= "";
						}
			        }
				}
				else if(result_yn.Equals("Y"))
				{
					StartCoroutine(DismissIndicator());

					yield return new WaitForSeconds(0.5f);

					// With TryAgain visible the result is not shown and recording is stopped
					// instead.
					if(!tryAgain.activeSelf)
					{
						SendMessageWithShowBottom();
					}else if(tryAgain.activeSelf){
						StopCoroutine("StartRec");
					}
				}
			}
			else
			{
				StartCoroutine(DismissIndicator());

				yield return new WaitForSeconds(0.5f);
				yield return StartCoroutine("showAlertWithMessage", result_message);
			}
		}
		else
		{
			StartCoroutine(DismissIndicator());
			SendMessageWithShowBottom();
		}
	}
	int _reRectCount = 0;

	// 슬라이드바
	void Update()
	{
		if(!isEnd)
		{
			// With recTime 3 at 60 frames per second each frame adds about 0.0056, filling the
			// slider in roughly three seconds.
			avg += Time.deltaTime/recTime;
			slider.value = avg;
		}
	}
	
	/// SendMessage with erased Score
	private void SendMessageWithShowBottom()
	{
		// Ends the attempt: stops recording, hides the slider, plays the score sound, passes
		// ht_output to VocaCube and the study scene and clears saveFilename.
		StopCoroutine("StartRec");

		slider.gameObject.SetActive(false);

		ScoreSoundPlay();
		
		GameObject root = GameObject.Find("VocaCube");
		if (root != null)
		{
			root.SendMessage("showBottom", ht_output);
		}
		
		// VocaNumber destroy
		DestroyVocaItem();
		
		//학원 scene 중점표시.
		GameObject study = GameObject.Find("06Study");
		if (study != null && ht_output != null)
		{
			study.BroadcastMessage("LoadNumber", ht_output);
		}
		
		// 단어 찍는곳
		saveFilename	= "";
	}

	/// <summary>
	/// Chooses an effect by score band, e.g. 85 plays the 80 sound and 1 to 59 plays the 50 sound;
	/// 0 or below plays nothing.
	/// </summary>
	private void ScoreSoundPlay()
	{
		if (avg_score >= 90)
		{
			SoundManager.PlaySound(Sound.EFF_STU_SP_90);
		}
		else if (avg_score >= 80)
		{
			SoundManager.PlaySound(Sound.EFF_STU_SP_80);
		}
		else if (avg_score >= 70)
		{
			SoundManager.PlaySound(Sound.EFF_STU_SP_70);
		}
		else if (avg_score >= 60)
		{
			SoundManager.PlaySound(Sound.EFF_STU_SP_60);
		}
		else if (avg_score >= 1)
		{
			SoundManager.PlaySound(Sound.EFF_STU_SP_50);
		}
	}
	
	private void showAlert(string msg)
	{
		// hash 정보.
		object[] target =
		{
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
		};

		PopupManager.AlertWindow(PopupManager.Hash(target));
	}

	/// <summary>
	/// Called from the no-microphone alert's OK button; freezes the slider and tells VocaCube to
	/// continue without speaking.
	/// </summary>
	private void SpeakPassOK()
	{
		isEnd = true;
		GameObject root = GameObject.Find("VocaCube");
		if (root != null)
		{
			root.SendMessage("noMicrophoneWithNextSeq");
		}
	}
	
	// 마이크로폰 받아옴.
	// string key in controller = Event_OK_Target
	// string key in controller = Event_OK_Message
	private void showAlertWithMessage(string msg)
	{
		object[] target =
		{
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", this.gameObject,
			"Event_OK_Message", "SpeakPassOK",
			"Set_Label", msg
		};
		
		PopupManager.AlertWindow(PopupManager.Hash(target));
	}

	private IEnumerator StartIndicator()
	{
		object[] target =
		{
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		};
		
		LoadingManager.IndicatorStart(LoadingManager.Hash(target));
		
		yield return null;
	}
	
	private IEnumerator DismissIndicator()
	{
		LoadingManager.IndicatorStop();
		yield return null;
	}
	
	/** 단어 학습 비우기	**/
	private void DestroyVocaItem()
	{
		// DestroyImmediate removes each vocaNumber-tagged object at once rather than at the end of
		// the frame.
		GameObject[] vocaNumber = GameObject.FindGameObjectsWithTag("vocaNumber");
		foreach(GameObject vocaItem in vocaNumber)
		{
			DestroyImmediate(vocaItem);
		}
	}
	
	// mp3 오픈이 끝나면 호출됨
	private void OnOpenFinished(object sender, EventArgs e)
	{
		if(gameObject.activeSelf)
		{
			// recTime becomes the MP3 length rounded to the nearest second plus one, e.g. 2.4 s
			// gives 3 and 2.6 s gives 4; a zero or negative length gives 1.
			mp3Length       = MP3Player.Length;
			if(mp3Length <= 0.0f)
			{
				recTime = 1;
			}
			else
			{
				recTime			= Mathf.RoundToInt(mp3Length) + 1;
			}
			MP3Player.Play();
		}
	}

	// ======================================================
	//	라이크 실행은 mp3의 플레이 사운드가 끝나면 호출되어야 함.
	// ======================================================
	private void OnPlayFinished(object sender, EventArgs e)
	{
		// Ignored while the object is inactive, since the handlers stay subscribed to static
		// events until OnDisable.
		if(gameObject.activeSelf)
		{
			StartCoroutine("StartNumber");
		}
	}

	private IEnumerator StartNumber()
	{
		// Shows StartNumbers[0..2] for 0.45 s each while the countdown sound plays, so the array
		// needs at least three sprites; then tweens the MP3 source's pitch and starts recording.
		this.beep = SoundManager.PlaySound(Sound.EFF_STU_SP_3_2_1);
		for (int i = 0; i < 3; ++i)
		{
			StartNumbers[i].enabled = true;
			yield return new WaitForSeconds(0.45f);
			StartNumbers[i].enabled = false;
		}

		// 숫자넘버와 마이크소리 겹침 방지 때문에 wait 재수정
		yield return new WaitForSeconds(0.2f);

		SoundManager.TweenPitchTo(mp3Source, 1, 0);
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine ("StartRec");
	}

	private AudioSource beep;
	private AudioSource mp3Source;

	private void OnDisable()
	{
		// Clears clips, stops the MP3 player and unsubscribes both handlers so the static events
		// no longer reach this component.
		if (audioSource != null)
		{
			audioSource.clip = null;

		}

		if (mp3Source != null)
		{
			mp3Source.Stop();
			mp3Source.clip = null;
		}

		MP3Player.Stop();
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
}

/*
 * Runs a short speaking exercise: an optional background clip plays, a three-two-one countdown
 * shows, one second is recorded from the microphone, and the samples are copied into a new mono
 * clip. A "VocaTutorial" object is then told through SendMessage to show either its bottom panel
 * or an incorrect-record message. Control passes through chained coroutines, StartMp3AndBeepSound,
 * StartNumber, StartRec and RecPlay, started by name, which lets ReRecord stop StartRec by name.
 * Update fills the slider while isStart is set. The count field, shared by RecPlay and
 * SpeechSaveComplete, makes the second attempt end the exercise.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VocaTutorialSpeak : MonoBehaviour
{
    public UISlider _slider;
    public UISprite[] StartNumbers;
    public AudioClip bgSound;
    
    // 인식률을 체크하기 위한 마이크용 AudioSource
    private AudioSource audioSource;

    // mp3 배경음을 위한 AudioSource
    private GameObject _audio;

    // recording and play audioClip
    private AudioClip recClip;
    private AudioClip playClip;

    // 마이크 설정
    private int PREQUENCY = 44100;
    /// <summary>
    /// Seconds of recording; it also sizes the sample buffer in RecPlay and divides the slider
    /// progress in Update.
    /// </summary>
    private int recTime = 1;
    private bool isStart;
    private float avg;
    private string saveFilename;
    private Hashtable ht_output;
    private int count;

    /// <summary>
    /// Resets attempt and progress state and appends the extension to the name, so "word1" becomes
    /// "word1.wav".
    /// </summary>
    private void Init(string filename)
    {
        count = 0;
        audioSource = GetComponent<AudioSource>();
        avg = 0;
        isStart = false;
        _slider.sliderValue = 0;
        saveFilename = filename + ".wav";
    }

    private IEnumerator StartMp3AndBeepSound()
    {
        // mp3 사운드 플레이
        if (bgSound != null)
        {
            // The background object is created once and replayed on later runs; OnDestroy removes
            // it.
            if (_audio == null)
            {
                _audio = PlayClipAtPoint(bgSound, Camera.main.transform.position, 1, 1);
            }
            else
            {
                _audio.GetComponent<AudioSource>().Play();
            }
        }

        yield return new WaitForSeconds(1f);
        yield return StartCoroutine("StartNumber");
    }

    private GameObject PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float pitch)
    {
        // The GameObject and its AudioSource stay in the scene after the clip ends, so the caller
        // keeps the returned object to play it again.
        GameObject _go = new GameObject();
        _go.transform.position = position;
        _go.AddComponent<AudioSource>();
        _go.GetComponent<AudioSource>().pitch = pitch;
        _go.GetComponent<AudioSource>().clip = clip;
        _go.GetComponent<AudioSource>().volume = volume;
        _go.GetComponent<AudioSource>().Play();
        return _go;
    }

    private IEnumerator StartRec()
    {
        bool enableAudio = false;
        
        if (Microphone.devices.Length > 0)
        {
            enableAudio = true;
        }

        if (enableAudio == true)
        {
            isStart = true;

            // 녹음 시작
            for (int i = 0; i < Microphone.devices.Length; i++)
            {
                // Devices are tried in order until one reports recording; audioSource.clip holds
                // the clip from the last device tried.
                audioSource.clip = Microphone.Start(Microphone.devices[i], false, recTime, PREQUENCY);
                if (Microphone.IsRecording(Microphone.devices[i]))
                {
                    break;
                }
            }
                    
            // 녹음 시간
            yield return new WaitForSeconds(recTime);
            
            // 녹음 종료
            Microphone.End(null);
            
            // Microphone.End(null) stopped the default device after recTime seconds; the recorded
            // clip is kept for RecPlay.
            recClip = audioSource.clip;

            yield return StartCoroutine("RecPlay");
        }
        else
        {
            SendMessageWithShowBottom();
        }
    }

    private IEnumerator RecPlay()
    {
        // Holds 44100 × recTime samples, 44100 for one second. GetData fills it from the start of
        // recClip, and the copy becomes a mono, non-streamed 44100 Hz clip.
        float[] waveWriteBuffer = new float[44100 * recTime];
        recClip.GetData(waveWriteBuffer, 0);
        playClip = AudioClip.Create("recFile", waveWriteBuffer.Length, 1, 44100, false, false);
        playClip.SetData(waveWriteBuffer, 0);

        // The loading indicator stays up for two seconds before the result is reported.
        StartCoroutine(StartIndicator());
        yield return new WaitForSeconds(2f);
        StartCoroutine(DismissIndicator());

        count++;
        
        // The first attempt sets count to 1 and shows the incorrect message; the second sets it to
        // 2 and shows the bottom panel.
        if (count == 2)
        {
            SendMessageWithShowBottom();
        }
        else
        {
            SendMessageWithIncorrectMsg();
        }
        
        yield return null;
    }

    private IEnumerator StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]
        {
            "Controller_Name",
            "Prefabs/LoadingIndicatorController"
        }));
        yield return null;
    }

    private IEnumerator DismissIndicator()
    {
        LoadingManager.IndicatorStop();
        yield return null;
    }

    private void createByteFile()
    {
        if (SaveToWav.Save(saveFilename, playClip))
        {
            // 현재 컨텐츠 루트 경로에 저장
            string contentsFilePath = Consts.contentsRootPath + "voca_record" + Path.DirectorySeparatorChar + saveFilename;
        
            // The WAV is read back and posted only if it exists under the contents root's
            // voca_record folder.
            if (System.IO.File.Exists(contentsFilePath))
            {
                FileStream fileStream = new FileStream(contentsFilePath, FileMode.Open, FileAccess.Read);
                byte[] bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, bytes.Length);
                fileStream.Close();
                        
                WWWForm wform = new WWWForm();
                wform.AddField("goods_code", "P000000606");
                        
                wform.AddField("chapter_code", "C000129231");
                wform.AddField("chap_sent_cd", "C000129232");
                // The file bytes travel with the three fixed form fields under the field name
                // "file".
                wform.AddBinaryData("file", bytes, saveFilename, "sound/wav");
            
                // Started by name with the form as its single argument.
                StartCoroutine("SpeechSaveComplete", wform);            
            }
        }

    }

    private IEnumerator SpeechSaveComplete(WWWForm postParameters)
    {
        WWW www = WWWFactory.createRecord("tp4025", postParameters);
        WWWRetry retry = new WWWRetry (www, "tp4025", postParameters);
        yield return StartCoroutine (WWWFactory.isCreateRecordResult (retry));
        www = retry.WWW;
        
        ht_output = JSonUtils.JSONStringToHashtable(www.text);
        var hashtable = ht_output;
        if (hashtable != null)
        {
            // A missing result_yn defaults to "Y", so a response without it counts as success.
            if (hashtable.getObject ("result_yn", "Y").ToString ().Equals ("N"))
            {
                count++;
                
                if (count == 2)
                {
                    SendMessageWithShowBottom();
                }
                else
                {
                    SendMessageWithIncorrectMsg();
                }
            }
            else if (hashtable.getObject ("result_yn", "Y").ToString ().Equals ("Y")) {
                SendMessageWithShowBottom();
            }
        }
    }

    private void SendMessageWithIncorrectMsg()
    {
        GameObject obj = GameObject.Find("VocaTutorial");

        if (obj != null)
        {
            obj.SendMessage("ShowIncorrectRecord");
        }
    }
    
    private void SendMessageWithShowBottom()
    {
        // Hides the progress slider and clears saveFilename once the exercise moves on.
        _slider.gameObject.SetActive(false);
        GameObject obj = GameObject.Find("VocaTutorial");

        if (obj != null)
        {
            obj.SendMessage("showBottom");
        }

        saveFilename = "";
    }

    private void ReRecord()
    {
        // Stops a running StartRec and resets progress, then replays the whole sequence from the
        // background clip.
        StopCoroutine("StartRec");
        avg = 0;
        isStart = false;
        _slider.sliderValue = 0;
        StartCoroutine("StartMp3AndBeepSound");
    }

    private IEnumerator StartNumber()
    {
        SoundManager.PlaySound(Sound.EFF_STU_SP_3_2_1);
        
        // StartNumbers needs at least three entries; each one shows for 0.45 seconds.
        for (int i = 0; i < 3; i++)
        {
            StartNumbers[i].enabled = true;
            yield return new WaitForSeconds(0.45f);
            StartNumbers[i].enabled = false;
        }
        
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine("StartRec");
    }

    private void Update()
    {
        if (isStart == true)
        {
            // Adds deltaTime / recTime each frame, so with recTime 1 at 60 fps about 0.0167 is
            // added per frame and the slider reaches about 1 after one second.
            avg += Time.deltaTime / recTime;
            _slider.sliderValue = avg;
        }
    }

    //위 방법은 Play Clip At Point에서 생성한 Game Object가 계속 남아있기 때문에 다른 방법을 써서 없애 줄 필요가 있다.
    //오브젝트를 하나 만들어두고 해당 오브젝트가 AudioSource를 Play()와 Stop()함수를 이용하도록 하면 거슬리는 Game Object를 지우지 않아도 된다.
    private void OnDestroy()
    {
        // Removes the background audio object that PlayClipAtPoint left in the scene.
        if (_audio != null)
        {
            Destroy(_audio);
        }
    }
}

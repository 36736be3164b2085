using UnityEngine;
using System.IO;

using System;
using System.Collections;
using UnityEngine.Networking; //web



public class MP3Player : MonoBehaviour
{ public bool makePersistent = true; // Inspector에서 설정 가능 DontDestroy 로 memory 에 로딩해놓을지 정하는 것 
  public static MP3Player Instance { get; private set; }
    void Awake()
    {
        // 기존 인스턴스가 존재하면 삭제
        if (Instance != null && Instance != this) { Destroy(Instance.gameObject); }
        
        Instance = this;
        if (makePersistent) { DontDestroyOnLoad(this.gameObject); }
    }
    
	
    #region Variable
    /// <summary>
    /// Pause writes this value, Open resets it to 0 and Play seeks to it.
    /// </summary>
    private static float pauseTime = 0; // 재생이 중단된 지점 저장
    
    #region Static변수 
    public static bool isPlaying = false;
	public static float Length = 0f;
    public static float CurrentPosition = 0f;
    #endregion
	
	#region Event핸들러 
    public static event System.EventHandler OnPlayFinished = null;
    public static event System.EventHandler OnOpenFinished = null;
    public static event System.EventHandler OnPlayError = null;
    #endregion
	
	private UnityWebRequest webRequest;
	
	#endregion



	
	#region AudioSource Wav Play
    private static AudioSource audioSource = null ;
    #endregion	
	
	#region play time 원복 method
    public static void OnPinch1x()
    {
        if(audioSource != null)
            audioSource.pitch = 1f;
    }
	#endregion	


	public static void Open ( string sFileName )
    {
        // 재생하고, Pause 상태 재생 지점 초기화
        // pause 상태의 재생을 처음부터 할려고하면
        // Open을 실행한다음 Play를 실행 해줘야 처음 부터 재생이 된다.
        Instance.SendMessage ("OpenFile", sFileName);		        
        	        
        // Reset after the load is queued, so the next Play starts from the beginning.
        pauseTime = 0; 
       
    }

    private void OpenFile(string sFileName)
    {
		string sFullName = sFileName;

        // audioSource 객체가 참조안된 상태면 새로만든다.
        if (audioSource == null)
        {
            // Takes the AudioSource already on the instance's object; none is added here.
            audioSource = Instance.gameObject.GetComponent<AudioSource>();
        }
		
        IEnumerator loadCoroutine = LoadAudioFromFile(sFullName);
        Instance.StartCoroutine(loadCoroutine);
    }

    private IEnumerator LoadAudioFromFile(string sFileName)
    {
        // Spaces become %20 so the path forms a valid file URL.
        UnityWebRequest www = UnityWebRequest.Get("file:///" + sFileName.Replace(" ", "%20"));
        
        using (www) // C#에서 using 구문은 IDisposable 인터페이스를 가진 객체의 사용을 종료시 리소스를 반환할 때 사용된다.
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                if (OnPlayError != null)
                {
                    OnPlayError(this, null);
                    yield return null;
                }
            }
            else
            {
                if (www.downloadHandler.data != null)
                {
                    audioSource.clip = NAudioPlayer.FromMp3Data(www.downloadHandler.data);
                }
                Length = audioSource.clip.length;

                if (OnOpenFinished != null)
                {
                    OnOpenFinished(this, null);
                }
            }
        }
    }

    public static void Play ()
    {		
        // Nothing plays until a file has loaded and set Length, or after Stop has reset Length to
        // 0.
        if(Length<=0f) {return;}

        if (audioSource != null)
        {
            audioSource.Play();
            // Seeks to the pause point after starting; the point is 0 after Open.
            audioSource.time = pauseTime;
        }

		isPlaying = true;
		
        Instance.InvokeRepeating ("CheckPlayFinished", 0f, 0.01f);
    }
	
	#region Further More
    public static void Pause ()
    {
        if (audioSource != null)
        {
            pauseTime = audioSource.time;
            audioSource.Pause();
        }

        isPlaying = false;
        Instance.CancelInvoke ("CheckPlayFinished");
    }
	#endregion Further More

    public static void Stop()
    {
        if (audioSource != null)
        {
            audioSource.Stop();
            audioSource.clip = null;
        }

        isPlaying = false;
        CurrentPosition = 0;
        Length = 0;

        if (Instance != null) { Instance.CancelInvoke("CheckPlayFinished"); }
    }

	#region Further More
    // OnPlayFinished 이벤트를 발생 시키는 함수
    private void CheckPlayFinished()
    {
        if (audioSource != null)
        {
            CurrentPosition = audioSource.time;
        }

        // The clip counts as ended when its time reaches Length. Stop then clears the clip and
        // zeroes the counters before OnPlayFinished is raised.
        if (CurrentPosition >= Length)
        {
            isPlaying = false;
            Instance.CancelInvoke("CheckPlayFinished");
            Stop();

            // OnPlayFinished 이벤트 발생 (해당 이벤트 핸들러가 있을 경우에만)
            OnPlayFinished?.Invoke(this, null);
			return ;
        }
        else if( CurrentPosition == 0)
        {
            bool invalidValue = audioSource != null && audioSource.isPlaying == false;
            if( invalidValue ){ Stop(); OnPlayFinished?.Invoke(this, null); }
            return ;
        }

        isPlaying = true;
    }
	#endregion
    
	#region Logger
    public void Logger(System.Exception x)
    { Logger(x.Message + "\r\n" + x.StackTrace); }

    /// <summary>
    /// Appends the text as one line to a log file under persistentDataPath. A failed write only
    /// goes to the Unity error log.
    /// </summary>
    public void Logger(string lines)
    {
        string logFilePath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath
            , "testEnglider2DebugLog.txt");
        
        try
        {
            using (StreamWriter writer = new StreamWriter(logFilePath, true))
            {
                writer.WriteLine(lines);
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("로그 파일 작성 실패: " + e.Message);
        }
    }
	#endregion
 
}

/*
 * Plays the pronunciation audio for a vocabulary listening step through MP3Player, then hands
 * control back to the VocaCube object with StartStudy05. Init reads the sound file names from the
 * passed Hashtable and builds the folder path from goods_code. It opens the first existing kate,
 * julie or paul file, or moves on at once when none exists. MP3Player's static events drive the
 * rest: OnOpenFinished starts playback after a short delay, and OnPlayFinished picks the next
 * voice by mode. While isReady is set, Update fills the slider by elapsed time over the track
 * length.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class VocaMissionListen : MonoBehaviour
{
	public UISlider slider;
	private float len;
	private float avg;
	private float playTime;
	private bool isReady;
	private bool isPause;
	private bool isTutorial;  
    private string fullPath;
    private string folderName;

    private string kate_sound;
    private string julie_sound;
    private string paul_sound;
    private string hyeryun_sound;
   

    private AudioSource mp3Source;    

    /// <summary>
    /// mode 1 means the first voice has played and the hyeryun voice is still due. The chain
    /// methods set 1 to 4, but OnPlayFinished only tells 1 apart from the rest.
    /// </summary>
    private int mode;
	private void Init(Hashtable ht)
	{
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;
		this.sliderInit();
		mode = 1;
		playTime = 0;
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();

		if (ValueManager.getInstance != null)
		{
			folderName = ValueManager.getInstance.hashValue ["goods_code"].ToString ();
		}

		kate_sound = ht.getObject ("kate_sound", "").ToString ();
		julie_sound = ht.getObject ("julie_sound", "").ToString ();
		paul_sound = ht.getObject ("paul_sound", "").ToString ();
		hyeryun_sound = ht.getObject ("hyeryun_sound", "").ToString ();

		fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar;
		
		string retSound = getSoundName();

		if (retSound != null)
		{soundPlay(retSound);}
		else
		{StartCoroutine("MoveToStudy05");}
	}

    //현재 파일 찾기
    private string getSoundName()
    {
        // Checks kate, then julie, then paul, and returns null when none of the three exists. The
        // hyeryun file is never picked here; it is tried after the first voice finishes.
        string retSound=null;
        //케이트
        if (File.Exists(fullPath + kate_sound))
        {
            return (fullPath + kate_sound);
        }
        //줄리
        else if (File.Exists(fullPath + julie_sound))
        {
            return (fullPath + julie_sound);
        }
        //폴
        else if (File.Exists(fullPath + paul_sound))
        {
            return (fullPath + paul_sound);
        }
        return retSound;
    }

    //사운드 파일 있는지 확인
    private bool isFile()
    {
        bool isfile = true;
        
        //저장소에 있는지 확인 
        if (	!File.Exists(fullPath + kate_sound)
				& !File.Exists(fullPath + julie_sound)
				& !File.Exists(fullPath + paul_sound)
				& !File.Exists(fullPath + hyeryun_sound)  )
        {
            isfile = false;
        }
        
        return isfile;
    }

    //소리 들려주기
	private void soundPlay(string sound_name)
	{
		MP3Player.Open(sound_name);
	}

	/// <summary>
	/// Fallback chain paul, julie, kate, hyeryun: each method opens its own file if present and
	/// otherwise calls the next. The last one starts MoveToStudy05, so a call always ends in either
	/// an open or the move on.
	/// </summary>
	private void PaulSound()
	{
		mode = 1;
		if (File.Exists(fullPath + paul_sound))
		{
			MP3Player.Open(fullPath + paul_sound);
		}
		else
		{
			JulieSound();
		}
	}
	
	private void JulieSound()
	{
		mode = 2;
		if (File.Exists(fullPath + julie_sound))
		{
			MP3Player.Open(fullPath + julie_sound);
		}
		else
		{
			KateSound();
		}
	}
	
	private void KateSound()
	{
		mode = 3;
		if (File.Exists(fullPath + kate_sound))
		{
			MP3Player.Open(fullPath + kate_sound);
		}
		else
		{
			HyeryunSound();
		}
	}
	
	private void HyeryunSound()
	{
		mode = 4;
		// The hyeryun voice plays only when the country code is KR; otherwise, or when its file is
		// absent, the step ends.
		if (File.Exists(fullPath + hyeryun_sound) && ValueManager.getInstance.OnCountryCode.Equals("KR"))
		{
			MP3Player.Open(fullPath + hyeryun_sound);
		}
		else
		{
				StartCoroutine("MoveToStudy05");
		}
	}
	
	private void SetPause(bool pause)
	{
		isPause = pause;
		if (isPause)
		{
			MP3Player.Pause();
		}
		else
		{
			MP3Player.Play();
		}
	}

	private void OnOpenFinished(object sender, System.EventArgs e)
	{
		if(this.gameObject.activeSelf)
		{
			len = MP3Player.Length;
			StartCoroutine(delayedPlay());
		}
	}

	private void OnPlayFinished(object sender, System.EventArgs e)
	{
		if(this.gameObject.activeSelf)
		{
			if (mode == 1)
			{	
				HyeryunSound();
			}
			else
			{	
				StartCoroutine(delayed());
			}
		}
	}

	private IEnumerator delayedPlay()
	{
		yield return new WaitForSeconds(0.5f);		
		sliderInit();
		isReady = true;
		MP3Player.Play();
	}

	private IEnumerator delayed()
	{
		yield return StartCoroutine(MoveToStudy05());
	}

	private IEnumerator WINPitchNVolume(int pitch)
	{
		PCMP3Player.PitchTo(pitch);
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(delayedPlay());
	}

	private IEnumerator controlPitchNVolume(float pitch)
	{
		SoundManager.TweenPitchTo (mp3Source,pitch,0);
		yield return new WaitForSeconds(0.3f);
		mp3Source.volume = 1;
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(delayedPlay());
	}

	private IEnumerator defaultPitch()
	{
		SoundManager.TweenPitchTo(mp3Source,1f,0f);
		yield return new WaitForSeconds(0.3f);
	}

	private void Update()
	{
		if(isReady)
		{
			playTime += Time.deltaTime;
			// avg grows by the share of the track each frame covers and reaches 1 after len worth
			// of time. With len 4 and 0.02-second frames it adds 0.005 per frame, 200 frames in
			// all.
			avg += Time.deltaTime / len;
			slider.value = avg;
		}
	}

	private void sliderInit()
	{
		avg = 0;
		slider.value = 0.0f;
	}

	IEnumerator MoveToStudy05()
	{
		isReady = false;
		yield return new WaitForSeconds(0.5f);
		
			GameObject Voca_CC = GameObject.Find ("VocaCube");
			if (Voca_CC != null) {
				Voca_CC.SendMessage ("StartStudy05");
			}
	}

	void OnDisable()
	{
		if (mp3Source != null) 
		{
			// Stopping, clearing the clip and unsubscribing keep later MP3Player events from
			// reaching this disabled component.
			mp3Source.Stop ();
			mp3Source.clip = null;
		}

		MP3Player.Stop ();
		MP3Player.OnOpenFinished -= this.OnOpenFinished;
		MP3Player.OnPlayFinished -= this.OnPlayFinished;
	}

}

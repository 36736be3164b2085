using UnityEngine;
using System.Collections;
using System.IO;
using com.timecontents.tp.client;
using UnityEngine.Video;

public class MovieTexturePlayer : MonoBehaviour {

	
	private VideoClip videoClip;
	
	private bool playBack;
	
	public GameObject PlayCloseBtn;

	void Start () {
		BattleSocketManager.ChangeChannelState(SessionStateType.M_PLAY);
		
		PlayCloseBtn.SetActive(false);
		
		// Scales the object and its collider to the screen in pixels, so the video covers the view
		// and taps anywhere reach it.
		transform.localScale = new Vector3(Screen.width, Screen.height, 1);
		GetComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
		
		VideoPlayer vp = gameObject.AddComponent<VideoPlayer>();
		AudioSource audioSrc = gameObject.AddComponent<AudioSource>();

		vp.playOnAwake = false;
		vp.clip = this.videoClip;
		vp.renderMode = VideoRenderMode.MaterialOverride;
		vp.targetMaterialRenderer = this.GetComponent<Renderer>();
		vp.targetMaterialProperty = "_MainTex";
		vp.audioOutputMode = VideoAudioOutputMode.AudioSource;
		vp.SetTargetAudioSource(0, audioSrc);
	}
	
	
	IEnumerator Play(string path)
	{
        if (path.EndsWith(".mp4"))
        {
            // A .mp4 path is swapped to a .ogv file with the same name.
            path = Path.ChangeExtension(path, ".ogv");
        }

		VideoPlayer vp = this.gameObject.AddComponent<VideoPlayer>();
		vp.url = path;//You can pass in $"file://path" to the "url" property.
		vp.Prepare();
		// Waits frame by frame until preparation is done before setting the output and playing.
		while(!vp.isPrepared){
			yield return null;
		}
		vp.isLooping = true;
		vp.renderMode = VideoRenderMode.MaterialOverride;
		vp.targetMaterialRenderer = this.GetComponent<Renderer>();
		vp.targetMaterialProperty = "_MainTex";

		vp.Play();
	}
	
	
	#region Click
	// Sent by MovieTextureClick: a tap on the movie pauses it and shows the play and close buttons.
	void OnMoviePause() {
		GetComponent<VideoPlayer>().Pause();
		PlayCloseBtn.SetActive(true);
	}

	void OnMoviePlay() {
		GetComponent<VideoPlayer>().Play();
		PlayCloseBtn.SetActive(false);
	}

	// Stopping sets playBack, so Update destroys the object once the video has stopped.
	void OnMovieStop() {
		GetComponent<VideoPlayer>().Stop();
		playBack = true;
	}
	#endregion
	
	#region	Foundation
	// Update is called once per frame
	void Update () {
		
		  VideoPlayer vp = GetComponent<VideoPlayer>(); 
		  if(playBack)
            {
				if (!vp.isPlaying)
                {
                    Destroy(gameObject);
                }
            }
	}
	#endregion
	
	#region OnDestroy
	void OnDestroy() {
		BattleSocketManager.ChangeChannelState(SessionStateType.M_IDLE);	
		
		if (Application.loadedLevelName == Scene.SC_TODO_CHK.Attribute())
		{
			GameObject controller = GameObject.FindGameObjectWithTag("TodoCheck");
			if (controller != null)
			{
				controller.SendMessage("VersionCheck", "tp1000");
			}
		}
		GameObject rootChapterList = GameObject.FindGameObjectWithTag("RootChapterList");
		if (rootChapterList != null)
		{
			rootChapterList.SendMessage("BGMPlay");
		}
	}
	#endregion
	
}

/*
 * Plays the intro movie only until it has once started: if the IntroMovieShowCheck preference
 * exists the object destroys itself, otherwise a VideoPlayer prepares movieUrl and loops it onto
 * this object's Renderer. Update marks the preference once playback starts and destroys the object
 * when playback stops; a click stops it.
 */
using UnityEngine; 
using System.Collections;
using UnityEngine.Video;
public class IntroMoviePlay_Standalone : MonoBehaviour {
    
    private WWW www;
    public string movieUrl = "http://movies.example/inputMovieName.ogv";
    private UnityEngine.Video.VideoClip videoClip;
    private float currentWaitTime;float waitTime =7;
    bool playBack = false; 
    IEnumerator Start ()
    {
        if(PlayerPrefs.HasKey("IntroMovieShowCheck")== true){
            Destroy(gameObject) ;
        }else if(PlayerPrefs.HasKey("IntroMovieShowCheck") == false)  
        {
            UnityEngine.Video.VideoPlayer vp = gameObject.AddComponent<UnityEngine.Video.VideoPlayer>();
            vp.url = movieUrl;
            vp.Prepare();
             
            // currentWaitTime grows in Update, so if preparing takes over seven seconds the object
            // is destroyed, ending this coroutine.
            while (!vp.isPrepared) {
                if(currentWaitTime > waitTime) 
                {
                    Destroy(gameObject) ;
                } 
                yield return null;
            }
            vp.isLooping = true;
            vp.renderMode = UnityEngine.Video.VideoRenderMode.MaterialOverride;
            vp.targetMaterialRenderer = GetComponent<Renderer>();
            vp.targetMaterialProperty = "_MainTex";
            vp.Play();
        }
    }
    void Update(){
         currentWaitTime += Time.deltaTime;
         var playableMovie = GetComponent<UnityEngine.Video.VideoPlayer>();
         if (playableMovie == null) return;
        	if(playableMovie.isPlaying  == true && PlayerPrefs.HasKey("IntroMovieShowCheck") == false) {
            	PlayerPrefs.SetInt("IntroMovieShowCheck",1); playBack = true;} 
        		// playBack is set only after playback was seen, so the object is not destroyed
        		// before the movie has started.
        		if(playBack == true && playableMovie.isPlaying ==false)
        	{
                Destroy(gameObject);
			}	
    }
    void OnMouseDown(){
        		var playableMovie = GetComponent<UnityEngine.Video.VideoPlayer>();
       			if(playableMovie.isPlaying  == true ){
            	playableMovie.Stop();}    
			}  
  
}

using UnityEngine;
using UnityEngine.UI;  //this is nessessary to access the UI text component

/// <summary>
/// Attach this script to a GameObject to constantly show the FPS.
/// Color coding:
/// Red >= 0 <= 30
/// Blue >= 30 <= 50
/// Green >= 50
/// </summary>
public class FPSIndicator : MonoBehaviour
{
	public float updateInterval = 0.3F;
	float accum = 0; // FPS accumulated over the interval
	int frames = 0; // Frames drawn over the interval
	float timeleft; // Left time for current interval
    Text indicator;

    public float IndicatorPositionX = .95f;//this is a ratio 0.95 is right 
    public float IndicatorPositionY = .95f;//0,0 is lower left 1,1 is upper right

    //controls whether or not DontDestroyOnLoad is applied to this object
    public bool makePersistent = true;

    void Awake()
    {
        //This could have been done on start but I left it here so its always on.
        if (makePersistent)
            DontDestroyOnLoad(this.gameObject);//the entire game object will remain in the world
    }

    void Start()
    {
        indicator = gameObject.AddComponent<Text>();//we add an instance of the UI.Text class to our gameobject

        //the text will be drawn starting at these coordinates which should be the upper right corner of the screen
        indicator.transform.position = new Vector3(IndicatorPositionX, IndicatorPositionY, 0);

        //we start off the timer at our set interval
        timeleft = updateInterval;
    }

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds up the instant fps scaled by timeScale; averaged over the frames in the interval
		// this gives the shown value.
		accum += Time.timeScale/ Time.deltaTime;
		++frames;
		
		// Checked every updateInterval seconds; 18 frames with an accum of 1080 show 60 and turn
		// green.
		if( timeleft <= 0.0 ) 
		{
			float fps = accum/frames;

			indicator.text = string.Format("{0:F0}", fps);
           
            if(fps >= 50)
                indicator.material.color = Color.green ;
            else if(fps >= 30)
                indicator.material.color = Color.blue ;
            else
                indicator.material.color = Color.red ;
            
			// The interval starts over here rather than carrying any overshoot into the next one.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}

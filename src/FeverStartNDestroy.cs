using UnityEngine;

public class FeverStartNDestroy : MonoBehaviour
{
	float beforeTime;
	// Use this for initialization
	void Start(){
		beforeTime = Time.time;
		// Slides 40 units left and fades out over 1.2 s, then the object is removed slightly
		// after, at 1.25 s.
		TweenPosition.Begin(this.gameObject,1.2f,new Vector3(gameObject.transform.localPosition.x-40f,0f,0f));
		TweenAlpha.Begin(this.gameObject,1.2f,0f,0f);
	}
	// Update is called once per frame
	void Update(){
		if(Time.time - beforeTime >= 1.25f){
			Destroy(gameObject);
		}
	}
}

/*
 * Floats its object 30 units up over 0.5 s while fading alpha to 0 over 1.5 s, then destroys it
 * 1.5 s after Start.
 */
using UnityEngine;

public class ComboStartNDestroy : MonoBehaviour
{
	float beforeTime;
	void Start(){
		beforeTime = Time.time;
		TweenPosition.Begin(this.gameObject,0.5f,new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y+30f,0f));
		TweenAlpha.Begin(this.gameObject,1.5f,0f,0f);
	}
	void Update(){
		if(Time.time - beforeTime >= 1.5f){
			Destroy(gameObject);
		}
	}

}

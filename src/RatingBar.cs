/*
 * Turns a UISlider value into a row of sprites with half steps and shows the score with one
 * decimal place. In the editor it also sizes the collider and spaces the sprites evenly.
 */
using UnityEngine;
using System.Linq;

public class RatingBar : MonoBehaviour {

	private string[] spriteNames = new []{"icon_leaf03", "icon_leaf02", "icon_view_leaf01"};
	private UISprite[] stars;
	private UILabel label;

	// Use this for initialization
	void Start () {
		init();
	}
	
	void init () {
		stars = GetComponentsInChildren<UISprite>().OrderBy(item => item.gameObject.name).ToArray();
		EventDelegate.Add(GetComponent<UISlider>().onChange, OnValueChanged);
		label = GetComponentInChildren<UILabel>();
	}
	
	private void OnValueChanged(){
		var slider = GetComponent<UISlider>();
		// For example, 0.65 gives ceil(6.5)=7, so 3 full sprites, the middle sprite at index 3 and
		// label 3.5. A value of 0.73 gives 8, so 4 full sprites and label 4.0.
		int fills = Mathf.CeilToInt(slider.value * 10) / 2;
		int halfOverlay = Mathf.CeilToInt(slider.value * 10) % 2;
		for(int i = 0; i < stars.Length; i++){
			if(i < fills){
				stars[i].spriteName = spriteNames[2];
			} else if (i == fills){
				stars[i].spriteName = spriteNames[halfOverlay];
			} else {
				stars[i].spriteName = spriteNames[0];
			}
		}
		label.text = (fills + halfOverlay * 0.5f).ToString ("F1");
	}
	
	void OnDrawGizmos(){
		init();
		var box = (BoxCollider) GetComponent<Collider>();
		box.size = new Vector3(box.size.x, stars[0].GetAtlasSprite().height, box.size.z);
		box.center = new Vector3(box.size.x * 0.5f, box.center.y, box.center.z);
		for( int i = 0; i < stars.Length; i++){
			stars[i].transform.localPosition = new Vector3(box.size.x * 0.1f * (2 * i + 1), 0, 0);
		}
	}
}

/*
 * Fits three cameras' viewports to the game area whose sizes QuestionSheet.Awake writes, anchored
 * to the right screen edge. The main and particle cameras sit at the bottom, and cameraInner sits
 * at the top.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	public static float gameAreaWidth;
	public static float gameAreaHeight;
	public static Vector2 gameAreaCenter;
	public static float gameAreaRatio;
	
	public Camera camera;
	public Camera cameraInner;
	public Camera particleCamera;
	public GameObject wall;

	void Awake() {
		gameAreaRatio = gameAreaWidth/gameAreaHeight;
		
		float ratio = gameAreaWidth/Screen.width;
		camera.rect = new Rect( 1-ratio, 0,  ratio, gameAreaHeight/Screen.height ); 

		particleCamera.rect = new Rect( 1-ratio, 0,  ratio, gameAreaHeight/Screen.height ); 

		cameraInner.rect = new Rect( 1-ratio, 1-gameAreaHeight/Screen.height, ratio, gameAreaHeight/Screen.height ); 
	}
	

}

/*
 * Draws a developer menu with IMGUI: a row of two language buttons, then a scroll view where each
 * developers entry shows a name label followed by buttons that load scenes asynchronously,
 * wrapping onto new rows at the screen edge.
 */
using System;
 
using UnityEngine; 

public class Inspection : MonoBehaviour { 
 	
    public Vector2 padding = new Vector2(20,20); 
  
 	public int buttonWidth = 160; 
 	public int buttonHeight = 50;
 	
 	public float between = 1;
  
 	private Vector2 scrollPosition = Vector2.zero;
    private float totalHeight = Screen.height;
    
    /// <summary>
    /// Each entry must have the form name/scene:scene, with a slash before the colon-separated
    /// scene names.
    /// </summary>
    public string[] developers;
    private string devName;
    private string[] scenes;
 
    private Vector2 startP;
    
    public string korean;
    
    void Start() { 
    	between *= buttonHeight;
    }
 
    void OnGUI() { 
    	startP = padding; 
    	 
    	GUI.Label(new Rect(startP.x,startP.y,buttonWidth,buttonHeight), "SYSTEM");
    	if(GUI.Button(new Rect(startP.x + buttonWidth + padding.x, startP.y,buttonWidth,buttonHeight), "English")) {
    		if(Localization.loadFunction != null) Localization.language = "English";
    	}
    	if(GUI.Button(new Rect(startP.x + 2*buttonWidth + 2*padding.x, startP.y,buttonWidth,buttonHeight), korean)) {
    		if(Localization.loadFunction != null) Localization.language = "Korean";
    	}
    	
    	// The scroll content height is the totalHeight left by the previous frame's layout.
    	scrollPosition = GUI.BeginScrollView(new Rect(0, 100, Screen.width-15, Screen.height-100), scrollPosition, new Rect(0, 0, 0, totalHeight));
    	for (int i = 0; i < developers.Length; i++) {
    		devName = developers[i].Split('/')[0];
    		scenes = developers[i].Split('/')[1].Split(':');
    		
    		GUI.Label(new Rect(startP.x,startP.y,buttonWidth,buttonHeight), devName);
    		
    		float beginX = startP.x;
    		for (int j = 0; j < scenes.Length; j++) {
    			startP.x += padding.x + buttonWidth;
    			// With buttonWidth 160, padding 20 and an 800-wide screen, buttons go to x 200,
    			// 380 and 560, and the fourth wraps back to 200 one row lower.
    			if(startP.x + buttonWidth + padding.x > Screen.width) {
    				startP.x = beginX + padding.x + buttonWidth;
    				startP.y += between + buttonHeight;
    			}
    			if(GUI.Button(new Rect(startP.x, startP.y,buttonWidth,buttonHeight), scenes[j])) {
		    		Application.LoadLevelAsync(scenes[j]);
		    	}
	    	}
	    	startP.x = beginX;
    		startP.y += between + buttonHeight;
    		totalHeight = startP.y;
		}
		GUI.EndScrollView();
    	
    }
} 

using UnityEngine; 

 public class Return : MonoBehaviour  { 
 	int buttonWidth = 100; 
 	int buttonHeight = 50; 
 	const string sceneToReturn = "Inspection";
 	public static Return Instance;
  
 	/// <summary>
 	/// Keeps one launcher button alive across scene loads; later copies destroy themselves.
 	/// </summary>
 	void Awake() {
 		// check for other instances of this script 
 		if ( (Instance != null) && (Instance != this) ) {
 			 Destroy ( gameObject ) ;
 			 return;
 		 }

 		// set the singleton instance to this instance
 		Instance = this;

 		// don't allow the instance to be destroyed
 		DontDestroyOnLoad ( gameObject ) ;
 	 }

 	void OnGUI() { 
 		// The return button is hidden while the launcher scene itself is loaded.
 		if(Application.loadedLevelName != sceneToReturn && GUI.Button(new Rect(Screen.width - buttonWidth,0,buttonWidth,buttonHeight), sceneToReturn)) { 
 			Application.LoadLevelAsync(sceneToReturn);
 		} 
 	} 
 } 

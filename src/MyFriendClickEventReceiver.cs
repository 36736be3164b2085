/*
 * Routes clicks on friend-list buttons to the scene object named MyFriend by SendMessage, choosing
 * the message from the inspector-set targetName. The VS, message, add and single-delete buttons
 * pass the text of their first child UILabel, which holds the member number. Toolbar buttons send
 * no argument, and CLOSE_BTN loads the main scene. Check boxes report changes through OnActivate
 * with the member number and checked state. If MyFriend is missing, a click only plays the sound.
 */
using UnityEngine;

public class MyFriendClickEventReceiver : MonoBehaviour {
	#region Variable
	public string targetName;
	
	//static variable
	private static string VS_BTN 		= "VS_BTN";
	private static string MSG_BTN 		= "MSG_BTN";
	private static string RECOMMEND_BTN	= "RECOMMEND_BTN";
	private static string NEW_BTN		= "NEW_BTN";
	private static string MY_BTN		= "MY_BTN";
	private static string MODIFY_BTN	= "MODIFY_BTN";
	private static string COPLETE_BTN	= "COPLETE_BTN";
	private static string DELETE_BTN	= "DELETE_BTN";
	private static string SELECT_BTN	= "SELECT_BTN";	
	private static string GRID_DELETE_BTN = "GRID_DELETE_BTN";
	private static string CLOSE_BTN	= "CLOSE_BTN";
	private static string SEARCH_BTN = "SEARCH_BTN";
	private static string PLUS_BTN = "PLUS_BTN";
	private static string MORE_BTN = "MORE_BTN";
	
	private static string USER_IMG = "USER_IMG";
	#endregion
	
	#region OnClick
	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		
		// The constant comes first in Equals, so a null targetName falls through every branch
		// instead of throwing.
		if(VS_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");
			
			if(controller != null){
				// GetComponentInChildren searches this object first, so a label on the button
				// itself wins over its children.
				controller.SendMessage("SendToVSMessage", this.gameObject.GetComponentInChildren<UILabel>().text);
			}
			
		}else if(MSG_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend"); 
			
			if(controller != null){
				controller.SendMessage("SendToMessage", this.gameObject.GetComponentInChildren<UILabel>().text);
			}
			
		}else if(PLUS_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");

			if(controller != null){
				controller.SendMessage("AddFriend", this.gameObject.GetComponentInChildren<UILabel>().text);
			}
			
		}else if(CLOSE_BTN.Equals(targetName))
		{
			// Skipped when no SceneManager exists.
			if(SceneManager.getInstance() != null){
				SceneManager.getInstance().LoadScene( Scene.SC_MAIN.Attribute(), true );
			}
			
		}else if(SEARCH_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");

			if(controller != null){
				controller.SendMessage("ShowSearchPanel");
			}
			
		}else if(MODIFY_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");
			if(controller != null){
				controller.SendMessage("OnModifyMode");
			}
			
		}else if(MY_BTN.Equals(targetName))
		{			
			GameObject controller = GameObject.Find("MyFriend");
			if(controller != null){
				controller.SendMessage("MyFriend");
			}
			
		}else if(NEW_BTN.Equals(targetName))
		{			
			GameObject controller = GameObject.Find("MyFriend");
			if(controller != null){
				controller.SendMessage("NewFriend");
			}
			
		}else if(RECOMMEND_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");

			if(controller != null){
				controller.SendMessage("RecommendFriend");
			}
			
		}else if(COPLETE_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");
			if(controller != null){
				controller.SendMessage("CompleteMode");
			}
			
		}else if(SELECT_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");
			if(controller != null){
				controller.SendMessage("AllSelect");
			}
			
		}else if(DELETE_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");

			if(controller != null){
				controller.SendMessage("ValidationCheckBox");
			}
		}else if(GRID_DELETE_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");
			if(controller != null){
				controller.SendMessage("DeleteOne", this.gameObject.GetComponentInChildren<UILabel>().text);
			}
			
		}else if(MORE_BTN.Equals(targetName))
		{
			GameObject controller = GameObject.Find("MyFriend");
			if(controller != null){
				controller.SendMessage("MORE");
			}
			
		}else if(USER_IMG.Equals(targetName))
		{
			
		}
	}
	#endregion
	
	#region OnActivate
	/// <summary>
	/// Every call reuses this one array. SendMessage delivers it synchronously, so the receiver
	/// sees the current values, but a receiver that keeps the array would see later overwrites.
	/// </summary>
	private object[] param = new object[2];
    public void OnActivate(bool isChecked)
    {
		string opponent_mmeber_no = gameObject.GetComponentInChildren<UILabel>().text;
		
		param[0] = opponent_mmeber_no;
		param[1] = isChecked;
		
       GameObject controller = GameObject.Find("MyFriend");		
		if(controller != null){
			// SendMessage passes a single argument, so the number and the flag travel together as
			// an object array.
			controller.SendMessage("AddArray", param);
		}		
    }
	#endregion
}

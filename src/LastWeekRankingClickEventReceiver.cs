/*
 * Routes clicks from buttons on the last-week ranking screen to the ranking controller. Each
 * instance holds a targetName set in the scene. OnClick plays the click sound, finds the object
 * tagged last_ranking_controller and sends it the message that matches that name; if no object has
 * the tag or the name matches no case, it does nothing more.
 */
using UnityEngine;

public class LastWeekRankingClickEventReceiver : MonoBehaviour
{
	private static string OK_BTN 			= "OK_BTN";
	private static string CLOSE_BTN 		= "CLOSE_BTN";
	private static string SELECT_BTN 		= "SELECT_BTN";
	private static string SELECT_HIDE_BTN 	= "SELECT_HIDE_BTN";
	private static string ALL_BTN 			= "ALL_BTN";
	private static string ACADEMY_BTN 		= "ACADEMY_BTN";
	private static string BATTLE_BTN 		= "BATTLE_BTN";
	public string targetName;
		
	void OnClick(){

		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		// Equals is called on the constant, so a null targetName fails every comparison instead of
		// throwing.
		if(OK_BTN.Equals(targetName))
		{
			// The controller is looked up on each click rather than cached; without a tagged
			// object the click only plays the sound.
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("closeOfThisWeek");
			}
		}
		else if(CLOSE_BTN.Equals(targetName))
		{
			// OK and CLOSE send the same message: closeOfThisWeek records a date and then closes
			// the screen.
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("closeOfThisWeek");
			}
		}
		else if(SELECT_BTN.Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("ShowMenu");
			}
		}
		else if(SELECT_HIDE_BTN.Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("HideMenu");
			}
		}
		else if(ALL_BTN.Equals(targetName))
		{
			// The three tab buttons map to the controller's World, Campus and Battle methods,
			// which return at once when that tab is already shown.
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("World");
			}
		}
		else if(ACADEMY_BTN.Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("Campus");
			}
		}
		else if(BATTLE_BTN.Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("Battle");
			}
		}
		else if("TAB01".Equals(targetName))
		{
			// TAB01 to TAB06 pass their position, 1 to 6, as the setTabColor argument.
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("setTabColor", 1);
			}
		}
		else if("TAB02".Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("setTabColor", 2);
			}
		}
		else if("TAB03".Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("setTabColor", 3);
			}
		}
		else if("TAB04".Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("setTabColor", 4);
			}
		}
		else if("TAB05".Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("setTabColor", 5);
			}
		}
		else if("TAB06".Equals(targetName))
		{
			GameObject rc 	     = GameObject.FindGameObjectWithTag("last_ranking_controller");
			if(rc != null) {
				rc.SendMessage("setTabColor", 6);
			}
		}
	}
}

/*
 * Maps each ranking-screen button, named by targetName, to one message for the
 * WeekRankingController object, except CLOSE_BTN, which loads the main scene. Scope buttons send
 * World, Campus or Battle, and filter buttons send ALL, VO, SENTENCE, LS or LISTEN. SELECT and
 * SELECT_HIDE open and close the filter menu, and ADD_BTN sends destroy, which clears the listed
 * rows. A click sound plays first on every click.
 */
using UnityEngine;
public class WeekRankingClickEventReceiver : MonoBehaviour{
	
	public string targetName;
	private static string WORLD_BTN = "WORLD_BTN";
	private static string ACADEMY_BTN = "ACADEMY_BTN";
	private static string BATTLE_BTN = "BATTLE_BTN";
	private static string ALL_BTN = "ALL_BTN";
	private static string VO_BTN = "VO_BTN";
	private static string SENTENCE_BTN = "SENTENCE_BTN";
	private static string LS_BTN = "LS_BTN";
	private static string LISTEN_BTN = "LISTEN_BTN";
	private static string CLOSE_BTN = "CLOSE_BTN";

	private static string SELECT_BTN = "SELECT_BTN";
	private static string SELECT_HIDE_BTN = "SELECT_HIDE_BTN";
	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		// Comparisons run from the constant, so a null targetName falls through every branch
		// without throwing.
		if (WORLD_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) 
			{
				gameObj.SendMessage("World");
			}
			
		}
		else if (ACADEMY_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("Campus");
			}
			
		}
		else if (BATTLE_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("Battle");
			}
			
		}
		else if (ALL_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				// Unlike the menu entries in MenuClickEventReceiver, these filter buttons send no
				// HideMenu first.
				gameObj.SendMessage("ALL");
			}
		}
		else if (VO_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("VO");
			}
			
		}
		else if (SENTENCE_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("SENTENCE");
			}
		}
		else if (LS_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("LS");
			}
		}
		else if (LISTEN_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("LISTEN");
			}
			
		}
		else if (CLOSE_BTN.Equals(targetName))
		{
			// The click does nothing here when SceneManager has no instance.
			if(SceneManager.getInstance() != null)
				SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}
		else if ("ADD_BTN".Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				// destroy removes the rows and the paging button without reloading, so the list
				// stays empty until the next load.
				gameObj.SendMessage("destroy");
			}
		}
		else if (SELECT_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("ShowMenu");
			}
		}
		else if (SELECT_HIDE_BTN.Equals(targetName))
		{
			GameObject gameObj = GameObject.Find("WeekRankingController");
			if (gameObj != null) {
				gameObj.SendMessage("HideMenu");
			}
		}

	}
}

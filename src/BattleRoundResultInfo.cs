/*
 * Fills one player's row of a battle round result panel from a Hashtable: it sets the name and
 * company labels, draws the score as digit sprites, and shows either the win particle or the lose
 * sprite. The profile and flag textures are requested by broadcasting the whole stored table, so
 * setData must store it first.
 */
using System.Collections;
using UnityEngine;

public class BattleRoundResultInfo : MonoBehaviour {
	public UITexture MemberProfile;
	public UILabel MemberName;
	public UITexture MemberFlag;
	public UILabel CompanyName;
	public GameObject MemberWinningRate;
	public GameObject WinParticle;
	public GameObject MemberScore;
	public GameObject LoseSprite;
	
	private Hashtable MemberInfo = null;
	
	/// <summary>
	/// The particle stays hidden until setData marks this member as the winner.
	/// </summary>
	void Awake(){
		WinParticle.SetActive (false);
	}
	
	void setData(Hashtable ht){
		MemberInfo = ht;
		SettingProfilePhoto (ht.getObject ("member_image", "").ToString ());
		SettingFlag (ht.getObject ("flag_image", "").ToString ());
		SettingNameLabel (ht.getObject ("member_name", "").ToString ());
		SettingCompanyNameLabel (ht.getObject ("company_name", "").ToString ());
		SettingWinningRate (ht.getObject ("score", "").ToString ());		
		SettingWinner (ht.getObject ("WinnerState", "N").ToString ());
	}

	void SettingProfilePhoto(string index){
		// An empty image value skips the profile load, but the flag load always runs.
		if (!string.IsNullOrEmpty (index)) {
			MemberProfile.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);    
		}
	}

	void SettingFlag(string index){
		MemberFlag.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);
	}

	void SettingNameLabel(string val){
		MemberName.GetComponent<UILabel> ().text = val;
	}

	void SettingCompanyNameLabel(string val){
		CompanyName.GetComponent<UILabel> ().text = val;
	}

	void SettingWinningRate(string score){
		var winNumWidth = MemberWinningRate.GetComponent<CommonNumberToSprite>().NumberToString(score,"");
		// The x offset is half the returned width minus 17; a width of 100 gives x = 33.
		winNumWidth = winNumWidth / 2.0f - 17.0f;
		MemberWinningRate.transform.localPosition = new Vector3 (winNumWidth, -5.0f, 0.0f);
	}

	void SettingWinner(string winner){
		// Only the exact string "Y" counts as a win; a missing key defaults to "N" and shows the
		// lose sprite.
		if (winner == "Y") {
			LoseSprite.GetComponent<UISprite> ().enabled = false;
			WinParticle.SetActive(true);
		} else {
			LoseSprite.GetComponent<UISprite> ().enabled = true;
			WinParticle.SetActive(false);
		}
	}
}

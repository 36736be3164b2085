/*
 * Loads terms, privacy text and company details with the tp1030 request at start, and moves on to
 * the main scene once both agreement flags are set and the tp1043 request succeeds. Start launches
 * OnDataSetting, which fills the labels, refits their colliders and hands company_info to the logo
 * texture. OnPrivateState and OnTermState are message receivers that store the two flags in shared
 * fields. Each one re-checks both flags and starts OnConditionCheck only when both are true. Both
 * requests show the loading indicator before sending and hide it once a response or error arrives.
 */
using UnityEngine;
using System.Collections;
using System;

public class ConditionSetting : MonoBehaviour {
	public UILabel Company_name;
	public UILabel Company_url;
	public UILabel TermAndCondition;
	public UILabel PrivatePolicy;
	public UITexture LogoTexture;
	/// <summary>
	/// Agreement flags written by OnTermState and OnPrivateState; both start false, so nothing is
	/// requested until each receiver has been sent true.
	/// </summary>
	bool _isTermState = false;
	bool _isPrivateState = false;



	// Use this for initialization
	private void Start () {
		StartCoroutine(OnDataSetting());
	}
	 
	IEnumerator OnDataSetting(){
		
		StartCoroutine("StartIndicator");

		WWW web = WWWFactory.create("tp1030");
		WWWRetry retry = new WWWRetry(web, "tp1030", (Hashtable)null);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		web = retry.WWW;
		
		// On a transport error the indicator is hidden first, because the throw ends the coroutine
		// and no later line would hide it.
		if (!string.IsNullOrEmpty(web.error))
        {

			StartCoroutine("StopIndicator");
			throw new Exception (web.error);
        }

		//POST Response 결과
		Hashtable responseHashTable = JSonUtils.JSONStringToHashtable(web.text);
		
		StartCoroutine("StopIndicator");
		
		
		// Any result_code other than "0000", including a missing one that falls back to "", leads
		// to the failure popup instead of filling the labels.
		if(responseHashTable.getObject ("result_code","").ToString ().Equals ("0000")){

	
			TermAndCondition.text = responseHashTable.getObject ("terms_of_serv","").ToString ();
			PrivatePolicy.text = responseHashTable.getObject ("privacy_txt","").ToString ();

			Hashtable component_infomation = responseHashTable ["company_info"] as Hashtable;
			Company_name.text= component_infomation.getObject("company_name","").ToString();
			Company_url.text= component_infomation.getObject("homepage_url","").ToString();

				// The collider is refitted to the label's new text bounds and pushed back along z
				// by a quarter unit per depth step, with zero z thickness; e.g. depth 3 moves it
				// back 0.75 units.
				int depth = NGUITools.CalculateNextDepth(TermAndCondition.gameObject);
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(TermAndCondition.transform);
				TermAndCondition.GetComponent<BoxCollider>().center = (Vector3)bounds.center + Vector3.back * (depth * 0.25f);
				TermAndCondition.GetComponent<BoxCollider>().size = new Vector3(bounds.size.x, bounds.size.y, 0);

				int PrivatePolicyDepth = NGUITools.CalculateNextDepth(PrivatePolicy.gameObject);
				Bounds PrivatePolicybounds = NGUIMath.CalculateRelativeWidgetBounds(PrivatePolicy.transform);
				PrivatePolicy.GetComponent<BoxCollider>().center = (Vector3)PrivatePolicybounds.center + Vector3.back * (PrivatePolicyDepth * 0.25f);
				PrivatePolicy.GetComponent<BoxCollider>().size = new Vector3(PrivatePolicybounds.size.x, PrivatePolicybounds.size.y, 0);

			

			LogoTexture.BroadcastMessage("LoadTextureFromFileOrWWW",component_infomation);
			}
		else{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
		}

	}



	void NetworkOKPressed(){
	}




	void OnPrivateState(bool isState){
		
		_isPrivateState = isState;
		OnConditionCheckAgree();
	}
	
	void OnTermState(bool isState){
		
		_isTermState = isState;
		OnConditionCheckAgree();
	}
	
	void OnConditionCheckAgree(){
		// Each call with both flags true starts a fresh tp1043 request, so turning one flag off
		// and on again sends another.
		if(_isPrivateState && _isTermState){
			StartCoroutine(OnConditionCheck());
		}
	}


	IEnumerator OnConditionCheck(){
		StartCoroutine ("StartIndicator");

		WWW web = WWWFactory.create("tp1043");
		WWWRetry retry = new WWWRetry(web, "tp1043", (Hashtable)null);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		web = retry.WWW;
		
		if (!string.IsNullOrEmpty(web.error))
		{
			
			StartCoroutine("StopIndicator");
			throw new Exception (web.error);
		}
		
		//POST Response 결과
		Hashtable responseHashTable = JSonUtils.JSONStringToHashtable(web.text);
		
		
		StartCoroutine("StopIndicator");
		
		
		if(responseHashTable.getObject ("result_code","").ToString ().Equals ("0000")) {

			if(SceneManager.getInstance()!=null)
				SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}


	}


	void showPopup(string msg){
		PopupManager.AlertWindow(PopupManager.Hash (
			"Controller_Name", "Prefabs/AlertWindowController"
			, "Set_Label", msg
			));
	}
	//로딩 인디케이터
	void StartIndicator(){
		LoadingManager.IndicatorStart(LoadingManager.Hash (
			"Controller_Name", "Prefabs/LoadingIndicatorController"
			
			));
	}
	
	void StopIndicator(){
		LoadingManager.IndicatorStop();
	}

}

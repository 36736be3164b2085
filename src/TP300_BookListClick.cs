/*
 * Handles taps on one book item or on its checkbox, choosing behaviour by targetName. A book tap
 * passes guards for edit mode, lock and payment, then either opens a video book's chapter list or
 * opens the detail window; a checkbox tap toggles its check mark. TP300_BookList sends
 * setBookListData and setBookPayState to set the item's label icon and payment state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static ExtensionMethods;

public class TP300_BookListClick : MonoBehaviour {

	public UISprite					booksIcn;
	/// <summary>
	/// Indexed as recommend, finish, sample by setBookListData.
	/// </summary>
	private string[] 				booksNames = new string[] {"library_list_book_label_recommend", "library_list_book_label_finish", "library_list_book_label_sample"};
	public string 					targetName;
	public GameObject				payYn;
	public UILabel					txt_mov_yn;

	void OnClick(){

		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		if(targetName == "BookList"){
			// Taps on the book are ignored while its checkbox is shown in edit mode.
			if(transform.Find("Checkbox").localScale.x > 0.5f){
				return;
			}
		
			// Locked books open the payment window instead.
			if(transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled){
				PopupManager.SelectWindowWithPayment(true);
				return;
			}
			
			// An unpaid book, shown by the active payYn object, does nothing on tap.
			if(payYn.active){
				return;
			}
			
			if(txt_mov_yn.text.Equals("Y")){
				ValueManager vm = ValueManager.getInstance;
				if(vm != null) {
					vm.hashValue["study_kind"]		= "mov";
					vm.hashValue["sentence_code"]	= "";
					vm.hashValue["goods_name"]		= gameObject.transform.Find("Label").GetComponent<UILabel>().text;
					vm.hashValue["goods_code"]		= gameObject.name;
					vm.hashValue["voca_yn"]	 		= "N";
					vm.hashValue["gram_yn"]	 		= "N";
					vm.hashValue["speak_yn"] 		= "N";
					vm.hashValue["lc_yn"]	 		= "N";
					vm.hashValue["dic_yn"]	 		= "N";
					vm.hashValue["svoca_yn"]	 	= "N";
					vm.hashValue["mov_yn"]	 		= "Y";
				}
				// The registration is started but not awaited; the chapter list opens right away.
				StartCoroutine("startMybookAdd", gameObject.name);
				CommonFunction cm		= new CommonFunction();
				cm.ChapterListGo();
				return;
			}
			
			// Consts.bDetailView stops a second detail window, and is set only when the window was
			// found.
			if(!Consts.bDetailView){
				
				Instantiate(Resources.Load("Prefabs/TP300_UIRootDetail")	as GameObject);
				
				GameObject targetObject = GameObject.FindGameObjectWithTag( "UIRootDetail");
				if(targetObject != null){
					targetObject.SendMessage("ShowDetailWindowInit", gameObject.name);
					Consts.bDetailView = true;
				}
			}
		}else if(targetName == "Checkbox"){
			UISprite _Checkmark		= transform.Find("Checkmark").GetComponent<UISprite>();
			if(_Checkmark.enabled){
				_Checkmark.enabled	= false;
			}else{
				_Checkmark.enabled	= true;
			}
		}
	}
	
	/// <summary>
	/// Priority is complete, then sample, then recommend: complete "N", sample "Y" and recommend
	/// "Y" show the sample label.
	/// </summary>
	void setBookListData(string[] IconState){
		if(IconState[0] == "Y"){
			booksIcn.enabled 	= true;
			booksIcn.spriteName	= booksNames[1];
		}else if(IconState[1] == "Y"){
			booksIcn.enabled 	= true;
			booksIcn.spriteName	= booksNames[2];
		}else if(IconState[2] == "Y"){
			booksIcn.enabled 	= true;
			booksIcn.spriteName	= booksNames[0];
		}else{
			booksIcn.enabled 	= false;
		}
	}

	void setBookPayState(Hashtable ht){

		// Unpaid books lose the lock overlay and show payYn instead; a missing pay_yn counts as
		// "N".
		if(ht.getObject("pay_yn","N").ToString().Equals("N")){
			if(transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled){
				transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled = false;
			}
			payYn.SetActive(true);
		}else{
			payYn.SetActive(false);
		}
		
		txt_mov_yn.text 					= ht.getObject("video_yn","N").ToString();

	}

	
	IEnumerator startMybookAdd(string sel_goods_code){
		Hashtable ht_Data 		= new Hashtable();
		ht_Data.Add("goods_code",  		 sel_goods_code); 
		
		WWW www = WWWFactory.create("tp3031", ht_Data);
		WWWRetry retry = new WWWRetry(www, "tp3031", ht_Data);
		yield return StartCoroutine(WWWFactory.isResult (retry));
		www = retry.WWW;
		if (!string.IsNullOrEmpty(www.error)) { 
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}
	}
	
	void NetworkOKPressed(){
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
			
		}
	}
	
}

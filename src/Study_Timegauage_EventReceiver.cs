/*
 * Routes a button click to the object tagged Study_TimeGauageAndPause. After playing the click
 * sound, it looks that object up and sends it one message, chosen by matching targetName against
 * fixed button names. The list and home buttons also navigate: list opens the mission list or the
 * chapter list, and home loads the main scene. If no tagged object is found, the click only plays
 * the sound.
 */
using UnityEngine;
using System;

public class Study_Timegauage_EventReceiver : MonoBehaviour 
{

	/// <summary>
	/// Set per button instance and compared case-sensitively with each name below. A value that
	/// matches none of them sends no message.
	/// </summary>
	public string targetName;

	void OnClick() {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		GameObject obj = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		
		if (obj != null)
		{
			if("btn_Pause".Equals(targetName)) 
			{
				obj.SendMessage("TimegauagePause");
			} 
			else if("btn_Replay".Equals(targetName)) 
			{
				obj.SendMessage("TimegauageReplay");
			} 
			else if("btn_List".Equals(targetName)) 
			{
				obj.SendMessage("TimegauageList");
                CommonFunction commFunc = new CommonFunction();
				
                // Any mission_seq other than "0" leads to the mission list. Exactly "0" falls back
                // to the chapter list through an instance of CommonFunction.
                if (ValueManager.getInstance.hashValue["mission_seq"].ToString() != "0")
                {
                    CommonFunction.MissionListGo();
                }
                else
                {
                  commFunc.ChapterListGo();
                }
                                
			}
			else if("btn_Home".Equals(targetName)) 
			{
				obj.SendMessage("TimegauageHome");
                                
                    // The main scene loads only when a SceneManager instance exists. The
                    // TimegauageHome message has already been sent either way.
                    if(SceneManager.getInstance() != null)
                    {
                        SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
                    }
			} 
			else if("btn_Report".Equals(targetName)) 
			{
				obj.SendMessage("TimegauageReport");
			} 

            else if ("btn_Question".Equals(targetName))
            {
                obj.SendMessage("TimegauageTutorial");
            }
            else if ("btn_Mode".Equals(targetName))
            {
                obj.SendMessage("TimegauageMode");
            }
			else if("btn_Item".Equals(targetName)) 
			{
				obj.SendMessage("TimegauageItem");
			} 
			
			//Exit 버튼
			else if("btn_Exit".Equals(targetName)) 
			{
				obj.SendMessage("TimegauagePauseExit");
			} 

            //오류신고 ok 버튼
            else if ("btn_ErrReportOK".Equals(targetName))
            {
                obj.SendMessage("TimagauageErrReportOK");
            }
		}
	}
}

/*
 * On wake, reads the study kind from ValueManager's shared hash and loads the scene for that study
 * type. For most types it first sends the player to a tutorial scene if the matching preference is
 * not "Y". Sentence study also depends on the mission sequence and the saved mode. A study kind
 * that matches no constant loads nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StudyManager : MonoBehaviour
{

	/// <summary>
	/// The values are compared case-sensitively with hashValue["study_kind"], so "Voca" would match
	/// no branch.
	/// </summary>
	public const string STUDY_TYPE_VOCA = "voca";
	public const string STUDY_TYPE_SENTENCE = "gram";
	public const string STUDY_TYPE_SPEAK = "speak";
	public const string STUDY_TYPE_LISTENING = "lc";
	public const string STUDY_TYPE_DICTATION = "dic";
	public const string STUDY_TYPE_SPEEDVOCA = "svoca";
	public const string STUDY_TYPE_MOVIE = "mov"; //톡선생님

	void Awake()
	{
		SwitchStudies();
	}

    /// <summary>
    /// Switches the studies.
	/// 해당 되는 문제 유형으로 보낸다
    /// </summary>
	private void SwitchStudies()
	{
		// This indexer reads "study_kind" directly, unlike DoVocabularyStudy, which uses get with
		// the default "0".
		string studyType = ValueManager.getInstance.hashValue["study_kind"].ToString();
		
		if (STUDY_TYPE_VOCA.Equals(studyType))
		{
			DoVocabularyStudy();

		}
		else if (STUDY_TYPE_SENTENCE.Equals(studyType))
		{
			// Any mission_seq other than the exact string "0" forces the basic sentence path,
			// whatever the saved mode.
			if(!ValueManager.getInstance.hashValue["mission_seq"].ToString().Equals("0"))
			{
				DoSentenceStudyBas();
				
			}
			else
			{
				// Only the exact stored value "EXPERT" chooses expert; an empty or unset mode goes
				// to basic.
				if(PlayerPrefs.GetString("SENTENCE_MODE").Equals("EXPERT"))
				{
					DoSentenceStudyExp();
				}
				else
				{
					DoSentenceStudyBas();
				}
			}
		}
		else if (STUDY_TYPE_SPEAK.Equals(studyType))
		{
			DoSpeakingStudy();
			
		}
		else if (STUDY_TYPE_LISTENING.Equals(studyType))
		{
			DoListeningStudy();
			
		}
		else if (STUDY_TYPE_DICTATION.Equals(studyType))
		{
			DoDictationStudy();
			
		}
		else if(STUDY_TYPE_SPEEDVOCA.Equals(studyType)){  
			DoSpeedvocaStudy();
		}
	}
	
	private void DoVocabularyStudy()
	{//단어 문제
		// A missing mission_seq defaults to "0", which gives the regular scene; for example "5"
		// parses to 5 and loads the mission scene.
		if(System.Int32.Parse(ValueManager.getInstance.hashValue.get("mission_seq", "0")) > 0)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_VC_MISSION.Attribute(), true);

		}else {
			SceneManager.getInstance().LoadScene(Scene.SC_VC.Attribute(), true);
		}
	}
	
	private void DoSentenceStudyExp()
	{//문장
		// The expert path checks SENTENCE_TUTORIAL_PLAYED, while the basic path checks
		// SENTENCE_BASIC_TUTORIAL_PLAYED; each records its own flag.
		if(!"Y".Equals(PlayerPrefs.GetString("SENTENCE_TUTORIAL_PLAYED")))
		{
			if(SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_SM_EXP_TUT.Attribute() , true);
			}
		}else{
			SceneManager.getInstance().LoadScene(Scene.SC_SM_EXP.Attribute() , true);
		}
	}
	
	private void DoSentenceStudyBas()
	{//문장 BASIC
		if(!"Y".Equals(PlayerPrefs.GetString("SENTENCE_BASIC_TUTORIAL_PLAYED")))
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SM_BAS_TUT.Attribute(), true);
			
		}else{
			SceneManager.getInstance().LoadScene(Scene.SC_SM_BAS.Attribute() , true);
		}
	}
	
	private void DoSpeakingStudy()
	{ //스피킹
		// Speaking has no tutorial check and always loads its single scene.
		SceneManager.getInstance().LoadScene(Scene.SC_SP.Attribute(), true);
	}
	
	private void DoListeningStudy()
	{//리스닝
		if(!"Y".Equals(PlayerPrefs.GetString("LISTENING_BASIC_TUTORIAL_PLAYED")))
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LISTENING_TUT.Attribute(), true);
			
		}else{
			SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute() , true);
		}
	}
	
	private void DoDictationStudy()
	{//받아쓰기
		if(!"Y".Equals(PlayerPrefs.GetString("DICTATION_BASIC_TUTORIAL_PLAYED")))
		{
			SceneManager.getInstance().LoadScene(Scene.SC_DT_TUT.Attribute(), true);
			
		}else{
			SceneManager.getInstance().LoadScene(Scene.SC_DT.Attribute() , true);
		}
	} 
	
	private void DoSpeedvocaStudy()
	{  //속뚫단
		if(!"Y".Equals(PlayerPrefs.GetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED")))
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO_TUT.Attribute(), true);
			
		}else{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute() , true);
		}
	}
	
	private IEnumerator SavePlayingLog(Hashtable ht_input)
	{
		WWW res;
		res = WWWFactory.create ("tp1053",ht_input); 
		WWWRetry retry = new WWWRetry(res,"tp1053",ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		res = retry.WWW;
		if (!string.IsNullOrEmpty(res.error)) throw new Exception(res.error);

	}
	
}

/*
 * Handles clicks on vocabulary tutorial buttons: each button's targetName picks which messages go
 * to the object tagged Voca_Tutorial, to hide the current step, show the next or start a study
 * stage. Names without EX serve the first tutorial pass and names with EX the second. Finishing
 * and skip buttons check ValueManager.strValues for TutorialAgain to choose between leaving to the
 * chapter list and the normal ending.
 */
using UnityEngine;

public class VocaTutorialClickEventReceiver : MonoBehaviour 
{
	/// <summary>
	/// Set per button; must match one of the names compared in OnClick exactly, since Equals here
	/// is case-sensitive.
	/// </summary>
	public string targetName;

	/// <summary>
	/// Plays the click sound for every press, even when targetName matches no branch; every branch
	/// sends nothing if no Voca_Tutorial object exists.
	/// </summary>
	void OnClick()
	{
		GameObject root = GameObject.FindGameObjectWithTag("Voca_Tutorial");

		// Play Sounds
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		if (targetName.Equals("NEXT_BTN00"))
		{
			if (root != null)
			{
				root.SendMessage("HiddenTitleLabel");
				root.SendMessage("ShowCube");
				// Step numbers are passed as strings; the receiving method on the tutorial root
				// interprets them.
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","1");
			}

			return;

		}else if (targetName.Equals("NEXT_BTN01"))
		{
			if(root != null)
			{
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","2");

			}

			return;
		}else if (targetName.Equals("NEXT_BTN02"))
		{
			if (root != null)
			{
				root.SendMessage("Change2RootCubeLabel");
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","3");
			}

			return;
		}
		// ======================================================
		//		1. 단어 학습 첫번째 진행시.
		// ======================================================
		else if (targetName.Equals("NEXT_BTN03"))
		{
			if (root != null)
			{
				root.SendMessage("Change2CubeLabel");
				// Hides tutorial step 3 and starts the first study stage.
				root.SendMessage("nextSequenceToTutorialHidden","3");
				root.SendMessage("StartStudy");
			}

			return;
		}else if (targetName.Equals("NEXT_BTN04"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","4");
				root.SendMessage("StartStudy02");
			}

			return;
		}else if (targetName.Equals("NEXT_BTN06"))
		{
			if (root != null)
			{
				root.SendMessage("Study03AudioPlay");
			}

			return;
		}else if (targetName.Equals("NEXT_BTN07"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","6");
				root.SendMessage("setEnableStudy05Btn",true);
			}

			return;
		}else if (targetName.Equals("NEXT_BTN09"))
		{
			if (root != null)
			{
				root.SendMessage("Study06RecPlay");
			}
			
			return;
		}else if (targetName.Equals("NEXT_BTN11"))
		{
            ///	튜토리얼 다시보기 단계인경우 마지막 학습 종료버튼이 교재보기를 처리하기위함.
			string again = "";
			// A missing ValueManager, a null strValues or any value other than TutorialAgain leads
			// to Study06End rather than the chapter list.
			if(ValueManager.getInstance !=null)
			{
				again 	    = ValueManager.getInstance.strValues;
			}
			
			if(again != null && again.Equals("TutorialAgain"))
			{
				if (root != null)
				{
					root.SendMessage("ExitTutorialWithChapterlist");
				}
			}else
			{
				if (root != null)
				{
					root.SendMessage("Study06End");
				}
			}			
			
			return;
		}
		else if (targetName.Equals("NEXT_BTN100"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","100");
				root.SendMessage("setEnableStudy04Btn",true);
				root.SendMessage("setEnableStudy05Btn",true);
			}
			
			return;
			
		}else if (targetName.Equals("NEXT_BTN101"))
		{
			// Nothing happens, not even hiding step 101, unless an object named _Study06 exists;
			// that object receives ReRecord.
			GameObject study = GameObject.Find("_Study06");
			if(study !=null)
			{
				if (root != null)
				{
					root.SendMessage("nextSequenceToTutorialHidden","101");
				}
				study.SendMessage("ReRecord");
			}
			
			return;
		}else if (targetName.Equals("SKIP_BTN"))
		{
			string again = "";
			if(ValueManager.getInstance !=null)
			{
				again 	    = ValueManager.getInstance.strValues;
			}
			
			// Same TutorialAgain check as the final buttons, but the normal case sends
			// ExitTutorial.
			if(again != null && again.Equals("TutorialAgain"))
			{
				if (root != null)
				{
					root.SendMessage("ExitTutorialWithChapterlist");
				}
			}else
			{
				if (root != null)
				{
					root.SendMessage("ExitTutorial");
				}
			}
			
			return;
		}



		// ======================================================
		//		2. 단어 학습 두번째 진행시.
		// ======================================================
		else if (targetName.Equals("NEXT_BTN_EX01"))
		{
			// Second-pass branches fall through to the end of OnClick instead of returning, with
			// the same effect.
			if (root != null)
			{
				root.SendMessage("HiddenTitleLabel");
				root.SendMessage("ShowCube");
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","2");
			}
		}else if (targetName.Equals("NEXT_BTN_EX02"))
		{
			if(root != null)
			{
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","3");
				
			}
		}else if (targetName.Equals("NEXT_BTN_EX03"))
		{
			if (root != null)
			{
				root.SendMessage("Change2RootCubeLabel");
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","4");
			}
		}else if (targetName.Equals("NEXT_BTN_EX04"))
		{
			if (root != null)
			{
				root.SendMessage("Change2CubeLabel");
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","5");
			}
		}else if (targetName.Equals("NEXT_BTN_EX05"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","5");
				root.SendMessage("StartStudy");
			}
		}else if (targetName.Equals("NEXT_BTN_EX06"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","6");
				root.SendMessage("setEnableStudy04Btn",true);
			}
		}else if (targetName.Equals("NEXT_BTN_EX07"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","7");
				// nextSequence receives an int here, unlike the string step numbers sent with the
				// other messages.
				root.SendMessage("nextSequence",9);
				root.SendMessage("ShowStudy02");
			}
		}else if (targetName.Equals("NEXT_BTN_EX08"))
		{
			if (root != null)
			{
				root.SendMessage("StartStudy05");
				root.SendMessage("nextSequenceToTutorialHidden","8");
			}
		}else if (targetName.Equals("NEXT_BTN_EX09"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","9");
				root.SendMessage("StartStudy02");
			}
		}else if (targetName.Equals("NEXT_BTN_EX10"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","10");
				root.SendMessage("nextSequence",12);
			}
		}else if (targetName.Equals("NEXT_BTN_EX12"))
		{
			if (root != null)
			{
				// Only plays study stage 3 audio; no step is hidden here.
				root.SendMessage("Study03AudioPlay");
			}
		}else if (targetName.Equals("NEXT_BTN_EX14"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","14");
				root.SendMessage("nextSequence",15);
			}
		}else if (targetName.Equals("NEXT_BTN_EX15"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","15");
				root.SendMessage("setEnableStudy05Btn",true);
			}
		}else if (targetName.Equals("NEXT_BTN_EX17"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToCurrentHiddenNextVisible","18");
			}
		}else if (targetName.Equals("NEXT_BTN_EX18"))
		{
			if (root != null)
			{
				root.SendMessage("nextSequenceToTutorialHidden","18");
				root.SendMessage("Study06RecPlay");
			}
		}
		else if (targetName.Equals("NEXT_BTN_EX20"))
		{
			///	튜토리얼 다시보기 단계인경우 마지막 학습 종료버튼이 교재보기를 처리하기위함.
			string again = "";
			// Mirrors NEXT_BTN11 for the second pass.
			if(ValueManager.getInstance !=null)
			{
				again 	    = ValueManager.getInstance.strValues;
			}
			
			if(again != null && again.Equals("TutorialAgain"))
			{
				if (root != null)
				{
					root.SendMessage("ExitTutorialWithChapterlist");
				}
			}else
			{
				if (root != null)
				{
					root.SendMessage("Study06End");
				}
			}
		}

	}
}

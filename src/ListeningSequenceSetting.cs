/*
 * Prepares the word labels for one listening stage and shows that stage's speed badge.
 * OnEachSequenceSetting reads five slash-separated speeds from the company option and counts the
 * words across all labels. It then picks the badge sprite and changes label states by stage. SEQ_2
 * turns words into dotted blanks, while SEQ_3 to SEQ_5 reveal random blanks in numbers that grow
 * with the word count. SEQ_6 reveals every label except SIMILAR and LINKING ones. The caller's
 * list is returned with its labels changed in place.
 */
using UnityEngine;
using System.Collections;

public class ListeningSequenceSetting : MonoBehaviour
{
	public UISprite SpeedImage;

	private ArrayList _labelData;
		
	private string[] _velocityData;

	public ArrayList OnEachSequenceSetting(ArrayList list, ListeningSequenceType type)
	{
		if(type != ListeningSequenceType.SEQ_2)
				SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);

		_labelData = new ArrayList();

		_velocityData = ExtensionMethods.getObject(ValueManager.getInstance.OnCompanyOption, "listening_speed", "").ToString().Trim().Split('/');
		// Anything other than exactly five parts falls back to 1.0 for every stage. For example,
		// "1.0/1.2/1.5" has three parts and so gets the fallback.
		if(_velocityData.Length != 5)
		{
				_velocityData = new string[5];
				for(int i = 0; i < _velocityData.Length; i++)
				{
						_velocityData.SetValue("1.0",i);
				}
		}
			
		// The caller's list itself is kept rather than copied, so OnHintSet and the return value
		// work on the same objects.
		_labelData = list;

		string tempStr;
		int wordCount;
				
		tempStr = "";
		foreach (GameObject go in _labelData)
		{
				tempStr += go.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text+" ";
		}
		tempStr = tempStr.Trim();
		wordCount = tempStr.Split(' ').Length;

		SpeedImage.spriteName = OnVelocitySetting(type);

		// SEQ_2 turns every label that is not SIMILAR, LINKING or LABEL into a DOTLINE blank.
		if(type == ListeningSequenceType.SEQ_2)
		{
				for(int i = 0; i < _labelData.Count; i++)
				{
						if((_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR &&
						   (_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING &&
						   (_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
						{
								(_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.DOTLINE);
								_labelData[i] = _labelData[i];
						}
				}
		}
		else if(type == ListeningSequenceType.SEQ_3)
		{
						// Reveal count by word count: 26 or more gives 4, 20 to 25 gives 3, 11 to
						// 19 gives 2, 6 to 10 gives 1, and fewer gives 0. For example, 18 words
						// reveals 2.
						if(26 <= wordCount)
						{
							 OnHintSet(4);
						}
						else if(20 <= wordCount)
						{
							 OnHintSet(3);
						}
						else if(15 <= wordCount)
						{
							 OnHintSet(2);
						}
						else if(11 <= wordCount)
						{
							 OnHintSet(2);
						}
						else if(6 <= wordCount)
						{
							 OnHintSet(1);
						}
						else
						{
							 OnHintSet(0);
						}
		}
		else if(type == ListeningSequenceType.SEQ_4)
		{
						// Same table as SEQ_3.
						if(26 <= wordCount)
						{
							 OnHintSet(4);
						}
						else if(20 <= wordCount)
						{
							 OnHintSet(3);
						}
						else if(15 <= wordCount)
						{
							 OnHintSet(2);
						}
						else if(11 <= wordCount)
						{
							 OnHintSet(2);
						}
						else if(6 <= wordCount)
						{
							 OnHintSet(1);
						}
						else
						{
							 OnHintSet(0);
						}
		}
		else if(type == ListeningSequenceType.SEQ_5)
		{
						// SEQ_5 gives 5 at 26 or more words and 4 at 20 to 25 words. It still
						// gives 1 below 6 words.
						if(26 <= wordCount)
						{
							 OnHintSet(5);
						}
						else if(20 <= wordCount)
						{
							 OnHintSet(4);
						}
						else if(15 <= wordCount)
						{
							 OnHintSet(2);
						}
						else if(11 <= wordCount)
						{
							 OnHintSet(2);
						}
						else if(6 <= wordCount)
						{
							 OnHintSet(1);
						}
						else
						{
							 OnHintSet(1);
						}
		}
		else if(type == ListeningSequenceType.SEQ_6)
		{
				// Needs a ListeningManager on this same GameObject.
				this.gameObject.GetComponent<ListeningManager>().CalbezoExplain.SetActive(true);

				for(int i = 0; i < _labelData.Count; i++)
				{
						if((_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR &&
						   (_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING)
						{
								(_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
								_labelData[i] = _labelData[i];
						}
				}
		}
					

		// Pulses the badge by half its scale over 0.5 seconds.
		iTween.PunchScale(SpeedImage.gameObject, iTween.Hash("x",0.5,"y",0.5,"time",0.5f));

		return _labelData;
	}

	/// <summary>
	/// Reveals up to hint randomly chosen labels by switching them from DOTLINE to LABEL. Only
	/// labels already in the DOTLINE state can be chosen.
	/// </summary>
	private void OnHintSet(int hint)
	{
			// A hint of zero leaves every blank hidden.
			if(hint == 0) return;
		
			ArrayList indexArr = new ArrayList();
			for(int i = 0; i < _labelData.Count; i++)
			{
					if((_labelData[i] as GameObject).GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.DOTLINE)
					{
							indexArr.Add(i);
					}
			}
				
			if(indexArr.Count > 0)
			{
					System.Random rg = new System.Random();
					// Fisher–Yates shuffle: step i swaps position i with a random position from i
					// to the end. The first hint indices are therefore a uniform random pick.
					for(int i = 0; i < indexArr.Count;i++)
					{
							var temp = indexArr[i];
							int randomIndex = rg.Next(indexArr.Count -i) + i;
							indexArr[i] = indexArr[randomIndex];
							indexArr[randomIndex] = temp; 
					}
						
					for(int i = 0; i < hint; i++)
					{
							// Nothing is revealed unless there are more blanks than hints. With
							// hint 3, four blanks reveal three, but three blanks reveal none, so
							// at least one blank always stays.
							if(indexArr.Count <= hint)
							{
									break;
							}
								
							int settingIndex = (int)indexArr[i];

							(_labelData[settingIndex] as GameObject).GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
							_labelData[settingIndex] = _labelData[settingIndex];
					}
			}
	}

	/// <summary>
	/// The sprite name for the speed badge; SEQ_1_1 to SEQ_1_3 use fixed speeds and the later stages
	/// read from the configured speeds.
	/// </summary>
	private string OnVelocitySetting(ListeningSequenceType type)
	{
			if(type == ListeningSequenceType.SEQ_1_1)
			{
					return "li_2_0";
			}
			else if(type == ListeningSequenceType.SEQ_1_2)
			{
					return "li_1_5";
			}
			else if(type == ListeningSequenceType.SEQ_1_3)
			{
					return "li_1_2";
			}
			else if(type == ListeningSequenceType.SEQ_2)
			{
					return OnVelocityArrayToString(_velocityData[0]);
			}
			else if(type == ListeningSequenceType.SEQ_3)
			{
					return OnVelocityArrayToString(_velocityData[1]);
			}
			else if(type == ListeningSequenceType.SEQ_4)
			{
					return OnVelocityArrayToString(_velocityData[2]);
			}
			else if(type == ListeningSequenceType.SEQ_5)
			{
					return OnVelocityArrayToString(_velocityData[3]);
			}
			else if(type == ListeningSequenceType.SEQ_6)
			{
					return OnVelocityArrayToString(_velocityData[4]);
			}

			// Any other stage type shows the 1.0 badge.
			return "li_1_0";
	}

	/// <summary>
	/// Only 2.0, 1.5, 1.4, 1.2 and 1.0 are recognised after trimming. Anything else, such as "1.3"
	/// or "2", shows li_1_0.
	/// </summary>
	private string OnVelocityArrayToString(string str)
	{
			if("2.0".Equals(str.Trim()))
			{
					return "li_2_0";
			}
			else if("1.5".Equals(str.Trim()))
			{
					return "li_1_5";
			}
			else if("1.4".Equals(str.Trim()))
			{
					return "li_1_4";
			}
			else if("1.2".Equals(str.Trim()))
			{
					return "li_1_2";
			}
			else if("1.0".Equals(str.Trim()))
			{
					return "li_1_0";
			}

			return "li_1_0";
	}
}

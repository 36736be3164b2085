/*
 * Shows a list of mission rewards one at a time. MissionClearReward takes the list, resets curIdx
 * and shows the first entry; each MissionClearDestroy then shows the next entry while any remain,
 * or else destroys this object and raises MissionRewardEnd. MissionClearDataSet hides every panel,
 * shows the one chosen by reward_stnd, and advances curIdx. Awake caches the panel children and
 * the card's starting sprite name, which serves as a template.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MissionReward : MonoBehaviour
{
    /// <summary>
    /// Static event, so subscribers must remove themselves, as Mission_ClickEvent does.
    /// </summary>
    public static event System.EventHandler MissionRewardEnd;

    private GameObject objCard;
    private GameObject objItem;
    private GameObject objPoint;
	private GameObject objMedal;
    private GameObject ribbonGroup;
    private GameObject background1;
    private GameObject background2;
    /// <summary>
    /// Captured in Awake before any replacement, so each card is built from the original name.
    /// </summary>
    private string charSpriteName;
	
	/// <summary>
	/// Index of the next entry to show; after entry k is shown it holds k + 1.
	/// </summary>
	private int		curIdx;

	private IList	arrList;

	void Awake()
    {
        Transform panel = transform.Find("UI Root (2D)/Camera/Anchor/Panel");
        objCard = panel.Find("RewardCard").gameObject;
        objItem = panel.Find("RewardItem").gameObject;
        objPoint = panel.Find("RewardPoint").gameObject;
        objMedal = panel.Find("RewardMedal").gameObject;
        ribbonGroup = panel.Find("RibbonGroup").gameObject;
        background1 = panel.Find("Sprite_BG").gameObject;
        background2 = panel.Find("Sprite_BG2").gameObject;
        charSpriteName = objCard.transform.Find("Character").GetComponent<UISprite>().spriteName;
    }

	void MissionClearDestroy()
	{
		// With 2 entries: MissionClearReward shows entry 0 and sets curIdx to 1; the first close
		// shows entry 1 (curIdx 2); the second close destroys the object and raises the event.
		if(arrList.Count > curIdx)
		{
			MissionClearDataSet();
		}
		else
		{
            // Destroy takes effect at the end of the frame, so the event below is still raised.
            Destroy(gameObject);

            if (MissionRewardEnd != null)
            {
                MissionRewardEnd(this, null);
            }
        }
	}

	void MissionClearReward(IList list)
	{
		curIdx = 0;
		arrList = list;

		MissionClearDataSet();
    }

	void MissionClearDataSet()
    {

		Hashtable data = new Hashtable();
		// The cast gives null if the entry is not a Hashtable; the new table above is replaced in
		// every case.
		data = arrList[curIdx] as Hashtable;

        // 01. 데이터셋
        string strMissionName   = data.getObject("mission_name", "").ToString();
        string strRewardStandard    = data.getObject("reward_stnd", "1").ToString();
        string strPoint         = data.getObject("point_score", "100").ToString();
        // reward_point, when present, overrides point_score, which defaults to 100.
        strPoint				= data.get("reward_point", strPoint);
        string strCharNum       = data.getObject("level_seq","0").ToString();
        string strMedalNum		= data.get("attend_medal", "1");

        // int.Parse throws on a non-numeric reward_stnd.
        int stndNum = int.Parse(strRewardStandard);
		// Everything is hidden first, because the previous entry's panels are still active.
		objCard.SetActive(false);
		objItem.SetActive(false);
		objPoint.SetActive(false);
		objMedal.SetActive(false);
        ribbonGroup.SetActive(false);
        background1.SetActive(false);
        background2.SetActive(false);
        
        // 02. 미션이름 표시
        ribbonGroup.transform.Find("MissionName").GetComponent<UILabel>().text = strMissionName;
        
        // 03. 미션 클리어 스토리지 셋팅
        if( data.ContainsKey("misssionClearKey") )
        {
			// The value stored under misssionClearKey becomes a PlayerPrefs key set to "Y".
			PlayerPrefs.SetString( "" + data.get("misssionClearKey", ""), "Y" );
        }

        switch(stndNum)
        {

			// The medal uses the second background and no ribbon. An attend_medal of 3 gives the
			// sprite dailymedal_big03.
			case 4:
				background2.SetActive(true);
				objMedal.transform.Find("Medal").GetComponent<UISprite>().spriteName = "dailymedal_big0" + strMedalNum;
				objMedal.SetActive(true);
                SoundManager.PlaySound(Sound.EFF_MIS_ITEM);
                break;

            // 카드
            case 3:
                background1.SetActive(true);
                ribbonGroup.SetActive(true);
                objCard.SetActive(true);
                SoundManager.PlaySound(Sound.EFF_MIS_ITEM);
                // Replaces every "0" in the original sprite name with the level number.
                objCard.transform.Find("Character").GetComponent<UISprite>().spriteName = charSpriteName.Replace("0", strCharNum);
                break;
            // 아이템
            case 2:
                background1.SetActive(true);
                ribbonGroup.SetActive(true);
                objItem.SetActive(true);
                SoundManager.PlaySound(Sound.EFF_MIS_ITEM);
                break;

            // 포인트
            case 1:
                background1.SetActive(true);
                ribbonGroup.SetActive(true);
                objPoint.SetActive(true);
                SoundManager.PlaySound(Sound.EFF_MIS_POT);
                // NumberToString returns the digits' width, and the row is then shifted to x =
                // width / 2 - 7.
                float width = GameObject.Find("CommonNumberToSprite").GetComponent<CommonNumberToSprite>().NumberToString(strPoint);
                GameObject.Find("CommonNumberToSprite").transform.localPosition = new Vector3(width / 2 - 7, GameObject.Find("CommonNumberToSprite").transform.localPosition.y, GameObject.Find("CommonNumberToSprite").transform.localPosition.z);
                break;

            // Any other standard only plays a sound and leaves every panel hidden.
            default:
                SoundManager.PlaySound(Sound.EFF_MIS_POT);
                break;
        }

		// Advanced after the display, so MissionClearDestroy compares the list length with the
		// next index.
		curIdx++;
    }
}

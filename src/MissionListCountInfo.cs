/*
 * Places the count box to the right of the date label and fills it with the mission count and the
 * number of unfinished chapters. MissionListController sends SetPosition first, then
 * SetMissionCountInfo.
 */
using System.Collections;

using UnityEngine;

public class MissionListCountInfo : MonoBehaviour
{
	private void SetPosition(UILabel label)
	{
		// The box's x is the label's x, plus the label's width, plus a 5-unit gap.
		transform.localPosition = new Vector3 (label.transform.localPosition.x + getLabelWidth (label) + 5, transform.localPosition.y, transform.localPosition.z);
	}
	
	private void SetMissionCountInfo(Hashtable countInfo)
	{
        UILabel labelInfo = transform.Find("CountInfo").GetComponent<UILabel>();
        // Remaining chapters are chap_count - complete_chap_count; for example 8 - 5 gives 3. Both
        // default to 1, so if both are missing the result is 0.
        labelInfo.text = Localization.Get("MISSION_LIST_LABEL_1", true) + ": " + countInfo.get("missionCount", "0") + " | " + Localization.Get("MISSION_LIST_LABEL_2", true) + ": " + (int.Parse(countInfo.get("chap_count", "1")) - int.Parse(countInfo.get("complete_chap_count", "1"))).ToString();
		
		Transform background = transform.Find ("Background");
		// The background is 50 wider than the text, and the label is then centred on half of that
		// width.
		background.GetComponent<UISprite>().width = (int)(getLabelWidth (labelInfo) + 50);
		
        labelInfo.transform.localPosition = new Vector3(background.GetComponent<UISprite>().width * 0.5f, labelInfo.transform.localPosition.y, labelInfo.transform.localPosition.z);
    }

	private float getLabelWidth(UILabel label)
	{
		return label.GetComponent<UILabel>().width;
	}
}

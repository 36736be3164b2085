/*
 * Fills a mission row from its record. The mission and goods names are cut with "..." when the
 * label shortens them, and a progress bar shows the clear and total chapter counts drawn as
 * sprites. The row then gets either a clear mark or a row of lit pass stars.
 */
using UnityEngine;
using System.Collections;

public class MissionListMissionItem : MonoBehaviour  {
	
	void SetDataForView(IDictionary data)
	{
		UILabel missionName = transform.Find("MissionName").GetComponent<UILabel>();
		missionName.text = data.get("mission_name",""); 
		// processedText is what the label can show, so a shorter value means the text was cut.
		if(missionName.text.Length > missionName.processedText.Length)
		{
			missionName.text = missionName.processedText+"...";
			missionName.width = missionName.width +20 ;
		}
		
		UILabel goodsName = transform.Find("GoodsName").GetComponent<UILabel>();
		goodsName.text = data.get("goods_name","");
		if(goodsName.text.Length > goodsName.processedText.Length)
		{
			goodsName.text = goodsName.processedText+"...";
			goodsName.width = goodsName.width +20 ;
		}
		
		// Missing counts default to "0"; int.Parse throws on text that is not a number.
		int currentCount = int.Parse(data.get("complete_chap_count","0"));
		int totalCount = int.Parse(data.get("chap_count","0"));
		SetChapterClearProgressBar(currentCount,totalCount);
		if(data.get("pass_yn","N") == "Y"){
			SetMissionClear();
		}else{
			SetPassMark(int.Parse(data.get("basic_starcount","0")));	
		}
		
	}
	
	void SetPassMark(int baseCount)
	{
		Transform passMark = transform.Find("PassMark");
		passMark.gameObject.SetActive(true);
		// Lights stars 1 through baseCount: 3 lights Star1 to Star3, and the others keep their
		// sprite.
		for(int index = 1 ; index <= baseCount ; index ++)
		{
			passMark.Find("Star"+index).GetComponent<UISprite>().spriteName= "ico_passmark_star_on";
		}
	}
	
	void SetMissionClear()
	{
		transform.Find("MissionClear").gameObject.SetActive(true);
	}
	
	void SetChapterClearProgressBar(int current , int total)
	{
		Transform progressBar = transform.Find("ProgressBar");
		// Rounds the ratio to one decimal, so 3 of 7 is 0.428, which becomes 0.4. A total of 0
		// gives NaN or infinity.
		progressBar.GetComponent<UISlider>().value = Mathf.Round((float)current/(float)total*10f)/10f;
		Transform totalCount = progressBar.Find("TotalCount");
		totalCount.GetComponent<CommonNumberToSprite>().NumberToString(total.ToString(),"");
		
		Transform division = progressBar.Find("Division");
		Transform numberGroup = totalCount.GetChild(totalCount.childCount-1);
		// Moves the divider left by the absolute value of x minus half the width minus 6, taken
		// from the total's last child sprite.
		division.localPosition =  new Vector3(division.localPosition.x-Mathf.Abs (numberGroup.localPosition.x-numberGroup.GetComponent<UISprite>().width*0.5f - 6),-2f,0f);
		division.gameObject.SetActive(true);
		
		Transform clearCount = progressBar.Find("ClearCount");
		clearCount.GetComponent<CommonNumberToSprite>().NumberToString(current.ToString(),"");
		clearCount.localPosition = new Vector3(division.localPosition.x-clearCount.Find("numberToImage").GetComponent<UISprite>().width*0.5f - 6,0f,0f);
	}
	
	
}

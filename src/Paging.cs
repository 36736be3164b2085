/*
 * Shows page counts and greys out the buttons that would leave the page range.
 */
using System.Collections;

using UnityEngine;

public class Paging : MonoBehaviour {
		
	public UILabel totalPageCount;
	public UILabel curPageCount;
	public UIButton nextButton;
	public UIButton prevButton;
	
	private int totalPage;
	private int curPage;

	private Hashtable htPage;
	
	private void setPagingStart(Hashtable ht) {
		htPage = ht;
				
		// Missing counts default to 1, and non-numeric text makes int.Parse throw.
		totalPage = int.Parse(htPage.getObject("totalPage", "1").ToString());
		curPage = int.Parse(htPage.getObject("curPage", "1").ToString());

		totalPageCount.text = totalPage.ToString();
		curPageCount.text = curPage.ToString();

		setPageButton();
	}
	
	private void setPageButton()  {
		
		if(curPage == 1) {
			prevButton.DisableButtonSprite();
		}else {
			prevButton.EnableButtonSprite();
		}
		
		// With one page, curPage 1 equals totalPage, so both buttons are disabled.
		if(curPage == totalPage) {
			nextButton.DisableButtonSprite();
		}else {
			nextButton.EnableButtonSprite();
		}
	}
}

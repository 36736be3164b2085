/*
 * Writes page text into two labels; setNextPage fills the TotalPage label.
 */
using UnityEngine;

public class PageController : MonoBehaviour {
	
	public UILabel CurrentPage;
	public UILabel TotalPage;
	
	private void setCurrentPage(string cPage) {
		CurrentPage.text = cPage;
	}
	private void setNextPage(string nPage) {
		TotalPage.text = nPage;
	}
}

using UnityEngine;

/// <summary>
/// Hides menu buttons when the company option is N, and hides library categories outside KR; a
/// missing option counts as Y.
/// </summary>
public class TypeManager : MonoBehaviour
{
	// main
	public GameObject MessageBtn; // 메인 메세지 버튼
	public Transform ShelfBGSprite; // 책장 벽
    public GameObject FriendSendMessage; // 친구요청 버튼
    public GameObject WWR_AllBtn; // 세계 주간 순위 범위 - 전체보기
	public GameObject WWR_AcademyBtn; // 세계 주간 순위 범위 - 우리 학원 보기
	public GameObject WWR_BattleBtn; // 세계 주간 순위 범위 - 놀기
	public GameObject LIB_btn_category_course; // 도서관 버튼(코스)
	public GameObject LIB_btn_category_test; // 도서관 버튼(테스트)

	private GameObject rc;	// rootController Object
	
	// main
	private void Awake(){
        MainObject();
        FriendListObject();
        WeeklyWorldRankingObject();
        LibraryCategory();
    }
    /* ---------------------------------------------------------- */
    /* 메인 */
    /* ---------------------------------------------------------- */
    private void MainObject(){

    	// 메인 메세지
    	if(ValueManager.getInstance.OnCompanyOption.getObject("use_message_yn", "Y").ToString().Equals("N") && MessageBtn != null){
    		MessageBtn.SetActive(false);
    		// The shelf is narrowed by 120 to close the gap left by the hidden message button.
    		ShelfBGSprite.localScale = new Vector3(1, ShelfBGSprite.localScale.y, ShelfBGSprite.localScale.z);
    		ShelfBGSprite.GetComponent<UISprite>().width -= 120;
    	}
    }
    /* ---------------------------------------------------------- */
    /* 친구 메세지 */
    /* ---------------------------------------------------------- */
    private void FriendListObject(){
    	if(ValueManager.getInstance.OnCompanyOption.getObject("world_friend_yn", "Y").ToString().Equals("N") && FriendSendMessage != null){
    		FriendSendMessage.SetActive(false);
    	}
    }
    /* ---------------------------------------------------------- */
    /* 세계 주간 순위 */
    /* ---------------------------------------------------------- */
    private void WeeklyWorldRankingObject(){
    	// Only WWR_AllBtn is null-checked, yet the battle and academy buttons must also be
    	// assigned.
    	if(ValueManager.getInstance.OnCompanyOption.getObject("world_rank_yn", "Y").ToString().Equals("N") && WWR_AllBtn != null){
    		WWR_AllBtn.SetActive(false);
    		// The battle button must take the academy position before the academy button moves,
    		// otherwise both would end in the same slot.
    		WWR_BattleBtn.transform.localPosition = WWR_AcademyBtn.transform.localPosition;
    		WWR_AcademyBtn.transform.localPosition = WWR_AllBtn.transform.localPosition;
    		// The academy tab becomes the selected one because the All tab is gone.
    		WWR_AcademyBtn.GetComponentInChildren<UISprite>().spriteName = "menu_campus_on";
    	}
    }
    /* ---------------------------------------------------------- */
    /* 도서관 카테고리 */
    /* ---------------------------------------------------------- */
    private void LibraryCategory(){
		// 대한민국만 강좌, 단원별이 보이게 되며, 나머지는 전부 숨김
		if(!ValueManager.getInstance.OnCountryCode.Equals("KR") && LIB_btn_category_course != null){
			// Only the course button is null-checked, yet the test button is hidden along with it.
			LIB_btn_category_course.SetActive(false);
			LIB_btn_category_test.SetActive(false);
    	}
    }
}

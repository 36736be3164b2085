/*
 * Stretches the battle popup's background pieces to the screen width and places the two player
 * panels symmetrically around the centre, once, in Start. Width is Screen.width ×
 * orthographicSize. Each background gets x scale 1, so its sprite width alone sets its size. The
 * info panels and their child medals are then positioned from that width.
 */
using UnityEngine;

// 대전 신청 팝업 위치 조정 Script
public class BattlePopupPosition : MonoBehaviour
{
    public Camera orthCamera;

    public GameObject topLeftBg;    // 상단 왼쪽 배경
    public GameObject topRightBg;   // 상단 오른쪽 배경
    public GameObject midBaseBg;    // 중간 바 배경
    public GameObject midWireBg;    // 중간 바 선 배경
    public GameObject botLeftBg;    // 하단 왼쪽 배경
    public GameObject botRightBg;   // 하단 오른쪽 배경

    public GameObject myInfo;           // 나 정보
    public GameObject rivalInfo;        // 상대 정보
    public GameObject rivalWaiting;     // 상대 대기 정보
    
    private float margin;

    private void Start()
    {
        // With 1080 px and size 1, width is 1080: the half pieces become 545 wide, the wire 1090
        // and the base 1190.
        float width = Screen.width * orthCamera.orthographicSize;

        Transform myLevelPanel = myInfo.transform.Find("LevelCharacter");
        Transform rivalWaitingPanel = rivalWaiting.transform.Find("WaitingCharacter");

        float halfMargin = 5f;

        // Resetting x scale to 1 keeps the pixel widths set below from being multiplied by an
        // earlier scale.
        topLeftBg.transform.localScale = new Vector3(1f, topLeftBg.transform.localScale.y, topLeftBg.transform.localScale.z);
        topLeftBg.GetComponent<UISprite>().width = (int)((width * 0.5f) + halfMargin);

        topRightBg.transform.localScale = new Vector3(1f, topRightBg.transform.localScale.y, topRightBg.transform.localScale.z);
        topRightBg.GetComponent<UISprite>().width = (int)((width * 0.5f) + halfMargin);

        midBaseBg.transform.localScale = new Vector3(1f, midBaseBg.transform.localScale.y, midBaseBg.transform.localScale.z);
        midBaseBg.GetComponent<UISprite>().width = (int)(width + (halfMargin * 2f) + 100);

        midWireBg.transform.localScale = new Vector3(1f, midWireBg.transform.localScale.y, midWireBg.transform.localScale.z);
        midWireBg.GetComponent<UISprite>().width = (int)(width + (halfMargin * 2f));

        botLeftBg.transform.localScale = new Vector3(1f, botLeftBg.transform.localScale.y, botLeftBg.transform.localScale.z);
        botLeftBg.GetComponent<UISprite>().width = (int)((width * 0.5f) + halfMargin);

        botRightBg.transform.localScale = new Vector3(1f, botRightBg.transform.localScale.y, botRightBg.transform.localScale.z);
        botRightBg.GetComponent<UISprite>().width = (int)((width * 0.5f) + halfMargin);

        // 0.5 왼쪽 구간(절대값).
        float widthHalf = (width * 0.5f);

        // 0.25 왼쪽 구간(절대값).
        float widthQuarter = (width * 0.25f);

        // The player panels sit 190 in from each edge, which is −350 and 350 for width 1080.
        myInfo.transform.localPosition = new Vector3(-(width * 0.5f) + 190, myInfo.transform.localPosition.y, myInfo.transform.localPosition.z);
        // The level panel is offset inside myInfo by a negative quarter width plus myInfo's
        // distance from the centre: −270 + 350 = 80.
        myLevelPanel.localPosition = new Vector3(-widthQuarter + Mathf.Abs(myInfo.transform.localPosition.x), myLevelPanel.transform.localPosition.y, myLevelPanel.transform.localPosition.z);
        rivalInfo.transform.localPosition = new Vector3(((width * 0.5f) - 190), rivalInfo.transform.localPosition.y, rivalInfo.transform.localPosition.z);

        rivalWaiting.transform.localPosition = new Vector3(widthHalf - 190, rivalWaiting.transform.localPosition.y, rivalWaiting.transform.localPosition.z);
        // Mirrors the level panel on the waiting side: 270 − 350 = −80.
        rivalWaitingPanel.localPosition = new Vector3(widthQuarter + (-rivalWaiting.transform.localPosition.x), rivalWaitingPanel.transform.localPosition.y, rivalWaitingPanel.transform.localPosition.z);

        float myinfo_x = myInfo.transform.localPosition.x;
        float rivalinfo_x = rivalInfo.transform.localPosition.x;

        // Updated Res
        myInfo.transform.Find("WeeklyMedal").transform.localPosition = new Vector3(Mathf.Abs(myinfo_x/2) -137 + 59, 437, -10);
        // The medals are mirrored too: with panels at ±350, my medal goes to 175 − 137 + 59 = 97
        // and the rival's to −97, both at fixed y 437 and z −10.
        rivalInfo.transform.Find("WeeklyMedal").transform.localPosition = new Vector3(-rivalinfo_x/2 +137 -59, 437, -10);
    }
}

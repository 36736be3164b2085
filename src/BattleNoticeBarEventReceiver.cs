using UnityEngine;

// 원도배 이벤트 처리 Script
// 버튼에 pressed Script 로 이용됨
public class BattleNoticeBarEventReceiver : MonoBehaviour
{
    public GameObject battelNoticeBar;  // 원도배 이벤트 발생 시 호출할 오브젝트
    public string targetName;           // 호출 메시지

    // 호출
    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        // Turns off the collider so a second tap cannot send a second accept or reject.
        BoxCollider boxCol = GetComponent<BoxCollider>();
        if (boxCol != null)
        {
            boxCol.enabled = false;
        }

        // 승낙 버튼 일때
        if ("ACCEPT_BTN".Equals(targetName))
        {
            if (battelNoticeBar != null)
            {
                // 원도배 승낙
                battelNoticeBar.SendMessage("OnAccept");
            }
        }
        // 거절 버튼 일때
        else if ("REJECT_BTN".Equals(targetName))
        {
            if (battelNoticeBar != null)
            {
                // 원도배 거절
                battelNoticeBar.SendMessage("OnReject");
            }
        }
    }
}

using UnityEngine;

// 대전 결과 화면의 버튼 이벤트 타입 Script
// 버튼에 pressed Script 로 이용됨
public class BattleResultEventReceiver : MonoBehaviour
{
    public string targetName;       // 버튼 명
    public UILabel targetNo;        // 대전 상대 고유번호.
    private GameObject root;        // 이벤트 발생시 호출 할 오브젝트

    // Click
    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        
        // 대전 이면
        if ("REMATCH_BTN".Equals(targetName))
        {
            root = GameObject.FindGameObjectWithTag("UIRoot");

            // root 오브젝트가 존재 하면
            if(root != null)
            {
                root.SendMessage("RematchStart", targetNo.text);

                // The whole result screen is destroyed after sending the rematch request.
                Destroy(transform.root.gameObject);
            }
        }
        
        // 닫기 버튼 이면
        else if ("CLOSE_BTN".Equals(targetName))
        {
            // LobbyRoot 오브젝트 존재
            GameObject lobby = GameObject.FindGameObjectWithTag("UIRoot");
            if(lobby != null)
            {
               // Assumes the UIRoot has a BattleLobby; otherwise this throws before the screen is
               // destroyed.
               lobby.GetComponent<BattleLobby>().StartLoadData();
            }

            Destroy(transform.root.gameObject);

            // The room is closed after the screen is destroyed.
            if(BattleSocketManager._room != null)
            {
                BattleSocketManager._room.Close();
            }
        }
        else if ("ROOM_CLOSE_BTN".Equals(targetName))
        {
            if( BattleSocketManager._room != null)
            {
                BattleSocketManager._room.Close();
            }
        }
    }
}

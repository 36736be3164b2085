using UnityEngine;

/// <summary>
/// 배틀에서 승리 시 black ink가 움직임
/// </summary>
public class BlackInkManager : MonoBehaviour
{

    void Start()
    {
        //잉크 닌자의 잉크를 뿌릴 때 발동함
        SoundManager.PlaySound(Sound.EFF_INK_ATTACK);

    }

}

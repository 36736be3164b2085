/*
 * On Start, widens a tip panel's background sprite to a width computed from the camera's
 * orthographic size times the screen width, minus the static time-gauge width and a margin on each
 * side. It then shifts the character, the next button and the text label by half of that change so
 * they keep their place against the new edges. timeGaugeWidth is static and read only here, so it
 * has to be assigned before Start runs.
 */
using UnityEngine;

public class TP300_ProgressPosition : MonoBehaviour
{
    public GameObject tipCharacter;
    public UISprite tipBackground;
    public UILabel tipContents;
    public UIButton tipBtnNext;
    public Camera orthoCamera;
    float orthoCameraSize;
    /// <summary>
    /// 角丸と他要素の間隔
    /// </summary>
    public float marginPixel = 5;
    /// <summary>
    /// Timeの大きさ
    /// </summary>
    public static float timeGaugeWidth;
    void Start()
    {
        orthoCameraSize = orthoCamera.orthographicSize;

        // レイアウト前の角丸の幅
        var openWidth = tipBackground.GetComponent<UISprite>().width;
        // カメラのサイズから角丸の幅と長さの再計算
        tipBackground.GetComponent<UISprite>().width = (int)((orthoCameraSize * Screen.width) - timeGaugeWidth - (marginPixel * 2));
        // The text label is always kept 450 units narrower than the background.
        tipContents.width = tipBackground.GetComponent<UISprite>().width - 450;
        // レイアウト前と後の差分算出
        float diff = (tipBackground.GetComponent<UISprite>().width - openWidth) * -0.5f;
        // 移動補正
        tipCharacter.transform.localPosition = new Vector3(tipCharacter.transform.localPosition.x + diff + 10,
                                                           tipCharacter.transform.localPosition.y,
                                                           tipCharacter.transform.localPosition.z);
        // The button moves the opposite way by the same half-change, with a further 20 to the
        // left.
        tipBtnNext.transform.localPosition = new Vector3(tipBtnNext.transform.localPosition.x - diff - 20,
                                                         tipBtnNext.transform.localPosition.y,
                                                         tipBtnNext.transform.localPosition.z);
        tipContents.transform.localPosition = new Vector3(tipContents.transform.localPosition.x + diff,
                                                          tipContents.transform.localPosition.y,
                                                          tipContents.transform.localPosition.z);
    }
}

/*
 * Shows the slider's 0–1 value as a rounded percentage through CommonNumberToSprite. For example,
 * 0.756 becomes "76" with a "%" suffix.
 */
using UnityEngine;
/// <summary>
/// 図書館・クラスルーム フォントサイズ用スライダー
/// </summary>
public class TP300_SliderListener : MonoBehaviour {
    CommonNumberToSprite numberToSprte;
    void Awake()
    {
        numberToSprte = GetComponent<CommonNumberToSprite>();
    }
    void OnSliderChange(float val)
    {
        numberToSprte.DontDestroyNumberToString(Mathf.RoundToInt(val * 100).ToString(), "%");
    }
}

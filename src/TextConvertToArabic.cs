using UnityEngine;

/// <summary>
/// 將文字轉換為阿拉伯文顯示
/// </summary>
public class TextConvertToArabic : MonoBehaviour
{

    // Use this for initialization
    void Start () {
		
        // Runs once at Start, so text set on the label later is not converted.
        gameObject.GetComponent<UILabel>().text =
            gameObject.GetComponent<UILabel>().text.ConvertToArabic();
    }
}

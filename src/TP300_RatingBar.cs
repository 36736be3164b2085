/*
 * Drives a row of leaf sprites and a number label from a UISlider. Start collects the child
 * sprites and subscribes to the slider's change event. Each change then shows whole and half
 * leaves in steps of 0.5. ReviewWriteStart instead sets a given count through CommonFunction and
 * ignores its flag.
 */
using System.Linq;
using UnityEngine;
/// <summary>
/// 図書館・クラスルーム ブック評価
/// </summary>
public class TP300_RatingBar : MonoBehaviour {
    private UISprite[] stars;
    private UILabel label;

    private string[] spriteNames = {
        "library_view_leaf_off",
        "library_view_leaf_half",
        "library_view_leaf_on"
    };

    void Start () {
        init();
    }


    public void ReviewWriteStart(float starcnt, UISprite[] stars,UILabel label, int flag)
    {
        CommonFunction.setStarRating(starcnt, stars);
        label.text = starcnt.ToString();
    }
    private void init()
    {
        // Sorting by GameObject name fixes which leaf each index refers to.
        stars = GetComponentsInChildren<UISprite>().OrderBy(item => item.gameObject.name).ToArray();
        EventDelegate.Add(GetComponent<UISlider>().onChange, OnValueChanged);
        label = GetComponentInChildren<UILabel>();
    }

    private void OnValueChanged()
    {
        var slider = GetComponent<UISlider>();
        // The slider value in tenths, rounded up, counts half-steps. For example, 0.65 gives 7, so
        // i1 = 3 full leaves and i2 = 1.
        int i1 = Mathf.CeilToInt(slider.value * 10) / 2;
        int i2 = Mathf.CeilToInt(slider.value * 10) % 2;

        for (int i = 0; i < stars.Length; i++)
        {
            if (i < i1)
            {
                stars[i].spriteName = spriteNames[2];
            }
            else if (i == i1)
            {
                // i2 picks the off sprite (0) or the half sprite (1) for the leaf just past the
                // full ones.
                stars[i].spriteName = spriteNames[i2];
                
            }
            else
            {
                stars[i].spriteName = spriteNames[0];
            }
        }
        // For example, i1 = 3 and i2 = 1 give "3.5".
        label.text = ( i1 + (i2 * 0.5f)).ToString("F1");
    }
}

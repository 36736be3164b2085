/*
 * Links to a video cell's border, labels and placeholder, used by TP406_ChapterListMovie for focus
 * and missing images.
 */
using UnityEngine;

public class TP406_VodItemSetting : MonoBehaviour {
    public GameObject Border;
    public GameObject ChapterName;
    public GameObject VodTitle;
    public GameObject NoImage;
}

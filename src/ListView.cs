using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// 章節清單資料設定
/// </summary>
public class ListView : MonoBehaviour
{
    public UIGrid TP406_ScrollPanel_Chapter_Grid = null;
    public UIDraggablePanel2 DragPanel;
    public int count;
    private IList _list;
    
    private List<float> _positionList;
    
    public void OnDataSetting(IList list)
    {
        _list = list;
        
        _positionList = new List<float>();

        // ListView總共幾筆
       
        count = list.Count;
        
        // 每行高度
        float rowHeight = TP406_ScrollPanel_Chapter_Grid.cellHeight;

        // 行數位置
        float positionY = 0f;

        // 大章節行數
        for (int i = 0; i < list.Count; i++)
        {
            // 大章節array hashtable
            var chapter = (list[i] as Hashtable);
            
            // 大章節設定大小
            float currentHeight = (float) Math.Ceiling(((ExtensionMethods.getObject(chapter, "sent_list", null) as IList).Count) / 5f) * rowHeight;
            
            // 章節資訊存入章節hashtable 目前畫面高度 - CurrentHeight : float ,  位置 - PositionY : float
            chapter.Add("CurrentHeight", currentHeight);
            chapter.Add("PositionY", positionY);

            _positionList.Add(positionY);
            positionY -= currentHeight;
        }
        
        //全高度加2行
        positionY += rowHeight * 2;
        
        // 高度限制
        if (positionY > 0)
            positionY = 0;
        
        DragPanel.Init(count,
            positionY,
            (item, index) =>
            {
                var chapter = (_list[index] as Hashtable);

                var chapterSents = (ExtensionMethods.getObject(chapter, "sent_list", null) as IList);

                // 大章節章節代號,章節號碼,目前高度,y座標
                item.Target.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code =
                    ExtensionMethods.getObject(chapter, "chapter_code", "").ToString();
                item.Target.GetComponent<TP406_SentenceMainGrid_New>().Chapter_no =
                    ExtensionMethods.getObject(chapter, "chapter_no", "").ToString();
                item.Target.GetComponent<TP406_SentenceMainGrid_New>().CurrentHeight =
                    (float) ExtensionMethods.getObject(chapter, "CurrentHeight", 0f);
                item.Target.GetComponent<TP406_SentenceMainGrid_New>().PositionY =
                    (float) ExtensionMethods.getObject(chapter, "PositionY", 0f);

                item.Target.GetComponent<TP406_SentenceMainGrid_New>().OnSubItemSet();
                
                // 大章節star sort 
                UISprite[] targetItemMainStar =
                    item.Target.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_StarCount")
                        .GetComponentsInChildren<UISprite>()
                        .OrderBy(sort => item.Target.name)
                        .ToArray();

                // 大章節有星星 = on / 沒有 = off
                for (int i = 0; i < targetItemMainStar.Length; i++)
                {
                    if (i < float.Parse(chapter["chapter_starcount"].ToString()))
                        targetItemMainStar[i].spriteName = targetItemMainStar[i].spriteName.ToString().Replace("_off", "_on");
                    else
                        targetItemMainStar[i].spriteName = targetItemMainStar[i].spriteName.ToString().Replace("_on", "_off");
                }


                // 大章節鎖
                UISprite[] targetChapMainLock =
                    item.Target.transform.Find("TP406_ChapterMain").Find("chapter_lock_main")
                        .GetComponentsInChildren<UISprite>();
                
                // 大章節按鈕
                UIButton[] targetChapMain =
                    item.Target.transform.Find("TP406_ChapterMain").GetComponentsInChildren<UIButton>();

                if (chapter["complete_yn"].ToString() == "N")
                {
                    ExtensionFunction.DisableButtonSprite(targetChapMain[0]);
                    targetChapMainLock[0].enabled = true;
                }
                else
                {
                    ExtensionFunction.EnableButtonSprite(targetChapMain[0]);
                    targetChapMainLock[0].enabled = false;
                }
                
                
                // 大章節高度所在位置
                Vector3 origPosition = Vector3.zero;
                var numbers = getNumber(index + 1);
                UISprite[] mainSprites =
                    item.Target.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber")
                        .GetComponentsInChildren<UISprite>();
                mainSprites[0].spriteName = numbers[0].ToString();
                mainSprites[1].spriteName = numbers[1].ToString();



                /* 小章節處理 */
                int count = item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems.Count;
                int index2 = 1;

                // 若新讀取資料較之前數量少
                if (chapterSents.Count < count)
                {
                    // 從結尾開始關閉
                    for (var i = (count - 1); i >= chapterSents.Count; i--)
                        (item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems[i] as GameObject).SetActive(false);
                }
                
                // 小章節 預設大小 
                foreach (Hashtable chap_sents in chapterSents)
                {
                    GameObject subitem;

                    // 若需要的子物件量大於原本子物件量 則產生新物件
                    if (index2 > count)
                    {
                        subitem = Instantiate(Resources.Load<GameObject>("Prefabs/TP406_ChapterSub")) as GameObject;
                        subitem.transform.parent = item.Target.transform.Find("TP406_SubGrid").transform;
                        subitem.transform.parent.localPosition =
                            new Vector3(subitem.transform.parent.localPosition.x, -5f,
                                subitem.transform.parent.localPosition.z); //設定位置
                        subitem.transform.localScale = Vector3.one; //設定比例

                        subitem.name = "TP406_ChapterSub_" + index2;

                        item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems.Add(subitem);
                    }
                    else
                    {
                        // 原物件
                        (item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems[index2 - 1] as GameObject).SetActive(true);
                        subitem = item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems[index2 - 1] as GameObject;
                    }

                    if (subitem != null)
                    {
                        //設定資料
                        subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_cd = (ExtensionMethods.getObject(chap_sents, "chap_sent_cd", "").ToString());
                        subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_no = (ExtensionMethods.getObject(chap_sents, "chap_sent_no", "").ToString());

                        // 小章節排序
                        UISprite[] subSprites =
                            subitem.transform.Find("chaptermain").Find("TP406_SubNumber")
                                .GetComponentsInChildren<UISprite>();

                        numbers = getNumber(Convert.ToInt32(index2));
                        subSprites[0].spriteName = numbers[0].ToString();
                        subSprites[1].spriteName = numbers[1].ToString();

                        // 小章節星星依排序依序排列
                        UISprite[] targetItemStar =
                            subitem.transform
                                .Find("chaptermain").Find("TP406_StarCount")
                                .GetComponentsInChildren<UISprite>()
                                .OrderBy(sort => subitem.gameObject.name)
                                .ToArray();

                        // 小章節有星星 = on / 沒有 = off
                        for (int i = 0; i < targetItemStar.Length; i++)
                        {
                            if (i < float.Parse(chap_sents["chapter_starcount"].ToString()))
                                targetItemStar[i].spriteName = targetItemStar[i].spriteName.ToString()
                                    .Replace("_off", "_on");
                            else
                                targetItemStar[i].spriteName = targetItemStar[i].spriteName.ToString()
                                    .Replace("_on", "_off");
                        }

                        // 小章節鎖
                        UISprite[] targetChapSubLock
                            = subitem.transform.Find("chapter_lock").GetComponentsInChildren<UISprite>();

                        // 小章節鎖Collider
                        BoxCollider[] targetChapCollider =
                            subitem.transform.Find("chapter_lock").GetComponentsInChildren<BoxCollider>();

                        if (targetChapSubLock != null && targetChapCollider != null &&
                            targetChapSubLock.Length != 0 && targetChapCollider.Length != 0)
                        {
                            BoxCollider targetBoxCollider =
                                targetChapCollider[0].GetComponent<Collider>() as BoxCollider;

                            if (chap_sents["complete_yn"].ToString() == "N")
                            {
                                // 小章節按鈕 
                                ExtensionFunction.DisableButtonSprite(((UIButton) subitem.transform
                                    .Find("chaptermain").GetComponent<UIButton>()));
                                targetChapSubLock[0].enabled = true;
                                targetBoxCollider.enabled = true;
                            }
                            else
                            {
                                // 小章節按鈕
                                ExtensionFunction.EnableButtonSprite(((UIButton) subitem.transform
                                    .Find("chaptermain").GetComponent<UIButton>()));
                                targetChapSubLock[0].enabled = false;
                                targetBoxCollider.enabled = false;
                            }
                        }

#if UNITY_EDITOR
                        Debug.Log("------subitem.transform.localPosition.y-------"+subitem.transform.localPosition.y);  
#endif
                        index2++;
                    }

                    origPosition = subitem.transform.localPosition;
                }
                
                Vector3 targetPlusLineVector3 =
                    item.Target.transform.Find("TP300_Img_viewbooktitle_line").transform.localPosition;
                item.Target.transform.Find("TP300_Img_viewbooktitle_line").transform.localPosition =
                    new Vector3(targetPlusLineVector3.x, origPosition.y - 72f, targetPlusLineVector3.z);

                item.Target.transform.Find("TP406_SubGrid").GetComponent<UIGrid>().Reposition();
            },

            (float position) =>
            {
                for (int i = 0; i < _positionList.Count; ++i)
                {
                    if (i > 0 && _positionList[i - 1] <= position && position > _positionList[i])
                        return i - 1;
                    else if (position > _positionList[i])
                        return i - 1;
                }
                return _positionList.Count - 1;
            },

            (float position) =>
            {
                for (int i = _positionList.Count - 1; i >= 0; --i)
                {
                    if (position < _positionList[i])
                        return i;
                }

                return _positionList.Count - 1;
            });

    }

    private String[] getNumber(int num)
    {
        String[] numbers = new string[2];

        if (num >= 10)
        {
            numbers[0] = "img_score_num" + num.ToString().Substring(0, 1);
            numbers[1] = "img_score_num" + num.ToString().Substring(1, 1);
        }
        else
        {
            numbers[0] = "img_score_num0";
            numbers[1] = "img_score_num" + num.ToString().Substring(0, 1);
        }

        return numbers;
    }
}

/*
 * Builds the item tray. On Start it parks the carrier 160 units below its shown position and
 * requests the player's items from the server with the "tp1111" request. It then creates one
 * MakeItemButton for each item with a nonzero count, lays the buttons out left to right and sizes
 * the background to fit. MoveUpEvent and MoveDownEvent tween the carrier between the shown and
 * hidden positions. ItemCountModify decrements a used item, removes its button at zero and lays
 * the rest out again through ItemPositionSetting. With no items, a single placeholder button is
 * shown; on network failure a popup's OK returns to the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gameitem_Setting : MonoBehaviour
{
    public Camera cameraOthSize;
    public GameObject itemBG;
    public GameObject itemCarrier;
    public GameObject ParticleCamera;
    /// <summary>
    /// Item rows from the server reply; each is a Hashtable holding item_count, item_seq and
    /// item_effect.
    /// </summary>
    private System.Collections.ArrayList arrHashList;
    private int iTotalItemCount;
    /// <summary>
    /// x of the next button; buttons start at 10 and are placed 110 apart.
    /// </summary>
    private float fItemPositionX;
    /// <summary>
    /// Holds buttons for real items only; the placeholder is never added, so ItemCountModify and
    /// ItemPositionSetting don't move or count it.
    /// </summary>
    private List<GameObject> _itemObject;
    private CommonFunction _commonfunction = new CommonFunction();

    private void Start()
    {
        // Hidden position, 160 below the shown one used by MoveUpEvent. With orthographicSize 1
        // and a 1280x720 screen, x = -640 + 150 = -490 and y = -360 + 80 - 160 = -440, while the
        // shown y is -280.
        itemCarrier.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 150, -cameraOthSize.orthographicSize * Screen.height / 2 + 80 - 160, 0);
        ParticleCamera.SetActive(false);
        itemBG.SetActive(true);
        // The item list is fetched asynchronously; buttons appear only once the request finishes.
        base.StartCoroutine(initItemData());
    }

    private void MoveUpEvent()
    {
        // ItemButton is looked up by tag; if it is missing, only the sprite swap is skipped and
        // the tray still rises.
        ParticleCamera.SetActive(false);
        GameObject obj = GameObject.FindGameObjectWithTag("ItemButton");
        if (obj != null)
        {
            UISprite bg = (UISprite)obj.transform.Find("Background").GetComponent<UISprite>();
            bg.spriteName = "btn_item_on";
        }
        TweenPosition tw = TweenPosition.Begin(itemCarrier, 0.2f, new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 150, -cameraOthSize.orthographicSize * Screen.height / 2 + 80, 0));
        tw.method = UITweener.Method.EaseInOut;
    }

    private void MoveDownEvent()
    {
        // Everything here, including the tween, runs only when an ItemButton-tagged object exists;
        // otherwise the carrier stays where it is.
        GameObject obj = GameObject.FindGameObjectWithTag("ItemButton");
        if (obj != null)
        {
            UISprite bg = (UISprite)obj.transform.Find("Background").GetComponent<UISprite>();
            bg.spriteName = "btn_item_off";
            ParticleCamera.SetActive(false);
            TweenPosition tw = TweenPosition.Begin(itemCarrier, 0.2f, new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 150, -cameraOthSize.orthographicSize * Screen.height / 2 + 80 - 160, 0));
            tw.method = UITweener.Method.EaseInOut;
        }
    }

    private IEnumerator initItemData()
    {
        Hashtable www1111 = new Hashtable();
        this.arrHashList = new ArrayList();
        _itemObject = new List<GameObject>();

        // Battle mode asks for item_type 2 with the battle service type; any other mode asks for
        // type 1 with the study kind mapped through SelStudyKind.
        if ("Battle".Equals(PlayerPrefs.GetString("PLAY_MODE")))
        {
            www1111.Add("item_type", "2");
            www1111.Add("chap_serv_type", ValueManagerBattle.Battle_Service_Type);
        }
        else
        {
            www1111.Add("item_type", "1");
            www1111.Add("chap_serv_type", _commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString()));
        }

        WWWRetry wwwRetry = new WWWRetry(WWWFactory.create("tp1111", www1111), "tp1111", www1111);
        // Waits for the retrying request to finish before reading the response.
        yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
        WWW www = wwwRetry.WWW;
        if (!string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            // Throwing ends this coroutine after the popup is shown, so no buttons are created.
            throw new Exception(www.error);
        }
        else
        {
            Hashtable hash = JSonUtils.JSONStringToHashtable(www.text);
            // Only result_code "0000" counts as success; anything else shows the failure popup and
            // lowers the tray.
            if (hash.getObject("result_code", "").ToString().Equals("0000"))
            {
                fItemPositionX = 10;
                arrHashList = hash["list"] as ArrayList;
                iTotalItemCount = 0;
                if (arrHashList.Count != 0)
                {
                    for (int i = 0; i < arrHashList.Count; i++)
                    {
                        Hashtable DataHashTable = arrHashList[i] as Hashtable;
                        // Items whose count is "0" get no button and don't add to the width.
                        if (!"0".Equals(DataHashTable["item_count"].ToString()))
                        {
                            iTotalItemCount++;

                            GameObject item;
                            item = Instantiate(Resources.Load("Prefabs/MakeItemButton")) as GameObject;
                            item.transform.parent = itemBG.transform.parent;
                            item.transform.localPosition = new Vector3(fItemPositionX, 5, -1);

                            ((UILabel)item.transform.Find("MakeItemButton").transform.Find("ItemCount").GetComponent<UILabel>()).text = DataHashTable.getObject("item_count", "0").ToString();
                            ((UILabel)item.transform.Find("MakeItemButton").transform.Find("ItemSeq").GetComponent<UILabel>()).text = DataHashTable.getObject("item_seq", "").ToString();
                            ((UILabel)item.transform.Find("MakeItemButton").transform.Find("ItemEffect").GetComponent<UILabel>()).text = DataHashTable.getObject("item_effect", "").ToString();
                            ((UISprite)item.transform.Find("MakeItemButton").transform.Find("ItemImage").GetComponent<UISprite>()).spriteName = ItemCodeToImage(DataHashTable.getObject("item_effect", "").ToString());
                            item.transform.localScale = new Vector3(1f, 1f, 1f);
                            fItemPositionX += 110;
                            // Count and sequence live only in the button's labels; ItemCountModify
                            // reads them back from there.
                            _itemObject.Add(item);
                        }
                    }
                    UISprite bgSpr = itemBG.GetComponent<UISprite>();
                    // The background fits the buttons: 3 items give 3 * 120 + 37 = 397.
                    bgSpr.width = iTotalItemCount * 120 + 37;
                    bgSpr.height = 140;

                    // Every item had count zero, so ItemPositionSetting, finding _itemObject
                    // empty, adds the placeholder and sets the width to 157.
                    if (iTotalItemCount == 0)
                    {
                        ItemPositionSetting();
                    }
                    else if ("Battle".Equals(PlayerPrefs.GetString("PLAY_MODE")))
                    {
                        // In Battle mode the tray opens by itself whenever there is at least one
                        // item.
                        BattleLobbyClickEventReceiver.isitemOnOff = true;
                        this.MoveUpEvent();
                    }
                }
                else
                {
                    // Empty list: one placeholder button with its count, image and number
                    // background hidden, giving a width of 1 * 120 + 37 = 157.
                    for (int i = 0; i < 1; i++)
                    {
                        iTotalItemCount++;
                        GameObject item = Instantiate(Resources.Load("Prefabs/MakeItemButton")) as GameObject;
                        item.transform.parent = itemBG.transform.parent;
                        item.transform.localPosition = new Vector3(fItemPositionX, 5, -1);
                        item.transform.Find("MakeItemButton").transform.Find("ItemCount").gameObject.SetActive(false);
                        item.transform.Find("MakeItemButton").transform.Find("ItemImage").gameObject.SetActive(false);
                        item.transform.Find("MakeItemButton").transform.Find("NumBG").gameObject.SetActive(false);
                        item.transform.localScale = new Vector3(1f, 1f, 1f);
                        fItemPositionX += 110;
                    }
                    UISprite bgSpr = itemBG.GetComponent<UISprite>();
                    bgSpr.width = iTotalItemCount * 120 + 37;
                    bgSpr.height = 140;
                }
            }
            else
            {
                // NetworkOKPressed on this object is the popup's OK handler.
                CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
                MoveDownEvent();
            }
        }
    }

    /// <summary>
    /// Called with the sequence of a used item. The count is parsed from the ItemCount label,
    /// reduced by one and written back; at zero the button is destroyed, dropped from _itemObject
    /// and the rest are laid out again.
    /// </summary>
    public void ItemCountModify(string itemSeq)
    {
        for (int i = 0; i < _itemObject.Count; i++)
        {
            GameObject item = _itemObject[i];
            if (itemSeq.Equals(((UILabel)item.transform.Find("MakeItemButton").transform.Find("ItemSeq").GetComponent<UILabel>()).text))
            {
                int iItemCount = int.Parse(((UILabel)item.transform.Find("MakeItemButton").transform.Find("ItemCount").GetComponent<UILabel>()).text);
                iItemCount--;
                if (iItemCount <= 0)
                {
                    NGUITools.Destroy(item);
                    _itemObject.RemoveAt(i);
                    // When the last button goes, this shows the placeholder.
                    ItemPositionSetting();
                }
                else
                {
                    ((UILabel)item.transform.Find("MakeItemButton").transform.Find("ItemCount").GetComponent<UILabel>()).text = iItemCount.ToString();
                }
            }
        }
        // In Study mode, using an item always closes the tray.
        if ("Study".Equals(PlayerPrefs.GetString("PLAY_MODE")))
        {
            Study_TimeGauage_Manager.isitemOnOff = false;
            MoveDownEvent();
        }
    }

    /// <summary>
    /// Lays out the buttons in _itemObject again from x 10 in steps of 110 and resizes the
    /// background, or adds a placeholder when none remain.
    /// </summary>
    private void ItemPositionSetting()
    {
        fItemPositionX = 10;
        if (_itemObject.Count > 0)
        {
            for (int i = 0; i < _itemObject.Count; i++)
            {
                _itemObject[i].transform.localPosition = new Vector3(fItemPositionX, 5, -1);
                fItemPositionX += 110;
            }
            UISprite bgSpr = itemBG.GetComponent<UISprite>();
            bgSpr.width = (int)(_itemObject.Count * 120 + 37);
            bgSpr.height = 140;
        }
        else
        {
            GameObject item = Instantiate(Resources.Load("Prefabs/MakeItemButton")) as GameObject;
            item.transform.parent = itemBG.transform.parent;
            item.transform.localPosition = new Vector3(fItemPositionX, 5, -1);
            item.transform.Find("MakeItemButton").transform.Find("ItemCount").gameObject.SetActive(false);
            item.transform.Find("MakeItemButton").transform.Find("ItemImage").gameObject.SetActive(false);
            item.transform.Find("MakeItemButton").transform.Find("NumBG").gameObject.SetActive(false);
            item.transform.localScale = new Vector3(1f, 1f, 1f);
            fItemPositionX += 110;
            UISprite bgSpr = itemBG.GetComponent<UISprite>();
            // The same width a single button gets from count * 120 + 37.
            bgSpr.width = 157;
            bgSpr.height = 140;
        }
    }

    private void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            // Loads the main scene; nothing happens if there is no SceneManager.
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }

    /// <summary>
    /// Maps an item_effect code to its sprite name; ITM007, ITM009 and unknown codes give an empty
    /// name.
    /// </summary>
    private string ItemCodeToImage(string itemEffect)
    {
        if ("ITM001".Equals(itemEffect))
        {
            return "ico_sharp_heart_off";
        }
        else if ("ITM002".Equals(itemEffect))
        {
            return "ico_sharp_time_off";
        }
        else if ("ITM003".Equals(itemEffect))
        {
            return "ico_sharp_jump_off";
        }
        else if ("ITM004".Equals(itemEffect))
        {
            return "ico_sharp_indiaink_off";
        }
        else if ("ITM005".Equals(itemEffect))
        {
            return "ico_sharp_reversal_off";
        }
        else if ("ITM006".Equals(itemEffect))
        {
            return "ico_sharp_earthquake_off";
        }
        else if ("ITM007".Equals(itemEffect))
        {
            return "";
        }
        else if ("ITM008".Equals(itemEffect))
        {
            return "ico_sharp_shield_off";
        }
        else if ("ITM009".Equals(itemEffect))
        {
            return "";
        }
        else if ("ITM010".Equals(itemEffect))
        {
            return "ico_sharp_point_off";
        }
        else if ("ITM011".Equals(itemEffect))
        {
            return "ico_sharp_double_off";
        }
        else
        {
            return "";
        }
    }

    private void showErrorPopup(string msg)
    {
		// PopupManager.Hash takes keys and values in alternating order.
		PopupManager.AlertWindow(PopupManager.Hash(new object[] {
			"Controller_Name",
			"Prefabs/AlertWindowController",
			"Sprite_OK",
			"COMMON_00_SD/btn_greenh106_bg",
			"Sprite_BG",
			"Bg_01_SD/img_popup_type03",
			"Set_Label",
			msg }));
    }	
}

/*
 * Uses an item from its button: the click reads the item sequence and effect from the child labels
 * ItemSeq and ItemEffect, sends the sequence as request tp1113 through WWWFactory with a retry
 * wrapper, and on result code 0000 applies the matching effect and has Gameitem_Setting update the
 * count. Failures show a network popup whose OK loads the main scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;


// item使用ボタンのイベントクラス
public class itemButtonEvent : MonoBehaviour
{ 
    Camera ParticleCamera;
    GameObject ParticlePref;
    GameObject itemCarrier;
    string strItemSeq;
    string strItemEffect;

    void Start()
    {
        // The carrier is looked up once, so an object tagged GameItemCarrier must exist when Start
        // runs.
        itemCarrier = GameObject.FindGameObjectWithTag("GameItemCarrier");
    }

    void OnClick() { 
        if ("Battle".Equals(PlayerPrefs.GetString("PLAY_MODE"))) {
            SoundManager.PlaySound(Sound.EFF_BATTLE_USE_ITEM);
        }


        strItemSeq = gameObject.transform.Find("ItemSeq").GetComponent<UILabel>().text;
        strItemEffect = gameObject.transform.Find("ItemEffect").GetComponent<UILabel>().text;
        // An empty sequence or effect label sends no request.
        if (string.IsNullOrEmpty(strItemSeq) || string.IsNullOrEmpty(strItemEffect))
            return;

        StartCoroutine(initItemData());
    }


    IEnumerator initItemData() { 
        // ======================wwwファクトリー開始====================== //
        Hashtable httpParams = new Hashtable();
        httpParams.Add("item_seq", strItemSeq);

        WWW www = WWWFactory.create("tp1113", httpParams);
        WWWRetry retryOb = new WWWRetry(www, "tp1113", httpParams);

        yield return StartCoroutine(WWWFactory.isResult(retryOb));
        www = retryOb.WWW;

        // A transport error shows the popup and then throws, which ends the coroutine.
        if (!string.IsNullOrEmpty(www.error)) {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            throw new Exception(www.error);
        }
        if (JSonUtils.JSONStringToHashtable(www.text)["result_code"].ToString() == "0000") {


            // Life plus one and time hold pass false as the third argument, black ink and
            // earthquake pass true; an unmatched effect applies nothing but ItemCountModify still
            // runs.
            if (strItemEffect.Equals(Item.ITEM_LIFE_PLUS_ONE.Attribute())) {
                ItemManager.UseItem(Item.ITEM_LIFE_PLUS_ONE, StudyType.All, false);//아이템이 주최한 effect 적용 
            } else if (strItemEffect.Equals(Item.ITEM_TIME_HOLD.Attribute())) {
                ItemManager.UseItem(Item.ITEM_TIME_HOLD, StudyType.All, false);//아이템이 주최한 effect 적용 
            } else if (strItemEffect.Equals(Item.ITEM_BLACK_INK.Attribute())) {
                ItemManager.UseItem(Item.ITEM_BLACK_INK, StudyType.All, true);//아이템이 주최한 effect 적용 
            } else if (strItemEffect.Equals(Item.ITEM_EARTHQUAKE.Attribute())) {
                ItemManager.UseItem(Item.ITEM_EARTHQUAKE, StudyType.All, true);//아이템이 주최한 effect 적용 
            }
            itemCarrier.GetComponent<Gameitem_Setting>().ItemCountModify(strItemSeq);
        } else {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }


        // ======================wwwファクトリー終了======================//
    }

    /// <summary>
    /// The popup is handed this method's name and this object; it loads the main scene only if a
    /// SceneManager instance exists.
    /// </summary>
    private void NetworkOKPressed() {
        if (SceneManager.getInstance() != null) {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }
}

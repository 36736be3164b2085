/*
 * Holds a snapshot of a game in progress and sends it, or a request to delete it, to the server.
 * SpeedVocaSaveData groups the word lists, incorrect indices, round, times, lives and remaining
 * count. SpeedVocaSaveDataConnect survives scene loads and runs one request per call through
 * WWWFactory with a retry wrapper. It destroys its own object half a second after the request
 * finishes, whatever the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedVocaSaveData
{
    public List<SpeedVocaWordInfo> WordInfo;
    public List<SpeedVocaWordInfo> R3WordInfo;
    public List<int> WordIncorrectList;
    public SpeedVocaManager.Round Round;
    public float TotalTime;
    public float CurrentTime;
    public int Life;
    public string Run_time;
    public int RemainWordCount;
    
    /// <summary>
    /// Lists start empty rather than null, so callers can add to them at once.
    /// </summary>
    public SpeedVocaSaveData()
    {
        WordInfo = new List<SpeedVocaWordInfo>();
        R3WordInfo = new List<SpeedVocaWordInfo>();
        WordIncorrectList = new List<int>();
    }
}

public class SpeedVocaSaveDataConnect : MonoBehaviour 
{
    private void Awake()
    {
        // Keeps the request running if the scene changes before it completes.
        DontDestroyOnLoad(this);
    }
    
    public void OnSaveData(Hashtable input, bool isRemove)
    {
        // For a delete, the input table is ignored and the request is built from stored values.
        if (isRemove)
        {
            StartCoroutine(OnDeleteSaveData());
            return;
        }
        StartCoroutine(OnConnect(input));
    }
    
    /**
     * @brief 중간점검
     */
    private IEnumerator OnConnect(Hashtable input)
    {
        WWW www = WWWFactory.create("tp4019", input);
        WWWRetry retry = new WWWRetry(www, "tp4019", input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        if (string.IsNullOrEmpty(www.error))
        {
            Hashtable resultData = JSonUtils.JSONStringToHashtable(www.text);
            if ("0000".Equals(resultData.getObject("result_code", "").ToString()))
            {
            }
        }
        // Runs on success or failure, so each object serves a single request.
        Destroy(gameObject, 0.5f);
    }

    private IEnumerator OnDeleteSaveData()
    {
        Hashtable input = new Hashtable();
        // goods_code and chapter_code fall back to empty strings when ValueManager has no such
        // entries.
        input.Add("chap_serv_type", "SVO");
        input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", "").ToString());
        input.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", "").ToString());
        WWW www = WWWFactory.create("tp4031", input);
        WWWRetry retry = new WWWRetry(www, "tp4031", input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        if (string.IsNullOrEmpty(www.error))
        {
            Hashtable resultData = JSonUtils.JSONStringToHashtable(www.text);
            if ("0000".Equals(resultData.getObject("result_code", "").ToString()))
            {
            }
        }
        Destroy(gameObject, 0.5f);
    }
}

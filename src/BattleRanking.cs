/*
 * Lists battle or chapter rankings in a grid of at most 20 reusable slots, with paging and a
 * polled online state for each listed member. SetBattleRank or SetChapterRank stores the rows and
 * a state tag, then calls SetRankData, which rebuilds the slots for page 1 and starts LoadData.
 * Page changes reuse the same slots through setPagingData. LoadData fetches member session states,
 * and SetMemberSessionState updates only the rows on the current page before starting LoadData
 * again three seconds later. Polling therefore runs until the coroutines are stopped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 대전 순위표 Script
public class BattleRanking : MonoBehaviour
{
    public UIGrid grid;                     // 대전 순위표들을 리스팅 할 Grid
    
    private GameObject itemBattleFriend;    // 대전 순위표 Prefab
    private string state;                   // 대전 순위표 타입
    
    public GameObject paging;
    public UIScrollBar scrollbar;
    
    private int PagingTotalCount = 0;       // 대전 페이지 수
    private int TotalCount = 0;             // 대전 순위표 갯수
    
    /// <summary>
    /// Kept as a float so the page-count division below rounds up instead of truncating.
    /// </summary>
    private float PagingCount = 20;         // 페이지 당 순위표 수
    private int PagingCurPage = 1;          // 대전 순위 현재 페이지

    private ArrayList rankDataHolder;       // 대전 순위표 정보

    private ArrayList arrRankList;          // 대전 순위 게임오브젝트
    public GameObject MyFriendAdd;

    // 세션 상태 갱신 타이머
    private int SessionRefreshTimer = 0;

    private bool RankFlag = false;
    // 대전 순위표 정보 셋팅
    private void SetBattleRank(ArrayList arr)
    {
        state = "battle";

        rankDataHolder = arr;

        SetRankData();
    }

    // 챕터 순위표 정보 셋팅
    private void SetChapterRank(ArrayList arr)
    {
        state = "chapter";
        rankDataHolder = arr;

        SetRankData();
    }

    // 순위표 정보 셋팅.
    void SetRankData()
    {
        // Slots from the previous list are destroyed before new ones are made.
        if (arrRankList != null)
        {
            for (int i = 0; i < arrRankList.Count; i++)
            {
                Destroy((GameObject)arrRankList[i]);
            }
        }

        // Halts the running poll loop, so only the one started at the end of this method remains.
        StopAllCoroutines();

        itemBattleFriend = Resources.Load("Prefabs/Item_Battle_Friend") as GameObject;

        TotalCount = rankDataHolder.Count;
        // With 45 rows, 45 / 20 = 2.25 rounds up to 3 pages; an empty list gives 0 pages.
        PagingTotalCount = Mathf.CeilToInt(rankDataHolder.Count / PagingCount);
        PagingCurPage = 1;

        paging.SetActive(false);

        arrRankList = new ArrayList();
        int count = 0;

        foreach (Hashtable item in rankDataHolder)
        {
            if (count >= PagingCount)
                break;

            // Each row carries the list type into the slot's SettingData.
            item["state"] = state;

            GameObject objSlot = Instantiate(itemBattleFriend) as GameObject;

            // Two-digit names "00" to "19" keep the slot names in the same order as the rows.
            if (count < 10)
            {
                objSlot.name = "0" + count.ToString();
            }
            else
            {
                objSlot.name = count.ToString();
            }


            objSlot.transform.parent = grid.gameObject.transform;
            objSlot.transform.localScale = Vector3.one;
            objSlot.transform.localPosition = new Vector3(0, 0, -2);


            Destroy(objSlot.GetComponent<UIPanel>());
            if (objSlot != null)
            {
                // A slot with no SettingData receiver, or one that throws, is left as it is; the
                // exception is swallowed.
                try
                {
                    objSlot.SendMessage("SettingData", item);
                }
                catch
                {
                }
            }
            arrRankList.Add(objSlot);

            count++;
        }

        SessionRefreshTimer = 0;
        StartCoroutine("LoadData", "tp2076");

        PagingRefresh();

    }


    void setPagingData()
    {
        paging.SetActive(false);
        MyFriendAdd.SetActive(false);
        Destroy(MyFriendAdd.GetComponent<UIPanel>());

        // Slots map to rows starting from the page's first index: on page 3 of 45 rows, slots 0 to
        // 4 show rows 40 to 44 and slots 5 to 19 are hidden.
        int tempStartCount = (PagingCurPage - 1) * (int)PagingCount;

        foreach (GameObject item in arrRankList)
        {
            if (tempStartCount < TotalCount)
            {
                item.SetActive(true);
                ((Hashtable)rankDataHolder[tempStartCount])["state"] = state;

                try
                {
                    item.SendMessage("SettingData", rankDataHolder[tempStartCount]);
                }
                catch
                {
                }
            }
            else
            {
                item.SetActive(false);
            }

            tempStartCount++;
        }

        grid.repositionNow = true;

        PagingRefresh();
    }

    private void PagingRefresh()
    {
        // The pager appears only when there is more than one page, and it receives the total and
        // current page.
        if (PagingTotalCount > 1)
        {
            paging.SetActive(true);

            Hashtable paging_data = new Hashtable();
            paging_data.Add("totalPage", PagingTotalCount);
            paging_data.Add("curPage", PagingCurPage);
            try
            {
                paging.SendMessage("setPagingStart", paging_data);
            }
            catch
            {
            }
        }

        // Self Add Panel
        if (PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest"))
        {
            MyFriendAdd.SetActive(false);
        }
        else if (PagingCurPage == PagingTotalCount)
        {
            // The add-friend panel shows only on the last page and never for a guest login; with 0
            // pages, neither branch runs and its state is left unchanged.
            MyFriendAdd.SetActive(true);

            Destroy(MyFriendAdd.GetComponent<UIPanel>());
        }

        grid.repositionNow = true;

        // Scrolls back to the top of the list after each refresh.
        scrollbar.GetComponent<UIScrollBar>().value = 0;
    }

    // 대전 순위 표 이전 페이지
    private void SetBattleRankPrevPage()
    {
        // Previous and next stop at the first and last page.
        if (PagingCurPage == 1)
            return;

        PagingCurPage--;

        StartCoroutine("setPagingData");
    }

    // 대전 순위 표 다음 페이지
    private void SetBattleRankNextPage()
    {
        if (PagingCurPage == PagingTotalCount)
            return;

        PagingCurPage++;

        StartCoroutine("setPagingData");
    }

    private IEnumerator LoadData(string jobId)
    {
        Hashtable _params = new Hashtable();

        // Requests tp2076 with no parameters through the retry helper; retry.WWW holds the final
        // attempt.
        WWW _www = WWWFactory.create (jobId, _params);
        WWWRetry retry = new WWWRetry (_www, jobId, _params);
        yield return StartCoroutine (WWWFactory.isResult(retry));
        _www = retry.WWW;
        
        Hashtable item = new Hashtable();
        
        try
        {
            if (!string.IsNullOrEmpty(_www.error))
            {
                // A transport error goes to the same failure popup as a parse error.
                throw new Exception(_www.error);
            }

            item = JSonUtils.JSONStringToHashtable(_www.text);
        }
        catch (Exception)
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
        finally
        {
            // Runs even after a failure; item is then empty, the list is null, and
            // SetMemberSessionState only waits and polls again. For guests, or when the battle
            // channel is closed, polling ends here.
            if (!PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest"))
            {
                if (BattleSocketManager.IsChannelOpened)
                {
                    var list = item.getObject("list", null) as IList;
                    StartCoroutine(SetMemberSessionState(list));
                }
            }
        }
    }

    void NetworkOKPressed()
    {
        // Returns to the main scene once the failure popup is confirmed.
        if (SceneManager.getInstance() != null)
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute());
    }

    private IEnumerator SetMemberSessionState(IList lst)
    {
        if (lst != null)
        {
            Dictionary<string, string> keyValue = new Dictionary<string, string>();

            int tempStartCount = (PagingCurPage - 1) * (int)PagingCount;

            foreach (Hashtable item in lst)
            {
                // Members without a session_state count as "OFF"; a repeated member_no makes
                // Dictionary.Add throw, which ends this coroutine.
                keyValue.Add(item.get("member_no", ""), item.get("session_state", "OFF"));
            }

            // Only rows on the current page are visited, using slot index i − start: page 2 covers
            // rows 20 to 39 in slots 0 to 19.
            for (int i = tempStartCount; i < TotalCount && i < tempStartCount + PagingCount; i++)
            {
                GameObject objSlot = (GameObject)arrRankList[i - tempStartCount];
                Hashtable item = (Hashtable)rankDataHolder[i];
                var mno = item.get("member_no", "");

                string value = "OFF";

                // A listed member who is missing from the response is treated as offline.
                if (keyValue.ContainsKey(mno))
                {
                    value = keyValue[mno];
                }

                // The slot's VS button is updated only when the state changed or was never stored;
                // the new state is then saved in the row for the next comparison.
                if (!item.ContainsKey("session_state") || !item.get("session_state", "OFF").Equals(value))
                {
                    try
                    {
                        objSlot.SendMessage("SettingVSButton", value);
                    }
                    catch (System.Exception)
                    {

                    }
                }

                ((Hashtable)rankDataHolder[i])["state"] = state;
                ((Hashtable)rankDataHolder[i])["session_state"] = value;

                // Updating one row per frame spreads the slot work out.
                yield return null;
            }
        }

        // Polls again three seconds after each pass.
        yield return new WaitForSeconds(3);
        StartCoroutine("LoadData", "tp2076");
    }
}

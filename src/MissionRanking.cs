/*
 * Shows the weekly ranking list and a countdown to the end of the current week. OnDataSetting
 * receives the response Hashtable and the week's Monday as yyyyMMdd, shows NoData for a future
 * week, and rebuilds the list only when a different Hashtable arrives. SetPaging destroys the
 * previous rows and builds new ones from rank_list, 20 per page, adding a pager prefab when there
 * are more than 20; PrevPaging and NextPaging keep the page within 1.._totPage. Update rewrites
 * the countdown label every frame from the deadline set in Start.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;
using System.Globalization;

public class MissionRanking : MonoBehaviour {
    public GameObject GridObject;
    public UILabel D_DayLabel;
    public GameObject NoData;
    ArrayList _item = new ArrayList();
    ArrayList _rank_list;

    private Hashtable _htOutData = new Hashtable();
    int _nowPage = 1;
    private int _totPage;

    private GameObject _pagingObject;

    private string _startDate;

    private DateTime _dNowDT;
    private DateTime _dRefDT;

    // Use this for initialization
    void Start()
    {
        DateTime now = DateTime.Now;

        //이번주 마지막 날 23시 59분 59초
        int addDays = this.getAddDays((int)now.DayOfWeek);

        // The day is moved to this week's Sunday. The DateTimeOffset is only formatted, and the
        // pattern carries no offset, so parsing it back yields Sunday 23:59:59 as a plain local
        // clock time.
        DateTime dt = DateTime.Parse(now.AddDays(addDays).ToString("yyyy-MM-dd"));
        DateTimeOffset dtoffset = new DateTimeOffset(dt.Year, dt.Month, dt.Day, 23, 59, 59, TimeSpan.Zero);
        String result = dtoffset.ToString("yyyy-MM-dd HH:mm:ss");

        _dRefDT = DateTime.Parse(result);
    }

    // Update is called once per frame
    void Update()
    {
        // Cutting now to whole seconds through the string round trip leaves the difference with no
        // fraction, so a "." in its text can only separate days. For example, 2 days 3 h 4 min 5 s
        // gives "2.03:04:05" and shows "D-2 03:04:05"; under a day it shows "03:04:05" with no D-
        // prefix.
        _dNowDT = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

        string res = _dRefDT.Subtract(_dNowDT).ToString();
        if (res.Contains("."))
        {
            D_DayLabel.text = "D-" + res.Replace(".", " ");
        }
        else
        {
            D_DayLabel.text = res;
        }
    }

    public void OnDataSetting(Hashtable ht_out, string startDate)
    {
        string today = DateTime.Today.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US"));
        int stateYmd = Convert.ToInt32(today);
        int getYmd = Convert.ToInt32(startDate);

        // yyyyMMdd integers sort like dates, so a Monday after today means the week has not
        // started and NoData is shown.
        if (stateYmd < getYmd)
        {
            NoData.SetActive(true);
        }
        else
        {
            NoData.SetActive(false);
        }

        // Hashtable does not override Equals, so this compares references. Passing the same
        // response again, as tab switches do, keeps the current page, and the initial empty
        // Hashtable never matches a response.
        if (_htOutData.Equals(ht_out)) { return; }

        _htOutData = ht_out as Hashtable;

        D_DayLabel.text = "";
        _nowPage = 1;
        _totPage = 0;

        _startDate = startDate;

        _rank_list = ht_out["rank_list"] as ArrayList;

        SetPaging();
    }

    void SetPaging()
    {
        foreach (GameObject go in _item)
        {
            if (go != null)
                NGUITools.Destroy(go);
        }

        _item = new ArrayList();

        // For example, 45 rows give 3 pages, and page 3 covers indices 40 to 44 because
        // nowPageCount is capped at the row count.
        _totPage = Mathf.CeilToInt((float)_rank_list.Count / (float)20);

        if (_rank_list.Count > 20)
        {
            int nowPageCount;

            if (_rank_list.Count >= _nowPage * 20)
                nowPageCount = _nowPage * 20;
            else
                nowPageCount = _rank_list.Count;

            Hashtable m = new Hashtable();
            for (int i = (_nowPage - 1) * 20; i < nowPageCount; i++)
            {
                m = _rank_list[i] as Hashtable;

                GameObject go = Instantiate(Resources.Load("Prefabs/MissionRankingItem")) as GameObject;
                go.transform.parent = GridObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.GetComponent<MissionRankingItem>().SetStartDate(_startDate);

                // i is the absolute list index, so only the first row of page 1 gets the
                // highlighted background.
                if (i == 0)
                    go.GetComponent<MissionRankingItem>().OnSettingData(m, true);
                else
                    go.GetComponent<MissionRankingItem>().OnSettingData(m, false);

                _item.Add(go);
            }

            if (_pagingObject != null)
                NGUITools.Destroy(_pagingObject);

            // The pager is recreated on every page change and receives the current and total page
            // through its setPagingStart receiver.
            _pagingObject = Instantiate(Resources.Load("Prefabs/MissionPaging")) as GameObject;
            _pagingObject.transform.parent = GridObject.transform;
            _pagingObject.transform.localScale = new Vector3(1f, 1f, 1f);
            _pagingObject.transform.localPosition = new Vector3(_pagingObject.transform.localPosition.x, _pagingObject.transform.localPosition.y, -10);

            Hashtable pageIn = new Hashtable();
            pageIn["totalPage"] = _totPage;
            pageIn["curPage"] = _nowPage;
            _pagingObject.SendMessage("setPagingStart", pageIn);

            GridObject.GetComponent<UIGrid>().Reposition();
            GridObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            if (_pagingObject != null)
                NGUITools.Destroy(_pagingObject);
            
            for (int i = 0; i < _rank_list.Count; i++)
            {
                Hashtable m = _rank_list[i] as Hashtable;

                GameObject go = Instantiate(Resources.Load("Prefabs/MissionRankingItem")) as GameObject;
                go.transform.parent = GridObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.GetComponent<MissionRankingItem>().SetStartDate(_startDate);

                if (i == 0)
                {
                    go.GetComponent<MissionRankingItem>().OnSettingData(m, true);
                }
                else
                {
                    go.GetComponent<MissionRankingItem>().OnSettingData(m, false);
                }

                _item.Add(go);
            }

            GridObject.GetComponent<UIGrid>().Reposition();
            GridObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Returns the days until Sunday: Sunday (0) adds 0, Monday (1) adds 6 and Wednesday (3) adds
    /// 4. The default branch is never reached by DayOfWeek values.
    /// </summary>
    int getAddDays(int dayOfWeek)
    {
        int addDays = 0;

        switch (dayOfWeek)
        {
            case 0:
                addDays = 0;
                break;
            case 1:
                addDays = 6;
                break;
            case 2:
                addDays = 5;
                break;
            case 3:
                addDays = 4;
                break;
            case 4:
                addDays = 3;
                break;
            case 5:
                addDays = 2;
                break;
            case 6:
                addDays = 1;
                break;
            default:
                addDays = 0;
                break;
        }

        return addDays;
    }

    // 이전 페이지 이동
    void PrevPaging()
    {
        // Stops at page 1 and at _totPage. With 20 or fewer rows _totPage is at most 1, so neither
        // method changes the page.
        if (_nowPage >= 2)
        {
            _nowPage--;
            SetPaging();
        }
    }

    // 다음 페이지 이동
    void NextPaging()
    {
        if (_nowPage < _totPage)
        {
            _nowPage++;
            SetPaging();
        }
    }
}

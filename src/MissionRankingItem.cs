/*
 * Fills one ranking row from its Hashtable. Child components receive the row by broadcast for its
 * image and text. The rank shows a medal sprite for places 1 to 3 or a sprite-drawn number
 * otherwise, and the weekly medal icon shows a tier from week_medal except during the current
 * week. SetStartDate has to run before OnSettingData, because isCurrentWeek reads _startDate.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Globalization;

public class MissionRankingItem : MonoBehaviour {
    private string _startDate;
    
    private GameObject _obj;
    private UISprite _bg;
    private GameObject _rank_number;
    private UISprite _rank_sprite;
    private GameObject _medal_number;
    private UISprite _weeklyMedal;
	
    public void SetStartDate(string startDate)
    {
        _startDate = startDate;
    }

    public void OnSettingData(Hashtable rank, bool isFirst)
    {
        // Child references are looked up on every call, so the row object must contain Object with
        // BG, rank_number, rank_sprite, medal_number and weeklyMedal children.
        _obj = gameObject.transform.Find("Object").gameObject;
        _bg = _obj.transform.Find("BG").GetComponent<UISprite>();
        _rank_number = _obj.transform.Find("rank_number").gameObject;
        _rank_sprite = _obj.transform.Find("rank_sprite").GetComponent<UISprite>();
        _medal_number = _obj.transform.Find("medal_number").gameObject;

        _weeklyMedal = _obj.transform.Find("weeklyMedal").GetComponent<UISprite>();

        gameObject.BroadcastMessage("LoadTextureFromFileOrWWW", rank);

        gameObject.BroadcastMessage("LoadText", rank);

        if (isFirst)
            _bg.spriteName = "ranking_list_box_my_bg";
        else
            _bg.spriteName = "ranking_list_box_bg";

        float width;

        // rank is compared as text, so only "1", "2" and "3" select a medal sprite; every other
        // value is drawn as digits.
        if ("1".Equals(rank.getObject("rank", "").ToString()))
        {
            _rank_number.SetActive(false);
            _rank_sprite.enabled = true;
            _rank_sprite.spriteName = "result_icon_medal_01";
        }
        else if ("2".Equals(rank.getObject("rank", "").ToString()))
        {
            _rank_number.SetActive(false);
            _rank_sprite.enabled = true;
            _rank_sprite.spriteName = "result_icon_medal_02";
        }
        else if ("3".Equals(rank.getObject("rank", "").ToString()))
        {
            _rank_number.SetActive(false);
            _rank_sprite.enabled = true;
            _rank_sprite.spriteName = "result_icon_medal_03";
        }
        else
        {
            _rank_number.SetActive(true);
            _rank_sprite.enabled = false;

            width = _rank_number.GetComponent<CommonNumberToSprite>().NumberToString(rank.getObject("rank", 0).ToString(), "");

            // Numbers of two or more digits move right by half the width NumberToString returns;
            // for example, a width of 40 shifts the number by 20 from its current position.
            if (Convert.ToInt32(rank.getObject("rank", 0).ToString()) >= 10)
                _rank_number.transform.localPosition = new Vector3(_rank_number.transform.localPosition.x + (width / 2), _rank_number.transform.localPosition.y, _rank_number.transform.localPosition.z);
        }

        width = _medal_number.GetComponent<CommonNumberToSprite>().NumberToString(rank.getObject("total_medal", 0).ToString(), "");

        if (Convert.ToInt32(rank.getObject("total_medal", 0).ToString()) >= 10)
            _medal_number.transform.localPosition = new Vector3(_medal_number.transform.localPosition.x + (width / 2), _medal_number.transform.localPosition.y, _medal_number.transform.localPosition.z);
		
        // During the current week the default icon is shown, whatever week_medal holds.
        if (isCurrentWeek())
        {
            _weeklyMedal.spriteName = "ico_dailymission_default";
        }
        else
        {
            int week_medal = Convert.ToInt32(rank.getObject("week_medal", 0));

            // Tiers: 5 or more gives 04, 3 or 4 gives 03, 2 gives 02, and 0, 1 or a missing value
            // gives 01.
            if (week_medal >= 5)
            {
                _weeklyMedal.spriteName = "weeklymedal_small04";
            }
            else if (week_medal >= 3)
            {
                _weeklyMedal.spriteName = "weeklymedal_small03";
            }
            else if (week_medal >= 2)
            {
                _weeklyMedal.spriteName = "weeklymedal_small02";
            }
            else
            {
                _weeklyMedal.spriteName = "weeklymedal_small01";
            }
        }

        _weeklyMedal.MakePixelPerfect();
    }

    private bool isCurrentWeek()
    {
        if (_startDate != null && !"".Equals(_startDate))
        {
            CultureInfo ci = new CultureInfo("en-US");

            // Week numbers use the first-four-day rule with Monday as the first day. A null or
            // empty start date counts as not current.
            string startDateWeek = ci.Calendar.GetWeekOfYear(OnStringToDate(_startDate), CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString();
            string currentWeek = ci.Calendar.GetWeekOfYear(DateTime.Today, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString();

            if (startDateWeek.Equals(currentWeek))
            {
                return true;
            }
        }

        return false;
    }

    private DateTime OnStringToDate(string date)
    {
        return DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
    }
}

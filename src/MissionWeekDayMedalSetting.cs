using UnityEngine;
using System.Collections;
using System;

public class MissionWeekDayMedalSetting : MonoBehaviour {
	public UISprite MedalImage;


	public void OnMedalImageSetting(Hashtable data, DateTime startDate)
	{
		DateTime today      = DateTime.Today;
		// The week is keyed by its Monday; a Sunday is the last day of its week, e.g. Sunday 7th
		// maps to Monday 1st.
		DateTime cMonday    = today.AddDays(-((Convert.ToInt32(DateTime.Today.DayOfWeek) + 6) % 7));

		DateTime sMonday    = startDate.AddDays(-((Convert.ToInt32(startDate.DayOfWeek) + 6) % 7));
		int weekMedal   = Convert.ToInt32(data.getObject("week_medal","0").ToString());

		// The week that started on startDate is still running, so its medal is not final and the
		// plain image is shown.
		if(cMonday==sMonday)
			MedalImage.spriteName = "img_weeklymedal";
		else
		{
			// Tiers: 5 or more, 3 to 4, 2, 1, and 0 each pick a different sprite.
			if(weekMedal >= 5)
				MedalImage.spriteName = "weeklymedal_small04";
			else if(weekMedal >= 3)
				MedalImage.spriteName = "weeklymedal_small03";
			else if(weekMedal >= 2)
				MedalImage.spriteName = "weeklymedal_small02";
			else if(weekMedal >= 1)
				MedalImage.spriteName = "weeklymedal_small01";
			else
				MedalImage.spriteName = "img_weeklymedal";
		}

		// A start week later than the current week overrides any tiered image set above.
		if(cMonday<sMonday)
			MedalImage.spriteName = "img_weeklymedal";
		
		MedalImage.MakePixelPerfect();
	}
}

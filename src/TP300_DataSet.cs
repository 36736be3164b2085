/*
 * Holds three static strings shared across the app through plain get and set properties: a popup
 * selection starting empty, a popup tab starting at lst_menu_level, and a shop mode starting at
 * btn_my.
 */
using UnityEngine;

public static class TP300_DataSet
{
	public static string selPopupData
	{
		get
		{
			return _selPopupData;
		}
		set
		{
			TP300_DataSet._selPopupData = value;
		}
	}

	public static string selPopupTab
	{
		get
		{
			return _selPopupTab;
		}
		set
		{
			TP300_DataSet._selPopupTab = value;
		}
	}

	public static string ShopMode
	{
		get
		{
			return _ShopMode;
		}
		set
		{
			TP300_DataSet._ShopMode = value;
		}
	}

	private static string _selPopupData = "";

	private static string _selPopupTab = "lst_menu_level";

	private static string _ShopMode = "btn_my";
}

/*
 * Holds static logging settings and a formatter that builds log text. FilteringLog walks logOrder
 * one character at a time. It appends the timestamp for 'D', the tag for 'T' and the loaded level
 * name for 'S', each followed by the separator, then one numbered line per argument. E(Exception)
 * writes the message and stack trace to the error log.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class Log : MonoBehaviour 
{
	private static string logOrder = "DTS";
	private static string dateFormat = "[yyyy-MM-dd HH:mm:ss.fff]";
	private static List<string> logFilters;
	private static string logSeprator = " | ";

	static Log()
	{
		logFilters = new List<string>();			
		logFilters.Add("");
		logFilters.Add("NAME:BISSNESS");
		logFilters.Add("P");
	}
	public static void I( string tag, params object[] list )
	{	  
	}
		
	public static void W( string tag, params object[] list ) 
	{
	}
	
	public static void E( string tag, params object[] list ) 
	{
  }
  public static void E(Exception x)
  {
    Debug.LogError(x.Message + "\r\n" + x.StackTrace);
	}
	
	private static bool IsContainsTag(string tag, List<string> logFilters)
	{
		foreach (var filter in logFilters) 
		{
			// An empty filter string matches any tag, because every string starts with the empty
			// string.
			if(tag.StartsWith(filter))
				return true;
		}
		return false;
	}
	
	private static string FilteringLog(string logOrder, string tag, object[] list)
	{
		var sb = new StringBuilder();
		foreach (var c in logOrder.ToCharArray()) 
		{
			switch (c) {
			case 'D':
				sb.Append(DateTime.Now.ToString(dateFormat));
				break;
			case 'T':	
				sb.Append(tag);
				break;
			case 'S':
				if (string.IsNullOrEmpty (SystemSetting.loadedLevelName))
					sb.Append ("LOADING...");
				else
					sb.Append (SystemSetting.loadedLevelName);
				break;
			default:
				break;
			}
			sb.Append(logSeprator);
		}
		
		int count = 0;
		foreach (var line in list) {
			// Example: arguments "a" and 5 give the lines "{0}:a" and "{1}:5"; a null argument
			// throws here.
			sb.Append("{" + (count++).ToString() + "}:" + line.ToString())
			.AppendLine();
		}
		return sb.ToString ();
	}
}

/*
 * Reports a screen view to Google Analytics: it builds a Measurement Protocol appview hit carrying
 * the escaped title, a language code, screen size, device identifier and app fields, adds a
 * browser-style User-Agent built from the platform, and starts a WWW GET that nothing waits on or
 * reads.
 */
using UnityEngine; 
using System.Collections;

public class GoogleAnalytics  
{
    public static void LogScreen(string title)
    {
        string GAID = "UA-XXXXXXXX-X";
		string APP_ID = "com.samplestudio.englider2";
		string APP_NAME = "Englider2";
		string APP_VERSION = "1.6.4";
    	
    	
    	string SCREEN_RESOLUTION = Screen.width + "x" + Screen.height;
		string CLIENT_ID = SystemInfo.deviceUniqueIdentifier;
		string LANGUAGE = PlayerPrefs.GetString("Language");
    	
    	string device = "";
		string os = "";
		string ul = "";
		string sendUrl;
		
		title = WWW.EscapeURL(title);   
		
		// The Language preference maps English to en-us and Thai to th-th; any other value,
		// including an unset key read as an empty string, gives ko-kr.
		if(LANGUAGE.Equals("English"))
		{
			ul = "en-us";
		}
		else if(LANGUAGE.Equals("Thai"))
		{
			ul = "th-th";
		}
		else
		{
			ul = "ko-kr";
		}
		
		sendUrl = "http://www.google-analytics.com/collect?" + 
		"v=1" + 
		"&ul=" + ul + 
		"&t=appview" +
		"&sr=" + SCREEN_RESOLUTION +
		"&an=" + WWW.EscapeURL(APP_NAME) +
		"&a=448166238" +
		"&tid=" + GAID + 
		"&aid=" + APP_ID +
		"&cid=" + WWW.EscapeURL(CLIENT_ID) + 
		"&_u=.sB" + 
		"&av=" + APP_VERSION + 
		"&_v=ma1b3" +
		"&cd=" + title +
		"&qt=2500" + 
		"&z=185";
			        
		if (Application.platform == RuntimePlatform.Android)
		{
			device = "Linux";
			os = SystemInfo.operatingSystem;
			// Android OS text is cut at the first slash, renamed and trimmed: Android OS 9 /
			// API-28 becomes Android 9.
			if(os.IndexOf("/") > -1){
				os = os.Substring(0, os.IndexOf("/"));
			}
			if(os.StartsWith("Android OS")) {
				os = os.Replace("Android OS", "Android");
			}
			os = os.Trim();
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WebGLPlayer)
		{
			device = "Windows";
			os = SystemInfo.operatingSystem;
		}             
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(SystemInfo.deviceModel.StartsWith("iPhone")) {
				device = "iPhone";
			}
			else if(SystemInfo.deviceModel.StartsWith("iPad")) {
				device = "iPad";
			}
			else if(SystemInfo.deviceModel.StartsWith("iPod")) {
				device = "iPod";
			}
			os = "CPU " + SystemInfo.operatingSystem + " like Mac OS X";
		}
		else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
		{
			device = "Macintosh";
			os = "Intel " + SystemInfo.operatingSystem;
		}
    	
		// A platform or iOS model not matched above leaves device or os empty in this string.
		string userAgent = "Mozilla/5.0 " +
		"(" + device + "; U; " + os + "; " + ul + ") " +
		"AppleWebKit/533.17.9 (KHTML, like Gecko) " +
		"Version/5.0.2 " +
		"Mobile/8J2 " +
		"Safari/6533.18.5";
		
		
		Hashtable headers = new Hashtable();
		headers.Add("User-Agent", userAgent);
		// The request starts when the WWW object is created; with null form data it is a GET.
		WWW www = new WWW(sendUrl, null, headers);  
    }
}

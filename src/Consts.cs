/*
 * Holds app-wide settings: version and mode flags, server URLs, content folder paths, audio
 * volumes, balance bar constants, and a helper that names the running platform.
 */
using UnityEngine;

public class Consts
{
    public const string app_version = "1.6.4";

    public const bool IsDEVELOP = false;

    public static string domain_url = "https://www.appserver.example";
	public const string server_type = "/tp";
	/// <summary>
	/// Static initializers run in text order, so domain_url must come first; these are built once,
	/// and later changes to domain_url do not reach them.
	/// </summary>
	public static string server_base_url = domain_url + "/tp/interface/";
	public static string server_root = domain_url + server_type;
	public const bool isDebugMode = false;
	public const string traceId = "UA-XXXXXXXX-X";
	public const string bundleId = "com.garvalia.englider2";
	public const string appName = "Englider2";
	public const float bgHeight = 720;

	/// <summary>
	/// Both content roots end in a directory separator, so a relative file name can be appended
	/// directly; the first is under persistent data, the second under streaming assets.
	/// </summary>
	public static string contentsRootPathPDF = Application.persistentDataPath +
		System.IO.Path.DirectorySeparatorChar + "englider_v2" + System.IO.Path.DirectorySeparatorChar;
	public static string contentsRootPath = Application.streamingAssetsPath +
		System.IO.Path.DirectorySeparatorChar + "englider_v2" + System.IO.Path.DirectorySeparatorChar;

	public const string guest_id = "guest";
	public const string guest_pwd = "GUEST_PASSWORD";  
	public const string MOVIE_URL = "https://video.appserver.example/intro";
	public const float ButtonClickVolume = 0.3f;
	public const float BGVolume = 0.3f;
	public const int BALANCEBAR_SCALE = 20;
	public const int BALANCEBAR_TIMEOUT = 70;
	public const string introMovieUrl = "http://upload.appserver.example/upload/mov/app2_intro.mp4";
	public static bool bDetailView;

	/// <summary>
	/// Windows editor and player give "Windows", iPhone and any macOS target give "iOS", and
	/// Android gives "Android"; any other platform returns its enum name, such as "WebGLPlayer".
	/// </summary>
	public static string getPlatform()
	{
		string platform = "";
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			platform = "Windows";
		} else if(Application.platform == RuntimePlatform.IPhonePlayer){
			platform = "iOS";
		} else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			platform = "Windows";
		} else if (Application.platform == RuntimePlatform.OSXEditor) {
			platform = "iOS";
		} else if(Application.platform == RuntimePlatform.Android) {
			platform = "Android";
		} else if(Application.platform == RuntimePlatform.OSXPlayer) {
			platform = "iOS";
		} else {
			platform = Application.platform.ToString ();
		}
		return platform;
	}

}

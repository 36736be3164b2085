/*
 * Plays an audio file on Windows through winmm's MCI string commands, all acting on one device
 * alias, MediaFile. Open must come first, then Play, Pause and Stop send commands to that alias,
 * and Stop also closes it. The status queries parse MCI's reply text.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Text;

public class PCMP3Player
{
	#region Variable
    private static string Pcommand;
    #endregion
	
    #region dll operation
	[DllImport("winmm.dll")]
    private static extern long mciSendString(string strCommand, StringBuilder strReturn, int iReturnLength, int bla);
    #endregion
	
    #region Media operation
    public static void Open ( string sFileName )
    {
        // Quotes are stripped from the path so it cannot end the quoted file name early; a null
        // name becomes empty.
        Pcommand = "open \"" + (sFileName ?? "").Replace("\"", "") + "\" type mpegvideo alias MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }

    public static void Play()
    {
        Pcommand = "play MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }

    public static void Pause() 
    {
        Pcommand = "pause MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }

    public static void Stop()
    {
        Pcommand = "stop MediaFile";
        mciSendString(Pcommand, null, 0, 0);

        Close();
    }

    private static void Close()
    {
        Pcommand = "close MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }
    #endregion
	
	#region MusicControl
    public static long Length()
    {
        StringBuilder str = new StringBuilder(128);
        mciSendString("status MediaFile length", str, 128, 0);
        // long.Parse throws if the reply is empty or not a number, for example when the query
        // fails.
        return long.Parse(str.ToString());
    }

    public static long Position()
    {
        StringBuilder str = new StringBuilder(128);
        mciSendString("status MediaFile position", str, 128, 0);		
        return long.Parse(str.ToString());
    }

    public static bool Mode()
    {
        StringBuilder str = new StringBuilder(128);
        mciSendString("status MediaFile mode", str, 128, 0);
		
        string tString = str.ToString().Trim();
        bool tResult = tString.Equals("playing");
		
        return tResult;
    }

    public static void PitchTo( int pitch )
    {
        StringBuilder str = new StringBuilder(128);
        // The value is sent as a percent string, so 150 becomes "set MediaFile speed 150%".
        mciSendString("set MediaFile speed " + pitch.ToString() + "%", str, 128, 0);
    }
    #endregion
	
}

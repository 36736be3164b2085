/*
 * Builds absolute folder paths under Unity's persistent data, temporary cache or data folders, or
 * an iOS "tmp" folder, and creates the folder when it is missing. Matching methods delete such a
 * folder on request. The per-platform methods differ only in the base folder, so
 * IOSForPersistentDataPath and AndroidForPersistentDataPath compute the same path. Every method
 * first stores its path in the shared static strResultPath. The delete methods depend on this,
 * because DirectoryFileDelete clears the files in its path argument but then removes the folder
 * named by that field.
 */
using UnityEngine;

using System;
using System.IO;

/*===========================================================================================================*/

/// <summary>
/// 
/// 파일처리 타입별 클래스
/// 
/// </summary>
public class FolderHelper
{
	/// <summary>
	/// Holds the last path built by any method and is read by DirectoryFileDelete, so it must be
	/// set just before that call, as each delete method does.
	/// </summary>
	private static string strResultPath = "";
	
//::::::::::::::::::::::::::::::::  ios 전용
	
	public static string IOSForPersistentDataPath( string foldername )
	{
		// With folder name "voice" the result is the persistent data path followed by "/voice".
		// Directory.CreateDirectory also creates missing parent folders, so a name like "a/b"
		// works.
		strResultPath = Application.persistentDataPath+"/"+foldername;
		
		// A repeat call finds the folder and only returns the same path.
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		return strResultPath;
	}
	
	public static void IOSForPersistentDataDeletePath( string foldername )
	{
		strResultPath = Application.persistentDataPath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
	
	public static string IOSForTemporaryCachePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath+"/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		
		return strResultPath;
	}
	
	public static void IOSForTemporaryCacheDeletePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
	
	public static string IOSForTmpPath( string foldername )
	{
		strResultPath = Application.temporaryCachePath ;
		// Cuts the last segment off the cache path and appends "/tmp/" and the folder name, so a
		// cache path "X/Library/Caches" gives "X/Library/tmp/name". A cache path with no '/' makes
		// LastIndexOf return -1 and Substring throw.
		strResultPath = strResultPath.Substring( 0, strResultPath.LastIndexOf('/') )+"/tmp/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		return strResultPath;
	}
	
	public static void IOSForTmpDeletePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath ;
		strResultPath = strResultPath.Substring( 0, strResultPath.LastIndexOf('/') )+"/tmp/"+foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
//::::::::::::::::::::::::::::::::::::: android 전용

	public static string AndroidForPersistentDataPath( string foldername )
	{
		strResultPath = Application.persistentDataPath+"/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		return strResultPath;
	}
	
	public static void AndroidForPersistentDataDeletePath( string foldername )
	{
		strResultPath = Application.persistentDataPath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
	
	public static string AndroidForTemporaryCachePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath+"/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		return strResultPath;
	}
	
	public static void AndroidForTemporaryCacheDeletePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
//:::::::::::::::::::::::::::::::  window pc 전용
	
	public static string WindowsPCForDataPath( string foldername )
	{
		// Application.dataPath is the game's data folder (the Assets folder in the editor), so
		// these folders sit inside the build's data rather than in user storage.
		strResultPath = Application.dataPath +"/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		return strResultPath;
	}
	
	public static void WindowsPCForDataDeletePath( string foldername )
	{
		strResultPath = Application.dataPath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
	
	public static string WindowsPCForTemporaryCachePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath+"/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		
		return strResultPath;
	}
	
	public static void WindowsPCForTemporaryCacheDeletePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
//:::::::::::::::::::::::::::::::::::::::::::::::::::: mac pc 전용

	public static string MACPCForDataPath( string foldername )
	{
		strResultPath = Application.dataPath +"/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		return strResultPath;
	}
	
	public static void MACPCForDataDeletePath( string foldername )
	{
		strResultPath = Application.dataPath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
	
	public static string MACPCForTemporaryCachePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath+"/"+foldername;
		
		if( !System.IO.Directory.Exists( strResultPath ) )
		{
			System.IO.Directory.CreateDirectory( strResultPath );
		}
		
		return strResultPath;
	}
	
	public static void MACPCForTemporaryCacheDeletePath( string foldername )
	{
		strResultPath = Application.temporaryCachePath + "/" + foldername;
		
		if( System.IO.Directory.Exists( strResultPath ) )
		{
			DirectoryFileDelete( strResultPath );
		}
	}
//::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
	private static void DirectoryFileDelete( string path )
	{
		// Only files directly inside path are deleted. Directory.Delete without the recursive flag
		// then throws if subfolders remain, and that exception, like any other here, is caught and
		// ignored, so the caller gets no sign of failure.
		try
		{
			string[] subPaths = Directory.GetFiles(path);
			foreach (string subPath in subPaths)
			{
				File.Delete(subPath);
			}

			System.IO.Directory.Delete( strResultPath );
		}
		catch( Exception )
		{
		}
	}
}
/*=======================================================*/

/*
 * Compresses one file under the project's data folder into a gzip file, copying it a byte at a
 * time through a GZipStream that wraps the destination.
 */
using UnityEngine;
using System.IO;
using System.IO.Compression;

public class FileManager : MonoBehaviour
{


	// Use this for initialization
	void Start()
	{

	}


	public static void zipFile( string sourceFilePath , string destFilePath )
	{
		// Both paths are relative to Application.dataPath; for example "a.txt" becomes dataPath +
		// "/a.txt".
		string sourceFile = Application.dataPath+"/"+sourceFilePath;
		string destFile = Application.dataPath+"/"+destFilePath;

		FileStream sourceStream = File.OpenRead (sourceFile);

		GZipStream zipStream = new GZipStream (File.Create (destFile), CompressionMode.Compress);
		try
		{
			int dataByte = sourceStream.ReadByte ();

			// ReadByte returns -1 at end of stream, so an empty source writes no bytes into the
			// compressor.
			while( dataByte != -1 )
			{
				zipStream.WriteByte ((byte)dataByte);
				dataByte = sourceStream.ReadByte ();
			}
		}
		catch(System.Exception)
		{

		}
		finally
		{
			// Disposing the GZipStream flushes the compressed data and closes the destination file
			// it wraps.
			zipStream.Dispose ();
		}
	}

}

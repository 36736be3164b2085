/*
 * Gzips one file into a .gz file beside it with the extension replaced, so log.txt becomes log.gz.
 * The whole input is read into memory first, and both streams are closed in finally even when a
 * step throws.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

public class Zipper
{
	public static void Zip(string fullFileName){
		Stream inStream = null;
		GZipOutputStream gZipOutputStream = null;

		try{
			inStream = File.OpenRead(fullFileName);

			byte[] bytes = new byte[inStream.Length];
			inStream.Read(bytes, 0, bytes.Length);

			FileInfo fileInfo = new FileInfo(fullFileName);
			gZipOutputStream = new GZipOutputStream( File.Create(fileInfo.DirectoryName + Path.DirectorySeparatorChar + fileInfo.Name.Replace(fileInfo.Extension, ".gz")) );
			// Level 9 is the library's strongest compression.
			gZipOutputStream.SetLevel( 9 );

			gZipOutputStream.Write ( bytes, 0, bytes.Length );
			gZipOutputStream.Flush();
		}finally{
			if(inStream != null){
				inStream.Close();
			}

			if(gZipOutputStream != null){
				gZipOutputStream.Close();
			}
		}
	}
}

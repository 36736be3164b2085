/*
 * Packs a directory tree into a zip archive and unpacks a zip archive into a directory, streaming
 * file contents through a 409,600-byte buffer. Entry names are paths relative to the source root.
 * Extraction recreates subfolders from either slash style and writes only entries whose resolved
 * path stays under the target directory.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class ZipHelper
{
	/// <summary>
	/// 압축
	/// </summary>
	/// <param name="sourceDirectoryPath">압축을 원하는 파일들이 있는 폴더의 경로</param>
	/// <param name="targetFilePath">압축파일을 생성할 경로</param>
	public void CompressFile(string sourceDirectoryPath, string targetFilePath) {
		DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectoryPath);
		
		ZipOutputStream zipOutputStream = new ZipOutputStream(new FileStream(targetFilePath, FileMode.Create));
		zipOutputStream.SetComment(sourceDirectoryPath); // 주석추가

		zipOutputStream.SetLevel(9); // 압축률 0(무압축) ~ 9(압축률 좋음) 

		byte[] buffer = new byte[4096 * 100];

		foreach (FileInfo fileInfo in sourceDir.GetFiles("*.*", SearchOption.AllDirectories)) {
			// This strips the root plus one separator, for example root C:\data and file
			// C:\data\img\a.png give entry img\a.png; the root's trailing separators are trimmed
			// first so the length stays correct.
			string relativePath = fileInfo.FullName.Substring(sourceDir.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1);

			// 압축파일 안에 폴더구조를 생성
			zipOutputStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(relativePath));

			using (FileStream fileStream = fileInfo.OpenRead()) {
				while (true) {
					// The loop reads until Read returns 0 and writes only the bytes actually read,
					// so a short final chunk is not padded.
					int sourceBytes = fileStream.Read(buffer, 0, buffer.Length);

					if (sourceBytes <= 0) {
						break;
					}

					zipOutputStream.Write(buffer, 0, sourceBytes);
				}
			}

			zipOutputStream.CloseEntry();
		}

		// Finish writes the archive's central directory, and Close then closes the underlying file
		// stream.
		zipOutputStream.Finish();
		zipOutputStream.Close();
	}

	
	/// <summary>
	/// 압축 풀기
	/// </summary>
	/// <param name="sourceFilePath">압축 파일의 경로</param>
	/// <param name="targetDirectoryPath">압축을 풀 경로</param>
	public void DecompressFile(string sourceFilePath, string targetDirectoryPath) {
		DirectoryInfo targetDirectoryInfo = new DirectoryInfo(targetDirectoryPath);
		
		if (!targetDirectoryInfo.Exists) {
			// Create also makes any missing parent directories.
			targetDirectoryInfo.Create();
		}
		
		ZipInputStream zipInputStream = new ZipInputStream(new FileStream(sourceFilePath, FileMode.Open));
		
		byte[] buffer = new byte[4096 * 100];
		
		string targetRootPath = Path.GetFullPath(targetDirectoryInfo.FullName);
		// The trailing separator stops the prefix test below from matching a sibling folder, such
		// as target2 for a root named target.
		if (!targetRootPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) {
			targetRootPath += Path.DirectorySeparatorChar;
		}
		
		while (true) {
			ZipEntry zipEntry = zipInputStream.GetNextEntry();
			
			if (zipEntry == null) {
				break;
			}
			
			// Directory entries are not created on their own; folders come from the file entries'
			// names below.
			if (!zipEntry.IsDirectory) {
				string entryFullPath = Path.GetFullPath(Path.Combine(targetDirectoryInfo.FullName, zipEntry.Name));
				// An entry that resolves outside the root, such as ../x.txt, is skipped without
				// being written.
				if (!entryFullPath.StartsWith(targetRootPath, StringComparison.Ordinal)) {
					continue;
				}

				// 폴더구조를 생성
				if(zipEntry.Name.LastIndexOf("\\") > 0){
					string tempDir = zipEntry.Name.Substring(0, zipEntry.Name.LastIndexOf("\\"));
					if(!Directory.Exists(Path.Combine(targetDirectoryInfo.FullName, tempDir))){
						targetDirectoryInfo.CreateSubdirectory(tempDir);
					}
				}
				if(zipEntry.Name.LastIndexOf("/") > 0){
					string tempDir = zipEntry.Name.Substring(0, zipEntry.Name.LastIndexOf("/"));
					if(!Directory.Exists(Path.Combine(targetDirectoryInfo.FullName, tempDir))){
						targetDirectoryInfo.CreateSubdirectory(tempDir);
					}
				}


				//압축 풀기
				using (FileStream targetFileStream = new FileInfo(entryFullPath).Create()) {
					// On the zip stream, Read returns the current entry's decompressed bytes and 0
					// at the end of that entry.
					while(true){
						int sourceBytes = zipInputStream.Read(buffer, 0, buffer.Length);
						
						if (sourceBytes <= 0) {
							break;
						}
						
						targetFileStream.Write(buffer, 0, sourceBytes);
					}
				}
			}
		}
		
		zipInputStream.Close();
	}
	
}

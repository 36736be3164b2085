/*
 * In Start, passes one .wav path from the app's persistent data folder to Zipper.Zip.
 */
using UnityEngine;
using System.IO;

public class ZipTest : MonoBehaviour
{
	
	void Start () {
		
		string path1 = Application.persistentDataPath + Path.DirectorySeparatorChar;
		string path2 = path1 + "C000072653_20130828194306_3.wav";
		
		Zipper.Zip (path2);
	}
	
}

/*
 * Instantiates the MovieTexture prefab and broadcasts Play with the path, with '|' escaped as %7C.
 * isMoviePlayer is set even when the path is empty.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour {
	
	public static bool isMoviePlayer;

	public static void Play(string path , int constrolModeIndex) {
		isMoviePlayer = true;
		if(string.IsNullOrEmpty(path)){
			return;
		}
		path = path.Replace("|","%7C");
		GameObject movieObj = Instantiate(Resources.Load("Prefabs/MovieTexture")) as GameObject;
		if (movieObj != null)
		{
			movieObj.BroadcastMessage("Play", path);
		}
	}
}

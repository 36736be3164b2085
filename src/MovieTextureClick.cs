/*
 * Forwards clicks to _Texture by targetName: the movie surface pauses, BtnPlay resumes and
 * BtnClose stops.
 */
using UnityEngine;

public class MovieTextureClick : MonoBehaviour  {
	public string targetName;
	public GameObject _Texture;

	void OnClick()
	{		
		if(targetName.Equals("MovieTexture")){
			_Texture.SendMessage("OnMoviePause");
		}else if(targetName.Equals("BtnPlay")){
			_Texture.SendMessage("OnMoviePlay");
		}else if(targetName.Equals("BtnClose")){
			_Texture.SendMessage("OnMovieStop");
		}
	}	
}

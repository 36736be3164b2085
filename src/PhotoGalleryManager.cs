/*
 * Lets the player pick a PNG from the device gallery and keeps its path in static state. It also
 * holds a coroutine that reads an image file, uploads it as PNG form data, and shows it on the
 * shared UI texture only when the request returns no error. All shared values are static, so every
 * instance sees one path and one target texture.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PhotoGalleryManager : MonoBehaviour
{
	private static int textureWidth = 200;
	private static int textureHeight = 200;

	public static UITexture texture;
	public static string imagePath;
	public static bool isGalleryManager;

	public static void ShowPhotoGallery() {
		isGalleryManager = true;
	}

	public static void PickImage()
	{
		NativeGallery.Permission permission = 
			NativeGallery.GetImageFromGallery( ( path ) => 
			{ 
				Debug.Log( "Image path: " + path ); 

				// When nothing is chosen the callback gets a null path and imagePath keeps its
				// previous value.
				if( path != null ) { 
					// Load image
					// Create texture from image
					Texture2D texture = NativeGallery.LoadImageAtPath( path, -1, true, true, false ); 
					if( texture == null ) { 
						Debug.Log( "Couldn't load texture from " + path ); 
						return; 
					} 
					// Loading only proves the file decodes, so the texture is freed at once and
					// just the path is kept.
					Destroy( texture );
					PhotoGalleryManager.imagePath = path;
				} 
			}, "Select a PNG image", "image/png");
		
		Debug.Log("Permission result: " + permission ); 
	}
		
	private IEnumerator GetTexture(string imagePath) {
		Texture2D t2d = new Texture2D (textureWidth, textureHeight, TextureFormat.RGBA32, false);
		t2d.LoadImage(File.ReadAllBytes( imagePath ));
		t2d.Apply();

		WWWForm form = new WWWForm();
		form.AddBinaryData("file",t2d.EncodeToPNG(), "myprofile.png", "image/png");


		WWW www = WWWFactory.create("tp1051", form);

		yield return www;

		if(!string.IsNullOrEmpty ( www.error )){
			Destroy(t2d);
			yield break;
		}

		texture.mainTexture = t2d;
	}
}

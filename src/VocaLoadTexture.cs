/*
 * Loads an image file from the current item's folder into this object's UITexture. It then resizes
 * the widget to fit a 315 by 315 box while keeping the aspect ratio. A null name or a missing file
 * leaves the texture unchanged.
 */
using UnityEngine;
using System.Collections;

public class VocaLoadTexture : MonoBehaviour
{
	private string fullPath;
	private string fileName;
	private string folderName;

	IEnumerator LoadTextureFromFile(string mFilename)
	{
		if(mFilename != null)
		{
			if(ValueManager.getInstance != null)
				folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();

			fileName = mFilename;
			fullPath = Consts.contentsRootPath + folderName + System.IO.Path.DirectorySeparatorChar + fileName;

			if(System.IO.File.Exists(fullPath))
			{
				WWW www = new WWW("file://" + fullPath);
				yield return www;
				UITexture texture = this.GetComponent<UITexture>();
				texture.mainTexture = www.texture;
				www.Dispose();
				www = null;
				int width = texture.GetComponent<UIWidget>().width;
				int height = texture.GetComponent<UIWidget>().height;
				float targetWidth = 315f;
				float targetHeight = 315f;
				float scaleWidth = targetWidth / width;
				float scaleHeight = targetHeight / height;
				// The smaller factor makes both sides fit; for example, 630x420 scales by 0.5 to
				// 315x210.
				float scale = Mathf.Min(scaleWidth, scaleHeight);
				texture.GetComponent<UIWidget>().width = (int)(width * scale);
				texture.GetComponent<UIWidget>().height = (int)(height * scale);
			}
		}
		yield return null;
	}
}

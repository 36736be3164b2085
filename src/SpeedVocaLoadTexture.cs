/*
 * Loads an image file from the current goods code's content folder into this object's UITexture,
 * then resizes the widget to pictureWidth while keeping its aspect ratio. An empty file name shows
 * noneImage instead.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SpeedVocaLoadTexture : MonoBehaviour
{
    private string fullPath;
    private string fileName;
    private string folderName;

    public Texture noneImage;

    public int pictureWidth;

    private IEnumerator LoadTextureFromFile(string mFilename)
    {
        if(mFilename != "")
        {
            if (ValueManager.getInstance != null)
            {
                // If ValueManager has no instance, folderName keeps its value from an earlier
                // load.
                folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
            }

            fileName = mFilename;
            fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar + fileName; 
            // If the file does not exist, the texture and size are left unchanged.
            if(File.Exists(fullPath))
            {
                WWW imgLoader = new WWW("file://"+fullPath);
                yield return imgLoader;
                UITexture buttonTexture = GetComponent<UITexture>();
                buttonTexture.mainTexture = imgLoader.texture;

                imgLoader.Dispose();
                imgLoader = null;

                //맞추고
                buttonTexture.MakePixelPerfect();
                //사이즈 원하는 거로 수정
                float rate = (float)pictureWidth / (float)GetComponent<UIWidget>().width;
                GetComponent<UIWidget>().width = pictureWidth;
                GetComponent<UIWidget>().height = (int)((float)GetComponent<UIWidget>().height * rate);
            }
        }
        else
        {
            GetComponent<UITexture>().mainTexture = noneImage;
        }
        yield return null;
    }
}

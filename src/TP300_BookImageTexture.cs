/*
 * Shows an image in the attached UITexture, first from a local cache file and otherwise by
 * downloading it and saving a copy into that cache. The source path is read from a Hashtable under
 * the key named by key_name. The cache file is named after the last segment of that path. fullPath
 * is shared between the download and the save, and the `cnt` field limits how many times a
 * fallback image is requested after a load error. Destroying the component frees the current
 * texture.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

/// <summary>
/// 텍스쳐 읽어 들이기
/// </summary>
public class TP300_BookImageTexture : MonoBehaviour
{
    /// <summary>
    /// Hashtable key whose value holds the image path or URL.
    /// </summary>
    public string key_name;

    private string fullPath;
    private string fileName;
    private bool _isLoading;
    /// <summary>
    /// Number of failed loads; it is never reset, so it limits fallback attempts over this
    /// component's lifetime.
    /// </summary>
    private int cnt;

    void OnDestroy()
    {
        UnloadImage();
    }
    /// <summary>
    /// destroy image
    /// </summary>
    private void UnloadImage()
    {
        if (_isLoading)
        {
            StopCoroutine("LoadTextureFromFileOrWWW");
            _isLoading = false;
        }
        UITexture objUITexture = GetComponent<UITexture>();
        if (objUITexture.mainTexture != null)
        {
            NGUITools.DestroyImmediate(objUITexture.mainTexture);
            objUITexture.mainTexture = null;
        }
    }

    IEnumerator LoadTextureFromFileOrWWW(Hashtable hashtable)
    {
        UITexture objUITexture = GetComponent<UITexture>();
        // Frees the previous texture before a new load so it is not leaked when reloading.
        if (objUITexture.mainTexture != null)
        {
            NGUITools.DestroyImmediate(objUITexture.mainTexture);
            objUITexture.mainTexture = null;
        }
        _isLoading = true;
        if (hashtable[key_name] != null) {
            fileName = System.IO.Path.GetFileName(hashtable[key_name].ToString());
            // Only the file name is kept, so "/books/a b.png" is cached as Consts.contentsRootPath
            // + "a b.png", and any two sources with the same file name share one cache file.
            fullPath = Consts.contentsRootPath + fileName;
            WWW www;
            if (File.Exists(fullPath))
            {
                www = new WWW("file://" + fullPath);
                yield return www;
            }
            else
            {
                string strFilePath = hashtable[key_name].ToString();
                if (strFilePath.StartsWith("/"))    // server file
                {
                    // Example: "/books/a b.png" becomes Consts.domain_url + "/books/a%20b.png".
                    strFilePath = Consts.domain_url + strFilePath.Replace(" ", "%20");
                }
                www = new WWW(strFilePath);
                yield return www;
                // StartCoroutine runs SaveToFile synchronously up to its first yield, so the bytes
                // are written before www is disposed below.
                StartCoroutine("SaveToFile", www);
            }

            if (string.IsNullOrEmpty(www.error))
            {
                GetComponent<UITexture>().mainTexture = www.texture;
            }
            else
            {
                string path = Consts.server_root + "/resources/images/img_library_noimage.png";
                if (hashtable["NoImagePath"] != null)
                {
                    path = Consts.server_root + hashtable["NoImagePath"].ToString();
                }
                // With cnt at 0 and then 1, two fallback loads are requested; from the third
                // failure on, none is.
                if (cnt < 2)
                {
                    hashtable[key_name] = path;
                    BroadcastMessage("LoadTextureFromFileOrWWW", hashtable);
                }
                cnt++;
            }
            if (www != null)
            {
                www.Dispose();
                www = null;
            }
        }
    }

    //savefile
    IEnumerator SaveToFile(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            // fullPath here is the value set by the load that started this coroutine.
            string directory = System.IO.Path.GetDirectoryName(fullPath);
            if (!System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }
            try
            {
                System.IO.File.WriteAllBytes(fullPath, www.bytes);
            }
            catch (Exception)
            {
            }
        }
        yield return null;
    }
}

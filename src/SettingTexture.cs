/*
 * Loads a UITexture from a Hashtable field holding an image path or URL, using a local cache. If a
 * file with that name exists under Consts.contentsRootPath it is read; otherwise the image is
 * downloaded and SaveToFile writes it there. The two coroutines share fullPath.
 */
using System;
using System.IO;
using System.Collections;

using UnityEngine;

public class SettingTexture : MonoBehaviour
{
    public string key_name;

    private string fullPath;
    private string fileName;

    /// <summary>
    /// 이미지 파일 디렉토리에 이미지파일 확인후 있으면 로드
    /// 이미지 파일 디렉토리에 없으면 WWW로 이미지 다운로드후 해당 디렉토리에 파일로 저장
    /// </summary>
    private IEnumerator LoadTextureFromFileOrWWW(Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            // Only the file name is kept, so different URLs ending in the same name share one
            // cache file.
            fileName = Path.GetFileName(hashtable[key_name].ToString());
            fullPath = Consts.contentsRootPath + fileName;

            WWW www;
            
            if (System.IO.File.Exists(fullPath))
            {
                www = new WWW("file://" + fullPath);
                yield return www;
            }
            else
            {
                string hp = hashtable[key_name].ToString();
                // Spaces are escaped as %20, and root-relative paths get Consts.domain_url
                // prefixed.
                hp = hp.Replace(" ", "%20");
                
                if(hp.StartsWith("/")) {
                    hp = Consts.domain_url + hp;
                }
                
                www = new WWW(hp);
                yield return www;
                // StartCoroutine runs SaveToFile up to its first yield at once, so the bytes are
                // written before www is disposed below.
                StartCoroutine("SaveToFile", www);
            }

            // The texture is assigned only when there is no error; otherwise the UITexture keeps
            // its current texture.
            if (string.IsNullOrEmpty(www.error))
            {
                GetComponent<UITexture>().mainTexture = www.texture;
            }

            if (www != null)
            {
                www.Dispose();
                www = null;
            }
        }
    }

    IEnumerator SaveToFile(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            string dir = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // Write failures are caught and ignored, leaving no cache file, so the next load
            // downloads again.
            try
            {
                System.IO.File.WriteAllBytes(fullPath, www.bytes);
            }
            catch (Exception e) { }
            
        }
        yield return null;
    }
}

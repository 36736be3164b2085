/*
 * Loads an image into this object's UITexture from a hashtable passed in by message, such as the
 * profile Main broadcasts. The URL under key_name is cached by file name under
 * Consts.contentsRootPath. A cached file is read from disk; otherwise the URL is downloaded and
 * SaveToFile writes the bytes there for next time.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/*
스크립트 기능 - 이미지 url을 Hashtable 방식으로 치환
- QuestionWindowController
- 보낸 쪽지함
- 받은 쪽지함
- 전체 회원
- 선택된 회원
- 친구 목록
- 주간 랭킹
- 누적 랭킹
- 카드 구매
- 이전 대결 기록
- 학습기록
- 학습하기 카드 화면
*/
public class MainSettingTexture : MonoBehaviour
{
	public string key_name;
	string fullPath;
	string fileName;

	IEnumerator LoadTextureFromFileOrWWW(Hashtable hashtable)
	{
		if(hashtable[key_name]  !=  null)
		{
			// The cache key is the file name only, so "/a/x.png" and "/b/x.png" share one file.
			fileName = Path.GetFileName(hashtable[key_name].ToString());
	        fullPath = Consts.contentsRootPath + fileName;

			WWW www;
	        if (File.Exists(fullPath))
	        {
	            www = new UnityEngine.WWW("file://" + fullPath);
	            yield return www;
	        }
	        else
	        {
				string url = hashtable[key_name].ToString();
	            if(url.StartsWith("/"))
	            {
					// A leading slash makes the path relative to Consts.domain_url, with spaces
					// encoded as %20.
					url = Consts.domain_url + url.Replace(" ", "%20");
	            }

	            www = new UnityEngine.WWW(url);
	            yield return www;

	            // StartCoroutine runs SaveToFile up to its first yield at once, so the bytes are
	            // written before Dispose below.
	            StartCoroutine("SaveToFile", www);
	        }

			if(string.IsNullOrEmpty(www.error))
            {
                UITexture texture = this.GetComponent<UITexture>();
                Texture2D texture2d = www.texture;
                texture.mainTexture = texture2d; 
                texture.transform.localScale = new Vector3(1,1,1);
			}

	        if(www!=null) {
	            www.Dispose();
	            www = null;
	        }
		}
	}

	IEnumerator SaveToFile(WWW www)
    {
        if(string.IsNullOrEmpty(www.error)) {
            string directory = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            try {
                File.WriteAllBytes(fullPath, www.bytes);
            } catch(Exception) {
            }
        }
        yield return null;
    }
}

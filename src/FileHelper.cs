/*
 * Downloads a list of files into the contents root with concurrent coroutines, and uploads byte
 * payloads or PNG-encoded textures through WWWFactory's retry wrapper. fileAmount counts the
 * downloads still outstanding; each coroutine decrements it and raises OnDownloadFinished when it
 * reaches zero. Instance() adds a new component on a new GameObject at every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FileHelper : MonoBehaviour
{
    private int fileAmount;

    public static FileHelper Instance()
    {
        return new GameObject("FileHelper").AddComponent<FileHelper>();
    }

    public event EventHandler OnDownloadFinished;

    /**
     * product 관련 파일 다운로드
     */
    public void DownloadFiles(List<String> fileList)
    {
        // Every coroutine starts at once. An empty list starts none, so OnDownloadFinished is not
        // raised.
        this.fileAmount = fileList.Count;

        foreach (string fileUrl in fileList)
        {

            StartCoroutine(DownloadFile(fileUrl));
        }
    }

    IEnumerator DownloadFile(string url)
    {
        string filename = Path.GetFileName(url);
        // The file is saved under its bare name in the contents root. A file already on disk is
        // skipped but still counted as finished.
        string fullPath = Consts.contentsRootPath + filename;

        // 파일이 존재 하지 않을 때만 다운로드
        if (!File.Exists(fullPath))
        {
            var www = new WWW(url);
            yield return www;

            string assetsPath = Path.GetDirectoryName(fullPath);

            if (!Directory.Exists(assetsPath))
            {
                Directory.CreateDirectory(assetsPath);
            }

            // A failed request writes nothing but still decrements the counter, so the finished
            // event fires even when some files failed.
            if (string.IsNullOrEmpty(www.error))
            {
                File.WriteAllBytes(fullPath, www.bytes);
            }
        }

        this.fileAmount--;

        // If every file already exists, the counter reaches zero inside DownloadFiles itself, so
        // handlers must be attached before calling it.
        if (OnDownloadFinished != null && this.fileAmount == 0)
        {
            OnDownloadFinished(this, null);
        }
    }


    public event EventHandler OnUploadFinished;

    /**
     * 설정파일 업로드
     */
    public void UpLoadFiles(string jobid, string fieldName, byte[] contents)
    {
        StartCoroutine(Upload(jobid, fieldName, contents));
    }

    IEnumerator Upload(string jobid, string fieldName, byte[] contents)
    {
        WWWForm form = new WWWForm();
        form.AddBinaryData(fieldName, contents);

        WWW www = WWWFactory.create(jobid, form);
        WWWRetry retry = new WWWRetry(www, jobid, form);

        yield return StartCoroutine(WWWFactory.isResult(retry));
        // WWWFactory.isResult may replace the request while retrying, so the final one is read
        // back from the wrapper.
        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            // An error ends the coroutine with an exception, and OnUploadFinished is not raised.
            throw new Exception();
        }

        if (OnUploadFinished != null)
        {
            OnUploadFinished(this, null);
        }
    }

    public void UploadPNGFile(string jobid, string fieldName, Texture2D texture)
    {
        // EncodeToPNG requires a texture that is readable from script.
        byte[] bytes = texture.EncodeToPNG();
        StartCoroutine(Upload(jobid, fieldName, bytes));
    }
}

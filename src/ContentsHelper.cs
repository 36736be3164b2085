/*
 * Downloads products one at a time with WebClient, unpacks each archive into a folder named after
 * its product code under the contents root, and records its version in PlayerPrefs.
 * DownloadProducts fills a static queue and starts the first download. Each completion handler
 * moves a failed item to the failure queue and then calls DoNextDownloadContent again, so the
 * downloads run in sequence. When the queue is empty, a retry/cancel popup appears if anything
 * failed; otherwise the progress bar closes and the helper destroys itself. A second path,
 * DoSetupDownload, fetches and unpacks a setup archive, starts its executable and kills the
 * current process. _currentInfo and _tempPercent are shared between the active download and its
 * callbacks, so the code expects one download at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using NAudio.Wave;
using System.ComponentModel;
using System.Diagnostics;
using UnityEngine;

/**
 * Contents 다운로드 & 관리를 해주는 유틸 함수들
 */
public class ContentsHelper : MonoBehaviour
{
    // singleton pattern
    private static ContentsHelper _instance;
    /// <summary>
    /// Created lazily on first use. After Destroy(gameObject), Unity's overloaded == reports the
    /// field as null, so the next access builds a fresh helper.
    /// </summary>
    public static ContentsHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ContentsHelper").AddComponent<ContentsHelper>();
            }
            return _instance;
        }
    }

    // event
    public static event EventHandler<ContentsHelperEventArgs> OnDownloadFinished;

    // error event
    public static event EventHandler<ContentsHelperEventArgs> OnError;

    // Downloading 상품 queue
    static Queue<ContentDownloadInfo> downLoadQueue;
    /// <summary>
    /// Holds items whose download reported an error or whose move or extraction threw. On retry it
    /// becomes the work queue.
    /// </summary>
    static Queue<ContentDownloadInfo> FaildownLoadQueue;

    // Current Info
    ContentDownloadInfo _currentInfo;

    /// <summary>
    /// The percent that the next progress report must reach before the bar is updated. It is reset
    /// to 0 for each download.
    /// </summary>
    int _tempPercent;

    /**
     * 전달받은 상품들을 순서대로 다운로드한다.
     */
    public static void DownloadProducts(List<Hashtable> products)
    {
        // Both queues are replaced, so any pending or failed items from an earlier batch are
        // dropped.
        downLoadQueue = new Queue<ContentDownloadInfo>();
        FaildownLoadQueue = new Queue<ContentDownloadInfo>();

        foreach (Hashtable Product in products)
        {
            ContentDownloadInfo info = new ContentDownloadInfo();
            // A missing key gives null and ToString throws, so the exception leaves this method
            // before any download starts.
            info.GoodsCode = Product["product_id"].ToString();
            info.Version = Product["product_version"].ToString();
            info.Url = Product["product_url"].ToString();

            downLoadQueue.Enqueue(info);
        }
        // Only the first download starts here; the rest are chained from OnDownloadFileCompleted.
        Instance.DoNextDownloadContent();
    }


    void DoNextDownloadContent()
    {
        // This method is also reached from WebClient completion callbacks, so the end-of-batch UI
        // step is handed to Perform.OnMainThread.
        if (downLoadQueue.Count == 0)
        {
            Perform.OnMainThread(new Task(DoNextDownloadContentComplete)); return;
        }

        var info = downLoadQueue.Dequeue();

        // A synchronous failure, such as a malformed Url, marks the item failed and moves straight
        // on to the next one.
        try
        {
            this.DoDownloadContent(info);
        }
        catch (Exception e)
        {
            FaildownLoadQueue.Enqueue(info);
            DoNextDownloadContent();
        }
    }

    void DoNextDownloadContentComplete()
    {
        // 실패한 다운로드가 있으면
        if (FaildownLoadQueue.Count != 0)
        {
            OnShowPopup();
        }
        else
        {
            LoadingManager.OnCloseProgressBar();
            // Ends this helper; a later Instance access creates a new one.
            Destroy(this.gameObject);
        }
    }
    /**
     * 새 버전 설치 파일을 다운로드한다.
     */
    public static void DoSetupDownload(ContentDownloadInfo info)
    {
        Instance.NewVersionDownload(info);
    }

    // 새버전 다운로드
    void NewVersionDownload(ContentDownloadInfo info)
    {
        // Unlike DoDownloadContent, this path does not compute the paths. The caller must fill
        // DownloadTemp, DownloadFile, ContentPath and PcFileName first.
        DeleteProduct(info.GoodsCode);
        SafeFileDelete(info.DownloadTemp);
        SafeFileDelete(info.DownloadFile);

        _tempPercent = 0;
        _currentInfo = info;

        //Contents 디렉토리 생성
        if (!Directory.Exists(info.ContentPath))
        {
            Directory.CreateDirectory(info.ContentPath);
        }

        using (WebClient webClient = new WebClient())
        {
            // FileCompleted 시 Decompress 가 진행된다.
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnSetupDownloadCompleted);
            // 진행률 변경 시 프로그레스바 갱신
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnSetupDownloadProgressChanged);

            // Returns at once; the outcome arrives in OnSetupDownloadCompleted.
            webClient.DownloadFileAsync(new Uri(info.Url), info.DownloadTemp);
        }
    }

    void OnSetupDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        OnChangeProgressbar(e.ProgressPercentage);
    }

    void OnSetupDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        // The popup calls OnSetupFailRetry or OnSetupCancel on this object by message name.
        if (e.Error != null)
        {
            Perform.OnMainThread(new Task(delegate()
            {
                PopupManager.SelectWindow(PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
                   "Event_OK_Target", gameObject,
                   "Event_OK_Message", "OnSetupFailRetry",
                   "Event_Cancel_Target", gameObject,
                   "Event_Cancel_Message", "OnSetupCancel",
                   "Set_Label", "LIB_MSG_001"));
            }));

            return;
        }

        // The file is renamed only after a complete download, so a partial file never sits under
        // the final archive name.
        File.Move(_currentInfo.DownloadTemp, _currentInfo.DownloadFile);

        Perform.OnMainThread(new Task(delegate()
        {
            LoadingManager.SetTitle("Decompressing...");
        }));

        ZipHelper helper = new ZipHelper();
        helper.DecompressFile(_currentInfo.DownloadFile, _currentInfo.ContentPath);

        // After extraction, the archive is removed. PcFileName is then started from ContentPath
        // with its extension changed to exe (app.bin becomes ContentPath/app.exe), and this
        // process is killed.
        SafeFileDelete(_currentInfo.DownloadFile);

        // 프로그램 실행
        Process.Start(Path.Combine(_currentInfo.ContentPath, Path.ChangeExtension(_currentInfo.PcFileName, "exe")));

        // 기존 프로그램 종료
        Process.GetCurrentProcess().Kill();
    }

    void OnSetupFailRetry()
    {
        // Retrying reuses the same info; NewVersionDownload first clears the product folder and
        // any leftover temp or archive files.
        DoSetupDownload(_currentInfo);
    }

    void OnSetupCancel()
    {
        DeleteProduct(_currentInfo.GoodsCode);
        SafeFileDelete(_currentInfo.DownloadTemp);
        SafeFileDelete(_currentInfo.DownloadFile);

        if (_currentInfo.ForceUpdateState)
        {
            Process.GetCurrentProcess().Kill();
        }
        else
        {
            GameObject.FindGameObjectWithTag("TodoCheck").SendMessage("MoveToLogin");
        }
    }

    /**
     * 해당 product를 다운로드 한다.
     * 기존 product 폴더와 파일은 삭제한다.
     */
    void DoDownloadContent(ContentDownloadInfo info)
    {
        // file check
        string filename = Path.GetFileName(info.Url);
        // Every path comes from the last segment of the URL. For Url .../pack.zip and GoodsCode
        // A1, this gives root/pack.zip, temp root/pack.tmp and folder root/A1.
        info.DownloadFile = Path.Combine(Consts.contentsRootPath, filename);
        info.DownloadTemp = Path.Combine(Consts.contentsRootPath, Path.ChangeExtension(filename, "tmp"));

        info.ContentPath = Path.Combine(Consts.contentsRootPath, info.GoodsCode);

        DeleteProduct(info.GoodsCode);
        SafeFileDelete(info.DownloadTemp);
        SafeFileDelete(info.DownloadFile);

        // The completion handler reads _currentInfo to learn which item finished, so it must be
        // set before the download starts.
        _currentInfo = info;
        _tempPercent = 0;

        using (WebClient webClient = new WebClient())
        {
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadFileCompleted);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProcessChanged);
            webClient.DownloadFileAsync(new Uri(info.Url), info.DownloadTemp);
        }
    }



    /**
     * product 다운로드 후 압축 해제 처리
     */
    void DoDownloadContentComplete(ContentDownloadInfo info)
    {
        // Any exception thrown here is caught by OnDownloadFileCompleted, which marks the item
        // failed.
        File.Move(info.DownloadTemp, info.DownloadFile);

        Perform.OnMainThread(new Task(delegate()
        {
            LoadingManager.SetTitle("Decompressing...");
        }));

        ZipHelper helper = new ZipHelper();
        helper.DecompressFile(info.DownloadFile, info.ContentPath);

        SafeFileDelete(info.DownloadFile);

        Perform.OnMainThread(new Task(delegate()
        {
            // The version is stored only after extraction succeeds; ExistsProduct compares against
            // this value.
            PlayerPrefs.SetString(info.GoodsCode, info.Version);
            OnDownloadFinished(this, new ContentsHelperEventArgs(info.GoodsCode));
        }));
    }

    void OnDownloadProcessChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        OnChangeProgressbar(e.ProgressPercentage);
    }

    /// <summary>
    /// Throttles updates. Once p is accepted, the next threshold is p+2, so after 10 a report of 11
    /// is skipped and 12 is shown. A report of 100 always passes and is drawn as 0.99.
    /// </summary>
    void OnChangeProgressbar(int percent)
    {
        if (percent < 100 && percent < _tempPercent)
        {
            return;
        }

        _tempPercent = percent + 2;

        Perform.OnMainThread(new Task(delegate ()
        {
            if (percent == 100)
            {
                LoadingManager.UpdateProgressbar(0.99f);
            }
            else
            {
                LoadingManager.UpdateProgressbar(percent / 100.0f);
            }
        }));
    }

    /// <summary>
    /// Success or failure, the handler always moves on to the next queued item, so one failed
    /// product does not stop the batch.
    /// </summary>
    void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            Log.E(e.Error);
            FaildownLoadQueue.Enqueue(_currentInfo);
        }
        else
        {
            try
            {
                this.DoDownloadContentComplete(_currentInfo);
            }
            catch (Exception err)
            {
                FaildownLoadQueue.Enqueue(_currentInfo);
            }
        }
        this.DoNextDownloadContent();
    }


    /**
     * 폴더에 있는 해당 product의 모든 파일을 삭제 한다.
     */
    public static bool DeleteProduct(string id)
    {
        // The version key is removed first, so ExistsProduct reports false even if the folder
        // delete then fails. The method returns false only on IOException; other exception types
        // propagate.
        PlayerPrefs.DeleteKey(id);

        string path = Consts.contentsRootPath + id;
        try
        {
            if (Directory.Exists(path))
            {
                DirectoryInfo file = new DirectoryInfo(path);
                file.Delete(true);
            }
        }
        catch (IOException err)
        {
            return false;
        }

        return true;
    }

    /**
     * inventory에 product가 있는지 확인하고 파일이 존재하는지 확인하여 결과를 반환 
     */
    public static bool ExistsProduct(string id, string version)
    {
        // GetString returns an empty string for a missing key. The method returns true only when a
        // version is stored, the folder exists, and the stored version equals the given one
        // exactly.
        string verValue = PlayerPrefs.GetString(id);
        if (string.IsNullOrEmpty(verValue))
        {
            return false;
        }

        if (Directory.Exists(Consts.contentsRootPath + id) && verValue.Equals(version))
        {
            return true;
        }

        return false;
    }

    // 파일 안전하게 삭제
    void SafeFileDelete(string path)
    {
        // A missing file is a no-op, and delete errors are swallowed so that cleanup never breaks
        // the download flow.
        if (!File.Exists(path))
        {
            return;
        }

        try
        {
            File.Delete(path);
        }
        catch (Exception e)
        {

        }
    }

    /**
     * Retry or close popup
     */
    void OnShowPopup()
    {
        // OK calls OnFailDownloadRetry and Cancel calls OnCalcelDownload on this object.
        PopupManager.SelectWindow(PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
                "Event_OK_Target", gameObject,
                "Event_OK_Message", "OnFailDownloadRetry",
                "Event_Cancel_Target", gameObject,
                "Event_Cancel_Message", "OnCalcelDownload",
                "Set_Label", "LIB_MSG_001"));
    }

    // Retry
    void OnFailDownloadRetry()
    {
        // The failed items become the work queue, and a fresh failure queue collects any that fail
        // again for the next prompt.
        downLoadQueue = FaildownLoadQueue;
        FaildownLoadQueue = new Queue<ContentDownloadInfo>();
        this.DoNextDownloadContent();
    }

    // Cancel
    void OnCalcelDownload()
    {
        // Only the last item's temp file is removed here. OnError is raised once for each failed
        // product.
        if (_currentInfo != null)
        {
            SafeFileDelete(_currentInfo.DownloadTemp);
        }

        if (OnError != null)
        {
            foreach (ContentDownloadInfo info in FaildownLoadQueue)
            {
                OnError(this, new ContentsHelperEventArgs(info.GoodsCode));
            }
        }

        LoadingManager.OnCloseProgressBar();

        Destroy(this.gameObject);
    }

    /// <summary>
    /// MP3 to WAV
    /// </summary>
    public void Mp3ToWav(string src, string dst)
    {
        // A missing source returns silently, and conversion errors are swallowed, so the caller
        // can judge success only by checking dst.
        if (!File.Exists(src))
        {
            return;
        }

        // 디버그 소스
        UnityEngine.Debug.Log("file converting ................");
        try
        {
            Mp3Converter.decodeToWave(src, dst);
        }
        catch (Exception e)
        {
        }
    }
}

/// <summary>
/// Passes a product code to OnDownloadFinished and OnError subscribers.
/// </summary>
public class ContentsHelperEventArgs : EventArgs
{
    public ContentsHelperEventArgs(string product_id)
    {
        this._product_id = product_id;
    }

    public string _product_id;
}

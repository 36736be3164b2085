/*
 * Carries one product's download data: server fields plus the local temp, archive and extraction
 * paths.
 */
using System;

public class ContentDownloadInfo
{
    public string GoodsCode;
    public string Version;
    public string Url;
    public string PcFileName;
    public bool ForceUpdateState;

    public string DownloadTemp;
    public string DownloadFile;
    public string ContentPath;
}

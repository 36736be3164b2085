/*
 * Holds what a retry loop needs to rebuild a request: the current WWW, the job id, one of the two
 * payload kinds, and the number of retries left, which defaults to two.
 */
using System.Collections;

using UnityEngine;

public class WWWRetry
{
    public WWW WWW;
    public string JobId;
    public Hashtable HashData;
    public WWWForm WWWFormData;

    public int RetryCount = 2;

    public WWWRetry(WWW www, string jobid, Hashtable hashdata = null)
    {
        this.WWW = www;
        this.JobId = jobid;
        this.HashData = hashdata;
    }

    public WWWRetry(WWW www, string jobid, WWWForm wwwForm)
    {
        this.WWW = www;
        this.JobId = jobid;
        this.WWWFormData = wwwForm;
    }
}

using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class WWWFactory : MonoBehaviour
{
	public static string _url = Consts.server_base_url;
    static string _version = "1.6.4";

    static string systemLanguage = "";
    static string _client_type;

    static string _secure_token = "";

    public static void initAuth(string secure_token)
    {
        // Every create overload overwrites _secure_token from PlayerPrefs, so a value set here
        // lasts only until the next create call.
        _secure_token = secure_token;
    }

    public static WWW create(string jobid)
    {
        return create(jobid, (Hashtable)null);
    }

    public static string retSystemLanguage()
    {
        // Localization.language is compared case-insensitively with column 1 of each Nations
        // entry, and column 3 of a match is returned. With no match the result is "ko"; if several
        // entries match, the last one wins.
        systemLanguage = Localization.language;

        string languageID = "ko";
        ArrayList arrNationLanguageList = Nations.ArrNationLanguageList();
        for (int i = 0; i < arrNationLanguageList.Count; i++)
        {
            if (systemLanguage.ToString().ToUpper() == ((string[])arrNationLanguageList[i])[1].ToString().ToUpper())
            {
                languageID = ((string[])arrNationLanguageList[i])[3].ToString();
            }
        }

        return languageID;
    }

    public static WWW create(string jobid, Hashtable data)
    {
        systemLanguage = retSystemLanguage();

        // The signed-in token is preferred; an empty one falls back to the guest token.
        _secure_token = PlayerPrefs.GetString("SECURE_TOKEN");
        if(_secure_token.Equals("")) {
            _secure_token = PlayerPrefs.GetString("GUEST_SECURE_TOKEN");
        }

        // A null payload becomes an empty table, so the four standard keys are still sent.
        if (data == null)
        {
            data = new Hashtable();
        }

        // These keys are written into the caller's table, overwriting earlier values, so the same
        // table can be sent again on a retry.
        data["$version"] = _version;
        data["$client_type"] = Consts.getPlatform();
        data["$secure_token"] = _secure_token;
        data["$language"] = systemLanguage;
        
        string jdata = JSonUtils.HashtableToJSONString(data);
        byte[] pData = Encoding.UTF8.GetBytes(jdata);

        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "application/json");

        return new WWW(_url + jobid, pData, headers);
    }


    public static WWW create(string jobid, WWWForm data)
    {
        systemLanguage = retSystemLanguage();

        _secure_token = PlayerPrefs.GetString("SECURE_TOKEN");
        if (_secure_token.Equals(""))
        {
            _secure_token = PlayerPrefs.GetString("GUEST_SECURE_TOKEN");
        }

        // The fields are appended to the caller's form; a null form throws here.
        data.AddField("$version", _version);
        data.AddField("$client_type", Consts.getPlatform());
        data.AddField("$secure_token", _secure_token);
        data.AddField("$language", systemLanguage);

        string real_url = _url + jobid;

        return new WWW(real_url, data);
    }

    /// <summary>
    /// Builds the same request as the WWWForm overload of create.
    /// </summary>
    public static WWW createRecord(string jobid, WWWForm data)
    {
        systemLanguage = retSystemLanguage();

        _secure_token = PlayerPrefs.GetString("SECURE_TOKEN");
        if (_secure_token.Equals(""))
        {
            _secure_token = PlayerPrefs.GetString("GUEST_SECURE_TOKEN");
        }

        data.AddField("$version", _version);
        data.AddField("$client_type", Consts.getPlatform());
        data.AddField("$secure_token", _secure_token);
        data.AddField("$language", systemLanguage);

        string real_url = _url + jobid;

        return new WWW(real_url, data);
    }

	
	public static IEnumerator isResult(WWWRetry retry)
    {
        yield return retry.WWW;

        if (!string.IsNullOrEmpty(retry.WWW.error))
        {
            // With the default RetryCount of 2, a request is tried at most three times. The count
            // is decremented on the shared WWWRetry, so afterwards it shows how many retries
            // remain.
            while (retry.RetryCount > 0)
            {
                retry.RetryCount--;

                // Each retry builds a new request from the stored job id and Hashtable payload,
                // re-reading the token and language.
                var www = create(retry.JobId, retry.HashData);
                retry.WWW = www;
                yield return retry.WWW;

                if (string.IsNullOrEmpty(retry.WWW.error))
                {
                    break;
                }
            }
        }
    }

    public static IEnumerator isCreateRecordResult(WWWRetry retry)
    {
        yield return retry.WWW;

        if (!string.IsNullOrEmpty(retry.WWW.error))
        {
            while (retry.RetryCount > 0)
            {
                retry.RetryCount--;

                // The stored WWWForm goes back through create's WWWForm overload, which appends
                // the standard fields to it again.
                var www = create(retry.JobId, retry.WWWFormData);
                retry.WWW = www;
                yield return retry.WWW;

                if (string.IsNullOrEmpty(retry.WWW.error))
                {
                    break;
                }
            }
        }
    }
}

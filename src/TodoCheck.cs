/*
 * Runs the startup sequence of the boot scene. Start resets flags, picks the UI language and
 * chains coroutines: NetCheck, then ServerCheck, then PlayToIntroMovie, then VersionCheck.
 * VersionCheck either asks for an update through ProgramUpdateCheck or moves on through
 * ReadyToCommonUpdate and MoveToNextScene to MoveToLogin. MoveToLogin auto-logs in from
 * command-line arguments or loads the login scene. Alert popups call back into this object by
 * method name (MoveToLogin, OK, UpdateOK, Cancel), so those names must match the strings passed to
 * showAlert and ShowSelectAlert.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;    

using System.IO;
using System.Text;
using System.Collections;

using System;


public class TodoCheck : MonoBehaviour
{

    public UILabel LoadingMessage;
    /// <summary>
    /// Set true in Start. VersionCheck clears it when an update applies, which routes control to
    /// ProgramUpdateCheck instead of straight to login.
    /// </summary>
    bool isMove = false;
    string install_url;

    string _pc_install_url;
    string _pc_install_url_filename;
    /// <summary>
    /// Holds "", "force" or "isUpdate". VersionCheck sets it, and ProgramUpdateCheck and UpdateOK
    /// read it.
    /// </summary>
    string isUpdateForce;
    GameObject _allelixLogin;

    string _pcUpdateFileName;

    void Awake()
    {
        DisableSystemUI.DisableNavUI();
    }
    // Use this for initialization
    IEnumerator Start()
    {

        Debug.Log("LOG0 : todo 54");
        // Every launch starts logged out, before any later scene reads this flag.
        ValueManager.isLoggedIn = false;
        isMove = true;
        StartIndicator();

        Debug.Log("LOG0 : todo 60");
        // These four main-screen flags are set to "YES" on every launch.
        PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "YES");
        PlayerPrefs.SetString("MAIN_NOTICE", "YES");
        PlayerPrefs.SetString("MAIN_MISSION", "YES");
        PlayerPrefs.SetString("MAIN_EVENT", "YES");


        Debug.Log("LOG0 : todo 67");
        string _pLanguage = PlayerPrefs.GetString("Language");

        Debug.Log("LOG0 : todo 71");
        // PlayerPrefs.GetString returns "" for a missing key, so a first launch falls back to
        // Korean.
        if ("".Equals(_pLanguage))
        {
            _pLanguage = "Korean";
        }

        Debug.Log("LOG1 :todo start" + _pLanguage);
        Localization.language = _pLanguage;

        CommonFunction.FontChange();

        yield return new WaitForSeconds(0.5f);
        StopCoroutine(Start());
        StartCoroutine(NetCheck());

        yield return null;
    }

    IEnumerator NetCheck()
    {
        Debug.Log("LOG:NetCheck");
        LoadingMessage.text = "Network Check ...";

        // With no NetworkCheck instance, neither branch runs and the chain ends here.
        if (NetworkCheck.getInstance != null)
        {
            if (!NetworkCheck.getInstance.isNetwork())
            {
                // The alert's OK message is MoveToLogin, so dismissing it still leads to the login
                // path.
                showAlert("COM_NET_NOT_CONNECT", "MoveToLogin");
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(ServerCheck());
            }
        }
    }

    IEnumerator ServerCheck()
    {
        LoadingMessage.text = "Server Check ...";
        Debug.Log("LOG:ServerCheck");
        // Only updates the message and waits; no request is made here.
        yield return new WaitForSeconds(0.5f);
        PlayToIntroMovie();
    }

    void PlayToIntroMovie()
    {
        Debug.Log("LOG10 : PlaytoIntro");
        PlayerPrefs.SetString("isIntroMoviePlayed", "played");

        if (string.IsNullOrEmpty((PlayerPrefs.GetString("isIntroMoviePlayed"))))
        {
            PlayerPrefs.SetString("isIntroMoviePlayed", "played");
            MoviePlayer.Play("http://upload.eduservice.example/upload/mov/intro.mp4", 0);
        }

        else
        {
            // With no study language and neither login email stored, the indicator is dismissed
            // and the nation-choice popup is shown. Otherwise the server URLs are set and the
            // version check starts.
            if ((PlayerPrefs.GetString("STUDY_LANGUAGE")).ToString().Equals("") &&
                 (PlayerPrefs.GetString("LOGIN_EMAIL")).ToString().Equals("") && (PlayerPrefs.GetString("GUEST_LOGIN_EMAIL")).ToString().Equals(""))
            {
                StartCoroutine("DismissIndicator");

                GameObject goStudyLanguageChoice = Instantiate(Resources.Load("Prefabs/UserNationChoice")) as GameObject;
                goStudyLanguageChoice.name = "NationPopup";
            }
            // 1. version check
            else
            {
                if ((PlayerPrefs.GetString("Language")).ToString().Equals("Thai", StringComparison.CurrentCultureIgnoreCase))
                {
                    Consts.domain_url = "https://www.eduservice.example";
                }
                else
                {
                    Consts.domain_url = "https://www.eduservice.example";
                }

                // Both values derive from domain_url; for a domain D, the base becomes D +
                // "/tp/interface/" and the root D + "/tp". WWWFactory._url is then pointed at that
                // base for later requests.
                Consts.server_base_url = Consts.domain_url + "/tp/interface/";
                Consts.server_root = Consts.domain_url + "/tp";

                WWWFactory._url = Consts.server_base_url;
                // Started by name, with "tp1000" passed as the single jobId argument.
                StartCoroutine("VersionCheck", "tp1000");
            }

        }
    }

    /// <summary>
    /// Repeats the URL setup and version check from PlayToIntroMovie, and restarts the loading
    /// indicator first.
    /// </summary>
    void OnVersionCheckStart()
    {
        Debug.Log("LOG0 : todo 165");
        StartIndicator();
        // 1. version check

        if ((PlayerPrefs.GetString("Language")).ToString().Equals("Thai", StringComparison.CurrentCultureIgnoreCase))
        {
            Consts.domain_url = "https://www.eduservice.example";
        }
        else
        {
            Consts.domain_url = "https://www.eduservice.example";
        }

        Consts.server_base_url = Consts.domain_url + "/tp/interface/";
        Consts.server_root = Consts.domain_url + "/tp";

        WWWFactory._url = Consts.server_base_url;
        StartCoroutine("VersionCheck", "tp1000");
    }

    IEnumerator VersionCheck(string jobId)
    {
        Debug.Log("LOG7 :versioncheck" + jobId);
        LoadingMessage.text = "Version Check ...";
        WWW www = WWWFactory.create(jobId);
        // After isResult finishes, retry_www.WWW holds the final request, which is why www is
        // reassigned below.
        WWWRetry retry_www = new WWWRetry(www, jobId, (Hashtable)null);

        yield return StartCoroutine(WWWFactory.isResult(retry_www));
        www = retry_www.WWW;

        if (String.IsNullOrEmpty(www.error))
        {
            Hashtable ht = JSonUtils.JSONStringToHashtable(www.text);

            // "0000" is success; any other code shows the service alert, whose OK handler ends the
            // process.
            if (ExtensionMethods.getObject(ht, "result_code", "").ToString().Equals("0000"))
            {
                string force_yn = ExtensionMethods.getObject(ht, "force_yn", "N").ToString();
                string update_yn = ExtensionMethods.getObject(ht, "update_yn", "N").ToString();

                // A stored "N" turns off both forced and optional updates; a missing key reads ""
                // and leaves the server's values.
                if (PlayerPrefs.GetString("CHECK_UPDATE_YN").Equals("N"))
                {
                    update_yn = "N";
                    force_yn = "N";
                }

                string version_value = ExtensionMethods.getObject(ht, "version", "").ToString();
                PlayerPrefs.SetString("PROGRAM_VERSION", version_value);
                install_url = ExtensionMethods.getObject(ht, "install_url", "").ToString();
                // If install_url_info is absent, an empty Hashtable is used, so both PC fields
                // become "".
                Hashtable nat_install_url_info = ExtensionMethods.getObject(ht, "install_url_info", new Hashtable()) as Hashtable;
                _pc_install_url = ExtensionMethods.getObject(nat_install_url_info, "pc_url", "").ToString();
                _pc_install_url_filename = ExtensionMethods.getObject(nat_install_url_info, "pc_setup_name", "").ToString();

                if (ValueManager.getInstance != null)
                {
                    ValueManager.getInstance.versionValues = version_value;
                    ValueManager.getInstance.beforeEvent = ExtensionMethods.getObject(ht, "image_list", new System.Collections.ArrayList()) as
                        System.Collections.ArrayList;
                }

                isUpdateForce = "";

                // An update is offered only with a non-empty install_url. Force is checked first
                // and clears isMove, so the update_yn check cannot replace it: force_yn "Y" with
                // update_yn "Y" gives "force".
                if (!String.IsNullOrEmpty(install_url))
                {
                    if (force_yn.Equals("Y"))
                    {
                        isUpdateForce = "force";
                        isMove = false;
                    }

                    if (update_yn.Equals("Y") && isMove)
                    {
                        isUpdateForce = "isUpdate";
                        isMove = false;
                    }
                }

                // Still true only when no update applies; login follows after 0.75 s.
                if (isMove)
                {
                    yield return new WaitForSeconds(0.75f);
                    yield return StartCoroutine(ReadyToCommonUpdate());
                }
                else
                {
                    ProgramUpdateCheck();
                }
            }
            else
            {
                showAlert("COM_MSG_PROVIDE_SERVICE", "OK");
            }
        }
        else
        {
            // The OK target is OK, so a failed version request ends the process.
            showAlert("COM_NET_NOT_CONNECT", "OK");
        }

    }

    void ProgramUpdateCheck()
    {
        Debug.Log("LOG12 : Program update");
        // A forced update shows a single-button alert, so the user can only proceed to UpdateOK.
        // An optional update also offers Cancel, which resumes the normal boot.
        if (isUpdateForce.Equals("force"))
        {
            showAlert("COM_MSG_LATEST_VERSION", "UpdateOK");
        }
        else if (isUpdateForce.Equals("isUpdate"))
        {
            ShowSelectAlert(Localization.Get("COM_MSG_LATEST_VERSION", true), "UpdateOK", "Cancel");
        }
        else
        {
            StartCoroutine(ReadyToCommonUpdate());

        }
    }

    IEnumerator ReadyToCommonUpdate()
    {
        Debug.Log("LOG0 : todo 324");
        LoadingMessage.text = "Common Update...";
        yield return StartCoroutine(MoveToNextScene());
    }

    IEnumerator MoveToNextScene()
    {
        Debug.Log("LOG0 : todo 333");
        yield return new WaitForSeconds(0.5f);
        MoveToLogin();
    }

    void Network_CANCEL()
    {
        exit();
    }

    Dictionary<string, string> ParseQueryString(string query)
    {
        // Each match is a key, optionally followed by "=value", separated by "&"; values are
        // URL-unescaped. For example, "email=a%20b&access_token=t1" gives email "a b" and
        // access_token "t1". A key without "=" maps to "", and a repeated key makes ToDictionary
        // throw.
        return Regex.Matches(query, "([^?=&]+)(=([^&]*))?")
            .Cast<Match>().ToDictionary(x => x.Groups[1].Value,
            x => WWW.UnEscapeURL(x.Groups[3].Value));
    }

    void MoveToLogin()
    {

        Debug.Log("LOG2 :moveto login");
        string allelixEmail = "";
        string allelixToken = "";
        string[] testargs = Environment.GetCommandLineArgs();

        if (testargs != null)
        {
            // The first command-line element is the program itself, so only the last argument is
            // inspected, and only when there are at least two.
            if (testargs.Length > 1)
            {
                string finalarg = testargs[testargs.Length - 1].ToString();
                if (finalarg.StartsWith("telnovan:launch"))
                {
                    // Drops everything up to and including the first "?". With no "?", IndexOf
                    // gives -1 and Remove(0, 0) leaves the string unchanged.
                    finalarg = finalarg.Remove(0, (finalarg.IndexOf("?") + 1));
                    Dictionary<string, string> dicquery = ParseQueryString(finalarg);
                    foreach (string key in dicquery.Keys)
                    {
                        if ("email".Equals(key))
                        {
                            allelixEmail = dicquery[key].ToString();
                        }
                        if ("access_token".Equals(key))
                        {
                            allelixToken = dicquery[key].ToString();
                        }
                    }
                }
            }
        }
        Debug.Log("LOG5 :email" + allelixEmail);
        Debug.Log("LOG6 :token" + (string.IsNullOrEmpty(allelixToken) ? "" : "****"));
        // Both values must be non-empty. They are stored in PlayerPrefs, then IsPturnLoginState is
        // set before OnPturnAutoLogin is called on the new Login instance.
        if (!string.IsNullOrEmpty(allelixEmail) && !string.IsNullOrEmpty(allelixToken))
        {
            Debug.Log("logdd: token True");
            PlayerPrefs.SetString("LOGIN_EMAIL", allelixEmail);
            PlayerPrefs.SetString("LOGIN_TOKEN", allelixToken);

            _allelixLogin = Instantiate(Resources.Load("Prefabs/Login")) as GameObject;
            _allelixLogin.GetComponent<Login>().IsPturnLoginState = true;
            _allelixLogin.GetComponent<Login>().OnPturnAutoLogin();
        }
        else
        {
            // Without launch credentials, boot falls through to the ordinary login scene.
            OnLoadLogin();
        }
    }

    void OnLoadLogin()
    {
        Debug.Log("LOG0 : todo 453");
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(ExtensionMethods.Attribute(Scene.SC_LOGIN), true);
        }
    }

    void OK()
    {
        exit();
    }

    private void showAlert(string msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Set_Label", msg));

    }

    /// <summary>
    /// event_ok names the method on this object that runs when the alert is confirmed.
    /// </summary>
    private void showAlert(string msg, string event_ok)
    {
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController",
                                                   "Event_OK_Target", this.gameObject, "Event_OK_Message", event_ok, "Set_Label", msg));
                    
    }


    private void ShowSelectAlert(string msg, string event_ok, string event_cancel)
    {
        PopupManager.SelectWindow(
            PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
                              "Event_OK_Target", this.gameObject,
                              "Event_OK_Message", event_ok,
                              "Event_Cancel_Target", this.gameObject,
                              "Event_Cancel_Message", event_cancel,
                              "Set_Label", msg)
        );
    }

    #region UpdateOK

    void UpdateOK()
    {
        Debug.Log("LOG0 : todo 500");
        // For a PC URL ending in "setup.exe", the download goes to contentsRootPath/setup.exe, the
        // temp file to contentsRootPath/setup.tmp, and ContentPath is contentsRootPath/SetupFile.
        string install_filename = Path.GetFileName(_pc_install_url);


        ContentDownloadInfo info = new ContentDownloadInfo();
        info.Url = _pc_install_url;
        if (isUpdateForce.Equals("force"))
        {
            info.ForceUpdateState = true;
        }
        else
        {
            info.ForceUpdateState = false;
        }

        info.GoodsCode = "SetupFile";
        info.PcFileName = _pc_install_url_filename;
        info.DownloadFile = Path.Combine(Consts.contentsRootPath, install_filename);
        info.DownloadTemp = Path.Combine(Consts.contentsRootPath, Path.ChangeExtension(install_filename, "tmp"));
        info.ContentPath = Path.Combine(Consts.contentsRootPath, info.GoodsCode);

        // The progress window is opened before the download starts, with this object as the
        // full-gauge target.
        LoadingManager.ProgressbarWindow(LoadingManager.Hash("Controller_Name", "Prefabs/TP300_ProgressbarController",
                                                             "Event_FullGage_Target", this.gameObject, "Event_FullGage_Message", "ProgressbarFullGage",
                                                             "Set_Label", "Download setup file"));


        // The game tip is hidden if present so it does not show during the setup download.
        GameObject g = GameObject.Find("game_tip");

        if (g != null)
            g.SetActive(false);

        ContentsHelper.DoSetupDownload(info);
    }
    #endregion

    void Cancel()
    {
        Debug.Log("LOG0 : todo 538");
        StartCoroutine(ReadyToCommonUpdate());
    }

    void StartIndicator()
    {
        Debug.Log("LOG0 : todo 545");
        LoadingManager.IndicatorAnimStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorAnimController"));

    }

    IEnumerator DismissIndicator()
    {
        Debug.Log("LOG0 : todo 554");
        yield return new WaitForSeconds(0.5f);
        LoadingManager.IndicatorStop();
    }

    void exit()
    {
        // Kill ends the process at once, without Unity's normal quit sequence.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}

/*
 * Handles picking an academy from a result row. OnClick reads the row's business code and either
 * asks for confirmation in a select popup or starts initSceneData at once. initSceneData requests
 * tp1030 for the row's company code. On result code "0000" it fills the second registration step
 * with the row's name, homepage, logo and business labels. It also shows the returned policy
 * texts, slides the step container and adjusts the normal member form. The statics strBZ and
 * strHomePageVal carry the chosen code and homepage to other components such as btnHomepageLink.
 */
using UnityEngine;
using System.Collections;
using System;
using ArabicSupport;

public class AcademySelectButton : MonoBehaviour
{

    /// <summary>
    /// A result row; its child labels and logo are the source of everything copied into the second
    /// step.
    /// </summary>
    public GameObject academySearchList;
    public GameObject FirstStep;
    public GameObject SecondStep;
    public GameObject ThirdStep;
    public GameObject LabelTermCondit;
    public GameObject LabelPrivacy;
    public GameObject ObjLabelBZ;
    public GameObject ObjLabelBZ_Num;
    public GameObject LabelOfficeNum_Yn;
    /// <summary>
    /// Set only by initSceneData, from the business-code label, after a successful request.
    /// </summary>
    public static string strBZ;
    public static string strHomePageVal;

    IEnumerator initSceneData()
    {

        StartCoroutine("StartIndicator");
        Hashtable questParams = new Hashtable();
        // The company code comes from the row's label text, so the row must already be filled.
        string robot_company_code = ((UILabel)academySearchList.transform.Find("LabelCompanycode").GetComponent<UILabel>()).text.ToString();
        questParams.Add("company_code", robot_company_code);
        WWW www = WWWFactory.create("tp1030", questParams);
        WWWRetry retry = new WWWRetry(www, "tp1030", questParams);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!string.IsNullOrEmpty(www.error)) {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            // Throwing ends the coroutine after the popup is shown, so nothing below runs on a
            // network error.
            throw new System.Exception(www.error);
        }

        Hashtable DATA = JSonUtils.JSONStringToHashtable(www.text);
        StartCoroutine("StopIndicator");
        if (DATA["result_code"].ToString() == "0000") {
            // These finds replace any inspector values in the step and label fields.
            // GameObject.Find only returns active objects, so these named objects must be active
            // in the scene.
            GameObject registStep01to03 = GameObject.Find("registStep01to03");
            FirstStep = GameObject.Find("registStep01");
            SecondStep = GameObject.Find("registStep02");
            ThirdStep = GameObject.Find("registStep03");
            // LabelTermCondit holds the object named Label_PrivateAndPolicy and receives
            // privacy_txt. LabelPrivacy holds Label_TermAndConditions and receives terms_of_serv.
            LabelTermCondit = GameObject.Find("Label_PrivateAndPolicy");
            LabelPrivacy = GameObject.Find("Label_TermAndConditions");
            string rtobotNameVal = ((UILabel)academySearchList.transform.Find("LabelName").GetComponent<UILabel>()).text.ToString();
            string rtobotHomePageVal = ((UILabel)academySearchList.transform.Find("LabelHomepage").GetComponent<UILabel>()).text.ToString();
            string rtobotCompanyCodeVal = ((UILabel)academySearchList.transform.Find("LabelCompanycode").GetComponent<UILabel>()).text.ToString();
            UITexture thatTexture = ((UITexture)academySearchList.transform.Find("LogoTexture").GetComponent<UITexture>());
            strHomePageVal = rtobotHomePageVal;
            string strTextPrivateAndPolicy = DATA["privacy_txt"].ToString();
            string strTextTermAndConditions = DATA["terms_of_serv"].ToString();
            // The verbatim strings match the two characters backslash and r, not a carriage
            // return, and turn each pair into a line break.
            strTextTermAndConditions = strTextTermAndConditions.Replace(@"\r", "\n");
            strTextPrivateAndPolicy = strTextPrivateAndPolicy.Replace(@"\r", "\n");
            ((UILabel)SecondStep.transform.Find("LabelAcademyName").GetComponent<UILabel>()).text = rtobotNameVal;
            ((UILabel)SecondStep.transform.Find("LabelHomepage").GetComponent<UILabel>()).text = rtobotHomePageVal;
            ((UITexture)SecondStep.transform.Find("TextureIcon").GetComponent<UITexture>()).mainTexture = thatTexture.mainTexture;
            ((UILabel)SecondStep.transform.Find("LabelCompanyCode").GetComponent<UILabel>()).text = rtobotCompanyCodeVal;
            GameObject objLabelBZ = GameObject.Find("LabelBusinessPref");
            GameObject Stp03LabelBz = GameObject.Find("Stp03LabelBz");
            objLabelBZ.GetComponent<UILabel>().text = ObjLabelBZ.GetComponent<UILabel>().text;
            Stp03LabelBz.GetComponent<UILabel>().text = ObjLabelBZ.GetComponent<UILabel>().text;
            LabelTermCondit.GetComponent<UILabel>().text = strTextPrivateAndPolicy;
            LabelPrivacy.GetComponent<UILabel>().text = strTextTermAndConditions;
            // Each collider is resized to its label's new text bounds and pushed back along z by a
            // quarter unit per depth step. A next depth of 4 moves the center back by 1.
            int depth4 = NGUITools.CalculateNextDepth(LabelTermCondit);
            Bounds bs4 = NGUIMath.CalculateRelativeWidgetBounds(LabelTermCondit.transform);
            LabelTermCondit.GetComponent<BoxCollider>().center = bs4.center + Vector3.back * (depth4 * 0.25f);
            LabelTermCondit.GetComponent<BoxCollider>().size = new Vector3(bs4.size.x, bs4.size.y, 0f);
            int depth5 = NGUITools.CalculateNextDepth(LabelTermCondit);
            Bounds bs5 = NGUIMath.CalculateRelativeWidgetBounds(LabelPrivacy.transform);
            LabelPrivacy.GetComponent<BoxCollider>().center = bs5.center + Vector3.back * (depth5 * 0.25f);
            LabelPrivacy.GetComponent<BoxCollider>().size = new Vector3(bs5.size.x, bs5.size.y, 0f);
            // The tween moves the container to x = -step. With step 1 at 0 and step 2 at 800, it
            // goes to -800 and step 2 takes the first step's place over half a second.
            float step = SecondStep.transform.localPosition.x - FirstStep.transform.localPosition.x;


            TweenPosition tween = TweenPosition.Begin(registStep01to03, 0.5f, new Vector3(-step, 0, 0));
            tween.method = UITweener.Method.EaseInOut;
            GameObject goPanelNormal = GameObject.Find("Item_Normal");
            GameObject objOfficeNumber = goPanelNormal.transform.Find("Input_OfficeNumber").gameObject;
            GameObject objbgMiddle = goPanelNormal.transform.Find("bg_middle").gameObject;
            GameObject objbtnSubmit = goPanelNormal.transform.Find("btnSubmit_N").gameObject;
            GameObject objLabelOffice = GameObject.Find("6Label_Office");
            // A "Y" flag shows the office number input and its label, and anything else hides
            // both. Either way the submit button goes to bg_middle's y minus its height minus 50;
            // at y -100 with height 400 that is -550.
            if ("Y".Equals(LabelOfficeNum_Yn.GetComponent<UILabel>().text)) {
                objOfficeNumber.SetActive(true);
                objLabelOffice.SetActive(true);
                objbtnSubmit.transform.localPosition = new Vector3(objbtnSubmit.transform.localPosition.x, objbgMiddle.transform.localPosition.y - objbgMiddle.GetComponent<UISprite>().height - 50, objbtnSubmit.transform.localPosition.z);
            }
            else {
                objOfficeNumber.SetActive(false);
                objLabelOffice.SetActive(false);
                objbtnSubmit.transform.localPosition = new Vector3(objbtnSubmit.transform.localPosition.x, objbgMiddle.transform.localPosition.y - objbgMiddle.GetComponent<UISprite>().height - 50, objbtnSubmit.transform.localPosition.z);
            }
            int depth3 = NGUITools.CalculateNextDepth(objbgMiddle);
            Bounds bs3 = NGUIMath.CalculateRelativeWidgetBounds(objbgMiddle.transform);
            objbgMiddle.GetComponent<BoxCollider>().center = bs3.center + Vector3.back * (depth3 * 0.25f);
            objbgMiddle.GetComponent<BoxCollider>().size = new Vector3(bs3.size.x, bs3.size.y, 0f);

            // Codes 4 and 6 hide the teacher and parent checkboxes, leaving only the student
            // option.
            strBZ = ObjLabelBZ_Num.GetComponent<UILabel>().text;
            if ("4".Equals(strBZ) || "6".Equals(strBZ)) {
                GameObject MemberCheckbox = ((GameObject)GameObject.Find("Item_Normal").transform.Find("memberCheckbox").gameObject);
                GameObject checkbox_Teacher = ((GameObject)MemberCheckbox.transform.Find("Checkbox_teacher").gameObject);
                GameObject checkbox_Parent = ((GameObject)MemberCheckbox.transform.Find("Checkbox_parent").gameObject);
                GameObject checkbox_Student = ((GameObject)MemberCheckbox.transform.Find("Checkbox_student").gameObject);
                checkbox_Teacher.SetActive(false);
                checkbox_Parent.SetActive(false);
            }
        }
        else {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
        }
    }
    void NetworkOKPressed()
    {
    }
    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }
    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    void OnClick()
    {
        // This local shadows the static strBZ, so OnClick leaves the static unchanged.
        string strBZ;
        strBZ = ((UILabel)ObjLabelBZ_Num.GetComponent<UILabel>()).text;
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        // Codes 1, 3, 5 and 6 wait for the popup's OK, which reaches initSceneData through
        // OKPressedRegist, and cancel does nothing. Every other code, including 2, 4 and unknown
        // values, requests at once.
        if (("1".Equals(strBZ)) || ("3".Equals(strBZ)) || ("5".Equals(strBZ))) {
            showPopupSelectList(Localization.Get("MAIN_GUEST_MSG_CLASS_ASSIGN_JOIN_YN"));
        }
        else if ("2".Equals(strBZ)) {
            StartCoroutine("initSceneData");
        }
        else if ("4".Equals(strBZ)) {
            StartCoroutine("initSceneData");
        }
        else if ("6".Equals(strBZ)) {
            showPopupSelectList(Localization.Get("MAIN_GUEST_MSG_EVENT_AFTER_MEMBER"));
        }
        else {
            StartCoroutine("initSceneData");
        }


    }

    void OKPressedRegist()
    {
        StartCoroutine("initSceneData");
    }

    void CancelRegist()
    {

    }

    void showPopupSelectList(string msg)
    {
        PopupManager.SelectWindow(PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController", "Event_OK_Target", gameObject, "Event_OK_Message", "OKPressedRegist", "Event_Cancel_Target", gameObject, "Event_Cancel_Message", "CancelRegist", "Set_Label", msg));
    }


}

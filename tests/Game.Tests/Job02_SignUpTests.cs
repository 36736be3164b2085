using System.Linq;
using UnityEngine;
using Xunit;

// Job 2: sign-up popup (Prefabs/PopupRegist) on the Login scene. The popup's prefab is not written, so each test
// builds the parts its controller looks up; the toggles' and buttons' prefab wiring is played by SendMessage.
public class Job02_SignUpTests
{
    // Finds or makes the object at a slash path under parent (or a root).
    static GameObject Make(string path, GameObject parent = null)
    {
        // With no parent, the first name is looked up by GameObject.Find, which sees only active
        // objects; later names are searched among the current transform's children. Each missing
        // name is made and parented to the previous one, or left a root.
        // Make("registStep02/LabelAcademyName") reuses or creates registStep02, then its child.
        Transform t = parent == null ? null : parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform found = t == null ? GameObject.Find(name)?.transform : t.Find(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                if (t != null) found.SetParent(t, false);
            }
            t = found;
        }
        return t.gameObject;
    }

    static T Add<T>(string path, GameObject parent = null) where T : Component
    {
        return Make(path, parent).AddComponent<T>();
    }

    static void LoginScene(GameFixture game)
    {
        game.Managers("Login");
        // Every alert assertion in these tests reads this root label.
        Add<UILocalize>("AlertMsgLabel").gameObject.AddComponent<UILabel>();
    }

    // Step 3's member form and its submit button, step 4 (registStep04) further right.
    static RegistSubmit MemberForm(GameFixture game)
    {
        LoginScene(game);
        Make("registStep01to03");
        // Named btnSubmit_N so paths such as btnSubmit_N/ForthStep/step1/label_step1_email
        // resolve; Awake has already made the field objects that the lines below fill.
        RegistSubmit submit = game.Root<RegistSubmit>("btnSubmit_N");
        foreach (string box in new[] { "Checkbox_student", "Checkbox_parent", "Checkbox_teacher" })
            Add<UIToggle>(box, submit.memberCheckBox);
        foreach (string nation in new[] { "KR", "CN", "TH", "JP" })
            Add<UIToggle>(nation, submit.Nation);
        foreach (GameObject input in new[] { submit.Name, submit.Email, submit.Password, submit.OfficeNumber })
            input.AddComponent<UIInput>();
        // The completed sign-up reports this text as ht_inputData["company_code"].
        Add<UILabel>("LabelCompanyCode", submit.SecondStep).text = "ACAD02";
        // ForthStep starts 3000 to the right; after completion registStep01to03 ends at x -3000,
        // the negated offset.
        submit.ForthStep.transform.localPosition = new Vector3(3000, 0, 0);
        registStep04 step4 = submit.ForthStep.AddComponent<registStep04>();
        Add<UILabel>("label_step1_email", step4.step1);
        Add<UILocalize>("Label_FC_1", step4.step2_B2C_FC).gameObject.AddComponent<UILabel>();
        // Given text so the completion test can see it cleared to an empty string.
        Add<UILabel>("Label_FC_2", step4.step2_B2C_FC).text = "old";
        Add<UILabel>("label_step2_homepage", step4.step2_B2C_FC);
        // The particle starts off; the tests take its turning on as reaching the completion step.
        submit.particle.SetActive(false);
        // Checking the student box makes RegistSubmit.iMemberType come out as 1.
        submit.memberCheckBox.transform.Find("Checkbox_student").GetComponent<UIToggle>().value = true;
        submit.Name.GetComponent<UIInput>().value = "Minji";
        submit.Email.GetComponent<UIInput>().value = "minji.kim@example.com";
        submit.Password.GetComponent<UIInput>().value = "secret#1";
        submit.OfficeNumber.GetComponent<UIInput>().value = "E-77";
        // Division "4" is the case whose completion shows step2_B2C_FC with this homepage and
        // hides step2_B2BC_B2C.
        AcademySelectButton.strBZ = "4";
        AcademySelectButton.strHomePageVal = "www.academy.example";
        game.Frames(1);
        return submit;
    }

    [Fact]
    public void Job02_SignUp_FreeEmail_RegistersAndSlidesToCompletion()
    {
        using var game = new GameFixture();
        RegistSubmit submit = MemberForm(game);

        submit.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => submit.particle.activeSelf), "completion step not reached");
        // Only interface paths are compared, in order: tp1040 comes before tp1041, and no other
        // interface is asked.
        Assert.Equal(new[] { "/tp/interface/tp1040", "/tp/interface/tp1041" },
            game.Server.Requests.Where(r => r.StartsWith("/tp/interface/")).ToArray());
        Assert.Equal("minji.kim@example.com", GameFixture.Label("btnSubmit_N/ForthStep/step1/label_step1_email"));
        Assert.True(submit.ForthStep.transform.Find("step1").gameObject.activeSelf);
        Assert.Equal(-3000f, GameObject.Find("registStep01to03").transform.localPosition.x, 1);
        Assert.Equal("MAIN_MSG_JOIN_VISIT_HOMEPAGE", GameFixture.Label("btnSubmit_N/ForthStep/step2_B2C_FC/Label_FC_1"));
        Assert.Equal("", GameFixture.Label("btnSubmit_N/ForthStep/step2_B2C_FC/Label_FC_2"));
        Assert.Equal("www.academy.example", GameFixture.Label("btnSubmit_N/ForthStep/step2_B2C_FC/label_step2_homepage"));
        Assert.False(submit.ForthStep.transform.Find("step2_B2BC_B2C").gameObject.activeSelf);
        Assert.Equal(1, RegistSubmit.iMemberType);
        Assert.Equal("ACAD02", RegistSubmit.ht_inputData["company_code"]);
    }

    [Fact]
    public void Job02_SignUp_FormChecks_AlertWithoutRequest()
    {
        using var game = new GameFixture();
        RegistSubmit submit = MemberForm(game);
        // Each Check submits once and reads the alert after one frame. The previous field is put
        // back before the next Check, so each expected key comes from a single broken field.
        void Check(string expected)
        {
            submit.SendMessage("OnClick");
            game.Frames(1);
            Assert.Equal(expected, GameFixture.Label("AlertMsgLabel"));
        }

        submit.Name.GetComponent<UIInput>().value = "K";
        Check("MAIN_POPUP_MSG_NAME_LENGTH");
        submit.Name.GetComponent<UIInput>().value = "Minji";
        submit.Password.GetComponent<UIInput>().value = "abc";
        Check("MAIN_POPUP_MSG_PWD_LENGTH");
        // A space in the password fails the keyboard-type check.
        submit.Password.GetComponent<UIInput>().value = "pass word";
        Check("MAIN_BTN_LOGIN_KEYBOARD_TYPE_ERROR");
        submit.Password.GetComponent<UIInput>().value = "secret#1";
        submit.OfficeNumber.GetComponent<UIInput>().value = "";
        Check("MAIN_POPUP_MSG_EMPLOYEE_NUMBER");
        // With the office-number input inactive, its empty value no longer alerts, and the e-mail
        // with no dot after the @ is caught next.
        submit.OfficeNumber.SetActive(false);
        submit.Email.GetComponent<UIInput>().value = "minji.kim@example";
        Check("MAIN_POPUP_MSG_FORMAT_EMAIL");
        // Ten more frames give any late request time to arrive before checking that none was sent.
        game.Frames(10);
        Assert.Empty(game.Server.Requests);
    }

    [Fact]
    public void Job02_SignUp_EmailTaken_AlertsAndDoesNotRegister()
    {
        // When the e-mail is refused as taken, registration (tp1041) is never asked and the
        // completion particle stays off.
        using var game = new GameFixture("signup_email_taken");
        RegistSubmit submit = MemberForm(game);

        submit.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_POPUP_MSG_ALREADY_EMAIL"),
            "alert shows: " + GameFixture.Label("AlertMsgLabel"));
        game.Frames(10);
        Assert.DoesNotContain("/tp/interface/tp1041", game.Server.Requests);
        Assert.False(submit.particle.activeSelf);
    }

    [Fact]
    public void Job02_SignUp_RegistrationRefused_ShowsServerMessage()
    {
        using var game = new GameFixture("signup_refused");
        RegistSubmit submit = MemberForm(game);

        submit.SendMessage("OnClick");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "The company code does not match."),
            "alert shows: " + GameFixture.Label("AlertMsgLabel"));
        // The server's own refusal text is shown, and the step container has not moved from x 0.
        Assert.Equal(0f, GameObject.Find("registStep01to03").transform.localPosition.x);
    }

    // A result grid (in a scroll view) with a row template: division labels, logo, name.
    static GameObject ResultGrid(string path)
    {
        // The path needs a parent segment: the parent gets the UIScrollView, the last segment gets
        // the grid.
        GameObject grid = Make(path);
        grid.transform.parent.gameObject.AddComponent<UIScrollView>();
        grid.AddComponent<UIGrid>();
        GameObject row = grid.AddComponent<AcademySearchList>().goAcademyListItem;
        // The row template is moved out from under the grid, so Rows counts only the rows the list
        // makes from it.
        row.transform.SetParent(null, false);
        Add<UILocalize>("LabelBusiness", row).gameObject.AddComponent<UILabel>();
        Add<UILabel>("LabelBusiness_N", row);
        Add<UITexture>("LogoTexture", row);
        // SettingText with key company_name fills LabelName, the label Rows reads by default.
        Add<SettingText>("LabelName", row).key_name = "company_name";
        row.transform.Find("LabelName").gameObject.AddComponent<UILabel>();
        return grid;
    }

    // Step 1's search button over its grid, and the pager prefab's part.
    static AcademySearchbutton Search(GameFixture game)
    {
        // After the scene loads, the pager prefab gets Paging, so each clone, found as
        // RegistPaging(Clone) under the grid, carries it.
        LoginScene(game);
        ((GameObject)Resources.Load("Prefabs/RegistPaging")).AddComponent<Paging>();
        AcademySearchbutton button = game.Root<AcademySearchbutton>();
        button.goGriditem = ResultGrid("AcademyScroll/AcademyGrid");
        // No frame runs here; the search and its rows arrive once the tests run frames.
        button.goSearchInput.AddComponent<UIInput>().value = "academy";
        return button;
    }

    static string[] Rows(string name = "LabelName")
    {
        // GameObject.Find takes an active object named AcademyGrid, so each test keeps a single
        // grid of that name.
        return GameObject.Find("AcademyGrid").GetComponentsInChildren<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();
    }

    [Fact]
    public void Job02_SignUp_AcademySearch_PagesTwentyRowsOnTheClient()
    {
        using var game = new GameFixture("academy_many");
        AcademySearchbutton button = Search(game);

        // Page 2 holding Academy 21 to 23 means 23 results: at 20 per page, ceil(23 / 20) = 2
        // pages.
        Assert.True(game.RunUntil(() => Rows().Length == 20), "rows: " + Rows().Length);
        Assert.Equal("Academy 01", Rows()[0]);
        Assert.Equal("2", GameFixture.Label("AcademyGrid/RegistPaging(Clone)/totalPageCount"));
        Assert.Equal("1", GameFixture.Label("AcademyGrid/RegistPaging(Clone)/curPageCount"));

        button.SendMessage("NextPaging");
        game.Frames(2);
        Assert.Equal(new[] { "Academy 21", "Academy 22", "Academy 23" }, Rows());
        Assert.Equal("2", GameFixture.Label("AcademyGrid/RegistPaging(Clone)/curPageCount"));
        // Next on the last page stays there with its 3 rows; Prev then returns to 20.
        button.SendMessage("NextPaging");
        game.Frames(2);
        Assert.Equal(3, Rows().Length);
        button.SendMessage("PrevPaging");
        game.Frames(2);
        Assert.Equal(20, Rows().Length);
        // Page changes keep a single active pager, and the single tp1020 request shows that paging
        // works on the rows already received.
        Assert.Single(Object.FindObjectsOfType<Paging>(), p => p.gameObject.activeInHierarchy);
        Assert.Equal(1, game.Server.Requests.Count(r => r == "/tp/interface/tp1020"));
    }

    [Fact]
    public void Job02_SignUp_AcademySearch_FewResultsNoPagerAndDivisionLabels()
    {
        using var game = new GameFixture();
        Search(game);

        // The built-in reply's three rows fit on one page, so no pager is active; division numbers
        // 1, 2 and 4 map to the group, partner and individual keys.
        Assert.True(game.RunUntil(() => Rows().Length == 3), "rows: " + Rows().Length);
        Assert.Equal(new[] { "Sunrise Academy", "Partner English", "Home Learner" }, Rows());
        Assert.DoesNotContain(Object.FindObjectsOfType<Paging>(), p => p.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "MAIN_BTN_JOIN_GROUP_MEMBER", "MAIN_BTN_JOIN_PARTNER_MEMBER", "MAIN_BTN_JOIN_INDIVIDUAL_MEMBER" }, Rows("LabelBusiness"));
        Assert.Equal(new[] { "1", "2", "4" }, Rows("LabelBusiness_N"));
    }

    [Fact]
    public void Job02_SignUp_AcademyPicked_LoadsTermsAndSlidesToStepTwo()
    {
        using var game = new GameFixture();
        LoginScene(game);
        // The popup's steps that the picked row fills: step 2's labels and terms, step 3's member form.
        Make("registStep01to03");
        Make("registStep01");
        // registStep02 sits 1500 to the right; once the terms load, the container slides to x
        // -1500.
        Make("registStep02").transform.localPosition = new Vector3(1500, 0, 0);
        foreach (string name in new[] { "registStep02/LabelAcademyName", "registStep02/LabelHomepage", "registStep02/LabelCompanyCode", "LabelBusinessPref", "Stp03LabelBz" })
            Add<UILabel>(name);
        Add<UITexture>("registStep02/TextureIcon");
        foreach (string name in new[] { "Label_PrivateAndPolicy", "Label_TermAndConditions" })
            Add<BoxCollider>(name).gameObject.AddComponent<UILabel>();
        Add<BoxCollider>("Item_Normal/bg_middle").gameObject.AddComponent<UISprite>();
        foreach (string name in new[] { "Item_Normal/Input_OfficeNumber", "Item_Normal/btnSubmit_N", "6Label_Office" })
            Make(name);
        AcademySelectButton row = game.Root<AcademySelectButton>();
        // The row labels the click reads: company code and homepage both read "ACAD02", the name
        // reads "Partner English".
        foreach (string label in new[] { "LabelCompanycode", "LabelName", "LabelHomepage" })
            Add<UILabel>(label, row.academySearchList).text = label == "LabelName" ? "Partner English" : "ACAD02";
        Add<UITexture>("LogoTexture", row.academySearchList);
        // The division number "2" becomes AcademySelectButton.strBZ, and "Y" on LabelOfficeNum_Yn
        // makes the office-number input active.
        row.ObjLabelBZ.AddComponent<UILabel>().text = "MAIN_BTN_JOIN_PARTNER_MEMBER";
        row.ObjLabelBZ_Num.AddComponent<UILabel>().text = "2";
        row.LabelOfficeNum_Yn.AddComponent<UILabel>().text = "Y";
        game.Frames(1);

        row.SendMessage("OnClick");

        // strBZ turning "2" is taken as the sign that the terms reply was handled.
        Assert.True(game.RunUntil(() => AcademySelectButton.strBZ == "2"), "terms not loaded");
        Assert.Equal("Partner English", GameFixture.Label("registStep02/LabelAcademyName"));
        Assert.Equal("ACAD02", GameFixture.Label("registStep02/LabelCompanyCode"));
        Assert.Equal("MAIN_BTN_JOIN_PARTNER_MEMBER", GameFixture.Label("Stp03LabelBz"));
        Assert.Equal("Terms line 1\nTerms line 2", GameFixture.Label("Label_TermAndConditions"));
        Assert.Equal("We keep your e-mail only.", GameFixture.Label("Label_PrivateAndPolicy"));
        Assert.True(GameObject.Find("Item_Normal/Input_OfficeNumber").activeSelf);
        // Twenty frames let the slide finish before the container's x is read.
        game.Frames(20);
        Assert.Equal(-1500f, GameObject.Find("registStep01to03").transform.localPosition.x, 1);
    }

    [Fact]
    public void Job02_SignUp_ConsentPopup_ShowsTermsAndBothAgreementsOpenMain()
    {
        using var game = new GameFixture();
        LoginScene(game);
        ConditionSetting terms = game.Root<ConditionSetting>();
        terms.TermAndCondition.gameObject.AddComponent<BoxCollider>();
        terms.PrivatePolicy.gameObject.AddComponent<BoxCollider>();

        // The terms and company details arrive once frames run; no message starts them.
        Assert.True(game.RunUntil(() => terms.Company_name.text == "Sunrise Academy"), "terms not shown");
        Assert.Equal("Terms line 1\nTerms line 2", terms.TermAndCondition.text);
        Assert.Equal("www.sunrise.example", terms.Company_url.text);

        // Agreeing to the terms alone sends no tp1043 within ten frames; Main loads only after the
        // privacy agreement as well.
        terms.SendMessage("OnTermState", true);
        game.Frames(10);
        Assert.DoesNotContain("/tp/interface/tp1043", game.Server.Requests);
        terms.SendMessage("OnPrivateState", true);
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main"), "Main did not load");
    }

    [Fact]
    public void Job02_SignUp_NormalMemberList_FillsOnAndClearsOff()
    {
        using var game = new GameFixture();
        LoginScene(game);
        CheckBoxStateNormalMember box = game.Root<CheckBoxStateNormalMember>();
        // Rows finds this grid because it is also named AcademyGrid.
        box.GridNormalItem = ResultGrid("NormalScroll/AcademyGrid");
        game.Frames(1);

        // OnActivate true fills the grid with the normal-member list and shows its panel; false
        // empties the grid and hides the panel again.
        box.SendMessage("OnActivate", true);
        Assert.True(game.RunUntil(() => Rows().Length == 2), "rows: " + Rows().Length);
        Assert.Equal(new[] { "Open Class", "Free Study" }, Rows());
        Assert.True(box.panel_normal_List.activeSelf);

        box.SendMessage("OnActivate", false);
        game.Frames(1);
        Assert.Empty(Rows());
        Assert.False(box.panel_normal_List.activeSelf);
    }
}

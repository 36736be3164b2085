/*
 * Fills one row of a battle friend list from a server Hashtable: background, rank medal or digits,
 * name, win rate or high score, VS button, photo and member number. SettingData stores the table
 * and its state first, because SettingRankingImg, SettingProfilePhoto and the number setters read
 * htBattle and state. A "battle" state shows the crown, percentage and win count. Any other state
 * hides them and shows hi_score instead.
 */
using System.Text;
using UnityEngine;
using System.Collections;
using System;

public class ItemBattleFriend : MonoBehaviour {
    public UISprite bgImgMy;
    public UISprite bgImgFriend;
    public UISprite ranking;
    public GameObject rankingNum;
    public UILabel nameLabel;
    public UILabel percentage;
    public UIButton vsBtn;

    public GameObject ProfilePhotoImage;
    public GameObject battleCount;
    public UILabel member_no_Label;
    public UISprite CrownSprite;
    private String state;   //배틀 상대 상태
    private Hashtable htBattle;

    /// <summary>
    /// 배틀 정보 세팅
    /// </summary>
    private void SettingData(Hashtable ht)
    {
        // A null table leaves the row untouched.
        if (ht != null)
        {
            htBattle = ht;
            state = htBattle.getObject("state", "").ToString();
            if (state == "battle")
            {
                percentage.enabled = true;
                CrownSprite.enabled = true;

                SettingPercentage(ht.getObject("win_percent", "0").ToString());
                SettingBattleCountImg(ht.getObject("win_count", "0").ToString());
            }
            else
            {
                percentage.enabled = false;
                CrownSprite.enabled = false;

                SettingMemberScore(ht.getObject("hi_score", "0").ToString());
            }
            // Order matters for the VS button: SettingBgImg sets its visibility, then
            // SettingVSButton enables or disables it.
            SettingBgImg(ht.getObject("my_yn", "N").ToString());
            SettingRankingImg(ht.getObject("rank", "100").ToString());
            SettingNameLabel(ht.getObject("member_name", "").ToString());
            SettingVSButton(ht.getObject("session_state", "OFF").ToString());
            SettingProfilePhoto(ht.getObject("member_image", "").ToString());
            SettingMemberNo(ht.getObject("member_no", "").ToString());
        }
    }

    /// <summary>
    /// 배경화면
    /// </summary>
    void SettingBgImg(string index)
    {
        // Guests always get a hidden VS button, and the background sprites are left as they are.
        if (PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest"))
        {
            ExtensionFunction.VisibleOffButtonSprite(vsBtn.GetComponent<UIButton>());
            return;
        }

        // The player's own row ("Y") gets its own background and no VS button.
        if ("Y".Equals(index))
        {
            bgImgMy.enabled = true;
            bgImgFriend.enabled = false;
            ExtensionFunction.VisibleOffButtonSprite(vsBtn.GetComponent<UIButton>());
        }
        else
        {
            bgImgMy.enabled = false;
            bgImgFriend.enabled = true;
            ExtensionFunction.VisibleOnButtonSprite(vsBtn.GetComponent<UIButton>());
        }

    }

    /// <summary>
    /// 랭킹 이미지
    /// </summary>
    void SettingRankingImg(string index)
    {
        // The "100" default goes to the digit branch; a non-numeric rank makes int.Parse throw.
        int rank = int.Parse(index);

        if (rank <= 3)
        {
            ranking.enabled = true;
            rankingNum.SetActive(false);
            // For example, rank 2 gives "result_icon_medal_02".
            ranking.spriteName = String.Format("result_icon_medal_0{0}", rank);
            ranking.MakePixelPerfect();

            // Shrinks the medal to 80% of the scale left by MakePixelPerfect.
            float scaleX = ranking.transform.localScale.x * 0.8f;
            float scaleY = ranking.transform.localScale.y * 0.8f;
            ranking.transform.localScale = new Vector3(scaleX, scaleY, 1);
        }
        else
        {

            ranking.enabled = false;

            rankingNum.SetActive(true);
            // Old digits are collected before the new number is loaded; Destroy only takes effect
            // at the end of the frame.
            foreach (UISprite child in rankingNum.GetComponentsInChildren<UISprite>())
            {
                Destroy(child.gameObject);
            }

            float initPos = 30f;
            float posY = rankingNum.transform.localPosition.y;
            float posX = 0f;
            // Only ranks above 3 reach here: ranks 4 to 9 sit at x 30, and ranks of two or more
            // digits shift left to x 20.
            if (index.Length >= 2)
            {
                posX = initPos - 10f;
            }
            else
            {
                posX = initPos;
            }
            // LoadNumber receives the whole row table, not the rank string.
            rankingNum.SendMessage("LoadNumber", htBattle);
            rankingNum.transform.localPosition = new Vector3(posX, posY, 0);
        }
    }


    void SettingBattleCountImg(string score)
    {
        GameObject battleCountObj = battleCount;
        foreach (UISprite child in battleCountObj.GetComponentsInChildren<UISprite>())
        {
            Destroy(child.gameObject);
        }
        //숫자
        float posX = battleCountObj.transform.localPosition.x;
        float posY = battleCountObj.transform.localPosition.y;
        float posZ = battleCountObj.transform.localPosition.z;
        // The value returned by NumberToString replaces the x read above. It is then shifted left
        // by 7 units in battle state and by 40 otherwise.
        posX = battleCountObj.GetComponent<CommonNumberToSprite>().NumberToString(score, "");
        if (state == "battle")
        {
            posX = posX - 7f;
        }
        else
        {
            posX = posX - 40f;
        }
        battleCountObj.transform.localPosition = new Vector3(posX, posY, posZ);
    }


    /// <summary>
    /// 이름 라벨
    /// </summary>
    void SettingNameLabel(string name)
    {
        nameLabel.text = name;
    }

    /// <summary>
    /// 승리 퍼센티지 라벨
    /// </summary>
    void SettingPercentage(string percent)
    {
        percentage.text = "(" + percent + "%)";
    }

    /// <summary>
    /// VS 버튼
    /// </summary>
    void SettingVSButton(string index)
    {
        // Outside the battle lobby, the button is forced off unless study_kind is "voca" or
        // "gram".
        if ((!ValueManager.getInstance.hashValue["study_kind"].ToString().Equals("voca")) && (!ValueManager.getInstance.hashValue["study_kind"].ToString().Equals("gram")) && (!ValueManagerBattle.getInstance.IsBattleLobby))
        {
            index = "OFF";
        }

        // Only the exact string "ON" enables the button; "OFF" and any other value disable it.
        if (index == "ON")
        {
            ExtensionFunction.EnableButtonSprite(vsBtn.GetComponent<UIButton>());
        }
        else
        {
            ExtensionFunction.DisableButtonSprite(vsBtn.GetComponent<UIButton>());
        }


    }
    /// <summary>
    /// 배틀 프로필 사진
    /// </summary>
    void SettingProfilePhoto(string index)
    {
        // An empty member_image shows the placeholder texture and loads nothing.
        if (!string.IsNullOrEmpty(index))
        {
            ProfilePhotoImage.transform.Find("member_image").GetComponent<UITexture>().enabled = true;
            ProfilePhotoImage.transform.Find("member_noimage").GetComponent<UITexture>().enabled = false;
            // The loader receives the whole row table.
            ProfilePhotoImage.transform.Find("member_image").BroadcastMessage("LoadTextureFromFileOrWWW", htBattle);
        }
        else
        {
            ProfilePhotoImage.transform.Find("member_image").GetComponent<UITexture>().enabled = false;
            ProfilePhotoImage.transform.Find("member_noimage").GetComponent<UITexture>().enabled = true;
        }
    }
    /// <summary>
    /// 회원 번호
    /// </summary>
    void SettingMemberNo(string index)
    {
        // The number is kept as text on a hidden label so it stays with the row without being
        // shown.
        member_no_Label.enabled = false;
        member_no_Label.text = index;

    }

    /// <summary>
    /// 회원 프로필 파란색 숫자 스코어
    /// </summary>
    void SettingMemberScore(string score)
    {
        GameObject battleCountObj = battleCount;
        foreach (UISprite child in battleCountObj.GetComponentsInChildren<UISprite>())
        {
            Destroy(child.gameObject);
        }
        //숫자
        float posX = battleCountObj.transform.localPosition.x;
        float posY = battleCountObj.transform.localPosition.y;
        float posZ = battleCountObj.transform.localPosition.z;
        posX = battleCountObj.GetComponent<CommonNumberToSprite>().NumberToString(score, "");
        if (state == "battle")
        {
            posX = posX - 7f;
        }
        else
        {
            // Same layout as SettingBattleCountImg, but with a 48 unit shift outside battle state.
            posX = posX - 48f;
        }
        battleCountObj.transform.localPosition = new Vector3(posX, posY, posZ);
    }
}

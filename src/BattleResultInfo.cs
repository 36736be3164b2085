/*
 * Fills one player's result panel from the table passed to setData. It sets the profile and flag
 * images, name, company, and a win particle or lose sprite. For "VO" battles it also shows either
 * a bingo mark or a score drawn with sprites. The table is kept in MemberInfo because the image
 * loaders receive the whole table rather than a single value.
 */
using UnityEngine;
using System.Collections;

// 최종 대전 결과 Script
public class BattleResultInfo : MonoBehaviour
{
    public UITexture MemberProfile;         // 회원 프로필
    public UILabel MemberName;              // 회원 이름
    public UITexture MemberFlag;            // 국기
    public UILabel CompanyName;             // 회사명
    public GameObject WinParticle;          // 승리 효과
    public GameObject MemberScore;          // 회원 스코어
    public GameObject LoseSprite;           // 패배 이미지 
    public GameObject bingo;                // 빙고

    public GameObject WinLose;              // 승속

    private Hashtable MemberInfo;           // 회원 정보

    private void Awake()
    {
        // 승리 효과 없음
        WinParticle.SetActive(false);
    }

    // 회원 설정
    private void setData(Hashtable ht)
    {
        // Must be stored before the image setters run, since they broadcast MemberInfo.
        MemberInfo = ht;

        SettingProfilePhoto(ht.getObject("member_image", "").ToString());
        SettingFlag(ht.getObject("flag_image", "").ToString());
        SettingNameLabel(ht.getObject("member_name", "").ToString());
        SettingCompanyNameLabel(ht.getObject("company_name", "").ToString());
        SettingWinner(ht.getObject("WinnerState", "N").ToString());


        // 여기서 모든 예외 처리.
        if (ht.getObject("play_type", "WR2").ToString().Equals("VO"))
        {
            // 빙고인지 확인.
            if (ht.getObject("WinnerState", "N").ToString().Equals("Y")
                && ht.getObject("bingo_yn", "N").ToString().Equals("Y"))
            {
                // Both VO branches lower WinLose to y −65; other play types leave it, the score
                // and the bingo mark unchanged.
                WinLose.transform.localPosition = new Vector3(WinLose.transform.localPosition.x, -65, WinLose.transform.localPosition.z);
                bingo.SetActive(true);
            }
            else
            {
                WinLose.transform.localPosition = new Vector3(WinLose.transform.localPosition.x, -65, WinLose.transform.localPosition.z);
                MemberScore.SetActive(true);
                SettingScoreLabel(ht.getObject("score", "0").ToString());
            }
        }
    }

    // 프로필 사진 설정
    private void SettingProfilePhoto(string index)
    {
        if (!string.IsNullOrEmpty(index))
        {
            // The photo loads only when member_image is non-empty; the flag below loads
            // regardless.
            MemberProfile.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);
        }
    }

    // 국기 설정
    private void SettingFlag(string index)
    {
        MemberFlag.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);
    }

    // 이름 라벨 설정
    private void SettingNameLabel(string val)
    {
        MemberName.GetComponent<UILabel>().text = val;
    }

    // 회사명 라벨 설정
    private void SettingCompanyNameLabel(string val)
    {
        CompanyName.GetComponent<UILabel>().text = val;
    }

    // 승패 이미지 설정
    private void SettingWinner(string winner)
    {
        if (winner == "Y")
        {
            WinParticle.SetActive(true);
            LoseSprite.GetComponent<UISprite>().enabled = false;
        }
        else
        {
            WinParticle.SetActive(false);
            LoseSprite.GetComponent<UISprite>().enabled = true;
        }
    }

    // 스코어 라벨 설정
    private void SettingScoreLabel(string score)
    {
        // Old digit sprites are removed before the score is drawn again.
        UISprite[] oldObjs = MemberScore.GetComponentsInChildren<UISprite>();
        foreach (UISprite oldObj in oldObjs)
            Destroy(oldObj.gameObject);

        float ox = MemberScore.transform.localPosition.x;
        float oy = MemberScore.transform.localPosition.y;
        float oz = MemberScore.transform.localPosition.z;

        // The returned value is used as the drawn width, and the object shifts right by half of
        // it: at x 0 with 60, it ends at 30. The shift starts from the current position, so each
        // call moves it again.
        float nx = MemberScore.GetComponent<CommonNumberToSprite>().NumberToString(score);

        float cx = ox + (nx / 2f);
        MemberScore.transform.localPosition = new Vector3(cx, oy, oz);
    }
}

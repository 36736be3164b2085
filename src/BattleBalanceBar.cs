/*
 * Drives the battle screen's tug-of-war slider and its 70-second countdown, and ends the current
 * round when either runs out. Start registers the slider change handler first and then runs Init,
 * which places the bar, derives the per-point step and asks the two photo objects to load the
 * players' pictures. The round-ending dispatch is shared by the countdown tick and the slider
 * handler and picks its target from ValueManagerBattle.Battle_Service_Type. Other scripts reach
 * the private methods by message.
 */
using System;
using UnityEngine;

public class BattleBalanceBar : MonoBehaviour
{
    /// <summary>
    /// Number of points needed to push the slider from the centre (0.5) to either end; Init turns
    /// it into balanceBarStepValue.
    /// </summary>
    public static int balanceBarScale = 20;
    /// <summary>
    /// Sign picks which side gains: positive moves the value up from 0.5, negative moves it down,
    /// and zero leaves the bar unchanged.
    /// </summary>
    public static int balanceBarDirection;
    /// <summary>
    /// Seconds left in the round; StartCountdown sets it to 70 and each tick lowers it by one.
    /// </summary>
    public static int balanceBarTimeout;

    public Camera orthCamera;

    public GameObject MyPhoto;
    public GameObject RivalPhoto;
    public UISprite timeLabel1;
    public UISprite timeLabel2;

    public UISlider balanceBar;

    private float balanceBarStepValue;

    void Start()
    {
        PlayerPrefs.SetString("PLAY_MODE", "Battle");
        EventRegister();
        Init();
    }
    private void Init()
    {
        // With the default scale of 20 the step is 0.5 / 20 = 0.025, so 20 points move the value a
        // full half of the slider.
        balanceBarStepValue = 0.5f/balanceBarScale;

        Vector3 localPos = base.gameObject.transform.localPosition;
        base.gameObject.transform.localPosition = new Vector3(-Screen.width * 0.5f * orthCamera.orthographicSize - 2f, localPos.y, localPos.z);

        if (MyPhoto != null)
            MyPhoto.SendMessage("LoadTextureFromFileOrWWW",ValueManagerBattle.Battle_MyInfo);
        if(RivalPhoto != null)
            RivalPhoto.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_RivalInfo);
    }
    private void StartCountdown()
    {
        if(IsInvoking("SettingCountdownTimeLabel"))
            return;
        // The first tick runs one second later and lowers this to 69, so at most two digits are
        // ever shown.
        balanceBarTimeout = 70;
        InvokeRepeating("SettingCountdownTimeLabel", 1, 1);
    }
    private void StopCountdown()
    {
        if(IsInvoking("SettingCountdownTimeLabel"))
            CancelInvoke("SettingCountdownTimeLabel");
    }
    void SettingCountdownTimeLabel()
    {
        // Once the value has gone below zero the repeat is cancelled and the round-finish message
        // goes out, so 0 stays on screen for one full second before the round ends.
        balanceBarTimeout--;

        if (balanceBarTimeout < 0)
        {
            CancelInvoke("SettingCountdownTimeLabel");
            if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
            {
                GameObject go = GameObject.Find("SentenceMaking");
                if (go != null)
                    go.SendMessage("FinishOneRound");
            }
            else if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
            {
                GameObject go = GameObject.Find("VocaBattleRoot");
                if (go != null)
                    go.SendMessage("FinishRound");
            }
            return;
        }

        string strCountdownTime = balanceBarTimeout.ToString();
        // The two digit sprites are named by digit: 45 shows "4" and "5", and a single digit such
        // as 7 is shown as "0" and "7".
        if (strCountdownTime.Length > 1)
        {
            timeLabel1.spriteName = "img_score_num" + strCountdownTime.Substring(0, 1);
            timeLabel2.spriteName = "img_score_num" + strCountdownTime.Substring(1, 1);
        }
        else
        {
            timeLabel1.spriteName = "img_score_num" + 0.ToString();
            timeLabel2.spriteName = "img_score_num" + strCountdownTime.Substring(0, 1);
        }
    }
    private void BalanceBarValue(int pointRatio=0)
    {
        // With the step of 0.025, a pointRatio of 4 gives 0.6 for a positive direction and 1 - 0.6
        // = 0.4 for a negative one; a ratio of 20 reaches an end and OnValueChanged then ends the
        // round.
        if(balanceBarDirection > 0)
            balanceBar.value = pointRatio * balanceBarStepValue + 0.5f;
        else if(balanceBarDirection < 0)
            balanceBar.value = 1f - (pointRatio * balanceBarStepValue + 0.5f);
    }
    private void OnValueChanged()
    {
        // Reaching either end of the slider stops the countdown and ends the round early through
        // the same service-type dispatch as a timeout; any service type other than WR2 or VO only
        // stops the timer.
        if (balanceBar.value >= 1f || balanceBar.value <= 0f)
        {
            CancelInvoke("SettingCountdownTimeLabel");
            if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
            {
                GameObject go = GameObject.Find("SentenceMaking");
                if (go != null)
                    go.SendMessage("FinishOneRound");
            }
            else if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
            {
                GameObject go = GameObject.Find("VocaBattleRoot");
                if (go != null)
                    go.SendMessage("FinishRound");
            }
        }
    }

    private void EventRegister()
    {
        EventDelegate.Add(balanceBar.onChange, this.OnValueChanged);
    }

    private void EventUnRegister()
    {
        EventDelegate.Remove(balanceBar.onChange, this.OnValueChanged);
    }

    void OnDestroy()
    {
        EventUnRegister();
    }
}

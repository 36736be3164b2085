/*
 * Runs a timed bomb countdown. OnBombInit picks one of four bomb objects by state, and OnSetState
 * resets every bomb, digit, shadow and spark, then starts the OnAnimationStart coroutine. That
 * coroutine drops the chosen bomb in and raises OnBombEndToStartStudy. It then has iTween carry
 * the spark along a fixed path over the configured time, while a per-frame loop drains the fuse
 * sprite and updates a four-digit timer. When the path ends, iTween calls OnPathMoveEnd, which
 * raises OnBombExplosion and plays the blast; OnAnimationStop cancels a run at any point, and the
 * "kid" bomb type hides the bomb, spark, fuse sound and blast particle.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class SpeedVocaBombAnimationSetting : MonoBehaviour
{
    /// <summary>
    /// Bomb1 and Bomb4 hold num1-num4 and Sim as direct children, while Bomb2 and Bomb3 keep them
    /// under a CenterBG child, so every digit or fuse lookup branches on which bomb is current.
    /// </summary>
    public GameObject Bomb1, Bomb2, Bomb3, Bomb4;
    public GameObject SimParticle;
    public GameObject BombParticle;
    public GameObject BombParticleKid;
    public GameObject Shadow;
    /// <summary>
    /// Set true when the countdown coroutine begins; cleared by OnAnimationStop, OnPathMoveEnd and
    /// the explosion coroutine.
    /// </summary>
    public bool IsBombPlayState;

    /// <summary>
    /// Where SimParticle is put back before each run; the path tween then moves it from here.
    /// </summary>
    private Vector3 _particleOriginalPos = new Vector3(177.0f, 136.0f, -4.0f);
    private Vector3 _particleGiantOriginalPos = new Vector3(177.0f, 136.0f, -12.0f);
    /// <summary>
    /// Bomb4 gets the larger, lower giant shadow values and the other bombs get the normal ones,
    /// chosen at each run's start.
    /// </summary>
    private Vector3 _normalShadowPos = new Vector3(0, -200, -1);
    private Vector3 _giantShadowPos = new Vector3(0, -320, -1);
    private Vector3 _normalShadowScale = new Vector3(521.0f, 251.0f, 1.0f);
    private Vector3 _giantShadowScale = new Vector3(761.0f, 327.0f, 1.0f);


    /// <summary>
    /// Countdown length in seconds, re-read from the "speed_voca_time_limit" option (default "5")
    /// at every OnSetState; it sets both the spark tween time and the fuse loop length.
    /// </summary>
    private float _totalTime = 0;

    private GameObject _currentBomb;
    private UISprite _sim;
    /// <summary>
    /// Gates the per-frame fuse loop: set true before a run starts and false in OnAnimationStop, so
    /// the loop exits on its next frame.
    /// </summary>
    private bool _isStopAnimation = false;

    /// <summary>
    /// Static, so handlers receive these events from every instance of this component.
    /// </summary>
    public static event System.EventHandler OnBombEndToStartStudy;
    public static event System.EventHandler OnBombExplosion;
    public void OnBombInit(float time, SpeedVocaManager.BombState state)
    {
        // Stops the looping fuse sound only when the stored source's clip name appears in
        // EFF_SVO_15's attribute string, so a source now playing some other clip is left alone.
        AudioSource savedVox = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        if (savedVox != null)
        {
            if (Sound.EFF_SVO_15.Attribute().IndexOf(savedVox.clip.name) != -1)
            {
                savedVox.Stop();
            }
        }

        // Any state other than BOMB_2, BOMB_3 or BOMB_4 falls back to Bomb1.
        if (state == SpeedVocaManager.BombState.BOMB_1)
        {
            OnSetState(time, Bomb1);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_2)
        {
            OnSetState(time, Bomb2);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_3)
        {
            OnSetState(time, Bomb3);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_4)
        {
            OnSetState(time, Bomb4);
        }
        else
        {
            OnSetState(time, Bomb1);
        }
    }

    private void OnSetState(float time, GameObject bomb)
    {
        _isStopAnimation = true;
        // The option value is turned to a string and parsed as a float, so "5" gives a five-second
        // fuse.
        _totalTime = float.Parse(ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_time_limit", "5").ToString());
        _currentBomb = bomb;


        // Clears the chosen bomb's display to 0000 before it is shown.
        if (_currentBomb == Bomb1 || _currentBomb == Bomb4)
        {
            _currentBomb.transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num0";
        }
        else
        {
            _currentBomb.transform.Find("CenterBG").transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("CenterBG").transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("CenterBG").transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("CenterBG").transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num0";
        }


        // All four bombs are hidden and their fuses refilled to 1, not just the chosen one, so a
        // bomb left from an earlier run does not stay visible or half-burnt.
        Bomb1.SetActive(false);
        Bomb1.transform.Find("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;
        Bomb2.SetActive(false);
        Bomb2.transform.Find("CenterBG").transform.Find("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;
        Bomb3.SetActive(false);
        Bomb3.transform.Find("CenterBG").transform.Find("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;
        Bomb4.SetActive(false);
        Bomb4.transform.Find("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;
        SimParticle.SetActive(false);
        BombParticle.SetActive(false);
        BombParticleKid.SetActive(false);

        Shadow.GetComponent<UISprite>().alpha = 0;

        // Start positions sit above the view (y 640, Bomb4 at 800); OnAnimationStart tweens them
        // down to y 0. For Bomb2 and Bomb3 the root stays at the origin and their CenterBG and BG
        // layers are raised instead.
        Bomb1.transform.localPosition = new Vector3(0.0f, 640.0f, -10.0f);
        Bomb2.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
        Bomb2.transform.Find("CenterBG").transform.localPosition = new Vector3(0.0f, 640.0f, 0.0f);
        Bomb2.transform.Find("BG1").transform.localPosition = new Vector3(0.0f, 640.0f, 0.0f);
        Bomb3.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
        Bomb3.transform.Find("CenterBG").transform.localPosition = new Vector3(0.0f, 640.0f, 0.0f);
        Bomb3.transform.Find("BG1").transform.localPosition = new Vector3(0.0f, 640.0f, 0.0f);
        Bomb3.transform.Find("BG2").transform.localPosition = new Vector3(0.0f, 640.0f, 0.0f);
        Bomb4.transform.localPosition = new Vector3(0.0f, 800.0f, -10);
        SimParticle.transform.localPosition = _particleOriginalPos;

        // Started by name so that OnBombExplosionParticle can end it with
        // StopCoroutine("OnAnimationStart").
        StartCoroutine("OnAnimationStart", bomb);
    }

    public void OnAnimationStop()
    {
        AudioSource savedVox = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        if (savedVox != null)
        {
            if (Sound.EFF_SVO_15.Attribute().IndexOf(savedVox.clip.name) != -1)
            {
                savedVox.Stop();
            }
        }

        IsBombPlayState = false;
        iTween.Pause(this.gameObject);
        // Clearing the flag ends the fuse loop, and StopAllCoroutines also ends a countdown or
        // blast coroutine still waiting.
        _isStopAnimation = false;
        StopAllCoroutines();

        Bomb1.SetActive(false);
        Bomb2.SetActive(false);
        Bomb3.SetActive(false);
        Bomb4.SetActive(false);
        SimParticle.SetActive(false);
        BombParticle.SetActive(false);
        BombParticleKid.SetActive(false);
    }

    private IEnumerator OnAnimationStart(GameObject bomb)
    {
        IsBombPlayState = true;

        // Normal spark path by default; replaced below by the giant path when the bomb is Bomb4.
        UnityEngine.Vector3[] paths = OnSimParticlePaths(false);
        if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
        {
            _currentBomb.SetActive(false);
        }
        else
        {
            _currentBomb.SetActive(true);
        }
       
        // OnTimerSet reads _currentBomb, which OnSetState has already set before starting this
        // coroutine.
        OnTimerSet("0000");
        Shadow.transform.localPosition = _normalShadowPos;
        Shadow.transform.localScale = _normalShadowScale;

        if (_currentBomb == Bomb4)
        {
            paths = OnSimParticlePaths(true);
            Shadow.transform.localScale = _giantShadowScale;
            Shadow.transform.localPosition = _giantShadowPos;
        }

        if (_currentBomb == Bomb1 || _currentBomb == Bomb4)
        {
            if (_currentBomb == Bomb1)
                SoundManager.PlaySVOSound(Sound.EFF_SVO_01, false);
            else if (_currentBomb == Bomb4)
                SoundManager.PlaySVOSound(Sound.EFF_SVO_04, false);

            _sim = _currentBomb.transform.Find("Sim").gameObject.GetComponent<UISprite>();
            // Bomb1 and Bomb4 drop as a whole from their raised start to the centre over half a
            // second.
            TweenPosition.Begin(_currentBomb, 0.5f, new Vector3(0.0f, 0.0f, -10.0f)).method = UITweener.Method.BounceIn;
        }
        else if (_currentBomb == Bomb2 || _currentBomb == Bomb3)
        {
            if (_currentBomb == Bomb2)
                SoundManager.PlaySVOSound(Sound.EFF_SVO_02, false);
            else if (_currentBomb == Bomb3)
                SoundManager.PlaySVOSound(Sound.EFF_SVO_03, false);

            _sim = _currentBomb.transform.Find("CenterBG").transform.Find("Sim").gameObject.GetComponent<UISprite>();
            // Bomb2 and Bomb3 drop layer by layer, 0.1 s apart: CenterBG first, then BG1, and for
            // Bomb3 also BG2.
            TweenPosition.Begin(_currentBomb.transform.Find("CenterBG").gameObject, 0.5f, Vector3.zero).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(0.1f);

            TweenPosition.Begin(_currentBomb.transform.Find("BG1").gameObject, 0.5f, Vector3.zero).method = UITweener.Method.BounceIn;

            if (_currentBomb == Bomb3)
            {
                yield return new WaitForSeconds(0.1f);

                TweenPosition.Begin(_currentBomb.transform.Find("BG2").gameObject, 0.5f, Vector3.zero).method = UITweener.Method.BounceIn;
            }
        }

        // Fades the shadow in while the bomb lands.
        TweenAlpha.Begin(Shadow, 0.5f, 1f, 0f);
        // Waits for the half-second drop tweens to settle before the bomb's depth is changed from
        // z -10 to z -1.
        yield return new WaitForSeconds(0.8f);

        _currentBomb.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);

        yield return new WaitForSeconds(0.1f);

        // Listeners start the study step here, just before the fuse begins to burn.
        if (OnBombEndToStartStudy != null)
        {
            OnBombEndToStartStudy(this, null);
        }

        if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
        {
            SimParticle.SetActive(false);
        }
        else
        {
            SimParticle.SetActive(true);
        }
        // The spark follows the path in local space with linear easing over _totalTime; when it
        // arrives, iTween calls OnPathMoveEnd on this object. The explosion is timed by this
        // tween, not by the loop below.
        iTween.MoveTo(SimParticle, iTween.Hash("path", paths, "time", _totalTime, "movetopath", false, "islocal", true, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "OnPathMoveEnd"));
        float progress = 0;
        float time = 0;
        if (!ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
        {
            SoundManager.PlaySVOSound(Sound.EFF_SVO_15, true);
        }
        // Each frame the fuse is set to the previous frame's progress, then progress is recomputed
        // as 1 minus the elapsed fraction. With _totalTime 5 and time 2.5, progress is 0.5 and
        // half the fuse remains.
        while (time <= _totalTime && _isStopAnimation)
        {
            _sim.fillAmount = progress;
            progress = Mathf.Lerp(1.0f, 0.0f, time / (_totalTime));

            time += Time.deltaTime;
            // Skips the last frame, where elapsed time has passed the limit and the remainder
            // would be negative.
            if ((_totalTime - time) >= 0)
            {
                // Remaining seconds are formatted to "00.00" and the dot is removed to give four
                // digits, e.g. 3.456 becomes "03.46" and then "0346". The invariant culture keeps
                // the separator a dot, so Replace always finds it.
                OnTimerSet((_totalTime - time).ToString("00.00", CultureInfo.InvariantCulture).Replace(".", ""));
            }
            yield return null;
        }
        yield return null;
    }

    public void OnPathMoveEnd()
    {
        // Reached through iTween's oncomplete when the spark finishes its path.
        IsBombPlayState = false;
        AudioSource savedVox = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        if (savedVox != null)
        {
            if (Sound.EFF_SVO_15.Attribute().IndexOf(savedVox.clip.name) != -1)
            {
                savedVox.Stop();
            }
        }

        if (OnBombExplosion != null)
        {
            OnBombExplosion(this, null);
        }

        StartCoroutine(OnBombExplosionParticle());
    }

    private IEnumerator OnBombExplosionParticle()
    {
        // Ends the countdown coroutine if its loop has not yet run out, since the tween and the
        // loop finish on separate frame clocks.
        StopCoroutine("OnAnimationStart");

        OnTimerSet("0000");
        SimParticle.SetActive(false);
        IsBombPlayState = false;
        yield return new WaitForSeconds(0.1f);
        // Outside the "kid" type, the giant Bomb4 uses EFF_SVO_08 and the other bombs use
        // EFF_SVO_05, together with the blast particle.
        if (!ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid"))
        {
            if (_currentBomb == Bomb4)
                SoundManager.PlaySVOSound(Sound.EFF_SVO_08, false);
            else
                SoundManager.PlaySVOSound(Sound.EFF_SVO_05, false);
            BombParticle.SetActive(true);
        }
        _currentBomb.SetActive(false);

        // Both blast particles are hidden one second after the bomb disappears.
        yield return new WaitForSeconds(1f);

        BombParticle.SetActive(false);
        BombParticleKid.SetActive(false);
    }

    /// <summary>
    /// Expects at least four characters; each one is appended to "img_score_num" to pick the sprite
    /// for num1 to num4, left to right.
    /// </summary>
    private void OnTimerSet(string time)
    {
        if (_currentBomb == Bomb1 || _currentBomb == Bomb4)
        {
            _currentBomb.transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            _currentBomb.transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            _currentBomb.transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            _currentBomb.transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
        else
        {
            _currentBomb.transform.Find("CenterBG").transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            _currentBomb.transform.Find("CenterBG").transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            _currentBomb.transform.Find("CenterBG").transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            _currentBomb.transform.Find("CenterBG").transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
    }

    /// <summary>
    /// Builds a new array of 11 waypoints at z -4 in the bomb's local space, with a wider arc for
    /// the giant bomb. The tween moves the spark through them in order.
    /// </summary>
    private Vector3[] OnSimParticlePaths(bool isGiantBomb)
    {
        float startZIndex = -4;
        if (isGiantBomb)
        {
            Vector3[] paths =
                {
                    new Vector3(228, 144, startZIndex), new Vector3(198, 161, startZIndex), new Vector3(179, 173, startZIndex),
                    new Vector3(157, 182, startZIndex), new Vector3(133, 189, startZIndex), new Vector3(114, 191, startZIndex),
                    new Vector3(95, 189, startZIndex), new Vector3(77, 186, startZIndex), new Vector3(48, 177, startZIndex),
                    new Vector3(26, 165, startZIndex), new Vector3(11, 138, startZIndex)
                };
            return paths;
        }

        Vector3[] normalPaths =
        {
            new Vector3(177, 138, startZIndex), new Vector3(160, 149, startZIndex), new Vector3(141, 161, startZIndex),
            new Vector3(123, 170, startZIndex), new Vector3(101, 180, startZIndex), new Vector3(82, 186, startZIndex),
            new Vector3(63, 188, startZIndex), new Vector3(45, 188, startZIndex), new Vector3(24, 183, startZIndex),
            new Vector3(1, 172, startZIndex), new Vector3(-4, 156, startZIndex)
        };
        return normalPaths;
    }

    private void OnDestroy()
    {
    }
}

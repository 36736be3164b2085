/*
 * Drives the tutorial bomb countdown. OnBombInit picks one of four bomb objects by state, OnSetPos
 * resets all of them offscreen, and OnAnimationStart drops the chosen one in and raises
 * OnBombEndToStartStudy. OnSimAnimationStart moves SimParticle along a fixed path over _totalTime
 * seconds while it drains the fuse sprite's fill and writes the remaining time to four digit
 * sprites. When iTween finishes the path, OnPathMoveEnd raises OnBombExplosion and plays the
 * explosion particles. The "kid" company option hides the bomb and the fuse particle and uses
 * BombParticleKid instead.
 */
using System;
using System.Collections;
using System.Globalization;

using UnityEngine;

public class SpeedVocaTutorialBomb : MonoBehaviour {
    /// <summary>
    /// Static, so subscribers hear every instance; raised once the drop-in animation ends and the
    /// fuse particle is shown.
    /// </summary>
    public static event EventHandler OnBombEndToStartStudy;
    /// <summary>
    /// Raised only from OnPathMoveEnd, when the fuse path completes; OnBombExplosionStart plays the
    /// explosion without raising it.
    /// </summary>
    public static event EventHandler OnBombExplosion;

    public GameObject Bomb1;
    public GameObject Bomb2;
    public GameObject Bomb3;
    public GameObject Bomb4;
    public GameObject SimParticle;
    public GameObject BombParticle;
    public GameObject BombParticleKid;
    public GameObject Shadow;

    /// <summary>
    /// Seconds the fuse burns, used both as the iTween path time and as the countdown length.
    /// </summary>
    private float
        _totalTime;

    private GameObject
        _currentBomb;

    /// <summary>
    /// The countdown loop in OnSimAnimationStart keeps running only while this is true; the stop
    /// methods clear it to end the loop.
    /// </summary>
    private bool
        _isStopAnimation;

    /// <summary>
    /// Fuse sprite of the current bomb whose fillAmount drains from 1 to 0; it is set in
    /// OnAnimationStart, so OnSimAnimation must run after that.
    /// </summary>
    private UISprite
        _sim;

    private Vector3[]
        _paths;

    private Vector3
        _particleOriginalPos     = new Vector3(177f, 136f, -4f),
        _particleGiantOriginalPos = new Vector3(177f, 136f, -12f),
        _normalShadowPos         = new Vector3(0F, -200F, -1f),
        _giantShadowPos          = new Vector3(0F, -320F, -1f),
        _normalShadowScale       = new Vector3(1f, 1f, 1f),
        _giantShadowScale        = new Vector3(1f, 1f, 1f);

    public void OnBombInit(float time, SpeedVocaManager.BombState state) {
        AudioSource audioSource = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        if (audioSource != null && Sound.EFF_SVO_15.Attribute().IndexOf(audioSource.clip.name) != -1) {
            audioSource.Stop();
        }

        if (state == SpeedVocaManager.BombState.BOMB_1) {
            OnSetState(time, Bomb1);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_2) {
            OnSetState(time, Bomb2);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_3) {
            OnSetState(time, Bomb3);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_4) {
            OnSetState(time, Bomb4);
        }
        else {
            // Any state other than the four known ones falls back to Bomb1.
            OnSetState(time, Bomb1);
        }
    }

    private void OnSetState(float time, GameObject bomb) {
        OnSoundStop();

        // Re-enables the countdown loop that a stop method may have cleared.
        _isStopAnimation = true;
        _totalTime = time;
        _currentBomb = bomb;
        // StopCoroutine by name only stops coroutines started by name, which is how OnSimAnimation
        // starts the countdown, so an earlier fuse is halted before the new bomb runs.
        StopCoroutine("OnSimAnimationStart");
        // OnSetPos reads _currentBomb, so it must follow the assignment above.
        OnSetPos();
        StartCoroutine(OnAnimationStart(bomb));
    }

    /// <summary>
    /// Resets the current bomb's digits to zero, hides every bomb and particle, refills every fuse
    /// sprite to 1, and parks the bombs above view (y 640, or 800 for Bomb4) so that
    /// OnAnimationStart can tween them down. Bomb1 and Bomb4 keep their digits and fuse at top
    /// level, while Bomb2 and Bomb3 keep them under CenterBG, and it is those child pieces that get
    /// moved.
    /// </summary>
    private void OnSetPos() {
        if (_currentBomb == Bomb1 || _currentBomb == Bomb4) {
            _currentBomb.transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num0";
        }
        else {
            _currentBomb.transform.Find("CenterBG").transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("CenterBG").transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("CenterBG").transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.Find("CenterBG").transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num0";
        }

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
        Shadow.GetComponent<UISprite>().alpha = 0f;

        Bomb1.transform.localPosition = new Vector3(0f, 640f, -10f);
        Bomb2.transform.localPosition = new Vector3(0f, 0f, -10f);
        Bomb2.transform.Find("CenterBG").transform.localPosition = new Vector3(0f, 640f, 0f);
        Bomb2.transform.Find("BG1").transform.localPosition = new Vector3(0f, 640f, 0f);
        Bomb3.transform.localPosition = new Vector3(0f, 0f, -10f);
        Bomb3.transform.Find("CenterBG").transform.localPosition = new Vector3(0f, 640f, 0f);
        Bomb3.transform.Find("BG1").transform.localPosition = new Vector3(0f, 640f, 0f);
        Bomb3.transform.Find("BG2").transform.localPosition = new Vector3(0f, 640f, 0f);
        Bomb4.transform.localPosition = new Vector3(0f, 800f, -10f);
        SimParticle.transform.localPosition = _particleOriginalPos;
    }

    /// <summary>
    /// Full reset: halts the fuse tween, clears the loop flag, stops all coroutines, then hides and
    /// repositions everything through OnSetPos.
    /// </summary>
    public void OnAnimationStop() {
        iTween.Pause(gameObject);
        iTween.Stop(SimParticle);
        _isStopAnimation = false;
        StopAllCoroutines();
        StopCoroutine("OnSimAnimationStart");
        Bomb1.SetActive(false);
        Bomb2.SetActive(false);
        Bomb3.SetActive(false);
        Bomb4.SetActive(false);
        SimParticle.SetActive(false);
        BombParticle.SetActive(false);
        BombParticleKid.SetActive(false);
        OnSetPos();
    }

    /// <summary>
    /// Halts the coroutines and the tweens on this object but leaves the bombs, particles and
    /// positions as they are.
    /// </summary>
    public void OnFirstAnimationStop() {
        iTween.Pause(gameObject);
        _isStopAnimation = false;
        StopCoroutine("OnSimAnimationStart");
        StopAllCoroutines();
    }

    /// <summary>
    /// Bomb1 and Bomb4 bounce in whole; Bomb2 and Bomb3 bounce in their pieces 0.1 s apart. After
    /// the shadow fade and 0.8 s it settles the bomb, shows the fuse particle 0.1 s later and
    /// raises OnBombEndToStartStudy. The fuse starts by itself only when SpeedVocaTutorial reports
    /// the first-incorrect or correct state; otherwise a caller must invoke OnSimAnimation.
    /// </summary>
    private IEnumerator OnAnimationStart(GameObject bomb) {
        _paths = OnSimParticlePaths(false);

        // Under the kid option the bomb stays hidden, but the timer digits are still written to
        // it.
        if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid")){
            _currentBomb.SetActive(false);
        }
        else{
            _currentBomb.SetActive(true);
        }
        
        Shadow.transform.localPosition = _normalShadowPos;
        Shadow.transform.localScale = _normalShadowScale;

        // Bomb4 uses its own path and a lower shadow position.
        if (_currentBomb == Bomb4) {
            _paths = OnSimParticlePaths(true);
            Shadow.transform.localScale = _giantShadowScale;
            Shadow.transform.localPosition = _giantShadowPos;
        }

        if (_currentBomb == Bomb1 || _currentBomb == Bomb4) {
            if (_currentBomb == Bomb1)
                SoundManager.PlaySVOSound(Sound.EFF_SVO_01, false);
            if (_currentBomb == Bomb4)
                SoundManager.PlaySVOSound(Sound.EFF_SVO_04, false);
            _sim = _currentBomb.transform.Find("Sim").gameObject.GetComponent<UISprite>();
            UITweener tweener = TweenPosition.Begin(_currentBomb, 0.5f, new Vector3(0f, 0f, -10f));
            tweener.method = UITweener.Method.BounceIn;
        }
        else if (_currentBomb == Bomb2) {
            SoundManager.PlaySVOSound(Sound.EFF_SVO_02, false);
            _sim = _currentBomb.transform.Find("CenterBG").transform.Find("Sim").gameObject.GetComponent<UISprite>();
            UITweener tweener = TweenPosition.Begin(_currentBomb.transform.Find("CenterBG").gameObject, 0.5f, Vector3.zero);
            tweener.method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(0.1f);
            tweener = TweenPosition.Begin(_currentBomb.transform.Find("BG1").gameObject, 0.5f, Vector3.zero);
            tweener.method = UITweener.Method.BounceIn;
        }
        else if (_currentBomb == Bomb3) {
            SoundManager.PlaySVOSound(Sound.EFF_SVO_03, false);
            _sim = _currentBomb.transform.Find("CenterBG").transform.Find("Sim").gameObject.GetComponent<UISprite>();
            UITweener tweener = TweenPosition.Begin(_currentBomb.transform.Find("CenterBG").gameObject, 0.5f, Vector3.zero);
            tweener.method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(0.1f);
            tweener = TweenPosition.Begin(_currentBomb.transform.Find("BG1").gameObject, 0.5f, Vector3.zero);
            tweener.method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(0.1f);
            tweener = TweenPosition.Begin(_currentBomb.transform.Find("BG2").gameObject, 0.5f, Vector3.zero);
            tweener.method = UITweener.Method.BounceIn;
        }

        TweenAlpha.Begin(Shadow, 0.5f, 1f, 0f);
        yield return new WaitForSeconds(0.8f);

        // Pulls the bomb forward in z from -10 to -1 once the drop-in tweens have finished.
        _currentBomb.transform.localPosition = new Vector3(0f, 0f, -1f);

        yield return new WaitForSeconds(0.1f);
        if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid")){
            SimParticle.SetActive(false);
        }
        else{
            SimParticle.SetActive(true);
        }

        if (OnBombEndToStartStudy != null)
            OnBombEndToStartStudy(this, null);

        if (SpeedVocaTutorial.IsFirstIncorrect) {
            OnSimAnimation();
        }
        else if (SpeedVocaTutorial.IsCorrectState) {
            OnSimAnimation();
        }
    }

    /// <summary>
    /// Started by name so that OnSetState and the stop methods can end it with StopCoroutine by
    /// name.
    /// </summary>
    public void OnSimAnimation() {
        StartCoroutine("OnSimAnimationStart");
    }

    private IEnumerator OnSimAnimationStart() {
        if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid")){
            SimParticle.SetActive(false);
        }
        else{
            SimParticle.SetActive(true);
        }
        // Moves the particle through _paths in local space over _totalTime seconds at a constant
        // rate, then calls OnPathMoveEnd on this object; this tween, not the loop below, triggers
        // the explosion.
        iTween.MoveTo(SimParticle, iTween.Hash("path", _paths, "time", _totalTime, "movetopath", false, "islocal", true, "easetype",
                iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "OnPathMoveEnd"));

        float fill = 0f;
        float currentTime = 0f;
        SoundManager.PlaySVOSound(Sound.EFF_SVO_15, true);
        // Each frame the fill falls linearly from 1 to 0 over _totalTime, and the remaining time
        // goes to the digits. Example: with _totalTime 10 and 3.456 s elapsed, 6.544 remains, is
        // formatted as "06.54" and is shown as 0, 6, 5, 4; once the remainder turns negative the
        // digits stop updating.
        while (currentTime <= _totalTime && _isStopAnimation) {
            _sim.fillAmount = fill;
            fill = Mathf.Lerp(1f, 0f, currentTime / _totalTime);
            currentTime += Time.deltaTime;
            if (_totalTime - currentTime >= 0f) {
                OnTimerSet((_totalTime - currentTime).ToString("00.00", CultureInfo.InvariantCulture).Replace(".", ""));
            }

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Called by iTween when the fuse path ends; it stops the countdown sound, notifies listeners
    /// and plays the explosion.
    /// </summary>
    public void OnPathMoveEnd() {
        OnSoundStop();

        if (OnBombExplosion != null)
            OnBombExplosion(this, null);

        StartCoroutine(OnBombExplosionParticle());
    }

    /// <summary>
    /// Plays the explosion on demand without raising OnBombExplosion; a running fuse tween or
    /// countdown loop is not stopped here.
    /// </summary>
    public void OnBombExplosionStart() {
        OnSoundStop();
        StartCoroutine(OnBombExplosionParticle());
    }

    /// <summary>
    /// Zeroes the digits, then after 0.1 s plays the blast sound, replaces the fuse particle and
    /// bomb with the normal or kid explosion particle, and hides both particles again after 1 s.
    /// </summary>
    private IEnumerator OnBombExplosionParticle() {
        OnTimerSet("0000");

        yield return new WaitForSeconds(0.1f);
        SoundManager.PlaySVOSound(Sound.EFF_SVO_08, false);
        SimParticle.SetActive(false);
        if (ValueManager.getInstance.OnCompanyOption.getObject("speed_voca_bomb_type", "").ToString().Equals("kid")){
            BombParticleKid.SetActive(true);
        }
        else{
            BombParticle.SetActive(true);
        }
        _currentBomb.SetActive(false);
        yield return new WaitForSeconds(1f);
        BombParticle.SetActive(false);
        BombParticleKid.SetActive(false);
    }

    /// <summary>
    /// Stops the stored source for EFF_SVO_15 only when its current clip's name appears in that
    /// sound's attribute, so a source now holding another clip keeps playing.
    /// </summary>
    public void OnSoundStop() {
        AudioSource audioSource = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        if (audioSource != null && Sound.EFF_SVO_15.Attribute().IndexOf(audioSource.clip.name) != -1) {
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Maps the first four characters of time onto the four digit sprites, so time needs at least
    /// four characters of one digit each.
    /// </summary>
    private void OnTimerSet(string time) {
        if (_currentBomb == Bomb1 || _currentBomb == Bomb4) {
            _currentBomb.transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            _currentBomb.transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            _currentBomb.transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            _currentBomb.transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
        else {
            _currentBomb.transform.Find("CenterBG").transform.Find("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            _currentBomb.transform.Find("CenterBG").transform.Find("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            _currentBomb.transform.Find("CenterBG").transform.Find("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            _currentBomb.transform.Find("CenterBG").transform.Find("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
    }

    /// <summary>
    /// Returns the eleven local waypoints the fuse particle follows, all at z -4; the giant path
    /// for Bomb4 starts further right at x 228, the normal one at x 177 near _particleOriginalPos.
    /// </summary>
    private Vector3[] OnSimParticlePaths(bool isGiantBomb) {
        float zPos = -4f;
        if (isGiantBomb) {
            return new Vector3[] {
                new Vector3(228f, 144f, zPos), 
                new Vector3(198f, 161f, zPos), 
                new Vector3(179f, 173f, zPos), 
                new Vector3(157f, 182f, zPos), 
                new Vector3(133f, 189f, zPos), 
                new Vector3(114f, 191f, zPos), 
                new Vector3(95f, 189f, zPos), 
                new Vector3(77f, 186f, zPos),
                new Vector3(48f, 177f, zPos), 
                new Vector3(26f, 165f, zPos), 
                new Vector3(11f, 138f, zPos)
            };
        }
        else {
            return new Vector3[] {
                new Vector3(177f, 138f, zPos), 
                new Vector3(160f, 149f, zPos), 
                new Vector3(141f, 161f, zPos), 
                new Vector3(123f, 170f, zPos), 
                new Vector3(101f, 180f, zPos), 
                new Vector3(82f, 186f, zPos), 
                new Vector3(63f, 188f, zPos), 
                new Vector3(45f, 188f, zPos), 
                new Vector3(24f, 183f, zPos), 
                new Vector3(1f, 172f, zPos), 
                new Vector3(-4f, 156f, zPos)
            };
        }
    }
}

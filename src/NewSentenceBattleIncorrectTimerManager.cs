/*
 * Turns the Niddle one full clockwise circle over 1.5 seconds in a coroutine, then zeroes its
 * rotation and hides this object; OnStopAnimation ends the turn early with the same reset.
 */
using UnityEngine;
using System.Collections;

public class NewSentenceBattleIncorrectTimerManager : MonoBehaviour {
    float _time = 1.5f;
    float _angle = 360f;

    public GameObject Timer;
    public GameObject Niddle;
    public void OnInit()
    {
        StartCoroutine("OnNiddleAnimationStart");
    }
    public void OnStopAnimation()
    {
        StopCoroutine("OnNiddleAnimationStart");
        Niddle.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.gameObject.SetActive(false);
    }
    
    IEnumerator OnNiddleAnimationStart()
    {
        float nowTime = 0f;
        while (nowTime <= _time)
        {
            nowTime += Time.deltaTime;
            // Each frame adds -360 * deltaTime / 1.5 degrees, so the frames sum to about one turn;
            // the reset after the loop removes any overshoot from the last frame.
            Niddle.GetComponent<Transform>().Rotate(new Vector3(0, 0, -_angle * Time.deltaTime / _time));
            yield return null;
        }
        Niddle.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.gameObject.SetActive(false);
    }
}

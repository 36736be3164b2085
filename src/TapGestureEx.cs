using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 區分單擊、雙擊與長按手勢。
/// 
/// 例：
/// if (field.GetComponent<TapGesture>().Taps == 1)
///{
///    TapGestureEx.IgnoreSingleTapWhenOtherGestures(gameObject, "OnMouseClick",
///        field.GetComponent<TapGesture>());
///    return;
///}
///
/// </summary>
public class TapGestureEx : MonoBehaviour
{
    public static TapGestureEx Instance { get; private set; }
    
    public GameObject gestureRecognizer;

    private static float lastTapTime4DbClick = 0;

    /// <summary>
    /// 兩個單擊手勢間隔時間。
    /// - 用來判斷雙擊是否為單擊
    /// </summary>
    public static float delayTimeBetweenTpas = 0.5f;

    public static float pressDuration = 0.5f;

    void Awake()
    {
        // if instance already exists -> destroy the game object
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // if instance does not exist -> make it
        Instance = this;
    }

    private void Start()
    {
        if (gestureRecognizer != null)
        {
            LongPressRecognizer l = gestureRecognizer.GetComponent<LongPressRecognizer>();
            if (l != null)
                pressDuration = l.Duration;
            else
                pressDuration = float.PositiveInfinity;
            
            TapRecognizer[] taps = gestureRecognizer.GetComponents<TapRecognizer>();

            foreach (var tap in taps)
            {
                if (tap.RequiredTaps == 2)
                {
                    delayTimeBetweenTpas = tap.MaxDelayBetweenTaps;
                    break;
                }
            }
        }
    }
    
    //click single event
    public static void IgnoreSingleTapWhenOtherGestures(GameObject target, string methodName, TapGesture gesture)
    {
        // 針對長按手勢失效
        if (gesture.ElapsedTime >= pressDuration)
            return;

        // 雙擊
        if ((Time.time - lastTapTime4DbClick) <= delayTimeBetweenTpas)
        {
#if UNITY_EDITOR
            Debug.Log("雙擊事件繼承 " + (Time.time - lastTapTime4DbClick));
#endif
            Instance.StopCoroutine("OnSingleTap");
            // 還原
            lastTapTime4DbClick = 0;
        }
        // 單擊
        else
        {
            lastTapTime4DbClick = Time.time;
            
            Hashtable ht = new Hashtable();
            ht["Target"] = target;
            ht["MethodName"] = methodName;
            ht["TapGesture"] = gesture;
            
            Instance.StartCoroutine("OnSingleTap", ht);
        }
    }

    IEnumerator OnSingleTap(Hashtable ht)
    {
        yield return new WaitForSeconds(delayTimeBetweenTpas);
#if UNITY_EDITOR
        Debug.Log("單擊事件繼承");
#endif
        GameObject target = ht["Target"] as GameObject;
        string methodName = ht["MethodName"].ToString();
        TapGesture gesture = ht["TapGesture"] as TapGesture;

        target.SendMessage(methodName, gesture, SendMessageOptions.DontRequireReceiver);
    }
}

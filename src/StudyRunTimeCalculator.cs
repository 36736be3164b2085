/*
 * Measures elapsed study time with a Stopwatch that is created and started in Start. Pause and
 * Resume act only when the watch exists and is in the opposite state, and Stop returns the
 * accumulated milliseconds as a string, or an empty string when there is no watch.
 */
using System.Diagnostics;
using UnityEngine;

public class StudyRunTimeCalculator : MonoBehaviour
{
    private Stopwatch _stopWatch;

    public void Start()
    {
        _stopWatch = new Stopwatch();
        _stopWatch.Reset();
        _stopWatch.Start();
    }

    public void Pause()
    {
        if (_stopWatch != null && _stopWatch.IsRunning)
        {
            _stopWatch.Stop();
        }
    }

    public void Resume()
    {
        if (_stopWatch != null && !_stopWatch.IsRunning)
        {
            _stopWatch.Start();
        }
    }

    public void ReStart()
    {
        _stopWatch.Stop();
        _stopWatch.Reset();
        _stopWatch.Start();
    }


    public void Reset()
    {
        _stopWatch.Stop();
        _stopWatch.Reset();
    }


    public string Stop()
    {
        if (_stopWatch != null)
        {
            _stopWatch.Stop();
            var timeResult = _stopWatch.ElapsedMilliseconds.ToString() + "";
            return timeResult;
        }
        else return "";
    }
}

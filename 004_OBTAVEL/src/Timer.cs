/*
 * Countdown that stores an end time in Init and compares it with Time.time whenever it is polled;
 * it does not tick on its own.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    private float _startTime, _endTime, _delay;
    private bool _timerIsInit;
    
    public void Init(float delay)
    {
        _startTime = Time.time;
        _delay = delay;
        _endTime = _startTime + _delay;
        _timerIsInit = true;
    }

    public string SecondsToEnd()
    {
        // The remaining seconds are rounded, so 9.4 shows as 09 and values up to 0.5 show as 00.
        float secondsLeft = Mathf.Round(_endTime - Time.time);

        if (secondsLeft <= 0)
        {
            return "00";
        }
        else if (secondsLeft < 10)
        {
            return "0" + secondsLeft;
        }
        else if (secondsLeft == 11)
        {
            return "11";
        }
        else
        {
            return string.Empty + secondsLeft;
        }
    }

    public bool TimeIsOver()
    {
        if (_endTime <= Time.time)
        {
            return true;
        }

        return false;
    }

    public bool TimerIsInit()
    {
        return _timerIsInit;
    }
}

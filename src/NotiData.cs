/*
 * Holds a text code and a time, replacing a time of -1 with 99999.
 */
using UnityEngine;

public class NotiData
{
    public int textCode;
    public long textTime;

    public NotiData(int _textCode, long _textTime)
    {
        textCode = _textCode;

        if (_textTime == -1)
        {
            _textTime = 99999;
        }
        textTime = _textTime;
    }
}

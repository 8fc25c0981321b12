// Stand-in for NGUI's TypewriterEffect: reveals its label's text a few characters per second and runs onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect current;

    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private UILabel mLabel;
    private string mFullText = "";
    private int mCurrentOffset = 0;
    private float mShown = 0f;
    private bool mReset = true;
    private bool mActive = false;

    public bool isActive
    {
        get { return mActive; }
    }

    public void ResetToBeginning()
    {
        Finish();
        mReset = true;
        mActive = true;
        enabled = true;
    }

    /// <summary>
    /// Unlike NGUI's Finish, which also runs onFinished, this stub's Finish only shows the full
    /// text.
    /// </summary>
    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        if (!mReset)
        {
            mCurrentOffset = mFullText.Length;
            mLabel.text = mFullText;
        }
    }

    private void OnEnable()
    {
        mReset = true;
        mActive = true;
    }

    private void Update()
    {
        if (!mActive) return;
        if (mReset)
        {
            mReset = false;
            mCurrentOffset = 0;
            mShown = 0f;
            mLabel = GetComponent<UILabel>();
            mFullText = mLabel != null ? mLabel.text : "";
            if (mLabel != null) mLabel.text = "";
        }
        if (mLabel == null)
        {
            mActive = false;
            return;
        }
        mShown += Mathf.Max(1, charsPerSecond) * Time.deltaTime;
        // Every character counts alike here, markup included; NGUI skips encoded symbols and can
        // pause after punctuation.
        int offset = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mShown));
        if (offset != mCurrentOffset)
        {
            mCurrentOffset = offset;
            mLabel.text = mFullText.Substring(0, mCurrentOffset);
        }
        if (mCurrentOffset >= mFullText.Length)
        {
            mActive = false;
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
        }
    }
}

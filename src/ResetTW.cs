/*
 * Each time the object is enabled, every assigned alpha and scale tween is re-enabled, rewound to
 * its start and played forward, so the animation repeats on every show. Null slots are skipped.
 */
using UnityEngine;

public class ResetTW : MonoBehaviour
{
    public TweenAlpha[] m_tweenAlpha;
    public TweenScale[] m_tweenScale;

    void OnEnable()
    {
        for (int i = 0; i < m_tweenAlpha.Length; i++)
        {
            if (m_tweenAlpha[i] != null)
            {
                m_tweenAlpha[i].enabled = true;
                m_tweenAlpha[i].ResetToBeginning();
                m_tweenAlpha[i].PlayForward();
            }
        }

        for (int i = 0; i < m_tweenScale.Length; i++)
        {
            if (m_tweenScale[i] != null)
            {
                m_tweenScale[i].enabled = true;
                m_tweenScale[i].ResetToBeginning();
                m_tweenScale[i].PlayForward();
            }
        }
    }
}

/*
 * Runs a timed fade as a small state machine. Each Begin call sets the step, resets the elapsed
 * time, stores its callback and calls it once with 0. Process then adds each frame's time and
 * passes elapsed/duration, clamped to 0..1, to that callback. When the ratio reaches 1, fade-in
 * ends in Show and fade-out ends in Hide.
 */
using UnityEngine;

namespace UI_FADE
{
    public delegate void DelegateOnFadeProcess(float ratio);

    public class State
    {
        /// <summary>
        /// Reset to 0 by Init and by every Begin call.
        /// </summary>
        private float m_elapsedTime;
        private float m_fadeInTime;
        private float m_fadeOutTime;
        enum STEP
        {
            Hide,
            FadeIn,
            Show,
            FadeOut,
            Delay,
        }

        /* 주의 m_step 은 외부로 노출시키지 마세요. public 인터페이스를 변경하면 안됩니다.*/
        private STEP m_step = STEP.Hide;

        private DelegateOnFadeProcess m_fadeInDelegate;
        private DelegateOnFadeProcess m_fadeOutDelegate;
        private DelegateOnFadeProcess m_DelayEndDelegate;

        public State()
        {
        }

        /// <summary>
        /// The step is left unchanged, so a fade already in progress continues with the new
        /// durations.
        /// </summary>
        public void Init(float fadeInTime, float fadeOutTime)
        {
            m_elapsedTime = 0;
            m_fadeInTime = fadeInTime;
            m_fadeOutTime = fadeOutTime;
        }

        public bool IsShow()
        {
            return m_step == STEP.Show;
        }

        public void BeginFadeIn(DelegateOnFadeProcess onFadeIn)
        {
            m_step = STEP.FadeIn;
            m_elapsedTime = 0;
            m_fadeInDelegate = onFadeIn;
            if (m_fadeInDelegate != null)
            {
                // The immediate call with 0 lets the caller set the start state, such as alpha 0,
                // before the first Process.
                m_fadeInDelegate(0);
            }
        }

        public void BeginFadeOut(DelegateOnFadeProcess onFadeOut)
        {
            m_step = STEP.FadeOut;
            m_elapsedTime = 0;
            m_fadeOutDelegate = onFadeOut;
            if (m_fadeOutDelegate != null)
            {
                m_fadeOutDelegate(0);
            }
        }

        public void BeginDelayEnd(DelegateOnFadeProcess onDelay)
        {
            
            m_step = STEP.Delay;
            m_elapsedTime = 0;
            m_DelayEndDelegate = onDelay;
            if (m_DelayEndDelegate != null)
            {
                m_DelayEndDelegate(0.0f);
            }
        }

        /// <summary>
        /// Hide and Show do nothing here. For example, with a fade-in time of 0.2 and a deltaTime
        /// of 0.05, the ratio is 0.25 after one call and 1 after four. With a zero duration and a
        /// positive deltaTime, the division gives infinity, which clamps to 1 and finishes in one
        /// call.
        /// </summary>
        public void Process(float deltaTime)
        {
            if (m_step == STEP.FadeIn)
            {
                m_elapsedTime += deltaTime;
                float ratio = Mathf.Clamp01(m_elapsedTime / m_fadeInTime);
                if (m_fadeInDelegate != null)
                {
                    m_fadeInDelegate(ratio);
                }

                if (ratio >= 1)
                {
                    m_step = STEP.Show;
                }
            }
            else if (m_step == STEP.FadeOut)
            {
                m_elapsedTime += deltaTime;
                float ratio = Mathf.Clamp01(m_elapsedTime / m_fadeOutTime);
                if (m_fadeOutDelegate != null)
                {
                    m_fadeOutDelegate(ratio);
                }

                if (ratio >= 1)
                {
                    m_step = STEP.Hide;
                }
            }
            else if ( m_step == STEP.Delay)
            {
                m_elapsedTime += deltaTime;
                // Delay reuses the fade-in duration. Its callback runs only once, with 1, when the
                // step switches to Show.
                float ratio = Mathf.Clamp01(m_elapsedTime / m_fadeInTime);
                if (ratio >= 1)
                {
                    m_step = STEP.Show;
                    if (m_DelayEndDelegate != null)
                    {
                        m_DelayEndDelegate(ratio);
                    }
                }
            }
        }
    }
}

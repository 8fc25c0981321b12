/*
 * Shows skill info popups one at a time from a queue. Add enqueues a message, and each Update
 * moves at most one queued message into the reused m_playMsg by copying it with Init. Update
 * rebuilds the window once when isload is set, then counts the message's time down and hides the
 * window when it runs out. A newly queued message replaces the one on screen on the next frame,
 * even if its time has not run out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInGameSkillInfoLabel : MonoBehaviour
{
	public GameObject m_window;
	public UISprite m_spriteWindow;
	public TweenAlpha m_tweenAlpha;
	public UILabel m_title;
	public UILabel m_text;
	
	private UIInGameSkillInfoLabel.SkillInfoMsg m_playMsg = new UIInGameSkillInfoLabel.SkillInfoMsg();
	private Queue<SkillInfoMsg> m_msgQueue = new Queue<SkillInfoMsg>();

                    /// <summary>
                    /// Plain message data: by default it uses the limited colors and 3.5 s. _eType
                    /// is stored here, but the SkillInfoMsg constructor does not copy it.
                    /// </summary>
                    public struct SkillInfoMsgData
                    {
                        public ZALRANEXPlayerType _eType;
                        public long _code;
                        public bool _limitations;
                        public float _time;
                        public SkillInfoMsgData(long code, ZALRANEXPlayerType eType, bool limitations = true, float time = 3.5f)
                        {
                            _code = code;
                            _limitations = limitations;
                            _time = time;
                            _eType = eType;
                        }
                    }
                    /// <summary>
                    /// A code of -1 means no message; isload marks a message whose window still
                    /// needs to be built.
                    /// </summary>
                    public class SkillInfoMsg
                    {
                        public long        code = -1;
                        public float        time;
                        public bool         isload;
                        public bool         limitations = true;
                        /// <summary>
                        /// The default instance has time 0 and isload false, so it never triggers a
                        /// rebuild.
                        /// </summary>
                        public SkillInfoMsg(){ }
                        public SkillInfoMsg(SkillInfoMsgData data)
                        {
                            code            = data._code;
                            time            = data._time;
                            isload          = true;
                            limitations     = data._limitations;
                        }
                        public SkillInfoMsg(long _code, bool _limitations = true, float _time = 3.5f)
                        {
                            code = _code;
                            time = _time;
                            isload = true;
                            limitations = _limitations;
                        }

                        /// <summary>
                        /// Resets every field before copying, so passing null empties the message
                        /// while keeping the same instance.
                        /// </summary>
                        public void Init(SkillInfoMsg data = null)
                        {
                            code            = -1;
                            time            = 0;
                            isload          = false;
                            limitations     = true;
                            if (data != null)
                            {
                                code        = data.code;
                                time        = data.time;
                                isload      = data.isload;
                                limitations = data.limitations;
                            }
                        }

                        /// <summary>
                        /// Counts down by the frame time and returns true once time is at or below
                        /// zero. For example, with time 0.01 and a delta of 0.016, the first call
                        /// leaves -0.006 and returns false; the next call clamps to 0 and returns
                        /// true.
                        /// </summary>
                        public bool TimeCheck()
                        {
                            if (time > 0)
                            {
                                time -= UnityEngine.Time.deltaTime;
                            }
                            else
                            {
                                time = 0;
                                return true;
                            }
                            return false;
                        }
                    }


    public void Update() 
	{
		if( 0 < m_msgQueue.Count )
        {
            m_playMsg.Init(m_msgQueue.Dequeue());
        }

        // Clearing the flag after the rebuild means each message builds the window only once.
        if (this.m_playMsg.isload) 
		{
			this.ReMakeMsgWindow();
			this.m_playMsg.isload = false;
		}

        // This stays true every frame after the time runs out, so the window remains hidden until
        // the next message arrives.
        if (this.m_playMsg.TimeCheck() && this.m_window != null)
		{
			this.m_window.SetActive(false);
		}
	}

	public void Add(SkillInfoMsg _msg)
	{
        m_msgQueue.Enqueue(_msg);
	}


	private void ReMakeMsgWindow()
    {
        // Codes of 0 or below are not shown, but their time still runs in Update.
        if (m_playMsg.code <= 0) { return; }

        if (this.m_window != null)
		{
			this.m_window.SetActive(true);
		}

		LanguageString langStr = LocalizationManager.Instance.GetTextAllValue(this.m_playMsg.code, LanguageDefine.Type.Skill);

		if( m_title != null)
		{
			m_title.text = langStr.name;

            // Messages that are not limited get brighter title and text colors; limited ones get
            // muted colors.
            if ( !m_playMsg.limitations ) { m_title.color = new Color32(28, 204, 255, 255); }
            else                                { m_title.color = new Color32(52, 128, 152, 255); }
        }
		if( m_text != null)
		{
			m_text.text = langStr.desc2;
            
            if ( !m_playMsg.limitations ) { m_text.color = new Color32(255, 255, 255, 255); }
            else                                { m_text.color = new Color32(158, 154, 150, 255); }
        }

		if( m_spriteWindow != null )
		{
			// The background height is the title plus the text plus 40 units of padding.
			this.m_spriteWindow.height = this.m_title.height + this.m_text.height + 40;
		}

		if( m_window != null )
		{
			// Moves the window up by the background height, so taller popups sit higher.
			this.m_window.transform.localPosition = new Vector3( this.m_window.transform.localPosition.x, this.m_spriteWindow.height, this.m_window.transform.localPosition.z );
		}

        if ( m_tweenAlpha != null )
        {
            m_tweenAlpha.from       = 1.0f;
            m_tweenAlpha.to         = 0.0f;
            m_tweenAlpha.duration   = 0.5f;
            // The fade is timed to finish as the message expires: with time 3.5 the delay is 3.0,
            // and the fade runs from 3.0 s to 3.5 s.
            m_tweenAlpha.delay      = this.m_playMsg.time - m_tweenAlpha.duration;
            m_tweenAlpha.ResetToBeginning();
            m_tweenAlpha.PlayForward();
        }
    }

	public void FinishMsg()
	{ }
}

/*
 * Shows alert notices received as JSON in a box that fades in and out, repeating each notice a set
 * number of times with pauses in between. A world event passes the JSON string to Add. Add ignores
 * a repeat of the last aid, clears everything while a tutorial state is active, skips notices
 * whose end time has passed, and queues one entry per element of ans. Each frame, Update takes the
 * next entry through SetNoti when nothing is playing. It then steps that entry through a first
 * wait, a fade-in, a shown period, a fade-out and a pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertNotice : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Get returns null until an instance has woken.
	/// </summary>
	static AlertNotice instance = null;
	public UILabel label;
	public GameObject box;

	/// <summary>
	/// Holds the aid from the latest Add call that got past CheckID; -1 means no call has yet.
	/// </summary>
	int lastUpdateID = -1;

	/// <summary>
	/// While true, Update steps nowPlayNoti and leaves the queue alone.
	/// </summary>
	bool isPlay = false;
	/// <summary>
	/// Seconds until the playing notice's end time is checked again; it is reset to 5 after each
	/// check that passes.
	/// </summary>
	float time = 5f;

	private class NotiInfo
	{
		public int 		id;
		public int 		sec = 0;
		public int 		wait = 0;
		public string   kr = string.Empty;
		public string   jp = string.Empty;
		public string	en = string.Empty;

		public int		index = 0;
		public int 		cnt = 0;
		public System.Int64 endTime = 0;
	}

	/// <summary>
	/// time starts at sec and waitTime at wait; firstWaitTime delays the first fade-in of each
	/// entry by 5 seconds.
	/// </summary>
	private class NotiValue :NotiInfo
	{
		public float	time = 0f;
		public float	waitTime = 0f;
		public float	firstWaitTime = 5f;
	}

	Queue<NotiValue> notiQueue = new Queue<NotiValue>();
	NotiValue nowPlayNoti = null;

	public static AlertNotice Get()
	{
		return instance;
	}

	// Use this for initialization
	void Awake () 
	{
		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.ALERT_NOTICE, new GameWorldEventManager.GameWorldOnEvent(WorldEventListener));

		instance = this;
	}

	void Start () 
	{
		
	}

	void OnDestroy()
	{
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.ALERT_NOTICE);
	}

	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		switch(eEventType) 
		{
		case WORLD_EVENT_TYPE.ALERT_NOTICE:
			{
				string jsonStr = (string)param1;
				UnityEngine.Debug.Log ("jsonStr=>" + jsonStr);
				Recv_AlertNotice val = (JsonHelper.Deserialize<Recv_AlertNotice>(jsonStr));
				Add( val);
			}
			break;
		}
	}

	public void NotiStop()
	{
		// Every queued entry is dropped, not only the current one.
		notiQueue.Clear();
		box.SetActive(false);

		isPlay = false;
		if(nowPlayNoti != null)
		{
			nowPlayNoti.firstWaitTime = 0f;
			nowPlayNoti.time = 0f;
			nowPlayNoti.cnt = 0;
		}
	}

	public void Add(Recv_AlertNotice data)
	{
		if(CheckID( data.aid ))
			return;

		lastUpdateID = data.aid;

		if(TutorialManager.Get() != null && TutorialManager.Get().isPlay())
		{
			notiQueue.Clear();
			NotiStop();
			return;
		}

		if(TutorialManager.Get() != null && TutorialManager.Get().Expansion())
		{
			notiQueue.Clear();
			NotiStop();
			return;
		}

		// end counts seconds from the Unix epoch, so end 60 is 60 seconds after it; its ticks are
		// compared with GetEpochtime_Ticks.
		System.DateTime dtEnd= new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(data.end);
		if(dtEnd.Ticks < DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
			return;

		if(data.ans != null && data.ans.Length > 0)
		{
			for(int cnt = 0; cnt < data.ans.Length; cnt ++)
			{
				NotiValue val = new NotiValue();
				val.id = data.sys.an;
				val.sec = data.ans[cnt].sec;
				val.wait = data.ans[cnt].wait;
				val.kr = data.ans[cnt].mkr;
				val.jp = data.ans[cnt].mjp;
				val.en = data.ans[cnt].men;
				val.index = data.ans[cnt].ord;
				val.cnt = data.ans[cnt].cnt;
				val.time = val.sec;
				val.waitTime = val.wait;
				val.endTime = dtEnd.Ticks;
				notiQueue.Enqueue(val);
			}
		}
	}

	public void Onfinish()
	{
		// Fade-outs set from to 1, so the box is hidden only after a fade-out and not after a
		// fade-in.
		if(box != null)
		{
			TweenAlpha tween = box.GetComponent<TweenAlpha>();
			if(tween.from >= 1.0f)
				box.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// 플레이가 되고 있을 경우에는 타임을 체크해서 닫아줌
		if(isPlay) 
		{
			if(time > 0f)
			{
				time -= Time.deltaTime;
				if(time <= 0f)
				{
					if(nowPlayNoti.endTime < DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks())
					{
						NotiStop();
						return;
					}
					else
						time = 5f; 
				}
			}


			if(nowPlayNoti.firstWaitTime > 0f)
			{
				nowPlayNoti.firstWaitTime -= Time.deltaTime;
				if(nowPlayNoti.firstWaitTime <= 0f)
				{
					if(box != null)
					{
						TweenAlpha tween = box.GetComponent<TweenAlpha>();
						tween.from = 0.0f;
						tween.to = 1.0f;
						tween.ResetToBeginning();
						tween.PlayForward();
						box.SetActive(true);
					}
				}
			}
			else
			{
				if(box != null)
				{
					// Example with sec 3, wait 2, cnt 1: the notice shows for 3s, fades out and
					// waits 2s. cnt drops to 0 and it shows again for 3s, then after the next 2s
					// wait isPlay turns false. cnt therefore counts repeats after the first
					// showing.
					if(nowPlayNoti.time >= 0f)
					{
						nowPlayNoti.time -= Time.deltaTime;

						if(nowPlayNoti.time <= 0f)
						{
							if(box != null)
							{
								TweenAlpha tween = box.GetComponent<TweenAlpha>();
								tween.from = 1.0f;
								tween.to = 0.0f;
								tween.ResetToBeginning();
								tween.PlayForward();
							}
						}
					}
					else if(nowPlayNoti.waitTime > 0f)
					{
						nowPlayNoti.waitTime -= Time.deltaTime;
					}
					else
					{
						if(nowPlayNoti.cnt > 0)
						{
							nowPlayNoti.cnt --;
							nowPlayNoti.time = nowPlayNoti.sec;
							nowPlayNoti.waitTime = nowPlayNoti.wait;
							if(box != null)
							{
								TweenAlpha tween = box.GetComponent<TweenAlpha>();
								tween.from = 0.0f;
								tween.to = 1.0f;
								tween.ResetToBeginning();
								tween.PlayForward();
								box.SetActive(true);
							}
						}
						else
							isPlay = false;
					}
				}
			}
		}
		else if(notiQueue.Count > 0) 
		{
			NotiValue value = notiQueue.Dequeue();
			SetNoti( value );
		}
	}

	void SetNoti(NotiValue data)
	{
		// The dequeued entry is lost here, because isPlay stays false and the next queued entry is
		// taken instead.
		if(TutorialManager.Get() != null && TutorialManager.Get().isPlay())
		{
			return;
		}

		nowPlayNoti = data;

		if(label != null)
		{
			// Any other Language value leaves the label's previous text in place.
			if( OptionManager.Language == 23)
				label.text = nowPlayNoti.kr;
			else if( OptionManager.Language == 22)
				label.text = nowPlayNoti.jp;
			else if( OptionManager.Language == 10)
				label.text = nowPlayNoti.en;
		}

		isPlay = true;
	}

	public bool CheckID( int id )
	{
		// Only the single last id is remembered, so an older aid that comes back is accepted
		// again.
		if(id == lastUpdateID)
		{
			return true;
		}

		return false;
	}
}

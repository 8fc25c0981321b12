/*
 * Singleton popup with a title, a message and either one or two buttons. OpenMessage fills it in
 * and stores a callback. OK, NO or Escape report the choice as true or false through that callback
 * and hide the popup.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIInGameMessage : MonoBehaviour
{
	private static UIInGameMessage m_Instance;

	public		UILabel		m_Label_Title;
	public		UILabel		m_Label_Message;

	public		GameObject	m_Group_SingleButton;
    public		GameObject	m_Group_CoupleButton;

	private		UnityAction<bool>	m_Callback;

	private		UIPanel		m_Panel;

	public static UIInGameMessage Get()
	{
		return m_Instance;
	}

	void Awake()
	{
		// Get returns this instance, so callers depend on Awake having run; the popup then starts
		// hidden.
		m_Instance	= this;
		m_Panel		= gameObject.GetComponent<UIPanel>();
		gameObject.SetActive(false);
	}

	void Start()
	{

	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf)
		{
			OnClickCancel();
		}
	}

	public void OpenMessage(string title, string message, bool singleButton = true, UnityAction<bool> callback = null)
	{
		gameObject.SetActive(true);
		m_Label_Title.text		= title;
        m_Label_Message.text	= message;
		
		if (singleButton == true)
		{
			m_Group_SingleButton.SetActive(true);
			m_Group_CoupleButton.SetActive(false);
		}
		else
		{
			m_Group_SingleButton.SetActive(false);
			m_Group_CoupleButton.SetActive(true);
		}

		// Replaces any callback still pending from an earlier open.
		m_Callback	= callback;
	}

	public void OnButton_OK()
	{
		if (m_Callback != null)
		{
			m_Callback(true);
			// Cleared after the call so a choice is reported at most once per open.
			m_Callback	= null;
		}

		gameObject.SetActive(false);
	}

	public void OnButton_NO()
	{
		if (m_Callback != null)
		{
			m_Callback(false);
			m_Callback	= null;
		}

		gameObject.SetActive(false);
	}

    public void OnClickCancel()
    {
        // Escape counts as NO for two-button popups and as OK for single-button ones.
        if (m_Group_CoupleButton.activeSelf)
        {
            OnButton_NO();
        }
        else
        {
            OnButton_OK();
        }
    }
}

/*
 * Forwards a progress value to the assigned progress bar and a status message to the assigned
 * label.
 */
using UnityEngine;

public class UILoadingBar : MonoBehaviour 
{
	public UIProgressBar m_Prog;
	public UILabel m_Label;

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public void SetProg( float value )
	{
		m_Prog.value = value;
	}

	public void SetLabel( string strMsg )
	{
		m_Label.text = strMsg;
	}
}

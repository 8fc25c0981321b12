/*
 * Wraps the Facebook SDK for one scene object. Awake publishes the instance and starts SDK
 * initialization. A login request with the public_profile permission ends in AuthCallBack, and a
 * successful login fetches the first name and profile picture through Graph API calls. Results go
 * to optional UI labels. Progress and errors are appended to logstring, which Update copies into
 * the log label every frame along with a running frame count. Callers that need the user id pass a
 * callback to LoginCall, which receives the id or "erro".
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;

public class FaceBookManager : MonoBehaviour
{	
	private static FaceBookManager instance = null;

	public UILabel id;
	public UILabel name;

	public UILabel log;

	string logstring = string.Empty;

	int updateCount = 0;

	public delegate void AuthCallBackLogin(string result);

	/// <summary>
	/// The callback is kept after the login finishes, so a later Login call without a callback
	/// still reports to the last callback passed to LoginCall.
	/// </summary>
	public AuthCallBackLogin tempCall;

	public static FaceBookManager Get()
	{
		return instance;
	}

	void Awake()
	{ 
		instance = this;

		if (!FB.IsInitialized)
		{
			FB.Init(init, OnHideUnity);
		}
	}

	private void init()
	{
		// init runs as the SDK's initialization callback, so IsInitialized is checked again here
		// to tell success from failure.
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			Debug.Log("Failed Facebook SDK");
			logstring += "\nFailed Facebook SDK";
		}
	}

	private void OnHideUnity(bool isGameShow)
	{
	}

	public void LogOut()
	{
		if (id != null)
		{
			id.text = string.Empty;
		}

		if (name != null)
		{
			name.text = string.Empty;
		}

		FB.LogOut();
	}

	public void Login()
	{
		FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, AuthCallBack);
	}

	public void LoginCall(AuthCallBackLogin callBack)
	{
		tempCall = callBack;
		FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, AuthCallBack);
	}

	private void AuthCallBack(IResult result)
	{
		// Cleared here so the log label shows only the latest login attempt.
		logstring = string.Empty;

		if (result.Error != null)
		{
			Debug.Log(result.Error);
			logstring += "" + result.Error;
			if (tempCall != null)
			{
				tempCall("erro");
			}
		}
		else
		{
			if (FB.IsLoggedIn)
			{
				logstring += "\n로그인 성공 ";
				AccessToken aToken = AccessToken.CurrentAccessToken;
				if (id != null)
				{
					id.text = aToken.UserId;
				}
				Debug.Log("FB is loggen in aToken:" + aToken.ToString() + " user_id:" + aToken.UserId);
				logstring += "\nFB is loggen in aToken: " + aToken.ToString() + " user_id: " + aToken.UserId;

				DealWithFBMenu(true);

				if (tempCall != null)
				{
					tempCall(aToken.UserId);
				}
			}
			else
			{
				if (tempCall != null)
				{
					tempCall("erro");
				}
			}
		}
	}

	public void DealWithFBMenu(bool isLoggedIn)
	{
		if (isLoggedIn)
		{
			// The fields query asks only for first_name, which is the key DisplayUsername reads
			// back from ResultDictionary.
			FB.API("/me?fields=first_name", HttpMethod.GET, DisplayUsername);
			FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayProfilePic);
		}
	}

	private void DisplayUsername(IResult result)
	{
		if (result.Error == null)
		{
			Debug.Log("[first_name]=" + result.ResultDictionary["first_name"]);
			if (name != null)
			{
				name.text = result.ResultDictionary["first_name"].ToString();
			}
		}
		else
		{
			Debug.Log(result.Error);
			logstring += result.Error;
		}
	}

	private void DisplayProfilePic(IGraphResult result)
	{
		if (result.Texture != null)
		{

		}
		else
		{
           logstring += result.Error;
		}
	}

	void Update()
	{
		if (log != null)
		{
			log.text = "web 용생성:" + (updateCount++) + "\n" + logstring;
		}
	}
}

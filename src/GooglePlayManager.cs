/*
 * Signs the player in to Google Play Games and exposes the sign-in state to other scripts through
 * the static instance. Awake activates the platform with a default configuration, so Social.Active
 * and Social.localUser refer to Play Games before any login call. LoginCall and Login run the same
 * authentication. On success they set isConnect, fill the optional id and name labels, and start
 * coLogin, which waits for the id token and email. isConnect gates achievement reporting and the
 * achievement UI, and LogOut clears it again. logstring collects progress text that Update writes
 * to the log label each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class GooglePlayManager : MonoBehaviour
{
	private static GooglePlayManager instance = null;

	public UILabel id;
	public UILabel name;

	public UILabel log;

	/// <summary>
	/// True only after a successful Authenticate callback and until LogOut; Init also resets it to
	/// false.
	/// </summary>
	bool isConnect = false;

	int updateCount = 0;

	public delegate void AuthCallBackLogin(string id);

	string logstring = string.Empty;

	public static GooglePlayManager Get()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		Init(true);
	}

	public bool CheckLogin()
	{
		return isConnect;
	}

	private void Init(bool _debug = false)
	{
		isConnect = false;
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	public void LoginCall(AuthCallBackLogin callBack)
	{
		string rid = string.Empty;
		// The result arrives in this callback, so the caller's callBack receives the user id or
		// "erro" from inside it rather than from LoginCall's return.
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			if (success)
			{
				isConnect = true;
				logstring = string.Empty;
				logstring += "\nsuccess Google Play Console logged in!!";
				logstring += "\nemail:[ " + PlayGamesPlatform.Instance.GetUserEmail() + "] ";

				if (id != null)
				{
					id.text = "id: " + PlayGamesPlatform.Instance.GetUserId();
				}

				if (name != null)
				{
					name.text = "name: " + PlayGamesPlatform.Instance.localUser.userName;
				}

				logstring += "\nlocal_id: " + PlayGamesPlatform.Instance.localUser.id;
				logstring += "\nDisplayName: " + PlayGamesPlatform.Instance.GetUserDisplayName();

				logstring += "\nStartCoroutine";

				StartCoroutine(coLogin());

				rid = PlayGamesPlatform.Instance.GetUserId();
				callBack(rid);
			}
			else
			{
				logstring += "\nLogin failed :" + Social.Active;
				if (callBack != null)
				{
					callBack("erro");
				}
			}
		});
	}

	public string Login()
	{
		string rid = string.Empty;
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			if (success)
			{
				isConnect = true;
				logstring = string.Empty;
				logstring += "\nsuccess Google Play Console logged in!!";
				logstring += "\nemail:[ " + PlayGamesPlatform.Instance.GetUserEmail() + "] ";

				if (id != null)
				{
					id.text = "id: " + PlayGamesPlatform.Instance.GetUserId();
				}

				if (name != null)
				{
					name.text = "name: " + PlayGamesPlatform.Instance.localUser.userName;
				}

				logstring += "\nlocal_id: " + PlayGamesPlatform.Instance.localUser.id;
				logstring += "\nDisplayName: " + PlayGamesPlatform.Instance.GetUserDisplayName();

				logstring += "\nStartCoroutine";
				StartCoroutine(coLogin());
				rid = PlayGamesPlatform.Instance.GetUserId();
				Debug.Log("[gw]logstring=" + logstring);

			}
			else
			{
				logstring += "\nLogin failed :" + Social.Active;
				Debug.Log("[gw]logstring=" + logstring);
				rid = string.Empty;
			}
		});

		return rid;
	}


	private IEnumerator coLogin()
	{
		logstring += "\ncoLogin...";

		// Each pass yields one frame and keeps waiting while the token is empty; the email is
		// awaited only after the token is present.
		while (string.IsNullOrEmpty(((PlayGamesLocalUser)Social.localUser).GetIdToken()))
			yield return null;
		logstring += "\nnCoToken:" + ((PlayGamesLocalUser)Social.localUser).GetIdToken();


		while (string.IsNullOrEmpty(((PlayGamesLocalUser)Social.localUser).Email))
			yield return null;
		logstring += "\nEmail:" + ((PlayGamesLocalUser)Social.localUser).Email;

		yield return null;
	}

	public void LogOut()
	{
		logstring = "logout";
		isConnect = false;
		((PlayGamesPlatform)Social.Active).SignOut();
		if (id != null)
		{
			id.text = "id:none";
		}

		if (name != null)
		{
			name.text = "name:none";
		}
	}

	void Update()
	{
		if (log != null)
		{
			log.text = "web 용생성:" + (updateCount++) + "\n" + logstring;
		}
	}

	public void UnlockAchievement(string uid)
	{
		if (isConnect)
		{
			// A progress of 100 marks the achievement as unlocked; the call is skipped unless a
			// login has succeeded.
			PlayGamesPlatform.Instance.ReportProgress(uid, 100.0f, null);
		}
	}

	public void ShowAchievementUI()
	{
		if (isConnect)
		{
			Social.ShowAchievementsUI();
		}
	}
}

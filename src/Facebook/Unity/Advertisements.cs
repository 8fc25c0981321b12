/*
 * Declares the callback delegates and result interfaces for Facebook API responses, plus a few
 * option enums. FacebookDelegate<T> is restricted to IResult, so every callback receives an object
 * exposing Error, ResultDictionary, RawResult and Cancelled. Each derived interface adds the
 * fields of one response kind. The file holds only declarations, with no shared state and no
 * required call order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Facebook.Unity
{
	/// <summary>
	/// Delegate for FB.Init.
	/// </summary>
	public delegate void InitDelegate();

	/// <summary>
	/// Delegate for HideUnity.
	/// </summary>
	/// <param name="isUnityShown">
	/// Pass true for game is active.
	/// </param>
	public delegate void HideUnityDelegate(bool isUnityShown);

	/// <summary>
	/// Delegate for facebook api responses.
	/// </summary>
	/// <param name="result">
	/// IResult object.
	/// </param>
	public delegate void FacebookDelegate<T>(T result)
		where T : IResult;

	/// <summary>
	/// Explicit values 0 to 4; Unknown is 0, so default(FacebookUnityPlatform) is Unknown.
	/// </summary>
	internal enum FacebookUnityPlatform
	{
		Unknown = 0,
		Android = 1,
		IOS = 2,
		WebGL = 3,
		WebPlayer = 4,
	}

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public enum OGActionType
	{
		SEND,
		ASKFOR,
		TURN,
	}

	public enum ShareDialogMode
	{
		AUTOMATIC,
		NATIVE,
		WEB,
		FEED,
	}

	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }

		string RawResult { get; }

		bool Cancelled { get; }
	}

	internal interface IInternalResult : IResult
	{
		string CallbackId { get; }
	}

	/// <summary>
	/// Declares the same AccessToken property as ILoginResult without inheriting it, so one class
	/// implementing both can satisfy them with a single property.
	/// </summary>
	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }

		string TargetUrl { get; }

		string Ref { get; }

		IDictionary<string, object> Extras { get; }
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }

		IEnumerable<string> To { get; }
	}

	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }

		Texture2D Texture { get; }
	}

	public interface IGroupCreateResult : IResult
	{
		string GroupId { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	/// <summary>
	/// ErrorCode is a long kept beside the inherited string Error.
	/// </summary>
	public interface IPayResult : IResult
	{
		long ErrorCode { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}
}

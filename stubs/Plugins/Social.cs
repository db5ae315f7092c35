// Stand-in for the Twitter and Facebook sign-in and posting plugins (no service; logs the posts).
using System;
using UnityEngine;

public static class TwitterAndroid
{
	/// <summary>
	/// The key and secret are ignored; initialization always succeeds, with no request to Twitter.
	/// </summary>
	public static void init(string key, string secret)
	{
		TwitterAndroidManager.Initialized();
	}

	public static bool isLoggedIn()
	{
		return TwitterAndroidManager.loggedIn;
	}

	public static void showLoginDialog()
	{
		// Signs in one frame later without showing any dialog and with no Twitter account;
		// loginDidFailEvent is never raised.
		TwitterAndroidManager.LoggedIn();
	}

	public static void logout()
	{
		TwitterAndroidManager.loggedIn = false;
	}

	public static void postUpdate(string text)
	{
		Debug.Log("Twitter post: " + text);
		TwitterAndroidManager.Posted(text);
	}

	public static void postUpdateWithImage(string text, byte[] image)
	{
		Debug.Log("Twitter post with image (" + image.Length + " bytes): " + text);
		TwitterAndroidManager.Posted(text);
	}
}

// The plugin's event holder; the events are raised one frame after the call that causes them.
public class TwitterAndroidManager : MonoBehaviour
{
	public static event Action twitterInitializedEvent;
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	internal static bool loggedIn;

	internal static void Initialized()
	{
		Engine.NextFrame(() => twitterInitializedEvent?.Invoke());
	}

	internal static void LoggedIn()
	{
		Engine.NextFrame(() => {
			loggedIn = true;
			loginDidSucceedEvent?.Invoke("user");
		});
	}

	internal static void Posted(object result)
	{
		Engine.NextFrame(() => requestDidFinishEvent?.Invoke(result));
	}
}

public static class FacebookAndroid
{
	static bool sessionValid;

	/// <summary>
	/// Does nothing here; no Facebook app is set up.
	/// </summary>
	public static void init()
	{
	}

	public static bool isSessionValid()
	{
		return sessionValid;
	}

	public static void login()
	{
		// Login always succeeds one frame later and loginFailedEvent is never raised; the real
		// plugin signs in through Facebook.
		Engine.NextFrame(() => {
			sessionValid = true;
			FacebookManager.RaiseSessionOpened();
		});
	}

	public static void logout()
	{
		sessionValid = false;
	}
}

// Posting; the completion handler gets (null, result) one frame later.
public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook post: " + message);
		Engine.NextFrame(() => completionHandler?.Invoke(null, message));
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook post with image (" + image.Length + " bytes): " + message);
		Engine.NextFrame(() => completionHandler?.Invoke(null, message));
	}
}

public class FacebookManager : MonoBehaviour
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;

	internal static void RaiseSessionOpened()
	{
		sessionOpenedEvent?.Invoke();
	}
}

public static class ResultLogger
{
	public static void logObject(object result)
	{
		Debug.Log("Result: " + result);
	}
}

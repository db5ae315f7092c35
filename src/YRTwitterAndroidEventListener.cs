/*
 * Bridges the plugin's static events to the game: handlers are attached while the component is
 * enabled and removed when it is disabled, so a disabled listener gets no callbacks. Login
 * outcomes both push a localized notice and post a notification for waiting observers, while post
 * outcomes only push a notice and log, posting no notification.
 */
using UnityEngine;

/// <summary>
/// Turns the Twitter plugin's events into notices and NotificationCenter notifications, as
/// YRFacebookEventListener does for Facebook. TwitterHelper.Init attaches it.
/// </summary>
public class YRTwitterAndroidEventListener : MonoBehaviour
{
	public void Awake()
	{
		// Kept across scene loads so events arriving after a scene change still reach a handler.
		DontDestroyOnLoad( gameObject );
	}

	public virtual void OnEnable()
	{
		TwitterAndroidManager.twitterInitializedEvent += twitterInitialized;
		TwitterAndroidManager.loginDidSucceedEvent += twitterLogin;
		TwitterAndroidManager.loginDidFailEvent += twitterLoginFailed;
		TwitterAndroidManager.requestDidFinishEvent += requestDidFinish;
		TwitterAndroidManager.requestDidFailEvent += requestDidFail;
	}

	/// <summary>
	/// Removing exactly the handlers added in OnEnable keeps a later re-enable from subscribing
	/// them twice.
	/// </summary>
	public virtual void OnDisable()
	{
		// Remove all event handlers
		TwitterAndroidManager.twitterInitializedEvent -= twitterInitialized;
		TwitterAndroidManager.loginDidSucceedEvent -= twitterLogin;
		TwitterAndroidManager.loginDidFailEvent -= twitterLoginFailed;
		TwitterAndroidManager.requestDidFinishEvent -= requestDidFinish;
		TwitterAndroidManager.requestDidFailEvent -= requestDidFail;
	}

	/// <summary>
	/// Login waits for this: observers of "TwitterInitialized" start it.
	/// </summary>
	public virtual void twitterInitialized()
	{
		NotificationCenter.DefaultCenter.PostNotification( this, "TwitterInitialized" );
	}

	public virtual void twitterLogin( string username )
	{
		Debug.Log( "Successfully logged in to Twitter: " + username );
		SceneController.PushNotificationMessage( Localization.instance.Get( "login_success" ) );
		NotificationCenter.DefaultCenter.PostNotification( this, "TwitterLoginSucceeded" );
	}

	public virtual void twitterLoginFailed( string error )
	{
		Debug.Log( "Twitter login failed: " + error );
		SceneController.PushNotificationMessage( Localization.instance.Get( "login_fail" ) );
		NotificationCenter.DefaultCenter.PostNotification( this, "TwitterLoginFailed" );
	}

	public virtual void requestDidFinish( object result )
	{
		SceneController.PushNotificationMessage( Localization.instance.Get( "post_success" ) );
		// The result goes to ResultLogger as is; the success notice does not depend on its
		// content.
		ResultLogger.logObject( result );
	}

	public virtual void requestDidFail( string error )
	{
		SceneController.PushNotificationMessage( Localization.instance.Get( "post_fail" ) );
		Debug.LogError( error );
	}
}

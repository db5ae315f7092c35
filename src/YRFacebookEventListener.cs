/*
 * Persistent component that passes Facebook plugin events to the game. While enabled, it
 * subscribes to the session-opened and login-failed events. Each handler shows a localized
 * notification and posts a named message through NotificationCenter for other listeners.
 */
using UnityEngine;

public class YRFacebookEventListener : MonoBehaviour
{
	private static YRFacebookEventListener instance;
	
	public void Awake()
	{
		DontDestroyOnLoad( gameObject );
		// Each Awake overwrites the static field, so GetInstance returns the listener that woke
		// most recently.
		instance = this;
	}
	
	public static YRFacebookEventListener GetInstance()
	{
		return instance;
	}

	public virtual void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += facebookLogin;
		FacebookManager.loginFailedEvent += facebookLoginFailed;
	}
	
	public virtual void OnDisable()
	{
		// Remove all event handlers
		FacebookManager.sessionOpenedEvent -= facebookLogin;
		FacebookManager.loginFailedEvent -= facebookLoginFailed;
	}
	
	/// <summary>
	/// A non-null error means the post failed and is logged; otherwise the result is logged and
	/// success is shown.
	/// </summary>
	public virtual void completionHandler( string error, object result )
	{
		if( error != null ) {
			SceneController.PushNotificationMessage( Localization.instance.Get( "post_fail" ) );
			Debug.LogError( error );
		} else {
			SceneController.PushNotificationMessage( Localization.instance.Get( "post_success" ) );
			ResultLogger.logObject( result );
		}
	}
	
	public virtual void facebookLogin()
	{
		Debug.Log( "Successfully logged in to Facebook" );
		SceneController.PushNotificationMessage( Localization.instance.Get( "login_success" ) );
		NotificationCenter.DefaultCenter.PostNotification( this, "FacebookLoginSucceeded" );
	}
	
	public virtual void facebookLoginFailed( string error )
	{
		Debug.Log( "Facebook login failed: " + error );
		SceneController.PushNotificationMessage( Localization.instance.Get( "login_fail" ) );
		NotificationCenter.DefaultCenter.PostNotification( this, "FacebookLoginFailed" );
	}
	
	/// <summary>
	/// Posts FacebookLogout without showing a notification, unlike the login handlers, and OnEnable
	/// does not subscribe it.
	/// </summary>
	public virtual void facebookDidLogoutEvent()
	{
		Debug.Log( "facebookDidLogoutEvent" );
		NotificationCenter.DefaultCenter.PostNotification( this, "FacebookLogout" );
	}	
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Static Facebook wrapper, the counterpart of TwitterHelper. Login results and post results come
/// back through the persistent YRFacebookEventListener.
/// </summary>
public class FacebookHelper : MonoBehaviour
{
	private static GameObject facebookEventListener;

	/// <summary>
	/// Safe to call again: the listener is created only once, but init runs on every call.
	/// </summary>
	public static void Init()
	{
		if( facebookEventListener == null ) {
			facebookEventListener = new GameObject( "FacebookEventListener" );
			facebookEventListener.AddComponent( typeof( YRFacebookEventListener ) );
		}
		FacebookAndroid.init();
	}

	public static bool IsLoggedIn()
	{
		return FacebookAndroid.isSessionValid();
	}

	public static void Login()
	{
		FacebookAndroid.login();
	}

	/// <summary>
	/// The plugin reports no logout, so the listener posts "FacebookLogout" itself, one frame later,
	/// after the caller has started waiting for it.
	/// </summary>
	public static void Logout()
	{
		FacebookAndroid.logout();
		YRFacebookEventListener listener = YRFacebookEventListener.GetInstance();
		listener.StartCoroutine( PostLogout( listener ) );
	}

	public static void PostMessage( string message )
	{
		Facebook.instance.postMessage( message, YRFacebookEventListener.GetInstance().completionHandler );
	}

	public static void PostMessageWithScreenshot( string message, Texture2D image )
	{
		// JPEG quality 75, as for Twitter. The texture is destroyed here, so callers must not use it
		// after this call.
		JPGEncoder jpgEncoder = new JPGEncoder( image, 75 );
		jpgEncoder.doEncoding();
		byte[] result = jpgEncoder.GetBytes();
		Facebook.instance.postImage( result, message, YRFacebookEventListener.GetInstance().completionHandler );
		Destroy( image );
	}

	private static IEnumerator PostLogout( YRFacebookEventListener listener )
	{
		yield return null;
		listener.facebookDidLogoutEvent();
	}
}

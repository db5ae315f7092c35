/*
 * Static wrapper around the Android Twitter plugin. Init creates the manager and listener
 * GameObjects and initializes the plugin with the consumer values, while the other methods pass
 * login, logout and posts through to it. Both post methods run the text through ComposeMessage
 * first.
 */
using UnityEngine;

public class TwitterHelper : MonoBehaviour
{
    private static GameObject twitterManager;
    private static GameObject twitterEventListener;
    
    private static string consumerKey         = "YOUR_TWITTER_CONSUMER_KEY";
    private static string consumerSecret      = "YOUR_TWITTER_CONSUMER_SECRET";
    public static string postImageFilename    = "screenshot.png";
    
    /// <summary>
    /// Call this before any other method. The null checks stop repeated calls from creating
    /// duplicate GameObjects, but the plugin init runs on every call.
    /// </summary>
    public static void Init() 
    {
		if( twitterManager == null ) {
			twitterManager = new GameObject( "TwitterManager" );
            twitterManager.AddComponent( typeof( TwitterAndroidManager ) );
		}
		if( twitterEventListener == null ) {
			twitterEventListener = new GameObject( "TwitterEventListener" );
        	twitterEventListener.AddComponent( typeof( YRTwitterAndroidEventListener ) );
        }
        TwitterAndroid.init( consumerKey, consumerSecret );
    }
    
    public static bool IsLoggedIn()
    {
        return TwitterAndroid.isLoggedIn();
    }
    
    public static string GetUserName()
    {
        return string.Empty;
    }
    
    public static void Login()
    {
        TwitterAndroid.showLoginDialog();
    }
    
    public static void PostMessage( string message )
    {
    	message = ComposeMessage( message );
        TwitterAndroid.postUpdate( message );
    }
    
    public static void PostMessageWithScreenshot( string message, Texture2D image ) {
    	message = ComposeMessage( message );
    	// Encodes the image as JPEG at quality 75 and then destroys the texture, so callers must
    	// not use it after this call.
    	JPGEncoder jpgEncoder = new JPGEncoder( image, 75 );
		jpgEncoder.doEncoding();
    	byte[] result = jpgEncoder.GetBytes();
    	TwitterAndroid.postUpdateWithImage( message, result );
    	Destroy( image );
    }
    
    public static void Logout()
    {
        TwitterAndroid.logout();
    }
    
    private static string ComposeMessage( string message ) 
    {
    	// Literal backslash-n sequences are removed, not turned into line breaks, and then the
    	// localized hashtag and web URL are appended.
    	return message.Replace( "\\n", string.Empty ) + " " +
    		   Localization.instance.Get( "twitter_hash_tag" ) + " " +
    		   Localization.instance.Get( "web_url" );
    }
}

/*
 * Runs the confirmation window for posting a message to Twitter or Facebook. If the user is not
 * logged in, it starts a login and sets isLoginProcess. The login-result notifications registered
 * in OnEnable then either slide the window in or hide it. The OK button posts the message, tells
 * the target and hides the window. When the hide tween ends, OnAnimationEnd tells the target and
 * destroys the object.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class YRMessagePostWindow : SelreriaGUI {
	public TweenPosition tweenPosition;
	public TweenColor tweenColor;
	public UILabel titleLabel;
	public UILabel messageLabel;
	public UIButton cancelButton;
	public UIButton okButton;

	/// <summary>
	/// True from ShowMessageWindow until Hide, so OnAnimationEnd can tell the end of the appear
	/// tween from the end of the hide tween.
	/// </summary>
	protected bool animationDir;
	
	protected SNS sns = SNS.Twitter;
	[System.NonSerialized]
	protected static string okButtonClickedMessage = "OnMessagePost";
	[System.NonSerialized]
	protected static string disappearedMessage = "OnMessagePostWindowDisappeared";
	
	protected string message;
	
	/// <summary>
	/// Set only when Show had to start a login. Every login callback checks it, so a result
	/// notification that arrives while it is false changes nothing here.
	/// </summary>
	protected bool isLoginProcess;

	/// <summary>
	/// Each method name registered here matches a handler below and is removed again in OnDisable.
	/// </summary>
	public virtual void OnEnable () {
		NotificationCenter.DefaultCenter.AddObserver(this, "TwitterLoginSucceeded");
		NotificationCenter.DefaultCenter.AddObserver(this, "TwitterLoginFailed");
		NotificationCenter.DefaultCenter.AddObserver(this, "TwitterInitialized");
		NotificationCenter.DefaultCenter.AddObserver(this, "FacebookLoginSucceeded");
		NotificationCenter.DefaultCenter.AddObserver(this, "FacebookLoginFailed");
	}

	public virtual void OnDisable () {
		NotificationCenter.DefaultCenter.RemoveObserver(this, "TwitterLoginSucceeded");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "TwitterLoginFailed");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "TwitterInitialized");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "FacebookLoginSucceeded");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "FacebookLoginFailed");
	}

	/// <summary>
	/// Runs as a coroutine. On resume it waits one second, then treats a login that is still
	/// pending as failed. It shows the login_fail notice and hides, but leaves isLoginProcess set.
	/// </summary>
	public virtual IEnumerator OnApplicationPause (bool pause) {
		if (!pause) {
			yield return new WaitForSeconds(1);
			if (isLoginProcess) {
				SceneController.PushNotificationMessage(Localization.instance.Get("login_fail"));
				Hide();
			}
		}
	}
	
	public virtual void Start () {
		// Puts both tweens at their start values before the first Show.
		tweenPosition.Sample(0);
		tweenColor.Sample(0);
	}
	
	public virtual void Show (SNS sns, string message) {
		this.message = message;
		messageLabel.text = message;
		// On Android the colour tween starts here, even while a login is still pending. On other
		// platforms it waits for ShowMessageWindow.
		if (Application.platform == RuntimePlatform.Android) tweenColor.Play(true);
		this.sns = sns;
		// An SNS value other than Twitter or Facebook sets no title and starts neither posting
		// path.
		if (sns == SNS.Twitter) {
			titleLabel.text = Localization.instance.Get("post_to_twitter");
			PostTwitter();
		} else if (sns == SNS.Facebook) {
			titleLabel.text = Localization.instance.Get("post_to_facebook");
			PostFacebook();
		}
	}
	
	private void PostTwitter () {
		// In the editor the login check is skipped and the window opens at once.
		if (Application.isEditor) {
			ShowMessageWindow();
		} else if (TwitterHelper.IsLoggedIn()) {
			ShowMessageWindow();
		} else {
			isLoginProcess = true;
			TwitterHelper.Init();
			// On iPhone TwitterInitialized is called directly instead of waiting for its
			// notification. Because isLoginProcess was just set, that call goes on to
			// TwitterHelper.Login.
			if (Application.platform == RuntimePlatform.IPhonePlayer) TwitterInitialized();
		}
	}
	
	private void PostFacebook () {
		if (Application.isEditor) {
			ShowMessageWindow();
		} else if (FacebookHelper.IsLoggedIn()) {
			ShowMessageWindow();
		} else {
			isLoginProcess = true;
			FacebookHelper.Init();
			FacebookHelper.Login();
		}
	}
	
	protected virtual void ShowMessageWindow () {
		tweenPosition.Play(true);
		animationDir = true;
		if (Application.platform != RuntimePlatform.Android) tweenColor.Play(true);
	}

	public override void Hide () {
		tweenPosition.Play(false);
		// Both tweens run backwards; OnAnimationEnd then finishes the close.
		tweenColor.Play(false);
		animationDir = false;
	}

	public virtual void OnOKButtonClicked () {
		// Any sns other than Twitter posts through FacebookHelper.
		if (sns == SNS.Twitter) {
			TwitterHelper.PostMessage(message);
		} else {
			FacebookHelper.PostMessage(message);
		}
		if (target != null) target.SendMessage(okButtonClickedMessage, this, SendMessageOptions.DontRequireReceiver);
		// Mission progress for the SNS mission type is checked after every post.
		MissionManager.GetInstance().Check(MissionType.SNS);
		Hide();
	}

	public virtual void OnAnimationEnd () {
		// Ignores the end of the appear tween.
		if (animationDir) return;
		if (target != null) target.SendMessage(disappearedMessage, this, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}

	public virtual void OnCancelButtonClicked () {
		Hide();
	}

	public virtual void TwitterInitialized () {
		if (isLoginProcess) TwitterHelper.Login();
	}

	public virtual void TwitterLoginSucceeded () {
		if (isLoginProcess) {
			ShowMessageWindow();
			isLoginProcess = false;
		}
	}

	public virtual void TwitterLoginFailed () {
		if (isLoginProcess) {
			Hide();
			isLoginProcess = false;
		}
	}

	public virtual void FacebookLoginSucceeded () {
		if (isLoginProcess) {
			ShowMessageWindow();
			isLoginProcess = false;
		}
	}

	/// <summary>
	/// A coroutine: isLoginProcess is checked only after the 0.1 second wait.
	/// </summary>
	public virtual IEnumerator FacebookLoginFailed () {
		yield return new WaitForSeconds(0.1f);
		if (isLoginProcess) {
			Hide();
			isLoginProcess = false;
		}
	}
}

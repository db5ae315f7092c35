/*
 * Settings screen built on the base scene controller. It toggles Twitter and Facebook login state
 * and the BGM and SE mute flags, each shown by a checkbox button whose background is set to an ON
 * or OFF sprite. Login and logout results arrive as notification-center events whose names match
 * this class's handler methods. Logout asks for confirmation in an alert dialog tagged 0 for
 * Twitter or 1 for Facebook; the dialog is pushed on the window stack so Escape can close it.
 * OnEnable does not call the base version, so this scene does not subscribe to mission events.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SettingSceneController : SceneController 
{
	public GameObject twitterCheckbox;
	public GameObject facebookCheckbox;
	public GameObject bgmCheckbox;
	public GameObject seCheckbox;

	public AudioClip clickSound;
	
	private bool facebookLogoutProcess;
	private bool facebookLoginProcess;
	
	/// <summary>
	/// A separate overlay reference from the base class's grayOut, used only to block input while a
	/// login or logout is pending.
	/// </summary>
	private YRGrayOutView grayOut;
	
	public SettingSceneController() {
			
	}

	public override void OnEnable() {
		NotificationCenter.DefaultCenter.AddObserver(this, "TwitterLoginSucceeded");
        NotificationCenter.DefaultCenter.AddObserver(this, "TwitterLoginFailed");
        NotificationCenter.DefaultCenter.AddObserver(this, "TwitterInitialized");
        NotificationCenter.DefaultCenter.AddObserver(this, "FacebookLoginSucceeded");
        NotificationCenter.DefaultCenter.AddObserver(this, "FacebookLoginFailed");
        NotificationCenter.DefaultCenter.AddObserver(this, "FacebookLogout");
	}

	public override void OnDisable() {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "TwitterLoginSucceeded");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "TwitterLoginFailed");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "TwitterInitialized");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "FacebookLoginSucceeded");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "FacebookLoginFailed");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "FacebookLogout");
	}

	/// <summary>
	/// The base Start runs first, then each checkbox whose feature is off or muted is switched to
	/// the OFF sprite. The others keep the sprite they were authored with.
	/// </summary>
	public override void Start () {
		base.Start();
		if (!TwitterHelper.IsLoggedIn())
			SelreriaGUI.SetButtonBackgound(twitterCheckbox, "Button_chkOFF");
		if (!FacebookHelper.IsLoggedIn())
			SelreriaGUI.SetButtonBackgound(facebookCheckbox, "Button_chkOFF");
		if (AudioManager.GetInstance().IsMute())
			SelreriaGUI.SetButtonBackgound(bgmCheckbox, "Button_chkOFF"); 
		if (AudioManager.GetInstance().IsMuteSE())
			SelreriaGUI.SetButtonBackgound(seCheckbox, "Button_chkOFF");
	}
	
	/// <summary>
	/// The overlay is parented to the current controller and given this object as its target.
	/// </summary>
	public virtual void ShowGrayOutView() {
		GameObject obj = SelreriaGUI.InstantiateToParent(currentSceneController.gameObject, Resources.Load("GUI/YRGrayOutViewD") as GameObject);
		grayOut = obj.GetComponent("YRGrayOutView") as YRGrayOutView;
		grayOut.target = gameObject;
	}
	
	/// <summary>
	/// The editor is skipped entirely. When logged in, a confirmation dialog opens, at most one at
	/// a time. Otherwise Android shows the overlay and waits for the TwitterInitialized event
	/// before logging in, while the iPhone player continues straight to login after Init.
	/// </summary>
	public virtual void OnTwitterChangeState() {
		if (Application.isEditor) return;
		if (TwitterHelper.IsLoggedIn()) {
			if (alertDialog == null) {
				alertDialog = YRAlertDialog.Show(Localization.instance.Get("logout"), Localization.instance.Get("logout_message_t"), gameObject);
				alertDialog.alertTag = 0;
				PushWindow(alertDialog);				
			}
		} else {
			if (Application.platform == RuntimePlatform.Android)
				ShowGrayOutView();
			TwitterHelper.Init();
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				TwitterInitialized();
		}
	}
	
	public virtual void TwitterInitialized() {
		TwitterHelper.Login();
	}
	
	/// <summary>
	/// Both outcomes hide the overlay if one was shown; on the iPhone player none exists, so the
	/// check keeps the call harmless.
	/// </summary>
	public virtual void TwitterLoginSucceeded() {
		SelreriaGUI.SetButtonBackgound(twitterCheckbox, "Button_chkON");
		if (grayOut)
			grayOut.Hide();
	}
	
	public virtual void TwitterLoginFailed() {
		SelreriaGUI.SetButtonBackgound(twitterCheckbox, "Button_chkOFF");
		if (grayOut)
			grayOut.Hide();
	}

	/// <summary>
	/// Facebook login starts at once after Init on every non-editor platform, and no overlay is
	/// shown for it.
	/// </summary>
	public virtual void OnFacebookChangeState() {
		if (Application.isEditor) return;
		if (FacebookHelper.IsLoggedIn()) {
			if (alertDialog == null) {
				alertDialog = YRAlertDialog.Show(Localization.instance.Get("logout"), Localization.instance.Get("logout_message_f"), gameObject);
				alertDialog.alertTag = 1;
				PushWindow(alertDialog);				
			}
		} else {
			facebookLoginProcess = true;
			FacebookHelper.Init();
			FacebookHelper.Login();
		}
	}
	
	public virtual void FacebookLoginSucceeded() {
		SelreriaGUI.SetButtonBackgound(facebookCheckbox, "Button_chkON");
		facebookLoginProcess = false;
	}
	
	public virtual void FacebookLoginFailed() {
		SelreriaGUI.SetButtonBackgound(facebookCheckbox, "Button_chkOFF");
		facebookLoginProcess = false;
	}
	
	public virtual void FacebookLogout() {
		SelreriaGUI.SetButtonBackgound(facebookCheckbox, "Button_chkOFF");
		if (grayOut)
			grayOut.Hide();
		facebookLogoutProcess = false;
	}

	/// <summary>
	/// Runs as a coroutine so the Android branch can wait. Twitter logout updates the checkbox
	/// immediately. On Android, Facebook logout shows the overlay and waits 5 seconds; if the
	/// FacebookLogout event has not cleared the flag by then, it hides the overlay and posts a
	/// failure message. The iPhone player marks the checkbox off at once.
	/// </summary>
	public virtual IEnumerator OnAlertOKButtonClicked(YRAlertDialog alert) {
		if (alert.alertTag == 0) {
			TwitterHelper.Logout();
			SelreriaGUI.SetButtonBackgound(twitterCheckbox, "Button_chkOFF");
		} else if (alert.alertTag == 1) {
			FacebookHelper.Logout();
			facebookLogoutProcess = true;
			switch (Application.platform) {
				case RuntimePlatform.Android:
					ShowGrayOutView();
					yield return new WaitForSeconds(5.0f);
					if (facebookLogoutProcess) {
						if (grayOut)
							grayOut.Hide();
						PushNotificationMessage(Localization.instance.Get("logout_fail"));
						facebookLogoutProcess = false;
					}
					break;
				case RuntimePlatform.IPhonePlayer:
					SelreriaGUI.SetButtonBackgound(facebookCheckbox, "Button_chkOFF");
					facebookLogoutProcess = false;
					break;
			}
		}
	}
	
	/// <summary>
	/// Pops the dialog that OnTwitterChangeState or OnFacebookChangeState pushed, keeping the
	/// window stack in step with what is on screen.
	/// </summary>
	public override void OnAlertDisappeared(YRAlertDialog alert) {
		alertDialog = null;
		PopWindow();
	}
	
	/// <summary>
	/// The state is read first and the opposite is applied, so each click flips muting and the
	/// checkbox sprite together.
	/// </summary>
	public virtual void OnBGMChangeState() {
		if (AudioManager.GetInstance().IsMute()) {
			AudioManager.GetInstance().Mute(false);
			SelreriaGUI.SetButtonBackgound(bgmCheckbox, "Button_chkON");
		} else {
			AudioManager.GetInstance().Mute(true);
			SelreriaGUI.SetButtonBackgound(bgmCheckbox, "Button_chkOFF");
		}
	}
	
	public virtual void OnSEChangeState() {
		if (AudioManager.GetInstance().IsMuteSE()) {
			AudioManager.GetInstance().MuteSE(false);
			SelreriaGUI.SetButtonBackgound(seCheckbox, "Button_chkON");
			// The click sound is played only after unmuting, so it can be heard.
			NGUITools.PlaySound(clickSound);
		} else {
			AudioManager.GetInstance().MuteSE(true);
			SelreriaGUI.SetButtonBackgound(seCheckbox, "Button_chkOFF");
		}
	}
}

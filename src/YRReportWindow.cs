/*
 * Shows a report of a value and a shipping count, fills both SNS buttons with one post message
 * built from those two numbers, and slides in and out with a single position tween. The window
 * tells its target and destroys itself only once the slide-out has ended.
 */
using UnityEngine;

[System.Serializable]
public class YRReportWindow :  SelreriaGUI {
	
	//type
	public TweenPosition tweenPosition;
	
	//node
	public UILabel valueLabel;
	public UILabel shippingLabel;
	public YRTwitterButton twitterButton;
	public YRFacebookButton facebookButton;
	
	//value
	protected bool tweenDir = default(bool);
	
	public virtual  void Show(int v, int s) {
		valueLabel.text = v + string.Empty;
		shippingLabel.text = s + string.Empty;
		string message = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_report_one_day"));
		message = Format.Replace(message, new Boo.Lang.Hash {
			{
				"$NUM",
				s + string.Empty
			},
			{
				"$VALUE",
				v + string.Empty
			}
		});
		twitterButton.message = message;
		facebookButton.message = message;
		tweenPosition.Play(true);
		tweenDir = true;
	}
	
	public override  void Hide() {
		tweenPosition.Play(false);
		tweenDir = false;
	}
	
	public virtual  void OnAnimationEnd() {
		// The tween's end fires after both directions; only the end of a Hide slide-out goes on to
		// notify and destroy.
		if (tweenDir) {
			return;
		}
		if (target != null) {
			target.SendMessage("OnReportWindowDissapeared", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
}

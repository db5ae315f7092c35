/*
 * Shows the fever result values and slides the window in. It builds the SNS post text by replacing
 * $RESULT and $NUM in the localized template, and gives that text to both share buttons.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class YRFeverResultWindow : YRReportWindow {
    override public void Show(int v, int s) {
		valueLabel.text = v + "";
		shippingLabel.text = s + "";
		var rstr = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_sns_fever_result"));
		var tmp2 = rstr;
		var rh = new Hashtable { { "$RESULT", v + "" }, { "$NUM", s + "" } };
		rstr = Format.Replace(tmp2, rh);
		twitterButton.message = rstr;
		facebookButton.message = rstr;
		tweenPosition.Play(true);
		tweenDir = true;
	}
	
	override public void OnAnimationEnd() {
		// tweenDir is true after the slide-in, so only the end of the reverse tween notifies
		// target and destroys the window.
		if (tweenDir) return;
		if (target != null) target.SendMessage("OnFeverResultWindowDissapeared", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}

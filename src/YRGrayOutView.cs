/*
 * Starts the overlay at its tween's first sample. Hide plays the colour tween in reverse, and the
 * tween-end callback that follows notifies target and destroys the overlay.
 */
using System;
using UnityEngine;

[Serializable]
public class YRGrayOutView : SelreriaGUI {
    public TweenColor tweenColor;
	
	bool hideFlag = false;
	
	virtual public void Start() {
		tweenColor.Sample(0);
	}
	
	override public void Hide() {
		tweenColor.Play(false);
		hideFlag = true;
	}
	
	virtual public void OnEndTweenColor() {
		// Tween ends that happen before Hide is called are ignored.
		if (hideFlag) {
			if (target != null) target.SendMessage("OnGrayOutViewDisappeared", SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}	
	}
}

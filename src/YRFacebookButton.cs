/*
 * Fixes this SNS button's post destination to Facebook.
 */
using System;
using UnityEngine;

[Serializable]
public class YRFacebookButton : YRSNSButton {
    public override void Awake() {
		postTo = SNS.Facebook;
	}
}

/*
 * A badge detail window that also passes one post message to both of its share buttons.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class YRBadgeAttainmentWindow : YRBadgeDetailWindow
{
	public YRTwitterButton twitterButton;

	public YRFacebookButton facebookButton;

	public virtual void SetPostMessage(
		string postMessage)
	{
		this.twitterButton.message = postMessage;
		this.facebookButton.message = postMessage;
		return;
	}
}

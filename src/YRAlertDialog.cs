/*
 * A modal alert built from a prefab that fades its child widgets in and out with TweenColor
 * components and reports back to a target object by SendMessage. Show and Hide both disable the
 * buttons, give each widget a fresh alpha tween collected in tweenColors, start them all and
 * record the direction. OnAnimationEnd counts finish callbacks and acts once all tweens have
 * ended. After fading in it removes the tweens and enables the buttons; after fading out it
 * notifies the target and destroys the dialog.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class YRAlertDialog : SelreriaGUI
{
	public UILabel titleLabel;

	public UILabel messageLabel;

	public UIButton cancelButton;

	public UIButton okButton;

	/// <summary>
	/// The tweens started by the latest Show or Hide; its length is the number of finish callbacks
	/// OnAnimationEnd waits for.
	/// </summary>
	private UnityScript.Lang.Array tweenColors;

	private int animationCount;

	/// <summary>
	/// True while fading in, false while fading out; decides what OnAnimationEnd does once every
	/// tween has finished.
	/// </summary>
	private bool animationDir;

	public string okButtonClickedMessage;

	public string disappearedMessage;

	public int alertTag;

	/// <summary>
	/// Default method names sent to the target; they are public fields so each dialog can use other
	/// names.
	/// </summary>
	public YRAlertDialog()
	{
		this.okButtonClickedMessage = "OnAlertOKButtonClicked";
		this.disappearedMessage = "OnAlertDisappeared";
	}

	public static YRAlertDialog Show(
		string title,
		string message,
		GameObject target)
	{
		// Loads the prefab through SelreriaGUI.Load, then sets the text and target before Show
		// starts the fade.
		GameObject dialogObject = (GameObject) UnityEngine.Object.Instantiate(SelreriaGUI.Load(typeof(YRAlertDialog)));
		YRAlertDialog dialog = (YRAlertDialog) dialogObject.GetComponent(typeof(YRAlertDialog));
		dialog.SetMessage(title, message);
		dialog.target = target;
		dialog.Show();
		return dialog;
	}

	public virtual void Start()
	{
		if ((UnityEngine.Object) AdViewRect.GetInstance() != (UnityEngine.Object) null)
		{
			AdViewRect.GetInstance().UpdateCameraViewport();
		}
		return;
	}

	public override void Show()
	{
		YRAlertDialog yrAlertDialog = this;
		// The buttons stay disabled until the fade-in completes, so they cannot be pressed while
		// the dialog is invisible or half faded.
		this.cancelButton.enabled = false;
		this.okButton.enabled = false;
		// Filled by SetAlphaEffect in the loop below; it must be a new list first so the count
		// matches only this animation.
		this.tweenColors = new UnityScript.Lang.Array();
		UnityScript.Lang.Array array = (UnityScript.Lang.Array) (System.Array) this.gameObject.GetComponentsInChildren(typeof(UIWidget));
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(array);
		while (enumerator.MoveNext())
		{
			object currentItem = enumerator.Current;
			UIWidget widget;
			if (currentItem is UIWidget)
			{
				widget = (UIWidget) currentItem;
			}
			else
			{
				widget = (UIWidget) RuntimeServices.Coerce(currentItem, typeof(UIWidget));
			}
			UIWidget widget2 = widget;
			yrAlertDialog.SetAlphaEffect(widget2, 0, 1f, 0.2f);
			UnityRuntimeServices.Update(enumerator, widget2);
		}
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(this.tweenColors);
		while (enumerator2.MoveNext())
		{
			object currentItem2 = enumerator2.Current;
			TweenColor tweenColor;
			if (currentItem2 is TweenColor)
			{
				tweenColor = (TweenColor) currentItem2;
			}
			else
			{
				tweenColor = (TweenColor) RuntimeServices.Coerce(currentItem2, typeof(TweenColor));
			}
			TweenColor tweenColor2 = tweenColor;
			tweenColor2.Play(true);
			UnityRuntimeServices.Update(enumerator2, tweenColor2);
		}
		this.animationCount = 0;
		this.animationDir = true;
		return;
	}

	public override void Hide()
	{
		YRAlertDialog yrAlertDialog = this;
		this.cancelButton.enabled = false;
		this.okButton.enabled = false;
		// After a completed fade-in the TweenColor components are gone, so SetAlphaEffect adds new
		// ones here.
		this.tweenColors = new UnityScript.Lang.Array();
		UnityScript.Lang.Array array = (UnityScript.Lang.Array) (System.Array) this.gameObject.GetComponentsInChildren(typeof(UIWidget));
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(array);
		while (enumerator.MoveNext())
		{
			object currentItem = enumerator.Current;
			UIWidget widget;
			if (currentItem is UIWidget)
			{
				widget = (UIWidget) currentItem;
			}
			else
			{
				widget = (UIWidget) RuntimeServices.Coerce(currentItem, typeof(UIWidget));
			}
			UIWidget widget2 = widget;
			yrAlertDialog.SetAlphaEffect(widget2, 1f, 0, 0.2f);
			UnityRuntimeServices.Update(enumerator, widget2);
		}
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(this.tweenColors);
		while (enumerator2.MoveNext())
		{
			object currentItem2 = enumerator2.Current;
			TweenColor tweenColor;
			if (currentItem2 is TweenColor)
			{
				tweenColor = (TweenColor) currentItem2;
			}
			else
			{
				tweenColor = (TweenColor) RuntimeServices.Coerce(currentItem2, typeof(TweenColor));
			}
			TweenColor tweenColor2 = tweenColor;
			tweenColor2.Play(true);
			UnityRuntimeServices.Update(enumerator2, tweenColor2);
		}
		this.animationCount = 0;
		this.animationDir = false;
		return;
	}

	public virtual void SetMessage(
		string title,
		string message)
	{
		this.titleLabel.text = title;
		this.messageLabel.text = message;
		return;
	}

	public virtual void SetButtonTitle(
		string ok,
		string cancel)
	{
	}

	/// <summary>
	/// Gets or adds the widget's TweenColor and sets it to change only the alpha, keeping the
	/// widget's RGB. The widget's alpha is set to the start value at once so it does not show its
	/// old alpha before the tween runs. Each tween reports its end to OnAnimationEnd on this
	/// dialog.
	/// </summary>
	private void SetAlphaEffect(
		UIWidget widget,
		float from,
		float to,
		float duration)
	{
		TweenColor tweenColor = (TweenColor) widget.gameObject.GetComponent(typeof(TweenColor));
		if (tweenColor == null)
		{
			tweenColor = (TweenColor) widget.gameObject.AddComponent(typeof(TweenColor));
		}
		tweenColor.to = widget.color;
		tweenColor.from = widget.color;
		tweenColor.to.a = to;
		tweenColor.from.a = from;
		Color color = widget.color;
		color.a = from;
		widget.color = color;
		tweenColor.duration = duration;
		tweenColor.eventReceiver = this.gameObject;
		tweenColor.callWhenFinished = "OnAnimationEnd";
		this.tweenColors.Add(tweenColor);
		return;
	}

	public virtual void OnAnimationEnd()
	{
		int num = this.animationCount;
		this.animationCount = num + 1;
		// For example, with 6 widgets the first five callbacks only raise the count and the sixth
		// triggers the finish step.
		if (this.animationCount == this.tweenColors.length)
		{
			if (this.animationDir)
			{
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.tweenColors);
				while (enumerator.MoveNext())
				{
					object currentItem = enumerator.Current;
					TweenColor tweenColor;
					if (currentItem is TweenColor)
					{
						tweenColor = (TweenColor) currentItem;
					}
					else
					{
						tweenColor = (TweenColor) RuntimeServices.Coerce(currentItem, typeof(TweenColor));
					}
					UnityEngine.Object.Destroy(tweenColor);
					UnityRuntimeServices.Update(enumerator, tweenColor);
				}
				this.cancelButton.enabled = true;
				this.okButton.enabled = true;
			}
			else
			{
				if (this.target != null)
				{
					this.target.SendMessage(this.disappearedMessage, this, SendMessageOptions.DontRequireReceiver);
				}
				// The target is told before the dialog object is destroyed, and the dialog passes
				// itself as the message argument.
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		return;
	}

	/// <summary>
	/// The target gets the OK message at once, then the disappeared message after the fade-out;
	/// Cancel sends only the latter.
	/// </summary>
	public virtual void OnOKButtonClicked()
	{
		if (this.target != null)
		{
			this.target.SendMessage(this.okButtonClickedMessage, this, SendMessageOptions.DontRequireReceiver);
		}
		this.Hide();
		return;
	}

	public virtual void OnCancelButtonClicked()
	{
		this.Hide();
		return;
	}
}

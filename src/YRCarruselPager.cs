/*
 * A numbered page button for a carousel. SetIndex shows the one-based number as its label and
 * stores the zero-based index as the object name, which OnClick parses back and sends to the
 * target.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class YRCarruselPager : SelreriaGUI
{
	public virtual void SetIndex(
		int index)
	{
		string value = (index + 1) + string.Empty;
		SelreriaGUI.SetButtonLabel(this.gameObject, value);
		this.gameObject.name = index + string.Empty;
		return;
	}

	public virtual void OnClick()
	{
		if (this.target != null)
		{
			this.target.SendMessage("OnPagerClicked", int.Parse(this.gameObject.name), SendMessageOptions.DontRequireReceiver);
		}
		return;
	}

	public virtual void ChangeColor(
		Color color)
	{
		UISprite kind = (UISprite)this.GetComponentInChildren(typeof(UISprite));
		TweenColor.Begin(kind.gameObject, 0.2f, color);
		return;
	}
}

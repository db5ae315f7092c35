/*
 * Reveals text on the required label one character at a time, paced by charsPerSecond. Update
 * advances the shared offset and shows nextIcon once everything is visible. CompleteText jumps the
 * offset to the end. RefreshText resets it before a new string, so it must be called to replace
 * text mid-reveal.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(UILabel))]
public class Typewriter : MonoBehaviour
{
  public int charsPerSecond = 30;
  public string text = string.Empty;
  public UISprite nextIcon;
  public bool showNextIcon;

	UILabel mLabel;
	int mOffset = 0;
	float mNextChar = 0f;

	public virtual void Awake()
    {
		mLabel = (UILabel)GetComponent(typeof(UILabel));
        nextIcon.enabled = false;
    }

	public virtual void Update()
    {
		if ( String.IsNullOrEmpty(text) ) return;

		if ( mOffset < text.Length )
        {
			if ( mNextChar > Time.time ) return;

			// Clamping to at least one avoids division by zero; at 30 the delay is about 0.033
			// seconds.
			charsPerSecond = Mathf.Max(1, charsPerSecond);
			var delay = 1f / charsPerSecond;
			mNextChar = Time.time + delay;
			// Pre-increment makes the first tick show one character rather than none.
			mLabel.text = text.Substring(0, ++mOffset);
		}
        else if ( mOffset == text.Length ) ShowNextIcon();
	}

	public virtual void CompleteText()
    {
		if ( mOffset < text.Length )
        {
			mOffset = text.Length;
			mLabel.text = text.Substring(0, mOffset);
			ShowNextIcon();
		}
	}

	public virtual void ShowNextIcon()
    {
		if ( showNextIcon ) nextIcon.enabled = true;
	}

	public virtual void RefreshText(string _text, bool icon)
    {
		mLabel.text = string.Empty;
		mOffset = 0;
		// Zeroing the timer lets the next Update reveal the first character immediately.
		mNextChar = 0;

		text = _text;

		nextIcon.enabled = false;
		showNextIcon = icon;
	}

	public virtual bool IsCompleteText()
    {
		// Null or empty text counts as incomplete.
		return !(String.IsNullOrEmpty(text) || mOffset < text.Length );

	}
}

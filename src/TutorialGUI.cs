/*
 * Drives the tutorial message panel and camera tweens. It relays panel clicks and animation ends
 * to messageCallback by SendMessage, which is how TutorialController advances message and window
 * events.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TutorialGUI : MonoBehaviour
{
	[SerializeField]
	private TweenTransform nejikoCameraTween;

	[SerializeField]
	private UIButtonTween messagePanelTween;

	[SerializeField]
	private Typewriter typewriter;

	public GameObject messageCallback;

	public virtual void Start()
	{
		((Component)messagePanelTween).gameObject.SetActiveRecursively(false);
		nejikoCameraTween.Play(false);
		// Sampling at 0 snaps the camera tween to its start, so the first open begins from the
		// closed pose.
		nejikoCameraTween.Sample(0f);
	}

	public virtual void OpenMessageWindow()
	{
		nejikoCameraTween.Play(true);
		messagePanelTween.Play(true);
	}

	public virtual void CloseMessageWindow()
	{
		typewriter.RefreshText(string.Empty, false);
		nejikoCameraTween.Play(false);
		messagePanelTween.Play(false);
	}

	public virtual void RefreshText(string message, bool nextIcon)
	{
		typewriter.RefreshText(message, nextIcon);
	}

	public virtual void OnMessageBoxClicked()
	{
		// The first click on unfinished text only completes it. A click after that asks the
		// controller to move on.
		if (typewriter.IsCompleteText())
		{
			messageCallback.SendMessage("OnMessageBoxNext");
		}
		else
		{
			typewriter.CompleteText();
			messageCallback.SendMessage("OnMessageComplete");
		}
	}

	public virtual void OnMessagePanelAnimationEnd()
	{
		messageCallback.SendMessage("OnMessagePanelChangeState");
	}
}

// Stand-in for the NGUI toolkit: tweeners (position, scale, colour, transform), advanced each frame.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	[NonSerialized] float mFactor;
	[NonSerialized] bool mForward = true;
	[NonSerialized] internal Action<UITweener> onFinished;	// set by UIButtonTween, used once

	// Settle waits while any live tweener plays.
	static UITweener() {
		Engine.busy.Add(() => {
			foreach (UITweener t in FindObjectsOfType(typeof(UITweener))) if (t.enabled) return true;
			return false;
		});
	}

	protected abstract void OnUpdate(float factor);

	// Plays from the current factor toward 1 (forward) or 0.
	public void Play(bool forward) {
		mForward = forward;
		enabled = true;
	}

	public void Sample(float factor) {
		mFactor = Mathf.Clamp01(factor);
		OnUpdate(mFactor);
	}

	public void Reset() {
		Sample(mForward ? 0f : 1f);
	}

	public void Update() {
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		float f = mFactor + (mForward ? step : -step);
		bool done = mForward ? f >= 1f : f <= 0f;
		Sample(f);
		if (!done) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		Action<UITweener> finished = onFinished;
		onFinished = null;
		if (finished != null) finished(this);
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

// Tweens the colour of the widget on its object (or below it).
public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	[NonSerialized] Color mValue = Color.white;

	UIWidget widget {
		get { Component w = GetComponent(typeof(UIWidget)); return (UIWidget)(w != null ? w : GetComponentInChildren(typeof(UIWidget))); }
	}

	Color value {
		get { UIWidget w = widget; return w != null ? w.color : mValue; }
		set { mValue = value; UIWidget w = widget; if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor) {
		value = Color.Lerp(from, to, factor);
	}

	// Tweens the object's colour from its current one to color.
	public static TweenColor Begin(GameObject go, float duration, Color color) {
		TweenColor tc = (TweenColor)go.GetComponent(typeof(TweenColor));
		if (tc == null) tc = (TweenColor)go.AddComponent(typeof(TweenColor));
		tc.from = tc.value;
		tc.to = color;
		tc.duration = duration;
		tc.Sample(0f);
		tc.Play(true);
		return tc;
	}
}

// Moves, turns and scales the object between two transforms.
public class TweenTransform : UITweener {
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor) {
		if (from == null || to == null) return;
		transform.position = Vector3.Lerp(from.position, to.position, factor);
		transform.localScale = Vector3.Lerp(from.localScale, to.localScale, factor);
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
	}
}

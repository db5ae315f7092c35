// Stand-in for the NGUI toolkit: buttons (OnHover, isEnabled, click messages, button tweens).
using System;
using UnityEngine;

// Answers "OnHover" (nothing is drawn, so a hover changes nothing); a label that is sent OnHover carries one.
public class UIButtonColor : MonoBehaviour {
	public void OnHover(bool isOver) {
	}
}

public class UIButton : UIButtonColor {
	[NonSerialized] bool mEnabled = true;

	// The state is the collider's; without one it is kept here.
	public bool isEnabled {
		get { Collider c = collider; return c != null ? c.enabled : mEnabled; }
		set {
			mEnabled = value;
			Collider c = collider;
			if (c != null) c.enabled = value;
		}
	}
}

// A tap sends functionName to target (or this object) with the button's GameObject.
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	public void OnClick() {
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }

// Plays every tweener on tweenTarget (or this object), then sends callWhenFinished once they all end.
public class UIButtonTween : MonoBehaviour {
	public GameObject tweenTarget;
	public bool includeChildren;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public GameObject eventReceiver;
	public string callWhenFinished;

	[NonSerialized] UITweener[] mTweens = new UITweener[0];
	[NonSerialized] bool mForward;

	GameObject target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

	public void Play(bool forward) {
		GameObject go = target;
		if (!go.active) go.SetActiveRecursively(true);
		var list = new System.Collections.Generic.List<UITweener>();
		foreach (Component c in go.GetComponentsInChildren(typeof(UITweener)))
			if (includeChildren || c.gameObject == go) list.Add((UITweener)c);
		mTweens = list.ToArray();
		mForward = forward;
		foreach (UITweener t in mTweens) {
			t.onFinished = OnTweenFinished;
			t.Play(forward);
		}
	}

	void OnTweenFinished(UITweener tween) {
		foreach (UITweener t in mTweens) if (t != null && t.enabled) return;
		if ((int)disableWhenFinished == (mForward ? 1 : -1)) target.SetActiveRecursively(false);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, tween, SendMessageOptions.DontRequireReceiver);
	}
}

// Stand-in for the FingerGestures plugin: FingerGestures events and TBTap (headless).
// The host raises the gestures: FingerGestures.RaiseFingerDown(finger, pos),
// RaiseFingerMove(finger, pos), RaiseFingerUp(finger, pos) (time held is counted from the down)
// and RaiseFingerSwipe(finger, startPos, direction, velocity).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection { Right, Left }

	public static event Action<int, Vector2> OnFingerDown;
	public static event Action<int, Vector2, float> OnFingerUp;
	public static event Action<int, Vector2> OnFingerMove;
	public static event Action<int, Vector2, SwipeDirection, float> OnFingerSwipe;

	static readonly Dictionary<int, float> downTimes = new Dictionary<int, float>();

	public static void RaiseFingerDown(int finger, Vector2 pos)
	{
		downTimes[finger] = Time.time;
		if (OnFingerDown != null) OnFingerDown(finger, pos);
	}

	public static void RaiseFingerMove(int finger, Vector2 pos)
	{
		if (OnFingerMove != null) OnFingerMove(finger, pos);
	}

	public static void RaiseFingerUp(int finger, Vector2 pos)
	{
		float down;
		float held = downTimes.TryGetValue(finger, out down) ? Time.time - down : 0f;
		downTimes.Remove(finger);
		if (OnFingerUp != null) OnFingerUp(finger, pos, held);
	}

	public static void RaiseFingerSwipe(int finger, Vector2 startPos, SwipeDirection direction, float velocity)
	{
		if (OnFingerSwipe != null) OnFingerSwipe(finger, startPos, direction, velocity);
	}
}

// A tap on the object (NGUI's OnClick) sends message.methodName to message.target, or to this object.
public class TBTap : MonoBehaviour
{
	[Serializable]
	public class Message
	{
		public GameObject target;
		public string methodName;
	}

	public Message message = new Message();

	void OnClick()
	{
		if (!enabled) return;
		GameObject receiver = message.target != null ? message.target : gameObject;
		receiver.SendMessage(message.methodName);
	}
}

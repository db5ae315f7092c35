/*
 * Receipt label that slides in from the right, pauses, then moves to the target's height while
 * fading. At the end it sends its money and quantity to the target and destroys itself. The static
 * stack and lastReceipt are shared by all receipts and offset each new one below the last.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class YRReceipt : SelreriaGUI {
	public UILabel text;
	public TweenPosition appearAnim;
	public TweenPosition dissapearAnim;
	public TweenColor fadeoutAnim;
	[System.NonSerialized]
	private static float animationDuration = 1;

	private int money;
	private int quantity;
	
	[System.NonSerialized]
	private static int stack;
	[System.NonSerialized]
	private static YRReceipt lastReceipt;
	
	public virtual void Show (GameObject target, string label, int _money,int _quantity) {
		// With no live last receipt the stack restarts at 0. Otherwise it counts up to 13 and then
		// wraps back to 0.
		if (!lastReceipt) stack = 0;
		else if (stack > 12) stack = 0;
		else stack++;
		lastReceipt = this;
		
		this.target = target;
		money = _money;
		quantity = _quantity;
		
		text.text = label;
		float z = target.transform.localPosition.z;
		// With a label scale of 20 and stack 3, y is -260 - 60, or -320.
		float y = -260 - text.transform.localScale.y * stack * 1;
		transform.localPosition = new Vector3(320, y, z);
		appearAnim.from = new Vector3(320, y, z);
		appearAnim.to = new Vector3(0,y,z);
		dissapearAnim.from = new Vector3(0,y,z);
		dissapearAnim.to = new Vector3(0,target.transform.localPosition.y,z);
		
		appearAnim.Play(true);
	}

	public virtual IEnumerator OnEndAppear () {
		// The receipt holds at x 0 for animationDuration seconds before leaving.
		yield return new WaitForSeconds(animationDuration);
		dissapearAnim.Play(true);
		fadeoutAnim.Play(true);
	}
	
	public virtual void OnEndDisappear () {
		// Cleared only if no newer receipt has replaced it, so the next Show starts again at slot
		// 0.
		if (lastReceipt == this) lastReceipt = null;
		
		if (target != null) {
			target.SendMessage("IncreaseIdleMoney",money,SendMessageOptions.DontRequireReceiver);
			target.SendMessage("IncreaseIdleShip",quantity,SendMessageOptions.DontRequireReceiver);
		}
		
		Destroy(gameObject);
	}
}

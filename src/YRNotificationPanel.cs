/*
 * Slides a message in, waits waitTime, slides it back, then tells the target and destroys itself.
 * OnAnimationEnd chooses between these steps using animationDir.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class YRNotificationPanel : SelreriaGUI {
	public TweenPosition tweenPosition;
	public UILabel messageLabel;
	public float waitTime;
	public Transform backgound;
	
	private bool animationDir;

	public virtual IEnumerator OnAnimationEnd () {
		if (animationDir) {
			yield return new WaitForSeconds(waitTime);
			Hide();
		} else if (target) {
			target.SendMessage("OnNotificationDisappeared",SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
	}
	
	public virtual void Show (string message) {
		transform.localPosition = tweenPosition.from;
		messageLabel.text = message;
		tweenPosition.Play(true);
		animationDir = true;
	}

	public override void Hide () {
		tweenPosition.Play(false);
		animationDir = false;
	}
}

/*
 * Every actionInterval seconds, jittered by up to ±50% (15 to 45 s at the default 30), plays the
 * action animation for duration seconds with steering off and the motor stopped, then resumes
 * walking.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SelreriaAction : ActionBehaviours {
	public SelreriaMotor motor;
	public SelreriaSteering steer;
	public float actionInterval;
	public float nextAction;
	public float duration;

	public SelreriaAction() {
		actionInterval = 30f;
		duration = 1.0f;
	} 

	public virtual void Start () {
		nextAction = actionInterval + (actionInterval * Random.Range(-0.5f, 0.5f));
	}

	public virtual void Update () {
		if (!onAction) {
			nextAction -= Time.deltaTime;
			if (nextAction <= 0) {
				// ActionOnce sets onAction at once, so Update stops counting down and does not
				// start it again.
				StartCoroutine(ActionOnce());
			}
		}
	}

	public virtual IEnumerator ActionOnce () {
		if (onAction) yield break;
		onAction = true;
		anim.CrossFade("action");
		if (steer != null) steer.enabled = false;
		if (motor != null) motor.Stop();
		yield return new WaitForSeconds(duration);
		if (steer != null) steer.enabled = true;
		anim.CrossFade("walk");
		onAction = false;
		nextAction = actionInterval + (actionInterval * Random.Range(-0.5f, 0.5f));
	}
}

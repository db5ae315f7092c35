/*
 * Action variant that drives the motor straight ahead at slidingSpeed for duration seconds,
 * multiplying walkingSpeed by dampingRate each frame, then restores the earlier speed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SelreriaSlidingAction : SelreriaAction {

	public float slidingSpeed;
	public float dampingRate;

	public SelreriaSlidingAction () {
		slidingSpeed = 3.0f;
		dampingRate = 1.0f;
	}

	public override void Update () {
		if (!onAction) {
			nextAction -= Time.deltaTime;
			if (nextAction <= 0) {
				StartCoroutine(ActionOnce());
			}
		}
		else {
			if (motor != null) {
				motor.Move(motor.transform.forward);
				// A dampingRate of 1 keeps the speed constant; 0.9 would cut it by 10% each frame.
				motor.walkingSpeed = motor.walkingSpeed * dampingRate;
			}
		}
	}

	/// <summary>
	/// The motor is not stopped here, so the slide keeps its momentum.
	/// </summary>
	public override IEnumerator ActionOnce () {
		float originSpeed = 0f;
		onAction = true;
		anim.CrossFade("action");
		if (steer != null) steer.enabled = false;
		if (motor != null) {
			originSpeed = motor.walkingSpeed;
			motor.walkingSpeed = slidingSpeed;
		}
		yield return new WaitForSeconds(duration);
		if (motor != null) motor.walkingSpeed = originSpeed;
		if (steer != null) steer.enabled = true;
		anim.CrossFade("walk");
		onAction = false;
		nextAction = actionInterval + (actionInterval * Random.Range(-0.5f, 0.5f));
	}
}

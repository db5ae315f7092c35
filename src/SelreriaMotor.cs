/*
 * Turns and drives a rigidbody toward the direction passed to Move. Activate and Inactivate switch
 * it between physics-driven and kinematic, disabled states.
 */
using UnityEngine;

[System.Serializable]
public class SelreriaMotor : MovementMotorG2 {

	public float walkingSpeed;
	public float turningSpeed;
	public float facingAngle;

	public SelreriaMotor () {
		walkingSpeed = 1.0f;
		turningSpeed = 100.0f;
		facingAngle = 90.0f;
	}

	public virtual void Start () {
		// Starts the default clip at a random time so that instances do not animate in step.
		animation[animation.clip.name].time = Random.Range(0f, animation.clip.length);
	}

	public override void Move (Vector3 movementDirection) {
		if (!enabled) return;
		var currentDirection = transform.forward;
		
		Debug.DrawLine(transform.position + Vector3.up, transform.position + movementDirection * 2 + Vector3.up);
		movementDirection.Normalize();
		var angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(currentDirection, movementDirection), -1, 1)) * Mathf.Rad2Deg;
		// Acos gives an unsigned angle; the up component of the cross product makes the sign
		// positive when the target lies to the right.
		var sign = Vector3.Dot(Vector3.up, Vector3.Cross(currentDirection, movementDirection)) >= 0 ? 1 : -1;
		var angularVelocity = angle * Mathf.Deg2Rad * sign;
		// Turn rate is capped at turningSpeed degrees per second (100 is about 1.75 rad/s).
		var clampedAngularVelocity = Vector3.up * Mathf.Clamp(angularVelocity, -turningSpeed * Mathf.Deg2Rad, turningSpeed * Mathf.Deg2Rad);
		rigidbody.angularVelocity = Vector3.MoveTowards(rigidbody.angularVelocity, clampedAngularVelocity, Time.deltaTime * turningSpeed * Mathf.Deg2Rad * 3);
		// Drives forward only within facingAngle (90°) of the target, so the body turns in place
		// toward targets behind it.
		if (angle < facingAngle) {
			rigidbody.velocity = Vector3.MoveTowards(rigidbody.velocity, currentDirection * walkingSpeed, Time.deltaTime * walkingSpeed * 3);
		}
	}

	public virtual void Stop () {
		if (!rigidbody.isKinematic) {
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}

	public virtual void Activate () {
		rigidbody.isKinematic = false;
		enabled = true;
	}
	public virtual void Inactivate () {
		rigidbody.isKinematic = true;
		enabled = false;
	}
}

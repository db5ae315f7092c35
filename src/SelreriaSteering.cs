/*
 * Sums weighted union, wander, pursuit and evade directions each frame and passes the sum to the
 * motor's Move. Evade turns on while a trigger overlaps a Machine-tagged collider, with that
 * collider as the pursuer.
 */
using UnityEngine;

[System.Serializable]
public class SelreriaSteering : SteeringBehaviours {

	/// <summary>
	/// A point on a circle of wanderRadius, kept in local space and jittered each frame.
	/// </summary>
	private Vector3 wanderTarget;
	public float wanderRadius;
	public float wanderDistance;
	public float wanderJitter;
	public float unionDistance;
	public float unionGain;
	public Transform evader;
	public Transform pursuer;

	public bool union;
	public bool wander;
	public bool pursuit;
	public bool evade;

	public float weightUnion;
	public float weightWander;
	public float weightPursuit;
	public float weightEvade;

	public SelreriaSteering () {
		wanderTarget = Vector3.forward;
		wanderRadius = 0.5f;
		wanderDistance = 1.0f;
		wanderJitter = 0.2f;
		unionDistance = 3.5f;
		unionGain = 4.0f;
		union = true;
		wander = true;

		weightUnion = 1.0f;
		weightWander = 0.8f;
		weightPursuit = 0.5f;
		weightEvade = 0.5f;
	}

	public virtual void Update () {
		if (!motor) return;
		motor.Move(Calculate());
	}
	public override Vector3 Calculate () {
		Vector3 targetPosition = Vector3.zero;
		if (union) targetPosition += Union() * weightUnion;
		if (wander) targetPosition += Wander() * weightWander;
		if (pursuit) targetPosition += Pursuit(evader) * weightPursuit;
		if (evade) targetPosition += Evade(pursuer) * weightEvade;
		return targetPosition;
	}

	public virtual Vector3 Seek (Vector3 targetPosition) {
		Vector3 direction = targetPosition - transform.position;
		direction.Normalize();
		return direction;
	}
	public virtual Vector3 Flee (Vector3 targetPosition) {
		Vector3 direction = transform.position - targetPosition;
		direction.Normalize();
		return direction;
	} 
	public virtual Vector3 Pursuit (Transform evader) {
		if (evader == null) return Vector3.zero;
		return Seek(evader.position);
	}
	public virtual Vector3 Evade (Transform pursuer) {
		if (pursuer == null) return Vector3.zero;
		return Flee(pursuer.position);
	}
	public virtual Vector3 Union () {
		// Logistic weight: at the default unionDistance of 3.5, p is 0.5; at 4.5 it is about 0.98;
		// at 2.5 about 0.02. The result pulls toward the world origin.
		float p = 1.0f / (1.0f + Mathf.Exp(-unionGain * (transform.position.magnitude - unionDistance)));
		return -p * transform.position;
	}
	
	public virtual Vector3 Wander () {
		wanderTarget += new Vector3(Random.Range(-1f, 1f) * wanderJitter, 0, Random.Range(-1f, 1f) * wanderJitter);
		wanderTarget.Normalize();
		wanderTarget *= wanderRadius;
		// The circle sits wanderDistance ahead, so the returned vector points mostly forward with
		// a small sideways drift.
		var localTarget = wanderTarget + Vector3.forward * wanderDistance;
		var worldTarget = transform.TransformPoint(localTarget);
		// The result is an unnormalized world-space offset.
		return worldTarget - transform.position;
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Machine") {
			pursuer = other.gameObject.transform;
			evade = true;
		}
	}

	/// <summary>
	/// Leaving any Machine-tagged trigger clears the pursuer, whichever one was set.
	/// </summary>
	public virtual void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "Machine") {
			pursuer = null;
			evade = false;
		}

	}
}

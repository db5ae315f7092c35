/*
 * Base steering holds a motor, and its Calculate returns a zero direction.
 */
using UnityEngine;

[System.Serializable]
public class SteeringBehaviours : MonoBehaviour {

	public MovementMotorG2 motor;

	public virtual Vector3 Calculate () {
		return Vector3.zero;
	}
}

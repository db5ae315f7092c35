/*
 * Base component whose Move takes a direction and does nothing here.
 */
using UnityEngine;

[System.Serializable]
public class MovementMotorG2 : MonoBehaviour {
	
	public virtual void Move(Vector3 targetDirection) {
	}
}

/*
 * Slides every object tagged Robot along +x at conveySpeed units per second while it stays in this
 * trigger. It plays the robot's "action" animation on entry and "walk" on exit.
 */
using UnityEngine;

[System.Serializable]
public class BeltConveyor : MonoBehaviour {
    public float conveySpeed = 1.0f;

    public virtual void OnTriggerStay (Collider other) {
        if(other.gameObject.tag == "Robot") {
            Vector3 position = other.transform.position;
            // Movement is scaled by frame time: at speed 1.0 and 60 fps the robot moves about
            // 0.0167 units per frame.
            position.x = other.transform.position.x + conveySpeed * Time.deltaTime;
            other.transform.position = position;
            // Only non-kinematic bodies respond to forces, so they alone get the downward push and
            // have their spin cleared.
            if (!other.rigidbody.isKinematic) {
            	other.rigidbody.AddForce(0, -30, 0);
            	other.rigidbody.angularVelocity = Vector3.zero;
            }
        }
    }

    public virtual void OnTriggerEnter (Collider other) {
    	if(other.gameObject.tag == "Robot")
    		other.gameObject.animation.CrossFade("action");
    }

    public virtual void OnTriggerExit (Collider other) {
    	if(other.gameObject.tag == "Robot") {
    		Vector3 position = other.transform.position;
    		// The exit frame gets one last step of travel before the walk animation resumes.
    		position.x = other.transform.position.x + conveySpeed * Time.deltaTime;
    		other.transform.position = position;
    		other.gameObject.animation.CrossFade("walk");
    	}
    }
}

/*
 * Pins this object's height at 0.1 each frame and plays its default animation on request.
 */
using UnityEngine;

[System.Serializable]
public class Shadow : MonoBehaviour {
	public virtual void Update () {
		transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
	}
	public virtual void ShadowScaleAnimation() {
		if (animation != null) {
			animation.Play();
		}
	}
}

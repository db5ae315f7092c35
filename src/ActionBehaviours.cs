/*
 * Base component holding an action flag and animation; its default action just waits one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ActionBehaviours : MonoBehaviour {
	protected bool onAction;
	public Animation anim;

	public virtual IEnumerator ActionOnce() {
		yield return new WaitForSeconds(1);
	}
}

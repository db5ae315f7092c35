using UnityEngine;

/// <summary>
/// Sits on the factory prefab: the shipping gate, its colliders and the fever effects. A tap on the
/// gate (its TBTap calls OnGardTapped) opens or closes it and tells messageTarget with OnGardOpen or
/// OnGardClose.
/// </summary>
public class FactoryController : MonoBehaviour
{
	public GameObject messageTarget;
	public Transform machinePosition;
	/// <summary>
	/// The gate answers taps only while this is true.
	/// </summary>
	public bool enableGard = true;
	public GameObject gard;
	/// <summary>
	/// Keeps robots in; off while the gate is open.
	/// </summary>
	public Collider gardCollider;
	public Collider gardTopCollider;
	public GameObject[] feverEffects;

	private bool open;

	/// <summary>
	/// Plays the gate's "open" or "close" clip and switches its solid collider.
	/// </summary>
	public bool gardOpen {
		get { return open; }
		set {
			open = value;
			gardCollider.enabled = !open;
			gard.animation.Play(open ? "open" : "close");
		}
	}

	public virtual void OnGardTapped()
	{
		if (!enableGard) return;
		gardOpen = !gardOpen;
		if (messageTarget != null) messageTarget.SendMessage(gardOpen ? "OnGardOpen" : "OnGardClose", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void DisableGardTopCollider()
	{
		gardTopCollider.enabled = false;
	}

	public virtual void EnableGardTopCollider()
	{
		gardTopCollider.enabled = true;
	}

	public virtual void StartFeverEffect()
	{
		foreach (GameObject effect in feverEffects) effect.SetActiveRecursively(true);
	}

	public virtual void ExitFeverEffect()
	{
		foreach (GameObject effect in feverEffects) effect.SetActiveRecursively(false);
	}
}

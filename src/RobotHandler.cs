/*
 * Lets the player drag robots with a finger and, while gravity is on, pushes every registered
 * robot by device tilt. Finger-down raycasts the Robot layer to grab one robot and sends it
 * Inactivate. Finger moves raycast the RaycastTarget layer and set a target kept clear of Default
 * and Background obstacles, which Update lerps toward. Finger-up or OnDisable sends Activate back.
 * The static robots table exists only between Awake and OnDestroy, so Add, Remove and Count do
 * nothing or return zero outside that span.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RobotHandler : MonoBehaviour
{
	private GameObject robo = null;
	/// <summary>
	/// XZ offset from the finger's ground hit to the robot, so the robot keeps its grab offset
	/// instead of snapping under the finger; the y slot holds the z offset.
	/// </summary>
	private Vector2 positionDiff = Vector2.zero;
	private Vector3 targetPosition = Vector3.zero;
	private Vector3 idleTargetPosition = Vector3.zero;
	/// <summary>
	/// Finger that grabbed the robot; up and move events from other fingers are ignored.
	/// </summary>
	private int mFingerIndex;
	[System.NonSerialized]
	private static Hashtable robots = null;


	public bool gravity = false;
	public bool touch = true;
	public float robotMaxVelocity = 500f;
	public float robotAcceleration = 2500f;
	public AudioClip tapSound;
	[HideInInspector]
	public Vector2 gravityVector = Vector2.zero;

	public virtual void OnEnable () {
		FingerGestures.OnFingerDown += this.OnFingerDown;
		FingerGestures.OnFingerUp += this.OnFingerUp;
		FingerGestures.OnFingerMove += this.OnFingerMove;
	}
	public virtual void OnDisable () {
		FingerGestures.OnFingerDown -= this.OnFingerDown;
		FingerGestures.OnFingerUp -= this.OnFingerUp;
		FingerGestures.OnFingerMove -= this.OnFingerMove;
		ReleaseRobot();
	}
	public static void Add(GameObject r) {
		if (robots == null) return;
		// Keys are instance IDs, and Hashtable.Add throws if the same object is added twice.
		robots.Add(r.GetInstanceID(), r);
	}
	public static void Remove(GameObject r) {
		if (robots == null) return;
		robots.Remove(r.GetInstanceID());
	}
	public virtual void Awake() {
		// Each Awake replaces the shared table and drops robots registered earlier.
		robots = new Hashtable();
	}
	public virtual void OnDestroy () {
		robots = null;
	}
	public virtual void Update () {
		if (robo != null) {
			// A factor of 20 * deltaTime closes about a third of the gap per frame at 60 fps (20 /
			// 60).
			robo.transform.position = Vector3.Lerp(robo.transform.position, targetPosition, 20f * Time.deltaTime);
		}
		if (gravity) RollRobots();
	}
	public static GameObject PickRobot (Vector2 screenPos) {
		Ray cameraRay = Camera.main.ScreenPointToRay (screenPos);
		RaycastHit hitInfo;
		// Only touch robot, not UI
		var robtLayer = 1 << LayerMask.NameToLayer("Robot");
		if (Physics.Raycast (cameraRay, out hitInfo, Mathf.Infinity, robtLayer)) {
			Debug.DrawLine (Camera.main.transform.position, hitInfo.point);
			return hitInfo.collider.gameObject;
		}
		return null;
	}
	public virtual void OnFingerDown (int fingerIndex, Vector2 fingerPos) {
		if (!touch) return;
		// Only one robot is held at a time; another finger-down is ignored while one is held.
		if (robo != null) return;
		var selected = PickRobot(fingerPos);
		if (selected != null) {
			robo = selected;
			// Components with an Inactivate method, such as SelreriaMotor, receive it; the hold
			// height is fixed at 0.5.
			robo.SendMessage("Inactivate");
			idleTargetPosition.x = robo.transform.position.x;
			idleTargetPosition.z = robo.transform.position.z;
			idleTargetPosition.y = 0.5f;
			targetPosition = idleTargetPosition;
			var point = PickRaycastHit(fingerPos);
			positionDiff.x = robo.transform.position.x - point.point.x;
			positionDiff.y = robo.transform.position.z - point.point.z;
			mFingerIndex = fingerIndex;
			NGUITools.PlaySound(tapSound);
		}
	}
	public virtual void OnFingerUp (int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		if (mFingerIndex != fingerIndex) return;
		ReleaseRobot();
	}
	public static RaycastHit PickRaycastHit (Vector2 screenPos) {
		Ray cameraRay = Camera.main.ScreenPointToRay (screenPos);
		RaycastHit hitInfo;
		// Only touch background
		var raycastTargetLayer = 1 << LayerMask.NameToLayer("RaycastTarget");
		if (Physics.Raycast (cameraRay, out hitInfo, Mathf.Infinity, raycastTargetLayer)) {
			Debug.DrawLine (Camera.main.transform.position, hitInfo.point);
		}
		// On a miss the returned hit has a null transform, which callers test for.
		return hitInfo;
	}
	/// <summary>
	/// Casts from the robot toward the target, no farther than the target, against the Default and
	/// Background layers.
	/// </summary>
	public static RaycastHit PickInterruptHit (Vector3 from, Vector3 to) {
		RaycastHit hitInfo;
		var difference = to - from;
		var dist = Vector3.Distance(from, to);
		var interruptLayer = 0;
		interruptLayer += 1 << LayerMask.NameToLayer("Default");
		interruptLayer += 1 << LayerMask.NameToLayer("Background");
		if (Physics.Raycast (from, difference, out hitInfo, dist, interruptLayer)) {
			Debug.DrawLine (from, hitInfo.point);
		}
		return hitInfo;
	}
	public virtual void OnFingerMove (int fingerIndex, Vector2 fingerPos) {
		if (mFingerIndex != fingerIndex) return;
		if (robo == null) return;
		RaycastHit point = PickRaycastHit(fingerPos);
		if (point.transform != null) {
			idleTargetPosition.x = point.point.x + positionDiff.x;
			idleTargetPosition.z = point.point.z + positionDiff.y;
			point = PickInterruptHit(robo.transform.position, idleTargetPosition);
			if (point.transform != null) {
				targetPosition = point.point;
				// Stops 0.5 units short of the obstacle along the drag direction; a wall hit at x
				// = 5 while dragging along +x gives a target at x = 4.5.
				targetPosition -= (idleTargetPosition - robo.transform.position).normalized * 0.5f;
			}
			else {
				targetPosition = idleTargetPosition;
			}
		}
	}
	public virtual void ReleaseRobot () {
		if (robo != null) {
			robo.SendMessage("Activate");
			robo = null;
		}
	}
	public virtual void RollRobots () {
		if (robots == null) return;
		// iPhone negates both acceleration axes, Android maps y to x and negated x to y, and other
		// platforms use the negated Horizontal and Vertical input axes.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			gravityVector.x = -Input.acceleration.x;
			gravityVector.y = -Input.acceleration.y;
		}
		else if (Application.platform == RuntimePlatform.Android) {
			gravityVector.x = Input.acceleration.y;
			gravityVector.y = -Input.acceleration.x;
		}
		else {
			gravityVector.x = -Input.GetAxis("Horizontal");
			gravityVector.y = -Input.GetAxis("Vertical");
		}
		foreach (DictionaryEntry entry in robots) {
			GameObject r = (GameObject)entry.Value;
			if (r == null) continue;
			// robotMaxVelocity is compared with squared speed, so at 500 a robot stops
			// accelerating above about 22.4 units per second.
			if (r.rigidbody.velocity.sqrMagnitude >= robotMaxVelocity) continue;
			// Force scales with deltaTime, and gravityVector.y drives world z.
			r.rigidbody.AddForce(new Vector3(gravityVector.x * robotAcceleration * Time.deltaTime, 0.0f, gravityVector.y * robotAcceleration * Time.deltaTime));
		}
	}

	public virtual void StartShadowAnimation() {
		foreach (DictionaryEntry entry in robots) {
			GameObject r = (GameObject)entry.Value;
			if (r == null) continue;
			r.BroadcastMessage("ShadowScaleAnimation");
		}
	}

	/// <summary>
	/// Needs the table to exist, meaning a call between Awake and OnDestroy.
	/// </summary>
	public static void RemoveAllRobots() {
		foreach (DictionaryEntry entry in robots) {
			GameObject r = (GameObject)entry.Value;
			if (r == null) continue;
			Destroy(r);
		}
		robots.Clear();
	}
	public static int Count() {
		return robots != null ? robots.Count : 0;
	}
	public static ICollection GetRobots() {
		// Returns the table's live Values collection, or null when there is no table.
		return robots != null ? robots.Values : null;
	}
}

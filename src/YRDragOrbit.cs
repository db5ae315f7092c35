using UnityEngine;

/// <summary>
/// Viewing mode: a finger drag turns this object (the camera's pivot) about the vertical axis. The
/// yaw is not wrapped, so whole turns add up (the View mission counts them). Leaving the start
/// sends OnViewingModeEnter to the scene controller; coming back (Reset eases, ResetImmediate
/// snaps) sends OnViewingModeExit, then OnViewingModeReseted. Drags are ignored while disabled.
/// </summary>
public class YRDragOrbit : MonoBehaviour
{
	public float initialYaw = 180;
	public float yawSensitivity = 0.5f;
	/// <summary>
	/// How fast the yaw follows the ideal yaw, per second.
	/// </summary>
	public float smoothing = 10;

	private float yaw;
	private float idealYaw;
	private bool viewing;
	private bool resetting;
	private bool dragging;
	private int fingerIndex;
	private Vector2 lastPosition;

	public virtual void Awake()
	{
		yaw = idealYaw = initialYaw;
		ApplyYaw();
	}

	public virtual void OnEnable()
	{
		FingerGestures.OnFingerDown += this.OnFingerDown;
		FingerGestures.OnFingerUp += this.OnFingerUp;
		FingerGestures.OnFingerMove += this.OnFingerMove;
	}

	public virtual void OnDisable()
	{
		FingerGestures.OnFingerDown -= this.OnFingerDown;
		FingerGestures.OnFingerUp -= this.OnFingerUp;
		FingerGestures.OnFingerMove -= this.OnFingerMove;
		dragging = false;
	}

	/// <summary>
	/// A drag that starts on a robot moves the robot, not the camera.
	/// </summary>
	public virtual void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if (dragging || resetting || RobotHandler.PickRobot(fingerPos) != null) return;
		dragging = true;
		this.fingerIndex = fingerIndex;
		lastPosition = fingerPos;
	}

	public virtual void OnFingerMove(int fingerIndex, Vector2 fingerPos)
	{
		if (!dragging || this.fingerIndex != fingerIndex) return;
		idealYaw += (fingerPos.x - lastPosition.x) * yawSensitivity;
		lastPosition = fingerPos;
		if (!viewing && idealYaw != initialYaw) {
			viewing = true;
			SceneController.currentSceneController.SendMessage("OnViewingModeEnter", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (this.fingerIndex == fingerIndex) dragging = false;
	}

	public virtual void Update()
	{
		yaw = Mathf.Lerp(yaw, idealYaw, smoothing * Time.deltaTime);
		if (resetting && Mathf.Abs(yaw - initialYaw) < 0.5f) {
			resetting = false;
			ResetImmediate();
		}
		ApplyYaw();
	}

	/// <summary>
	/// Eases back to the start; drags are ignored on the way.
	/// </summary>
	public virtual void Reset()
	{
		idealYaw = initialYaw;
		dragging = false;
		resetting = true;
	}

	public virtual void ResetImmediate()
	{
		yaw = idealYaw = initialYaw;
		resetting = false;
		ApplyYaw();
		if (viewing) {
			// Exit first, so the checks that Reseted runs already see viewing mode over.
			viewing = false;
			SceneController.currentSceneController.SendMessage("OnViewingModeExit", SendMessageOptions.DontRequireReceiver);
			SceneController.currentSceneController.SendMessage("OnViewingModeReseted", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual bool IsInitialPosition()
	{
		return yaw == initialYaw && idealYaw == initialYaw;
	}

	public virtual float GetIdealYaw()
	{
		return idealYaw;
	}

	private void ApplyYaw()
	{
		transform.localRotation = Quaternion.Euler(0, yaw, 0);
	}
}

using UnityEngine;

/// <summary>
/// Moves the main camera between its start place and the places the scene asks for (Nejiko,
/// shipping). Back at the start it sends OnCameraFirstPosition to the scene controller.
/// </summary>
public class MainCamerawork : MonoBehaviour
{
	public float transitionTime = 0.5f;

	private Vector3 firstPosition;
	private Quaternion firstRotation;
	private Vector3 fromPosition;
	private Quaternion fromRotation;
	private Vector3 toPosition;
	private Quaternion toRotation;
	private float progress = 1;
	private bool toFirstPosition;

	public virtual void Start()
	{
		firstPosition = transform.position;
		firstRotation = transform.rotation;
	}

	/// <summary>
	/// Starts from wherever the camera is now, so a new call takes over a running move.
	/// </summary>
	public virtual void Transition(Transform place)
	{
		MoveTo(place.position, place.rotation);
		toFirstPosition = false;
	}

	public virtual void Reset()
	{
		MoveTo(firstPosition, firstRotation);
		toFirstPosition = true;
	}

	public virtual void Update()
	{
		if (progress >= 1) return;
		progress += Time.deltaTime / transitionTime;
		transform.position = Vector3.Lerp(fromPosition, toPosition, progress);
		transform.rotation = Quaternion.Slerp(fromRotation, toRotation, progress);
		if (progress >= 1 && toFirstPosition)
			SceneController.currentSceneController.SendMessage("OnCameraFirstPosition", SendMessageOptions.DontRequireReceiver);
	}

	private void MoveTo(Vector3 position, Quaternion rotation)
	{
		fromPosition = transform.position;
		fromRotation = transform.rotation;
		toPosition = position;
		toRotation = rotation;
		progress = 0;
	}
}

using UnityEngine;

/// <summary>
/// Keeps the ad banner's place at the bottom of the screen: a standard 320x50 banner scaled to the
/// screen width. No ad is shown. Rects are in pixels, measured from the top left.
/// </summary>
public class AdViewRect : MonoBehaviour
{
	private static AdViewRect instance;

	public static AdViewRect GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// The first instance survives scene loads; a later copy destroys itself.
	/// </summary>
	public void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	public static Rect GetAdViewRect()
	{
		float height = Screen.width * 50f / 320f;
		return new Rect(0, Screen.height - height, Screen.width, height);
	}

	/// <summary>
	/// The screen above the banner.
	/// </summary>
	public static Rect GetGameViewRect()
	{
		return new Rect(0, 0, Screen.width, Screen.height - GetAdViewRect().height);
	}

	/// <summary>
	/// Camera viewports are fractions of the screen counted from the bottom, so the game view
	/// starts just above the banner.
	/// </summary>
	public virtual void UpdateCameraViewport()
	{
		float bottom = GetAdViewRect().height / Screen.height;
		Camera.main.rect = new Rect(0, bottom, 1, 1 - bottom);
	}
}

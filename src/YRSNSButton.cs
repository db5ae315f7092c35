/*
 * Opens a post window when clicked. Normal gives plain text, ScreenShot gives a capture of the
 * game view, and Resource gives a texture loaded from Resources. Only one window is open at a
 * time; the field is cleared and the window popped when it reports OnMessagePostWindowDisappeared.
 */
using UnityEngine;

[System.Serializable]
public class YRSNSButton :  SelreriaGUI {
	
	// #pragma mark - InEditor
	public SNS postTo;
	public string message;
	public SNSButtonType type = SNSButtonType.Normal;
	public string imageResourcePath;
	
	// #pragma mark - Property
	private YRMessagePostWindow messagePostWindow;
	
	/// <summary>
	/// Runs as a coroutine so the ScreenShot case can wait for the frame to finish rendering before
	/// calling ReadPixels.
	/// </summary>
	public virtual  System.Collections.IEnumerator OnButtonClicked() {
		if (messagePostWindow == null) {
			var buttonType = type;
			if (buttonType == SNSButtonType.Normal) {
				ShowMessagePostWindow();
			} else if (buttonType == SNSButtonType.ScreenShot) {
				yield return new WaitForEndOfFrame();
				Rect gameViewRect = AdViewRect.GetGameViewRect();
				Texture2D tex = new Texture2D((int)gameViewRect.width, (int)gameViewRect.height, TextureFormat.RGB24, false);
				// The same bottom-origin flip as elsewhere: the read y is Screen.height minus the
				// rect's bottom edge.
				tex.ReadPixels(new Rect(gameViewRect.x, Screen.height - (gameViewRect.y + gameViewRect.height), gameViewRect.width, gameViewRect.height), 0, 0, false);
				ShowImagePostWindow(tex);
			} else if (buttonType == SNSButtonType.Resource) {
				ShowImagePostWindow((Texture2D)Resources.Load(imageResourcePath, typeof(Texture2D)));
			}
		}
	}
	
	//Method
	private  void ShowMessagePostWindow() {
		GameObject instance = InstantiateToParent(SceneController.currentSceneController.gameObject, (GameObject)Load(typeof(YRMessagePostWindow)));
		messagePostWindow = (YRMessagePostWindow)instance.GetComponent(typeof(YRMessagePostWindow));
		messagePostWindow.target = gameObject;
		messagePostWindow.Show(postTo, message);
		SceneController.PushWindow(messagePostWindow);
	}
	
	private  void ShowImagePostWindow(Texture2D tex) {
		GameObject instance = InstantiateToParent(SceneController.currentSceneController.gameObject, (GameObject)Load(typeof(YRImagePostWindow)));
		// The image window is fetched as its YRMessagePostWindow component and kept in the same
		// field, so one null guard covers both kinds.
		messagePostWindow = (YRMessagePostWindow)instance.GetComponent(typeof(YRMessagePostWindow));
		messagePostWindow.target = gameObject;
		(messagePostWindow as YRImagePostWindow).Show(postTo, message, tex);
		SceneController.PushWindow(messagePostWindow);
	}
	
	public virtual  void OnMessagePostWindowDisappeared() {
		messagePostWindow = null;
		SceneController.PopWindow();
	}
	
	//Enum
	public enum SNSButtonType {
		Normal,
		ScreenShot,
		Resource,
	}
}

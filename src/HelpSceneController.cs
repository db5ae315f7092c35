/*
 * Shows the bundled help page in a web view placed between margins computed from the game view
 * rect. The view appears after the fade-in ends and is hidden before scene changes and while the
 * menu is open.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class HelpSceneController : SceneController
{
	public WebViewObject webView;

    private static int uiRootHeight = 960; // UIRootの中で定義されているHeightに合わせる
    //左右上下でバナー広告アスペクトとの誤差を調べて適した値に変える
	private static float idleTopMargin = 130; 
	private static float idleBottomMargin = 130;
	
	public override void Start () {
		base.Start ();

		Rect gameViewRect = AdViewRect.GetGameViewRect();
		Rect adViewRect = AdViewRect.GetAdViewRect();
		
		float topMargin = 0;
		float bottomMargin = 0;

		// The idle margins are in UI root units and are scaled to pixels by gameViewRect.height /
		// 960. For example, y 0 and height 1920 give a top margin of 260, and on a 1920-pixel
		// screen the bottom margin is also 260.
		topMargin = gameViewRect.y + gameViewRect.height * idleTopMargin / uiRootHeight;
		bottomMargin = Screen.height - gameViewRect.y - gameViewRect.height + gameViewRect.height * idleBottomMargin / uiRootHeight;

		webView.Init(OnWebviewCallBack);
		webView.SetMargins(0, (int)topMargin, 0, (int)bottomMargin);
		webView.LoadURL(GetStreamingAssetsRoot() + "/Help/index.html");
	}

	public override void OnFadeEnd(Fade fade) {
		if(fade == Fade.In) webView.SetVisibility(true);
	}

	public virtual void OnWebviewCallBack (string msg) {
	}
	
	/// <summary>
	/// Hides the web view, then runs the base change in its own coroutine and returns an empty
	/// enumerator, so a caller's StartCoroutine finishes at once.
	/// </summary>
	public override System.Collections.IEnumerator ChangeScene(string sceneName, System.Collections.Hashtable args) {
		webView.SetVisibility(false);
		StartCoroutine(base.ChangeScene(sceneName, args));
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override void OnMenuButtonClicked(GameObject sender = null){
		webView.SetVisibility(false);
		base.OnMenuButtonClicked(sender);
	}
	public override void OnMenuViewDisappeared(System.Object sender){
		webView.SetVisibility(true);
		base.OnMenuViewDisappeared(sender);
	}
	
	/// <summary>
	/// Builds the streaming assets root per platform: the Raw folder on iPhone, the android_asset
	/// URL on Android, and the StreamingAssets folder in the editor.
	/// </summary>
	public static string GetStreamingAssetsRoot() {
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			return Application.dataPath + "/Raw";

		if(Application.platform == RuntimePlatform.Android)
			return "file:///android_asset";

		if(Application.isEditor)
			return Application.dataPath + "/StreamingAssets";
		
		return string.Empty;
	}
}

// Stand-in for the web view plugin: WebViewObject reads the page and keeps what it would show.
using System;
using System.IO;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	// State the host shows: the URL asked for, the page's text, visibility.
	public string url { get; private set; }
	public string page { get; private set; }
	public bool visible { get; private set; }

	// The page never calls back here, so the callback is not kept.
	public void Init(Action<string> callback)
	{
	}

	// Nothing is drawn, so the margins are not kept.
	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebView load " + url);
		string path = url;
		if (path.StartsWith("file:///android_asset")) path = Engine.AssetsRoot + "/StreamingAssets" + path.Substring("file:///android_asset".Length);
		else if (path.StartsWith("file://")) path = path.Substring("file://".Length);
		if (!File.Exists(path)) {
			page = null;
			Debug.LogError("WebView: no page at " + path);
			return;
		}
		page = File.ReadAllText(path);
	}

	public void SetVisibility(bool visibility)
	{
		visible = visibility;
	}
}

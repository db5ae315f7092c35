// Stand-in for the gallery save plugin: Save2GalleryManager copies the image into <persistentDataPath>/Gallery.
using System.IO;
using UnityEngine;

public class Save2GalleryManager : MonoBehaviour
{
	static string StreamingAssets { get { return Engine.AssetsRoot + "/StreamingAssets/"; } }

	// file:// URL of the streaming assets folder, ending in '/'.
	public static string GetAssetURI()
	{
		string path = StreamingAssets.Replace('\\', '/');
		return "file://" + (path.StartsWith("/") ? "" : "/") + path;
	}

	// The gallery folder, ending in '/'; each app name is a folder inside it.
	public string GetSavePath()
	{
		return Path.Combine(Application.persistentDataPath, "Gallery") + "/";
	}

	// Answers imageSaveSucceed, imageAlreadyExists or imageSaveFailed on this object one frame later.
	public void SaveImage(string fileDir, string fileName, string appName, string title)
	{
		string source = StreamingAssets + fileDir + "/" + fileName;
		string folder = GetSavePath() + appName;
		string dest = Path.Combine(folder, fileName);
		string answer;
		if (!File.Exists(source)) answer = "imageSaveFailed";
		else if (File.Exists(dest)) answer = "imageAlreadyExists";
		else {
			Directory.CreateDirectory(folder);
			File.Copy(source, dest);
			answer = "imageSaveSucceed";
		}
		Engine.NextFrame(() => {
			if (this != null) gameObject.SendMessage(answer);
		});
	}
}

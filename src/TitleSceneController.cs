/*
 * Title screen that picks the tutorial or main scene to start and opens a platform-specific store
 * page. Before the base Start, it scales the background to cover a UI root fixed at 960 units tall
 * and scales the logo to 95% of that width, keeping each image's aspect ratio.
 */
using UnityEngine;

[System.Serializable]
public class TitleSceneController : SceneController
{

	[System.NonSerialized]
	private const string	playStoreURL = "https://play.google.com/store/apps/developer?id=ZaldeTia+Japan+Inc.";

    [System.NonSerialized]
    private const string appStoreURL = "itms-apps://itunes.com/apps/lorranix";

	public Transform titleLogo;
	public Transform titleBG;
	
	[System.NonSerialized]
	static readonly Vector2 titleBGSize = new Vector2(763.0f, 1024.0f);
	[System.NonSerialized]
	static readonly Vector2 titleLogoSize = new Vector2(640.0f, 215.0f);
	
    [System.NonSerialized]
    private const float uiRootHeight = 960.0f;

	virtual public void GameStart() {
		if (SelreriaManager.GetInstance().IsTutorial())
			ChangeScene("Tutorial_Main");
		else
			ChangeScene("Main");
	}
	
	virtual public void MoreGames() {
		 if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL(appStoreURL);
        } else {
	     	Application.OpenURL(playStoreURL);
        }
	}
	
	public override void Start () {
		Rect rect = AdViewRect.GetGameViewRect();
		// For a 640x960 view, uiRootWidth is 640. The background fitted to the height would be
		// 960*763/1024 ≈ 715.3 wide, which already covers 640, so the height branch gives
		// 715.3x960.
		float uiRootWidth = rect.width * uiRootHeight / rect.height;
		Vector3 bgScale = titleBG.localScale;
		// In a view wider than 715.3 units, the background is scaled to the width instead, and the
		// excess height overflows.
		if (uiRootHeight * titleBGSize.x / titleBGSize.y < uiRootWidth) {
			bgScale.x = uiRootWidth;
			bgScale.y = titleBGSize.y * uiRootWidth / titleBGSize.x;
		} else {
			bgScale.y = uiRootHeight;
			bgScale.x = uiRootHeight * titleBGSize.x / titleBGSize.y;
		}
		titleBG.localScale = bgScale;
		
		Vector3 logoScale = titleLogo.localScale;
		logoScale.x = uiRootWidth * 0.95f;
		// At width 640 the logo becomes 608 wide and 215*608/640 ≈ 204.25 tall.
		logoScale.y = titleLogoSize.y * (uiRootWidth * 0.95f) / titleLogoSize.x;
		titleLogo.localScale = logoScale;
		
		base.Start();
	}
}

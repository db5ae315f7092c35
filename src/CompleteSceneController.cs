/*
 * Shows the completion screen for design or mission mode, chosen by which key is present in
 * SceneController.args, and records the first full completion in the saved user data. Start picks
 * the matching CompleteImageInfo and message, then a coroutine downloads the image; only after
 * that does it run the base Start and play the sound. The save button opens a confirmation alert.
 * The alert's OK handler disables both buttons and hands the file to Save2GalleryManager, and the
 * imageSave callbacks show a notification and re-enable the buttons. OK returns to the Design or
 * Mission scene depending on the same args.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class CompleteSceneController : SceneController
{
	public UILabel messageLabel;				// おめでとうございます！をかざる
	public Save2GalleryManager s2gm;			// ギャラリーに保存するためのクラス
	public MeshRenderer imageRenderer;			// 完成イメージ
	public UIButton okButton;					// OKボタン
	public UIButton saveButtton;				// 画像をダウンロードするための保存ボタン
	public GameObject guiPanel;					// GUIのパネル（完成画像以外のGUIを消す時に使用）
	
	public CompleteImageInfo designImageInfo;	// デザインモードの補完表示に使う画像のインフォメーション
	public CompleteImageInfo missionImageInfo;	// ミッションモードの補完表示に使う画像のインフォメーション
	/// <summary>
	/// Set in Start and read later by InitImage, GetSaveLocation and OnAlertOKButtonClicked, so
	/// those depend on Start having run first.
	/// </summary>
	CompleteImageInfo imageInfo;				// 再生時に渡された機能の種類によって変わるImageInfo

	[System.Serializable]
	public class CompleteImageInfo{
		public string appName;					// アプリ名
		public string fileDir;					// ファイルを取りに行くディレクトリ
		public string fileName;					// ファイル名
		
		public string imageTitle;				// そのままテキスト表示する場合 //例：　うけかんシャトル
		public string localizedImageTitleLabel;	// ローカライズから持ってくる場合 //例：　othername_ukekan_shuttle

		/// <summary>
		/// A non-empty localization label wins and its localized text is returned; otherwise
		/// imageTitle is returned as written.
		/// </summary>
		public virtual string GetImageTitle(){
			if(localizedImageTitleLabel != string.Empty)
				return Localization.instance.Get(localizedImageTitleLabel);
			
			return imageTitle;
		}
	}
	
	// Use this for initialization
	public override void Start(){
		// Mission mode is chosen only when "CompleteMission" is present; any other call, including
		// one with neither key, falls back to design mode.
		if(SceneController.args["CompleteMission"] != null) {
			imageInfo = missionImageInfo;
			messageLabel.text = Localization.instance.Get("complete_mission_message");
		} else {
			imageInfo = designImageInfo;
			messageLabel.text = Localization.instance.Get("complete_design_message");
		}

		// 初めて全て達成した時に記録する
		UserData data = UserDataManager.GetInstance().GetData() as UserData;
		// Each completion flag is written, saved and logged only the first time, so revisiting the
		// scene records nothing new.
		if(SceneController.args["CompleteDesign"] != null 
		   && !data.designComplete) {
			data.CompleteDesign();
			UserDataManager.GetInstance().Save();
			FlurryManager.logEvent("All Design Complete");
		}else if(SceneController.args["CompleteMission"] != null
		   		 && !data.missionComplete) {
			data.CompleteMission();
			UserDataManager.GetInstance().Save();
			FlurryManager.logEvent("All Mission Complete");
		}

		// The image loads asynchronously, so the base Start is deferred to InitImage.
		StartCoroutine_Auto(InitImage());
	}
	
	// アセットから、ImageへテクスチャーをDLして表示
	IEnumerator InitImage(){
		// The URL is the asset root plus fileDir, "/" and fileName; for example, dir "img" and
		// file "a.png" give root + "img/a.png".
		WWW www = new WWW(Save2GalleryManager.GetAssetURI() + imageInfo.fileDir + "/" + imageInfo.fileName);
		yield return www;
		imageRenderer.material.mainTexture = www.texture;
		// The base Start runs only after the texture is assigned, so whatever it triggers happens
		// with the image already in place.
		base.Start();
		AudioManager.GetInstance().PlaySE("Complete");
	}
	
	//OKボタンが押されたら元のモードへ戻る
	public virtual void OnOKButtonClicked () {
		UserData data = UserDataManager.GetInstance().GetData() as UserData;
		if(SceneController.args["CompleteDesign"] != null) {
			ChangeScene("Design");
		} else if(SceneController.args["CompleteMission"] != null) {
			StartCoroutine_Auto(ChangeScene("Mission", SceneController.args));
		}else {
			StartCoroutine_Auto(ChangeScene("Design", SceneController.args));
		}
	}
	
	// 保存ボタンが押されると、保存確認のアラートを表示する
	public virtual void SaveImage () {
		string title = Localization.instance.Get("complete_alert_title");
		string message = Localization.instance.Get("complete_alert_message");
		// The $LOCATION placeholder in the localized message is replaced by the platform-specific
		// text from GetSaveLocation.
		message = Format.Replace(message, new Hash{{"$LOCATION", GetSaveLocation()}});
		YRAlertDialog alert = YRAlertDialog.Show(
			title,
			message,
			this.gameObject);
		// Pushed onto the window stack; OnAlertDisappeared pops it again.
		SceneController.PushWindow(alert);
	}
	
	// iPhoneとAndroidでは保存場所を変える
	public virtual string GetSaveLocation() {
		if(Application.platform != RuntimePlatform.Android)
			return Localization.instance.Get("cameraroll");
		// On Android the full file path is shown; for example, appName "App" and fileName "a.png"
		// give save path + "App/a.png".
		return s2gm.GetSavePath() 
				+ imageInfo.appName 
				+ "/" 
				+ imageInfo.fileName;
	}
	
	public override void OnAlertDisappeared(YRAlertDialog alertDialog){
		SceneController.PopWindow();
	}
	
	public virtual void OnAlertOKButtonClicked(YRAlertDialog alertDialog) {
		// ダウンロードボタンを無効にする
		okButton.isEnabled = false;
		saveButtton.isEnabled = false;
		s2gm.SaveImage(imageInfo.fileDir, imageInfo.fileName, imageInfo.appName, imageInfo.GetImageTitle());
		// In the editor the success handler is called directly, so the buttons are re-enabled
		// there too.
		if (Application.isEditor) imageSaveSucceed();
	}
	
	// 保存に成功したら、ダウンロードボタンを有効にし、通知メッセージを表示
	public virtual void imageSaveSucceed () {
		SceneController.PushNotificationMessage(Localization.instance.Get("complete_notification_succeed"));
		okButton.isEnabled = true;
		saveButtton.isEnabled = true;
	}
	
	// 保存に失敗したら、ダウンロードボタンを有効にし、通知メッセージを表示
	public virtual void imageSaveFailed () {
		SceneController.PushNotificationMessage(Localization.instance.Get("complete_notification_failed"));
		okButton.isEnabled = true;
		saveButtton.isEnabled = true;
	}
	
	// すでに画像が保存してあったら
	public virtual void imageAlreadyExists () {
		SceneController.PushNotificationMessage(Localization.instance.Get("complete_notification_exist"));
		okButton.isEnabled = true;
		saveButtton.isEnabled = true;
	}
	
	public virtual void GUIToggle () {
		// Flips the panel and all its children between shown and hidden; when hidden, only the
		// completed image stays visible.
		if(guiPanel.active) {
			guiPanel.SetActiveRecursively(false);
		}else {
			guiPanel.SetActiveRecursively(true);
		}
	}
}

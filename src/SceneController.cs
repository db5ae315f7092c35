/*
 * Base controller for each scene. It fades a full-screen mask in on start and out before a scene
 * change, and passes arguments between scenes through a static table. It keeps a stack of open
 * windows so Escape or Back closes the topmost window before leaving the scene. It also shows a
 * queue of notification panels one at a time, including messages built from mission events. The
 * static fields outlive a scene load, so anything queued or stored in one scene is picked up by
 * the next controller's Awake and Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SceneController : MonoBehaviour {

	/// <summary>
	/// Applied to GUI.depth in Start; in the IMGUI system lower depths draw on top, so the mask
	/// covers other GUI.
	/// </summary>
	static public int depth = -1000;
	static public float fadeTime = 0.2f;
	/// <summary>
	/// Set in Awake, so the static helpers always act on the most recently awakened controller.
	/// </summary>
	static public SceneController currentSceneController;
	/// <summary>
	/// ChangeScene stores a table here before loading. Awake creates an empty one only when it is
	/// null, so the next scene can read what the previous one passed.
	/// </summary>
	static public Hashtable args;
	
	/// <summary>
	/// Pending notifications, shown first-in first-out. Being static, items pushed during a scene
	/// change are shown by the next scene's Start.
	/// </summary>
	static UnityScript.Lang.Array notifications;
	/// <summary>
	/// The notification currently on screen; PushNotification uses it to drop a duplicate when the
	/// queue is empty.
	/// </summary>
	static Notification	currentNotification;
	
	private float alpha;
	private bool	isFade;
	private bool	changingScene;
	private Rect	adViewRect;
	
	private YRNotificationPanel notificationPanel;

	protected GameObject menuViewPrefab;
	protected YRMenuView	menuView;
	protected YRGrayOutView  grayOut;
	
	protected UnityScript.Lang.Array windowStack;
	protected bool escapeButtonLock;
	
	protected YRAlertDialog	alertDialog;

	public Texture2D	maskTexture;
	
	public string	backSceneName;
	
	public GameObject	menuButton;
	public GameObject	backButton;

	
	/// <summary>
	/// Starting fully opaque keeps the scene masked on the frames before the fade-in coroutine
	/// first runs.
	/// </summary>
	public SceneController() {
		alpha = 1.0f;
		isFade = true;
	}

	public virtual void OnEnable() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMissionCompleted");
	    NotificationCenter.DefaultCenter.AddObserver(this, "OnMissionUnlocked");
	}
	
	public virtual void OnDisable() {
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMissionCompleted");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMissionUnlocked");
	}
	
	public virtual void Awake () {
		currentSceneController = this;
		
		if (args == null)
			args = new Hashtable();
		if (notifications == null)
			notifications = new UnityScript.Lang.Array();

	    menuViewPrefab = SelreriaGUI.Load(typeof(YRMenuView)) as GameObject;

	    windowStack = new UnityScript.Lang.Array();
	}
	
	public virtual void Start () {
		SelreriaGUI.SetButtonLabel(menuButton, Localization.instance.Get("menu"));
		adViewRect = AdViewRect.GetAdViewRect();
		GUI.depth = depth;
		
		StartCoroutine(FadeEffect(fadeTime, Fade.In));

		// The panel from the previous scene is gone after a load, so the static marker is cleared
		// before the queue is resumed.
		currentNotification = null;
		if (notifications.length > 0)
			ShowNotification(notifications.Shift() as Notification);
			
		AudioManager audio = AudioManager.GetInstance();
		if (audio != null && audio.IsPlayingBGM() == false) {
			SelreriaManager.GetInstance().PlayFactoryBGM();
		}
	}
	
	/// <summary>
	/// OnGUI runs several times per frame, once for each GUI event, and GetKeyDown stays true for
	/// the whole frame. This flag lets one Escape press trigger the back action only once, until
	/// the key is released.
	/// </summary>
	private bool keydown = false;
	
	public virtual void  OnGUI () {
		DrawMaskTexture();
		
		if (Input.GetKeyDown(KeyCode.Escape) && keydown == false) {
			OnBackButtonPushed();
			keydown = true;
		} else if (Input.GetKeyUp(KeyCode.Escape)) {
			keydown = false;
		}
	}
	
	public static void PushWindow (Component w) {
		currentSceneController.windowStack.Push(w);
	}

	/// <summary>
	/// Returns null when the stack is empty rather than popping.
	/// </summary>
	public static Component PopWindow () {
		Component w = null;
		if (currentSceneController.windowStack.length != 0) {
			w = currentSceneController.windowStack.Pop() as Component;
		}
		return w;
	}

	/// <summary>
	/// Locking disables the UIButton and grays its label; unlocking reverses both. The call does
	/// nothing when no button is assigned.
	/// </summary>
	virtual public void LockMenuButton(bool @lock){
	    if (this.menuButton == null)
	      return;

	    if (@lock) {
	      (this.menuButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = false;
	      SelreriaGUI.SetButtonLabelColor(this.menuButton, Color.gray);
	    }
	    else {
	      (this.menuButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = true;
	      SelreriaGUI.SetButtonLabelColor(this.menuButton, Color.white);
	    }
	}

	virtual public void LockBackButton(bool @lock) {
	    if (this.backButton == null)
	      return;
	    
	    if (@lock) {
	      (this.backButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = false;
	      SelreriaGUI.SetButtonLabelColor(this.backButton, Color.gray);
	    }
	    else {
	      (this.backButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = true;
	      SelreriaGUI.SetButtonLabelColor(this.backButton, Color.white);
	    }
	}

	/// <summary>
	/// During the tutorial, Back opens a single exit dialog instead of changing scene. Its OK
	/// handler quits only on Android, and OnAlertDisappeared clears the reference so the dialog can
	/// be shown again.
	/// </summary>
	virtual public void Back(){
		if (TutorialController.IsTutorial()) {
			if (alertDialog == null) {
				alertDialog = YRAlertDialog.Show(Localization.instance.Get("exit"), Localization.instance.Get("exit_message"), gameObject);
				alertDialog.okButtonClickedMessage = "OnExitButtonClicked";
			}
		} else if (backSceneName != string.Empty) {
			ChangeScene(backSceneName);
		}
	}
	
	virtual public void OnBackButtonPushed(){
		bool @lock;
		@lock = true;
	    // While LockEscapeButton(true) is in effect, both the Escape key and the back button are
	    // ignored.
	    if (escapeButtonLock == @lock)
	      return;

		if (!TutorialController.IsTutorial() && windowStack.length != 0) {
		      // The menu is paired with a gray-out overlay, so both are hidden together. Any other
		      // top window is asked to hide itself through SendMessage, and its own disappear
		      // handler is expected to pop it.
		      if (windowStack[windowStack.length - 1] == (object)menuView) {
		        grayOut.Hide();
		        menuView.Hide();
		      }
		      else {
		    	(windowStack[windowStack.length - 1] as Component).SendMessage("Hide");
		      }
		}
		else {
		      Back();
		}
	}
	
	public static void LockEscapeButton(bool @lock){
    	currentSceneController.escapeButtonLock = @lock;
	}
	
	virtual public void OnExitButtonClicked(YRAlertDialog alert){
	    if (Application.platform == RuntimePlatform.Android)
	      Application.Quit();
	}

	virtual public void OnAlertDisappeared(YRAlertDialog alert){
	    alertDialog = null;
	}

	/// <summary>
	/// The mask draws only while a fade runs or a scene change is pending. Because changingScene is
	/// never reset here, the mask stays opaque after the fade-out until the new level replaces this
	/// object.
	/// </summary>
	virtual public void DrawMaskTexture () {
		if ( !isFade && !changingScene)
			return;
		if (!maskTexture)
			return;
		
		float a = alpha;
		Color color = GUI.color;
		color.a = a;
		GUI.color = color;
		
		// The height excludes the ad strip, so the ad area at the bottom is never masked.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height-adViewRect.height), maskTexture);
	}
	
	/// <summary>
	/// Progress runs from 0 to 1 at 1/duration per second. With the default 0.2 s, step is 5, so at
	/// 60 fps each frame adds about 0.083 and the fade takes about 12 frames.
	/// </summary>
	virtual public IEnumerator FadeEffect (float duration, Fade fadeType) {
		float start = fadeType == Fade.In ? 1.0f : 0.0f;
		float end = fadeType == Fade.In ? 0.0f : 1.0f;
		float current = 0;
		float step = 1.0f/duration;
		isFade = true;
		
		while(current < 1) {
			// A frame time is capped at 0.033 s, so a long hitch (for example a 0.1 s frame during
			// loading) advances the fade by only 0.165 instead of 0.5 and the fade stays visible.
			current += step * System.Math.Min(Time.deltaTime, 0.033f);
			// Lerp clamps its factor, so an overshoot past 1 on the last frame still yields
			// exactly the end alpha.
			alpha = Mathf.Lerp(start, end, current);
			yield return null;
		}
		// Subclasses get the callback while isFade is still true, before the mask stops drawing.
		OnFadeEnd(fadeType);
		isFade = false;
	}
	
	virtual public void OnFadeEnd(Fade fade) {
	}
	
	virtual public void ChangeScene (string sceneName) {
		StartCoroutine(ChangeScene(sceneName, new Hashtable()));
	}
	
	/// <summary>
	/// A second request while one is pending is ignored, which prevents double loads from repeated
	/// taps. The level loads only after the fade-out coroutine has finished.
	/// </summary>
	virtual public IEnumerator ChangeScene(string sceneName, Hashtable args) {
		if (changingScene)
			yield break;
		SceneController.args = args;
		changingScene = true;
		yield return StartCoroutine(FadeEffect(fadeTime, Fade.Out));
		Debug.Log("change scene");
		Application.LoadLevel(sceneName);
	}
	
	/// <summary>
	/// The menu is parented under the child named "Left" and pushed on the window stack so Escape
	/// can close it. A gray-out overlay is added beneath this object, and the menu button is
	/// relabelled as a close button.
	/// </summary>
	public virtual void ShowMenu()
	{
	    if (this.menuViewPrefab == null)
	      return;

	    Transform footer = this.transform.Find("Left");
	    GameObject obj = SelreriaGUI.InstantiateToParent(footer.gameObject, this.menuViewPrefab);
	    this.menuView = obj.GetComponent(typeof(YRMenuView)) as YRMenuView;
	    this.menuView.target = this.gameObject;
	    this.menuView.Show();
	    PushWindow(this.menuView);

	    GameObject obj2 = SelreriaGUI.InstantiateToParent(this.gameObject, Resources.Load("GUI/YRGrayOutView") as GameObject);
	    this.grayOut = obj2.GetComponent("YRGrayOutView") as YRGrayOutView;
	    SelreriaGUI.SetButtonLabel(this.menuButton, Localization.instance.Get("close"));
	}
	
	/// <summary>
	/// The next queued notification, if any, is shown as soon as the current panel goes away, which
	/// chains the queue one panel at a time.
	/// </summary>
	public virtual void OnNotificationDisappeared(){
	    SceneController.currentNotification = null;
	    notificationPanel = null;
	    if (((SceneController.notifications)).length > 0)
	      	ShowNotification((SceneController.notifications).Shift() as Notification);
	}
	
	public virtual void OnMenuButtonClicked(GameObject sender){
	    if (this.menuView == null) {
	      ShowMenu();
	    }
	    else {
	      menuView.Hide();
	      grayOut.Hide();
	    }
	}
	
	/// <summary>
	/// Called when the menu finishes hiding. It undoes what ShowMenu set up: the label, the
	/// window-stack entry and the overlay reference.
	/// </summary>
	public virtual void OnMenuViewDisappeared(object sender){
	    SelreriaGUI.SetButtonLabel(this.menuButton, Localization.instance.Get("menu"));
	    this.menuView = null;
	    SceneController.PopWindow();
	    this.grayOut = null;
	}
	
	public static void PushNotificationMessage(string message) {
		PushNotification(new Notification(message, NotificationType.Message));
	}
	
	/// <summary>
	/// A notification equal to the last one queued is dropped; with an empty queue it is compared
	/// to the one on screen instead. Only consecutive repeats are suppressed, so A, B, A is kept.
	/// When no panel is showing, the new item is taken off the queue and displayed at once.
	/// </summary>
	public static void PushNotification(Notification notification) {
		if (notifications.length > 0) {
			if ((notification as Notification).IsEqual(notifications[notifications.length-1] as Notification))
				return;
		} else {
			if (currentNotification != null && notification.IsEqual(currentNotification))
				return;
		}
		notifications.Push(notification);
		if (currentSceneController.notificationPanel == null) {
			currentSceneController.ShowNotification(notifications.Shift() as Notification);
		}
	}
	
	/// <summary>
	/// Does nothing while a panel exists, so callers must shift from the queue only when the panel
	/// is null. Congratulatory notifications also emit confetti and play the "Complete" sound.
	/// </summary>
	private void ShowNotification(Notification notification) {
		if (notificationPanel == null) {
			GameObject obj = SelreriaGUI.InstantiateToParent(gameObject, Resources.Load("GUI/YRNotificationPanel") as GameObject);
			notificationPanel = obj.GetComponent(typeof(YRNotificationPanel)) as YRNotificationPanel;
			notificationPanel.target = gameObject;
			notificationPanel.Show(notification.message);
			if (notification.type == NotificationType.Congratulatory) {
				EmitConfetti();
				AudioManager.GetInstance().PlaySE("Complete");
			}
			currentNotification = notification;
		}
	}

	virtual public void OnMissionUnlocked(NotificationCenter.Notification notification){
	    Mission mission = notification.data["mission"] as Mission;
	    string s1 = Localization.instance.Get("notification_mission_unlock");
	    Hashtable replacements = new Hashtable();
	    // Mission ids are shown one-based: id 0 fills $NUM with "1".
	    replacements.Add("$NUM", mission.missionId + 1 + "");
	    string s2 = Format.Replace(s1, replacements);
	    PushNotificationMessage(s2);
	}

	virtual public void OnMissionCompleted(NotificationCenter.Notification notification){
		Mission mission;
		mission = notification.data["mission"] as Mission;
		string s1 = Localization.instance.Get("notification_mission_complete");
		Hashtable replacements = new Hashtable();
		replacements.Add("$NUM", mission.missionId + 1 + "");
	    string s2 = Format.Replace(s1, replacements);
		PushNotification( new Notification(s2, NotificationType.Congratulatory));
	}

	virtual public void EmitConfetti() {
    	Instantiate(Resources.Load("Effect/ConfettiEffect"));
	}
	
	public enum Fade
	{
		In,
		Out,
	}
	
	public enum NotificationType
	{
		Message,
		Congratulatory
	}
	
	[System.Serializable]
	 public class Notification
	{
		public string message;
		public SceneController.NotificationType type;
		
	    public Notification (string message, SceneController.NotificationType type){
			this.message = message;
			this.type = type;
	    }
		
	    /// <summary>
	    /// Two notifications match only when both their message and type are equal.
	    /// </summary>
	    public virtual bool IsEqual (Notification notification){
			bool flag = message == notification.message && type == notification.type;
			if (flag)
	      		return true;
			else
		  		return false;
	    }
	}
}

/*
 * Shows one robot's details (name, value, shipped count, materials, description, a 3D view and two
 * badges) and opens child windows for badge info and SNS posting. SetRobotData must run before any
 * badge click or post, because it sets the recipe those handlers read. Child windows are created
 * under the current scene controller, pushed with SceneController.PushWindow, and report back to
 * this object through SendMessage. The matching Disappeared handlers then clear the stored
 * reference and pop the window. Closing notifies the target and destroys the window.
 */
using UnityEngine;

[System.Serializable]
public class YRRobotDetailWindow :  SelreriaGUI {
	
	//type
	public TweenPosition tweenPosition;
	public UIButtonTween buttonTween;
	
	//node
	
	// #pragma mark - InEditor
	public UILabel robotName;
	public YRSwivableRobotView robotView;
	public UILabel value;
	public UILabel shipping;
	public UILabel materials;
	public UISprite[] materialIcons;
	public UILabel description;
	public GameObject sBadge;
	public GameObject uBadge;
	public GameObject blind;
	public UIButton twitterButton;
	public UIButton facebookButton;
	public UIButton closeButton;
	
	// #pragma mark - Property
	private YRImagePostWindow messagePostWindow;
	private Recipe recipe;
	private YRBadgeDetailWindow badgeDetailWindow;
	private GameObject badgeDetailWindowPrefab;
	private GameObject badgeAttainmentWindowPrefab;
	
	/// <summary>
	/// Caution icons mark earned badges the player has not yet opened. Each is created at most once
	/// while its field is set, and is removed when that badge is first opened.
	/// </summary>
	private GameObject sCautionIcon;
	private GameObject uCautionIcon;
	
	public virtual  void Start() {
		transform.localPosition = tweenPosition.from;
		blind.SetActiveRecursively(false);
		badgeDetailWindowPrefab = (GameObject)Load(typeof(YRBadgeDetailWindow));
		badgeAttainmentWindowPrefab = (GameObject)Load(typeof(YRBadgeAttainmentWindow));
		// During the design tutorial the share and close buttons and both badge colliders are
		// switched off, so the badges cannot be clicked.
		if (TutorialController.IsTutorial("DesignTutorial")) {
			twitterButton.isEnabled = false;
			facebookButton.isEnabled = false;
			closeButton.isEnabled = false;
			sBadge.collider.enabled = false;
			uBadge.collider.enabled = false;
			SetButtonLabelColor(closeButton.gameObject, Color.gray);
		}
	}
	
	public virtual  void OnCloseButtonClicked(GameObject sender) {
	}
	
	public override  void Hide() {
		buttonTween.Play(true);
	}
	
	public virtual  void Close(object sender) {
		if (target != null) {
			target.SendMessage("OnDetailWindowDisappeared", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	public virtual  void SetRobotData(int robotId) {
		// robotId indexes the master recipe book and every per-robot array in DesignData read
		// below.
		recipe = SelreriaManager.GetInstance().masterRecipeBook.recipes[robotId];
		DesignData data = DesignDataManager.GetInstance().GetData() as DesignData;
		robotName.text = recipe.GetRobotName();
		value.text = recipe.GetValue(data.GetLevel(robotId)) + string.Empty;
		shipping.text = data.shippedQuantites[robotId] + string.Empty;
		// An earned badge gets its true sprite; if the player has not checked it yet, a caution
		// icon is added next to it.
		if (data.shippingBadge[robotId]) {
			SetButtonBackgound(sBadge, "icon_BadgeS_true");
			if (!data.checkShippingBadge[robotId]) {
				AddCautionIconShipBadge();
			}
		}
		if (data.unifyBadge[robotId]) {
			SetButtonBackgound(uBadge, "icon_BadgeU_true");
			if (!data.checkUnifyBadge[robotId]) {
				AddCautionIconUnifyBadge();
			}
		}
		UpdateMaterialicons(recipe);
		description.text = recipe.GetDescription();
		// A copy of the recipe's robot is made and inactivated by DesignSceneController before
		// being handed to the swivel view.
		GameObject robot = (GameObject)Instantiate(recipe.GetRobot().gameObject);
		DesignSceneController.InactivateRobot(robot);
		robotView.AddRobot(robot.transform);
	}
	
	private  void UpdateMaterialicons(Recipe recipe) {
			// The switch keys on recipe.robotId. Robot 0 hides all three icons and keeps the
			// materials label; any other robot hides the label and shows icons instead.
			int materialsLength = recipe.robotId;
			switch (materialsLength) {
				case 0:
					materialIcons[0].gameObject.SetActiveRecursively(false);
					materialIcons[1].gameObject.SetActiveRecursively(false);
					materialIcons[2].gameObject.SetActiveRecursively(false);
					break;
				default:
					materials.gameObject.SetActiveRecursively(false);
					// Each entry of the transposed array either picks a material by index into
					// robotMaterials or is -1 for an empty slot, whose icon is hidden. Icon i
					// matches entry i, so materialIcons must be at least as long as the array.
					int[] transposedMaterials = Recipe.TransposeMaterialMatrix(recipe.materials);
					for (int i = 0; i < transposedMaterials.Length; i++) {
						if (transposedMaterials[i] != -1) {
							materialIcons[i].gameObject.SetActiveRecursively(true);
							materialIcons[i].spriteName = SelreriaManager.GetInstance().robotMaterials[transposedMaterials[i]].iconName;
						} else {
							materialIcons[i].gameObject.SetActiveRecursively(false);
						}
					}
					break;
			}
	}
	
	public virtual  void ShowBadgeDetailWindow(string message) {
		// The instance is stored in badgeDetailWindow, which blocks both badge handlers until
		// OnBadgeDetailWindowDisappeared clears it.
		GameObject instance = InstantiateToParent(SceneController.currentSceneController.gameObject, badgeDetailWindowPrefab);
		badgeDetailWindow = (YRBadgeDetailWindow)instance.GetComponent(typeof(YRBadgeDetailWindow));
		badgeDetailWindow.target = gameObject;
		badgeDetailWindow.SetMessage(message);
		SceneController.PushWindow(badgeDetailWindow);
	}
	
	public virtual  void ShowBadgeAttainmentWindow(string message, string postMessage) {
		GameObject instance = InstantiateToParent(SceneController.currentSceneController.gameObject, badgeAttainmentWindowPrefab);
		// The attainment window shares the badgeDetailWindow field with the plain detail window,
		// so one null guard covers both kinds.
		badgeDetailWindow = (YRBadgeAttainmentWindow)instance.GetComponent(typeof(YRBadgeAttainmentWindow));
		badgeDetailWindow.target = gameObject;
		badgeDetailWindow.SetMessage(message);
		(badgeDetailWindow as YRBadgeAttainmentWindow).SetPostMessage(postMessage);
		SceneController.PushWindow(badgeDetailWindow);
	}
	
	public virtual  void OnUnifyBadgeClicked() {
		// A null field means no badge window is open; a second click while one is up does nothing.
		if (badgeDetailWindow == null) {
			DesignData data = DesignDataManager.GetInstance().GetData() as DesignData;
			string badgeInstruction = Localization.instance.Get("u_badge_requirement");
			// The requirement text, with the robot name and required count filled in, is either
			// shown on its own or inserted as $BADGE into the post message.
			badgeInstruction = Format.Replace(badgeInstruction, new Boo.Lang.Hash {
				{
					"$ROBOTS",
					recipe.GetRobotName()
				},
				{
					"$NUM",
					recipe.uBadgeRequirement + string.Empty
				}
			});
			if (data.unifyBadge[recipe.robotId]) {
				string badgeAttainmentMessage = Localization.instance.Get("u_badge_attainment");
				badgeAttainmentMessage = Format.Replace(badgeAttainmentMessage, new Boo.Lang.Hash {
					{
						"$ROBOTS",
						recipe.GetRobotName()
					},
					{
						"$NUM",
						recipe.uBadgeRequirement + string.Empty
					}
				});
				string postMessage = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_sns_badge"));
				ShowBadgeAttainmentWindow(badgeAttainmentMessage, Format.Replace(postMessage, new Boo.Lang.Hash {
					{
						"$BADGE",
						badgeInstruction
					}
				}));
				// Only the first view of an earned badge removes its caution icon, records the
				// check, saves the design data and tells the target through OnBadgeChecked with
				// the robot id.
				if (!data.checkUnifyBadge[recipe.robotId]) {
					RemoveCautionIconUnifyBadge();
					data.CheckUnifyBadge(recipe.robotId);
					DesignDataManager.GetInstance().Save();
					BadgeChecked(recipe.robotId);
				}
			} else {
				ShowBadgeDetailWindow(badgeInstruction);
			}
		}
	}
	
	public virtual  void OnShippingBadgeClicked() {
		// Same flow as OnUnifyBadgeClicked, but using the shipping badge flags, sBadgeRequirement
		// and the s_badge text keys.
		if (badgeDetailWindow == null) {
			DesignData data = DesignDataManager.GetInstance().GetData() as DesignData;
			string badgeInstruction = Localization.instance.Get("s_badge_requirement");
			badgeInstruction = Format.Replace(badgeInstruction, new Boo.Lang.Hash {
				{
					"$ROBOTS",
					recipe.GetRobotName()
				},
				{
					"$NUM",
					recipe.sBadgeRequirement + string.Empty
				}
			});
			if (data.shippingBadge[recipe.robotId]) {
				string badgeAttainmentMessage = Localization.instance.Get("s_badge_attainment");
				badgeAttainmentMessage = Format.Replace(badgeAttainmentMessage, new Boo.Lang.Hash {
					{
						"$ROBOTS",
						recipe.GetRobotName()
					},
					{
						"$NUM",
						recipe.sBadgeRequirement + string.Empty
					}
				});
				string postMessage = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_sns_badge"));
				ShowBadgeAttainmentWindow(badgeAttainmentMessage, Format.Replace(postMessage, new Boo.Lang.Hash {
					{
						"$BADGE",
						badgeInstruction
					}
				}));
				if (!data.checkShippingBadge[recipe.robotId]) {
					RemoveCautionIconShipBadge();
					data.CheckShippingBadge(recipe.robotId);
					DesignDataManager.GetInstance().Save();
					BadgeChecked(recipe.robotId);
				}
			} else {
				ShowBadgeDetailWindow(badgeInstruction);
			}
		}
	}
	
	/// <summary>
	/// Reports the robot id to the target. DontRequireReceiver keeps SendMessage from logging an
	/// error when the target has no handler.
	/// </summary>
	private  void BadgeChecked(int index) {
		if (target != null) {
			target.SendMessage("OnBadgeChecked", index, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Arrives from the badge window through its target; clearing the field re-enables badge
	/// clicks.
	/// </summary>
	public virtual  void OnBadgeDetailWindowDisappeared() {
		badgeDetailWindow = null;
		SceneController.PopWindow();
	}
	
	public virtual  void OnFacebookButtonClicked() {
		StartCoroutine(PostMessage(SNS.Facebook));
	}
	
	public virtual  void OnTwitterButtonClicked() {
		StartCoroutine(PostMessage(SNS.Twitter));
	}
	
	//method
	private System.Collections.IEnumerator PostMessage(SNS postTo) {
		// If a post window is already open, the coroutine ends without doing anything.
		if (messagePostWindow == null) {
			GameObject instance = InstantiateToParent(SceneController.currentSceneController.gameObject, (GameObject)Load(typeof(YRImagePostWindow)));
			messagePostWindow = (YRImagePostWindow)(YRMessagePostWindow)instance.GetComponent(typeof(YRMessagePostWindow));
			messagePostWindow.target = gameObject;
			// For any robot other than 0, the blind is activated, and every component under it
			// gets Sample(0) and Reset before the capture. OnMessagePostWindowDisappeared later
			// sends Play to it.
			if (recipe.robotId != 0) {
				blind.SetActiveRecursively(true);
				blind.BroadcastMessage("Sample", (float) 0);
				blind.BroadcastMessage("Reset");
			}
			// ReadPixels copies from the rendered screen, so it must run at frame end. The two
			// waits let a full frame render after the blind was switched on.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			Rect gameViewRect = AdViewRect.GetGameViewRect();
			Texture2D tex = new Texture2D((int)gameViewRect.width, (int)gameViewRect.height, TextureFormat.RGB24, false);
			// The rect's y is flipped because ReadPixels counts from the bottom. With a 960-pixel
			// screen, y 0 and height 800, reading starts at y 160.
			tex.ReadPixels(new Rect(gameViewRect.x, Screen.height - (gameViewRect.y + gameViewRect.height), gameViewRect.width, gameViewRect.height), 0, 0, false);
			string message = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_sns_robot"));
			message = Format.Replace(message, new Boo.Lang.Hash {
				{
					"$ROBOT",
					recipe.GetRobotName()
				}
			});
			// Shows the capture with the $ROBOT message and pushes the window with
			// SceneController.PushWindow, matched by PopWindow in OnMessagePostWindowDisappeared.
			messagePostWindow.Show(postTo, message, tex);
			SceneController.PushWindow(messagePostWindow);
		}
	}
	
	public virtual  void OnMessagePostWindowDisappeared() {
		messagePostWindow = null;
		SceneController.PopWindow();
		// Play(true) goes to the blind only if PostMessage activated it, that is, for robots other
		// than 0.
		if (blind.active) {
			blind.BroadcastMessage("Play", (bool) true);
		}
	}
	
	public virtual  void AddCautionIconShipBadge() {
		if (sCautionIcon == null) {
			sCautionIcon = InstantiateToParent(sBadge.transform.parent.gameObject, (GameObject)Load("CautionIcon"));
			// The icon sits at offset (25, 28) from the badge, in the local space of the badge's
			// parent.
			sCautionIcon.transform.localPosition = sBadge.transform.localPosition + new Vector3(25, 28, 0);
		}
	}
	
	public virtual  void AddCautionIconUnifyBadge() {
		if (uCautionIcon == null) {
			uCautionIcon = InstantiateToParent(uBadge.transform.parent.gameObject, (GameObject)Load("CautionIcon"));
			uCautionIcon.transform.localPosition = uBadge.transform.localPosition + new Vector3(25, 28, 0);
		}
	}
	
	public virtual  void RemoveCautionIconShipBadge() {
		if (sCautionIcon != null) {
			Destroy(sCautionIcon);
		}
	}
	
	public virtual  void RemoveCautionIconUnifyBadge() {
		if (uCautionIcon != null) {
			Destroy(uCautionIcon);
		}
	}
}

/*
 * Controls the machine setup window, where the player picks one fuel and up to three materials.
 * Clicking a slot opens a selection view parented to the scene controller. The view reports back
 * to this object, and SetCurrentItem then redraws every slot, locks slots the machine grade hasn't
 * reached, recalculates the cost and re-evaluates the start button. While the MainTutorial runs,
 * Start and UpdateStartButton leave button enabling to tutorial steps. Hide plays the tween
 * backwards, and OnAnimationEnd then tells the target and destroys the window.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// マシン設定ウィンドウのコントローラー
/// </summary>
[System.Serializable]
// シーン側で参照するプロパティの定義
public class YRSettingWindow : SelreriaGUI
{
    public TweenPosition	    tweenPosition;
    public GameObject		    fuelButton;
    public GameObject			material1Button;
    public GameObject			material2Button;
    public GameObject			material3Button;
    public UILabel 				costLabel;
	public UIButton				startButton;
	public UIButton				cancelButton;
	public UILabel				timeLabel;
	public UILabel				speedLabel;
	public GameObject			selectFuelViewPrefab;
    public GameObject			selectMaterialViewPrefab;
	public AudioClip			popupSound;

    private YRSelectFuelView    selectFuelView;
    private YRSelectMaterialView selectMaterialView;
    /// <summary>
    /// Selection indices into the manager's fuel and material lists; -1 means the slot is empty.
    /// </summary>
    private int                 fuel;
    private int                 material1;
    private int                 material2;
    private int                 material3;
    private int                 cost;
    /// <summary>
    /// True while the window is open; Hide sets it false so that OnAnimationEnd closes instead of
    /// ignoring the end of the opening tween.
    /// </summary>
    private bool                animationDir;
    private MachineController   machineController;
	/// <summary>
	/// Slot button that opened the material view, used to route OnMaterialSelected and
	/// OnMaterialRemoved to the right slot.
	/// </summary>
	private GameObject 			targetMaterialButton;		

    public virtual void Start()
    {
        animationDir = true;
		// The cast yields null outside the main scene, leaving machineController null;
		// CheckRobotSenser tests for that.
		SceneController controller = SceneController.currentSceneController as MainSceneController;
		if(controller!=null){
			machineController = (controller as MainSceneController).GetMachineController();
		}
		
		// In the tutorial only the steps the tutorial enables later stay usable, so fuel, slot 1,
		// start and cancel begin disabled and grayed.
		if(TutorialController.IsTutorial("MainTutorial")){
			SetFuelButton(false);
			SetSlot1Button(false);
			cancelButton.isEnabled = false;
			startButton.isEnabled = false;
			SetButtonLabelColor(cancelButton.gameObject,Color.gray);
			SetButtonLabelColor(startButton.gameObject,Color.gray);
		}
		
		NGUITools.PlaySound(popupSound);
    }
	
	
	/// <summary>
	/// Adds a lock icon under the button, disables its UIButton and clears its label so a locked
	/// slot can't be picked. A slot locked by an earlier redraw keeps its one icon.
	/// </summary>
	void LockButton(GameObject button)
	{
		UIButton materialButton = button.GetComponentInChildren(typeof(UIButton)) as UIButton;
		if(materialButton.isEnabled) InstantiateToParent(button, (GameObject)Load("LockIcon"));
		materialButton.isEnabled = false;
		SetButtonLabel(button, "");
	}
	

    /// <summary>
    /// Central redraw, called after every change. It stores the four indices and refreshes every
    /// button label, icon and label text from the manager data.
    /// </summary>
    public virtual void SetCurrentItem(int fuel, int material1, int material2, int material3)
    {
		this.fuel = fuel;
        this.material1 = material1;
        this.material2 = material2;
        this.material3 = material3;
        SelreriaManager manager = SelreriaManager.GetInstance();
        if(fuel!=-1){
            SetSettingButton(fuelButton,
				manager.machineFuels[fuel].GetDisplayName(),
                ((MachineFuel)manager.machineFuels[fuel]).iconName) ;
			// Time shows endurance divided by 60 with a minutes suffix, and speed shows the fuel
			// speed divided by the machine creation rate with a seconds suffix.
			timeLabel.text = manager.machineFuels[fuel].endurance/60 + Localization.instance.Get("minute");
			speedLabel.text = manager.machineFuels[fuel].speed/MachineController.GetCreationRate() + Localization.instance.Get("seconds");
			// Clears the name just written by SetSettingButton, so a chosen fuel shows only its
			// icon.
			SetButtonLabel(fuelButton, "");
        }else{
            // With no fuel chosen, time and speed both show zero.
            SetSettingButton(fuelButton, 
				Localization.instance.Get("empty"),
                "icon_none");
			timeLabel.text = "0" + Localization.instance.Get("minute");
			speedLabel.text = "0" + Localization.instance.Get("seconds");
	    }
        if(material1!=-1){
            SetSettingButton(material1Button,
				"",
                manager.robotMaterials[material1].iconName) ;
        }else{
            SetSettingButton(material1Button,
			 	Localization.instance.Get("empty"),
	            "icon_none") ;
		}
        if(material2!=-1){
            SetSettingButton(material2Button,
				"",
                manager.robotMaterials[material2].iconName) ;
       }else{
            SetSettingButton(material2Button,
			 	Localization.instance.Get("empty"),
	            "icon_none") ;
		}
        if(material3!=-1){
            SetSettingButton(material3Button,
				"",
                manager.robotMaterials[material3].iconName) ;
        }else{
            SetSettingButton(material3Button,
			 	Localization.instance.Get("empty"),
	            "icon_none") ;
		}
		
		MachineData data = MachineDataManager.GetInstance().GetData() as MachineData;
		
		// Slot 2 needs machine grade 1 or more and slot 3 needs grade 3 or more; a grade of 2, for
		// example, locks only slot 3.
		if(data.grade < 1)
		{
			LockButton(material2Button);
			SetButtonLabel(material2Button, "");
		}
		if(data.grade < 3)
		{
			LockButton(material3Button);
			SetButtonLabel(material3Button, "");
		}
		
        // Cost must be recalculated first, because UpdateStartButton checks whether the player can
        // pay the cost field.
        UpdateCost();
        UpdateStartButton();
    }

    
    public virtual void SetSettingButton(GameObject button, string materialName, string iconName)
    {
        SetButtonLabel(button, materialName);
        SetButtonBackgound(button, iconName);
    }


    public virtual int GetFuel()
    {
        return fuel;
    }


    public virtual int GetMaterial1()
    {
        return material1;
    }


    public virtual int GetMaterial2()
    {
        return material2;
    }


    public virtual int GetMaterial3()
    {
        return material3;
    }

    /// <summary>
    /// Reached at the end of both the opening and the closing tween; only the closing one, with a
    /// target set, notifies and destroys the window.
    /// </summary>
    public virtual void OnAnimationEnd()
    {
        if(!animationDir){
            if(target){
                target.SendMessage("OnSettingWindowClose", this, SendMessageOptions.DontRequireReceiver);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// The robot sensor check applies only from machine grade 7 and needs a machine controller. It
    /// posts a notification when the controller reports a reaction to the current three materials.
    /// </summary>
    public virtual void CheckRobotSenser()
    {
        MachineData data = MachineDataManager.GetInstance().GetData() as MachineData;

        if(data.grade < 7) return;
        if(machineController!=null && machineController.RobotSenser(material1, material2, material3))
            SceneController.PushNotificationMessage(Localization.instance.Get("robot_senser_react"));
    }


    /// <summary>
    /// Setting animationDir before playing in reverse makes the coming OnAnimationEnd close the
    /// window.
    /// </summary>
    public override void Hide()
    {
        animationDir = false;
        tweenPosition.Play(false);
    }

    /// <summary>
    /// The target is told to start creation before the window begins closing, then the tutorial
    /// step is marked done.
    /// </summary>
    public virtual void StartCreation()
    {
        if(target)
            target.SendMessage("OnStartCreation", this, SendMessageOptions.DontRequireReceiver);
        Hide();
		
		TutorialController.Done("MainTutorial", "StartCreation");
    }

    /// <summary>
    /// The view is parented to the current scene controller, not to this window, and is pointed
    /// back at this object for its callbacks. Its PushWindow is balanced by the PopWindow in
    /// OnSelectFuelViewDisappeared.
    /// </summary>
    public virtual void OnSetFuelButtonClicked(GameObject sender)
    {
        GameObject obj = InstantiateToParent(
            SceneController.currentSceneController.gameObject,
            selectFuelViewPrefab);
        selectFuelView = obj.GetComponent(typeof(YRSelectFuelView)) as YRSelectFuelView;
        selectFuelView.target = gameObject;
        selectFuelView.Show();
        SceneController.PushWindow(selectFuelView);
		
		TutorialController.Done("MainTutorial", "SetFuel");
    }

    public virtual void OnSetMaterialButtonClicked(GameObject sender)
    {
        GameObject obj = InstantiateToParent(
            SceneController.currentSceneController.gameObject,
            selectMaterialViewPrefab);
        selectMaterialView = obj.GetComponent(typeof(YRSelectMaterialView)) as YRSelectMaterialView;
        selectMaterialView.target = gameObject;
        selectMaterialView.Show();
        SceneController.PushWindow(selectMaterialView);
        
        // The clicked sender is stored so the later selection lands in that slot.
        targetMaterialButton = sender;
		
		TutorialController.Done("MainTutorial", "SetMaterial");
    }

    /// <summary>
    /// Sends a hover on then, 0.2 seconds later, hover off, so the changed button flashes once.
    /// </summary>
    public virtual IEnumerator HoverEffect(GameObject button)
    {
        button.SendMessage("OnHover", true);
        yield return new WaitForSeconds(0.2f);
        button.gameObject.SendMessage("OnHover", false);
    }

    public virtual void UpdateCost()
    {
        cost = SelreriaManager.GetInstance().CalcCost(GetFuel(), GetMaterial1(), GetMaterial2(), GetMaterial3());
        costLabel.text = cost + "G";
    }

    /// <summary>
    /// Start is enabled only when at least one material is set and the player can pay the cost; the
    /// fuel slot is not checked. The cost label turns red when the cost can't be paid.
    /// </summary>
    public virtual void UpdateStartButton()
    {
		// During the tutorial the start button stays as Start and SetStartButton leave it.
		if(TutorialController.IsTutorial("MainTutorial")) return;
		
        UserData userData = UserDataManager.GetInstance().GetData() as UserData;
        if(material1==-1 && material2==-1 && material3==-1){
            startButton.isEnabled = false;
       		SetButtonLabelColor(startButton.gameObject, Color.grey);
        }else if(!userData.CheckDecreaseMoney(cost)){
            startButton.isEnabled = false;
       		SetButtonLabelColor(startButton.gameObject, Color.grey);
			SetButtonLabelColor(costLabel.gameObject, Color.red);
        }else{
            startButton.isEnabled = true;
            SetButtonLabelColor(startButton.gameObject, Color.white);
			// Restores the cost label from red to its normal color once the cost is affordable.
			SetButtonLabelColor(costLabel.gameObject, new Color(0.8862745f, 0.6f, 0.28627452f));
        }
    }

    public virtual void OnSelectFuelViewDisappeared(object sender)
    {
        selectFuelView = null;
        SceneController.PopWindow();
    }

    /// <summary>
    /// The tutorial step is marked done instead of playing the hover flash.
    /// </summary>
    public virtual void OnFuelSelected(int index)
    {
        fuel = index;
        SetCurrentItem(fuel, material1, material2, material3);
        
		if(TutorialController.IsTutorial("MainTutorial"))
			TutorialController.Done("MainTutorial", "SetFuel");
		else
        	StartCoroutine(HoverEffect(fuelButton));
    }

    public virtual void OnSelectMaterialViewDisappeared(object sender)
    {
        selectMaterialView = null;
        SceneController.PopWindow();
    }
    
    public virtual void OnMaterialSelected(int index)
    {
        // A sender matching no slot changes nothing, but the window is still redrawn.
        if(targetMaterialButton==material1Button)
            material1 = index;
        else if(targetMaterialButton==material2Button)
            material2 = index;
        else if(targetMaterialButton==material3Button)
            material3 = index;
        SetCurrentItem(fuel, material1, material2, material3);
        
        CheckRobotSenser();
        
		if(TutorialController.IsTutorial("MainTutorial"))
			TutorialController.Done("MainTutorial", "SetMaterial");
		else
	        StartCoroutine(HoverEffect(targetMaterialButton));
    }

    /// <summary>
    /// Empties the slot that opened the material view; unlike selection, the flash plays even in
    /// the tutorial.
    /// </summary>
    public virtual void OnMaterialRemoved()
    {
        if(targetMaterialButton==material1Button)
            material1 = -1;
        else if(targetMaterialButton==material2Button)
            material2 = -1;
        else if(targetMaterialButton==material3Button)
            material3 = -1;
        SetCurrentItem(fuel, material1, material2, material3);
        
        CheckRobotSenser();
        
	    StartCoroutine(HoverEffect(targetMaterialButton));
    }

	/// <summary>
	/// Enables or disables the fuel button and grays its label to match; used by tutorial steps.
	/// </summary>
	public virtual void SetFuelButton(bool enable)
	{
		(fuelButton.GetComponent(typeof(UIButton)) as UIButton).isEnabled = enable;
		if(enable) SetButtonLabelColor(fuelButton,Color.white);
		else SetButtonLabelColor(fuelButton,Color.gray);
	}
	
	/// <summary>
	/// Only the collider changes, so the button looks the same but stops taking touches.
	/// </summary>
	public virtual void SetFuelButtonCollider(bool enable)
	{
		fuelButton.collider.enabled = enable;
	}
	
	
	public virtual void SetSlot1Button(bool enable)
	{
		(material1Button.GetComponent(typeof(UIButton)) as UIButton).isEnabled = enable;
		if(enable) SetButtonLabelColor(material1Button,Color.white);
		else SetButtonLabelColor(material1Button,Color.gray);
	}

	public virtual void SetMaterialButtonCollider(bool enable)
	{
		material1Button.collider.enabled = enable;
	}
	
	public virtual void SetStartButton(bool enable)
	{
		startButton.isEnabled = enable;
		if(enable) SetButtonLabelColor(startButton.gameObject,Color.white);
		else SetButtonLabelColor(startButton.gameObject,Color.gray);
	}
}

/*
 * Runs the main factory scene's tutorial. After the shared runner starts, Init disables the
 * machine and hides or locks the buttons, machine, factory gard, viewing mode and Nejiko tap, and
 * turns off robot touch. This leaves the player only what each step opens. Each step method,
 * called by name from a CallFunction event, sets the context Done must echo, unlocks one control
 * in the scene or a child window, and points an indicator at it. Companion methods relock or hide
 * that control once the step ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MainTutorialController : TutorialController
{
	public MainSceneController mainSceneController;

	private MachineController machineController;

	public override void Start()
	{
		MainTutorialController mainTutorialController = this;
		tutorial = "MainTutorial";
		base.Start();
		StartCoroutine_Auto(mainTutorialController.Init());
	}

	private IEnumerator Init()
	{
		// Deferred to the end of the frame so it runs after the other Start calls of that frame.
		yield return new WaitForEndOfFrame();
		machineController = mainSceneController.GetMachineController();
		((Behaviour)machineController).enabled = false;
		machineController.InActivate();
		mainSceneController.HideButton(true);
		mainSceneController.LockMachine(true);
		mainSceneController.LockFactoryGard(true);
		mainSceneController.LockViewingMode(true);
		mainSceneController.LockNejikoTap(true);
		mainSceneController.RobotTouchActive(false);
	}

	public virtual void MachineTapTutorial()
	{
		context = "TapMachine";
		mainSceneController.LockMachine(false);
		ShowIndicator("Machine");
	}

	public virtual void SetFuelTutorial()
	{
		context = "SetFuel";
		((YRSettingWindow)((Component)mainSceneController).GetComponentInChildren(typeof(YRSettingWindow))).SetFuelButton(true);
		ShowIndicator("FuelButton");
	}

	public virtual void UnlockFireWoodButton()
	{
		((YRSelectFuelView)((Component)mainSceneController).GetComponentInChildren(typeof(YRSelectFuelView))).FireWoodButtonUnlock();
		ShowIndicator("FireWoodButton");
	}

	public virtual void LockFuelButton()
	{
		((YRSettingWindow)((Component)mainSceneController).GetComponentInChildren(typeof(YRSettingWindow))).SetFuelButtonCollider(false);
	}

	public virtual void SetMaterialTutorial()
	{
		context = "SetMaterial";
		((YRSettingWindow)((Component)mainSceneController).GetComponentInChildren(typeof(YRSettingWindow))).SetSlot1Button(true);
		ShowIndicator("MaterialButton");
	}

	public virtual void UnlockClayButton()
	{
		((YRSelectMaterialView)((Component)mainSceneController).GetComponentInChildren(typeof(YRSelectMaterialView))).UnlockClayButton();
		ShowIndicator("ClayButton");
	}

	public virtual void LockMaterialButton()
	{
		((YRSettingWindow)((Component)mainSceneController).GetComponentInChildren(typeof(YRSettingWindow))).SetMaterialButtonCollider(false);
	}

	public virtual void StartCreationTutorial()
	{
		context = "StartCreation";
		((YRSettingWindow)((Component)mainSceneController).GetComponentInChildren(typeof(YRSettingWindow))).SetStartButton(true);
		ShowIndicator("StartButton");
	}

	public virtual void CreateRobot()
	{
		machineController.SpawnOneRobot();
	}

	public virtual void EnterShippinModeTutorial()
	{
		context = "TapShipButton";
		mainSceneController.ShippingButtonShow(true);
		ShowIndicator("ShippingButton");
	}

	public virtual void ActivateGravity()
	{
		// Context is set first, so a Done reported once robots fall matches this step.
		context = "ShipRobot";
		mainSceneController.RobotGravityActive(true);
	}

	public virtual void HideShippingButton()
	{
		mainSceneController.ShippingButtonShow(false);
	}

	public virtual void OpenMenuTutorial()
	{
		context = "ShowMenu";
		ShowIndicator("Nejiko");
		// The Nejiko tap is unlocked after the indicator is shown, so the indicator is placed
		// before the player can tap.
		mainSceneController.LockNejikoTap(false);
		mainSceneController.MenuButtonShow(true);
	}

	public virtual void HideMenuButton()
	{
		mainSceneController.MenuButtonShow(false);
	}
}

/*
 * Runs the main factory scene. Start builds the factory and the machine from saved data and
 * respawns stored robots, and the remaining methods turn taps, button presses and window callbacks
 * into shipping mode, viewing mode, the setting window and the fever sequence. Lock saves the
 * current input state on a stack and then locks everything, and each Unlock pops and restores one
 * saved state, so every Lock needs exactly one Unlock. Fever moves through WaitFeverMode, the
 * EnterFeverMode coroutine, ActivateFeverMode, StopFever, ExitFeverMode and InActivateFeverMode,
 * and Update polls the states in between. Windows are pushed on the SceneController window stack
 * when shown and popped in their disappear callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MainSceneController : SceneController
{
    /// <summary>
    /// Fever steps in order: Wait holds the locks until the fever is entered, OnEnter lasts for the
    /// EnterFeverMode coroutine, Active runs until fuel drops below zero, Stop waits for the
    /// remaining robots to be shipped, and OnExit lasts while the result window is open.
    /// </summary>
    [System.Serializable]
    public enum FeverModeStates
    {
        InActive,
        Wait,
        OnEnter,
        Active,
        Stop,
        OnExit
    }
    [System.Serializable]
    public class MainSceneState
    {
        public bool lockButton;
        public bool lockViewingMode;
        public bool lockNejikoTap;
        public bool lockFactoryGard;
        public bool lockMachine;
        public bool robotTouchActive;
        public bool robotGravityActive;
    }
    private SelreriaManager ym;
    private UserData user;
    private MachineData machine;
    private FactoryData factory;
    private DesignData design;
    private MissionData missionData;
    private BadgeManager badgeManager;
    private ReportManager reportManager;
    private bool shippingMode;
    private bool viewingMode;
    private FeverModeStates feverModeState;
    /// <summary>
    /// Stack of MainSceneState snapshots, one for each Lock that has not yet been matched by an
    /// Unlock.
    /// </summary>
    private UnityScript.Lang.Array sceneStates;
    /// <summary>
    /// Set when a fever is triggered by a shipping milestone or a money value; it makes
    /// IsShipEnabled return false, and EnterFeverMode reads it to record the money reward before
    /// clearing it.
    /// </summary>
    private bool feverJustOnShip;
    /// <summary>
    /// Per-fever totals: EnterFeverMode resets them, OnRobotShipped adds to them while fever is not
    /// InActive, and ShowFeverResultWindow displays them.
    /// </summary>
    private int feverShippingCount;
    private int feverMoney;
    private GameObject settingWindowPrefab;
    private YRSettingWindow settingWindow;
    private YRReportWindow reportWindow;
    private YRUpdateResultWindow updateResultWindow;
    private FactoryController factoryController;
    private MachineController machineController;
    public YRDragOrbit dragOrbit;
    public RobotHandler robotHandler;
    public UILabel robotCounterLabel;
    public YRInfomationPanel infomationPanel;
    public YRMissionStatePanel missionStatePanel;
    public GameObject shippingButton;
    public YRFuelBar fuelBar;
    public GameObject feverEnterCollider;
    public TweenPosition shippingButtonTween;
    public TweenPosition menuButtonTween;
    public UIButtonTween feverButtonTween;
    public UIButtonTween resetButtonTween;
    public Transform nejikoCameraPosition;
    public Transform shippingCameraPosition;
    public MainCamerawork mainCamerawork;
    public NejikoController nejikoController;
    public Magnet magnet;
    public AudioClip gardSound;
    public AudioClip spawnSound;
    public AudioClip tapSound;

    // factory controller accessor
    public virtual MachineController GetMachineController()
    {
        return this.machineController;
    }

    public virtual FactoryController GetFactoryController()
    {
        return this.factoryController;
    }

    /// <summary>
    /// During the tutorial pause and resume are ignored. On pause the machine is suspended before
    /// saving. On resume outside fever, robots made in the background are spawned and new events
    /// are checked.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (TutorialController.IsTutorial("MainTutorial")) { return; }
        
        if (paused)
        {
            Debug.Log("application pause");

            machine.Suspend();
            ym.SaveData();
        }
        else
        {
            if (SelreriaManager.IsInitialized() == true) {
                Debug.Log("application resume");
                // 起動時にもapplication pauseが発生してしまうことに対する対策
                // 起動時はインスタンスが初期化されていないため、判定が正しく行える
                // fever 中は設計図の消失を防止するため一旦抹消
                if (feverModeState == FeverModeStates.InActive) {
                    // The returned recipes are spawned by the machine controller. Start makes the
                    // same call but discards the result.
                    Recipe[] recipes = (Recipe[])MachineController.CreateRobotBackgroundOnData();
                    this.machineController.CreateRobotWithRecipes(recipes);

                    CheckNewEvent();
                }
                UpdateRobotCountLabel();
            }
        }
    }

    /// <summary>
    /// Priority order: the topmost window closes first, then shipping mode ends, then the viewing
    /// camera resets. The exit dialog is reached only when none of these apply, or during the
    /// tutorial, and only in the InActive or Active fever state.
    /// </summary>
    public override void OnBackButtonPushed()
    { // android専用
        if (!TutorialController.IsTutorial("MainTutorial"))
        {
            if (windowStack.length > 0)
            { // back button has special function. 
                if (windowStack[windowStack.length - 1] == menuView)
                {
                    mainCamerawork.Reset();
                    menuView.Hide();
                }
                else
                {
                    (windowStack[windowStack.length - 1] as Component).SendMessage("Hide");
                }
                return;
            }
            if (feverModeState == FeverModeStates.InActive)
            {
                if (shippingMode)
                { // 出荷モードの場合は出荷モードを終了させる。
                    this.ExitShippingMode();
                    return;
                }
                if (viewingMode)
                {
                    this.dragOrbit.Reset();
                    return;
                }
            }
        }
        if (feverModeState == FeverModeStates.InActive || feverModeState == FeverModeStates.Active)
        {
            // The null check keeps a second dialog from opening and a second Lock from pushing an
            // extra snapshot. OnAlertDisappeared makes the matching Unlock.
            if (alertDialog == null)
            {
                // アラートを表示する
                alertDialog = YRAlertDialog.Show(Localization.instance.Get("exit"), Localization.instance.Get("exit_message"), this.gameObject);
                alertDialog.okButtonClickedMessage = "OnExitButtonClicked";
                Lock();
            }
        }
    }

    /// <summary>
    /// The machine is suspended before SaveData, so the save sees the suspended machine.
    /// </summary>
    public override void OnDisable()
    {
        Debug.Log("main scene exit");
        base.OnDisable();
        machine.Suspend(); // 最後の数秒ずらす
        ym.SaveData(); // 終了時にデータを保存する
    }

    /// <summary>
    /// The lock stack and managers are created here, before Start and before any callback can push
    /// a state.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        this.sceneStates = new UnityScript.Lang.Array();
        this.settingWindowPrefab = SelreriaGUI.Load(typeof(YRSettingWindow)) as GameObject;
        this.badgeManager = new BadgeManager();
        this.reportManager = new ReportManager();
    }

    /// <summary>
    /// The order matters: the data fields come first, SetBackground must come before SetMachine
    /// because the machine spawns at the factory's machinePosition, and ReStoreRobot needs
    /// machineController for its random positions.
    /// </summary>
    public override void Start()
    {
        base.Start();
        this.ym = SelreriaManager.GetInstance();
        this.user = UserDataManager.GetInstance().GetData() as UserData;
        this.machine = MachineDataManager.GetInstance().GetData() as MachineData;
        this.factory = FactoryDataManager.GetInstance().GetData() as FactoryData;
        this.design = DesignDataManager.GetInstance().GetData() as DesignData;
        this.missionData = MissionDataManager.GetInstance().GetData() as MissionData;
        SetBackground();
        SetMachine();
        MachineController.CreateRobotBackgroundOnData();
        // With an offset and range of zero the robots keep the heights the machine controller
        // gives them.
        ReStoreRobot(0, 0);
        this.UpdateRobotCountLabel();
        this.feverModeState = FeverModeStates.InActive;
        this.feverButtonTween.gameObject.SetActiveRecursively(false);
        this.resetButtonTween.gameObject.SetActiveRecursively(false);
        this.magnet.gameObject.SetActiveRecursively(false);
        SelreriaGUI.SetButtonLabel(shippingButton, Localization.instance.Get("shipping"));
        this.ShippingButtonShow(true);
        this.MenuButtonShow(true);
        this.feverEnterCollider.SetActiveRecursively(false);

        // At most one upgrade result is shown, and ChangeMachine is checked first.
        if (SceneController.args["ChangeMachine"] != null)
        {
            ShowMachineUpdateResult();
        } else if (SceneController.args["ChangeFactory"] != null){
            ShowFactoryUpdateResult();
			ym.PlayFactoryBGM();
        } else {
            CheckNewEvent();        
        }
    }

    /// <summary>
    /// Runs reports, the new robot check, the three pool mission types, unlocks and badge
    /// unification, then the two fever checks last.
    /// </summary>
    public virtual void CheckNewEvent()
    {
         this.reportManager.Check();
         MachineController.CheckNewRobot();
         MissionManager.GetInstance().Check(MissionType.Pool);
         MissionManager.GetInstance().Check(MissionType.PoolExt);
         MissionManager.GetInstance().Check(MissionType.PoolExt2);
         MissionManager.GetInstance().CheckUnlock();
         this.badgeManager.CheckUnifyBadge(ym.masterRecipeBook);
         CheckFeverCount();
     	 CheckShippingFever();
    }

    public virtual void SetBackground()
    {
        // Picks the factory prefab by the saved factory grade. Setting messageTarget sends the
        // factory's messages to this object's handlers, such as OnGardOpen.
        GameObject factoryobj = Instantiate(Resources.Load(ym.factoryInfos[factory.grade].resourcePath), Vector3.zero, Quaternion.identity) as GameObject;
        this.factoryController = factoryobj.GetComponent(typeof(FactoryController)) as FactoryController;
        this.factoryController.messageTarget = this.gameObject;
    }

    public virtual void SetMachine()
    {
        Transform machinePosition = this.factoryController.machinePosition;

        GameObject _machine = Instantiate(Resources.Load(ym.machineInfos[machine.grade].resourcePath),
            machinePosition.position,
            machinePosition.rotation) as GameObject;

        // This TBTap routes machine taps to OnMachineTapped. LockMachine and IsLockMachine switch
        // it on and off later.
        TBTap tap = _machine.AddComponent(typeof(TBTap)) as TBTap;
        tap.message.methodName = "OnMachineTapped";
        tap.message.target = this.gameObject;
        this.machineController = _machine.GetComponent(typeof(MachineController)) as MachineController;

    }

    /// <summary>
    /// factory.robots[i] is the robot count for recipe index i in the master recipe book, and
    /// entries of zero or less are skipped. Each spawned robot is registered with RobotHandler,
    /// whose Count drives the label and the shipping checks.
    /// </summary>
    public virtual void ReStoreRobot(float heightOffset, float heightRange)
    {
        for (var i = 0; i < factory.robots.Length; ++i)
        {
            if (factory.robots[i] <= 0) { continue; }
            var recipe = SelreriaManager.GetInstance().masterRecipeBook.recipes[i] as Recipe;
            var prefab = recipe.GetRobot();

            for (var j = 0; j < factory.robots[i]; j++)
            {
                var robot = Instantiate(prefab, machineController.GetRandomPosition(), machineController.GetRandomRotation()) as Transform;
                robot.name = prefab.name;
                var pos = robot.position;
                // y gains heightOffset plus a random value in ±heightRange. For example,
                // InActivateFeverMode passes (15, 5), which lifts each robot 10 to 20 units.
                pos.y = robot.position.y + (heightOffset + UnityEngine.Random.Range(-heightRange, heightRange));
                robot.position = pos;
                RobotHandler.Add(robot.gameObject);
            }
        }
    }

    /// <summary>
    /// Polls the fever state each frame. InActive with shipping open leaves shipping when the
    /// factory is empty. Active stops only when fuel is strictly negative, so zero fuel keeps the
    /// fever going. Stop waits for no robots and no alert; OnAlertDisappeared repeats that check.
    /// </summary>
    public virtual void Update()
    {
        switch (feverModeState)
        {
            case FeverModeStates.InActive:
                {
                    if (shippingMode == true)
                    {
                        NejikoAnim();
                        if (this.factory.RobotCount() <= 0) ExitShippingMode();
                    }
                    break;
                }
            case FeverModeStates.Wait:
                break;
            case FeverModeStates.OnEnter:
                break;
            case FeverModeStates.Active:
                {
                    NejikoAnim();
                    if (this.machine.feverFuel < 0)
                        StopFever();
                    break;
                }
            case FeverModeStates.Stop:
                {
                    NejikoAnim();
                    if (RobotHandler.Count() == 0 && this.alertDialog == null) ExitFeverMode();
                    break;
                }
            case FeverModeStates.OnExit:
                break;
        }

        // Passes once the ideal yaw is more than 360 from 180, meaning above 540 or below -180.
        // For example, a yaw of 560 gives |380| > 360.
        if (viewingMode == true
            && MissionManager.GetInstance().GetCurrentMissionType() == MissionType.View
            && Mathf.Abs(dragOrbit.GetIdealYaw() - 180) > 360)
        {
            // 光り輝けの完了判定
            MissionManager.GetInstance().Check(MissionType.View);
        }
    }

    public virtual void UpdateRobotCountLabel()
    {
        // Shows "count/max" for the current factory grade. At or over the cap, for example 30/30,
        // the text turns red.
        this.robotCounterLabel.text = RobotHandler.Count() + "/" + ym.factoryInfos[factory.grade].maxRobot;
        if (RobotHandler.Count() >= ym.factoryInfos[factory.grade].maxRobot)
        {
            this.robotCounterLabel.color = Color.red;
        }
        else
        {
            this.robotCounterLabel.color = Color.white;
        }
    }

    public virtual void NejikoAnim()
    {
        // Gravity vector magnitude of 0.2 or less counts as at rest and plays the idle pose;
        // anything above plays the sit-down pose.
        if (robotHandler.gravityVector.magnitude <= 0.2f)
        {
            nejikoController.NejikoIdle();
        } 
        else 
        {
            nejikoController.NejikoSitDown();
        }
    }

    /// <summary>
    /// True only with no mode, no tracked window, the camera at its initial position and fever
    /// InActive. The machine tap and the fever wait in CheckFeverCount depend on it.
    /// </summary>
    public virtual bool IsNormalStatus()
    {
        if (shippingMode == true) { return false; }
        if (viewingMode == true) { return false; }
        if (settingWindow != null) { return false; }
        if (menuView != null) { return false; }
        if (reportWindow != null) { return false; }
        if (updateResultWindow != null) { return false; }
        if (!this.dragOrbit.IsInitialPosition()) { return false; }
        if (feverModeState != FeverModeStates.InActive) { return false; }
        return true;
    }

    public virtual bool IsShipEnabled()
    {
        // Shipping is refused while fever is waiting or entering, and while feverJustOnShip is
        // set. EnterFeverMode clears that flag.
        if (this.feverModeState == FeverModeStates.OnEnter || this.feverModeState == FeverModeStates.Wait) { return false; }
        if (this.feverJustOnShip == true) { return false; } // fever直後は船に乗らないので
        return true;
    }

    public virtual void PushSceneState()
    {
        // Reads the live component states instead of stored flags, so the snapshot includes direct
        // changes made without Lock, such as those in ShowMenu.
        MainSceneState sceneState = new MainSceneState();
        sceneState.lockButton = this.IsLockButton();
        sceneState.lockViewingMode = this.IsLockViewingMode();
        sceneState.lockNejikoTap = this.IsLockNejikoTap();
        sceneState.lockFactoryGard = this.IsLockFactoryGard();
        sceneState.lockMachine = this.IsLockMachine();
        sceneState.robotTouchActive = this.IsRobotTouchActive();
        sceneState.robotGravityActive = this.IsRobotGravityActive();

        this.sceneStates.Push(sceneState);
    }

    public virtual void Lock()
    {
        // The snapshot must be taken before locking. Otherwise it would hold the locked state and
        // Unlock would restore the locks.
        PushSceneState();

        LockButton(true);
        LockViewingMode(true);
        LockNejikoTap(true);
        LockFactoryGard(true);
        LockMachine(true);
        RobotTouchActive(false);
        RobotGravityActive(false);
    }

    public virtual void Unlock()
    {
        // Last in, first out. For example, the setting window's Lock followed by the alert's Lock
        // means the alert's Unlock restores the setting-window locks, and the window's Unlock then
        // restores the state before the window opened.
        MainSceneState sceneState = this.sceneStates.Pop() as MainSceneState;

        LockButton(sceneState.lockButton);
        LockNejikoTap(sceneState.lockNejikoTap);
        LockViewingMode(sceneState.lockViewingMode);
        LockFactoryGard(sceneState.lockFactoryGard);
        LockMachine(sceneState.lockMachine);
        RobotTouchActive(sceneState.robotTouchActive);
        RobotGravityActive(sceneState.robotGravityActive);
    }

    public virtual void HideButton() { this.HideButton(false); }
    public virtual void ShowButton() { this.ShowButton(false); }

    public virtual void HideButton(bool immediate)
    {
        MenuButtonShow(false);
        ShippingButtonShow(false);

        // Sample(0) jumps the tweens to their start so the buttons vanish without animating;
        // ShowButton uses Sample(1) to jump to the end.
        if (immediate)
        {
            menuButtonTween.Sample(0);
            shippingButtonTween.Sample(0);
        }
    }

    public virtual void ShowButton(bool immediate)
    {
        MenuButtonShow(true);
        ShippingButtonShow(true);

        if (immediate)
        {
            menuButtonTween.Sample(1);
            shippingButtonTween.Sample(1);
        }
    }

    public virtual void ShippingButtonShow(bool dir)
    {
        // Because this writes the collider flag, showing the button also overrides a LockButton
        // lock. OnHover false clears any hover highlight before the tween plays.
        shippingButton.collider.enabled = dir;
        shippingButton.SendMessage("OnHover", false);
        shippingButtonTween.Play(dir);
    }

    public virtual void MenuButtonShow(bool dir)
    {
        menuButton.collider.enabled = dir;
        menuButton.SendMessage("OnHover", false);
        menuButtonTween.Play(dir);
    }

    public virtual void LockButton(bool lockstate)
    {
        // Only the colliders change, so the buttons stay visible while locked.
        shippingButton.collider.enabled = !lockstate;
        menuButton.collider.enabled = !lockstate;
    }

    public virtual bool IsLockButton()
    {
        // Counts as locked only when both colliders are off. If either one is on, the snapshot
        // records unlocked and Unlock later enables both.
        if (shippingButton.collider.enabled || menuButton.collider.enabled) { return false; }
        return true;
    }

    public virtual void LockMachine(bool lockstate)
    {
        // The null check lets this run before SetMachine has created the machine.
        if (this.machineController != null)
        {
            (this.machineController.GetComponent(typeof(TBTap)) as TBTap).enabled = !lockstate;
        }
    }

    public virtual bool IsLockMachine()
    {
        // Reads the TBTap that SetMachine added.
        if ((this.machineController.GetComponent(typeof(TBTap)) as TBTap).enabled) { return false; }
        return true;
    }


    public virtual void LockViewingMode(bool lockstate)
    {
        this.dragOrbit.enabled = !lockstate;
    }

    public virtual bool IsLockViewingMode()
    {
        if (this.dragOrbit.enabled) { return false; }
        return true;
    }

    public virtual void LockFactoryGard(bool lockstate)
    {
        if (this.factoryController != null)
        {
            // The factory's enableGard flag is off while locked.
            this.factoryController.enableGard = !lockstate;
        }
    }

    public virtual bool IsLockFactoryGard()
    {
        if (this.factoryController.enableGard) { return false; }
        return true;
    }


    public virtual void LockNejikoTap(bool lockstate)
    {
        if (this.nejikoController != null)
        {
            (this.nejikoController.GetComponent(typeof(TBTap)) as TBTap).enabled = !lockstate;
        }
    }

    public virtual bool IsLockNejikoTap()
    {
        if ((this.nejikoController.GetComponent(typeof(TBTap)) as TBTap).enabled) { return false; }
        return true;
    }

    public virtual void RobotTouchActive(bool enable)
    {
        this.robotHandler.touch = enable;
    }

    public virtual bool IsRobotTouchActive()
    {
        return this.robotHandler.touch ? true : false;
    }

    public virtual void RobotGravityActive(bool enable)
    {
        this.robotHandler.gravity = enable;
    }

    public virtual bool IsRobotGravityActive()
    {
        return this.robotHandler.gravity ? true : false;
    }

    /// <summary>
    /// Opens the menu under the "Left" child and moves the camera to the nejiko position. Controls
    /// are locked one by one without a snapshot, and OnMenuViewDisappeared undoes them one by one,
    /// except for viewing mode, which OnCameraFirstPosition unlocks.
    /// </summary>
    public override void ShowMenu()
    {
        Transform left = transform.Find("Left");
        GameObject go = SelreriaGUI.InstantiateToParent(left.gameObject, menuViewPrefab);
        menuView = go.GetComponent(typeof(YRMenuView)) as YRMenuView;
        menuView.target = gameObject;

        this.menuView.Show();
        SceneController.PushWindow(this.menuView);
        SelreriaGUI.SetButtonLabel(menuButton, Localization.instance.Get("close"));
        this.ShippingButtonShow(false);

        this.mainCamerawork.Transition(this.nejikoCameraPosition);
        this.dragOrbit.ResetImmediate();
        this.RobotTouchActive(false);
        this.LockViewingMode(true);
        this.LockFactoryGard(true);
        this.LockMachine(true);

        nejikoController.StartCoroutine(nejikoController.NejikoAction2());
    }

    public override void OnMenuButtonClicked(GameObject sender)
    {
        // メインメニューを表示する
        if (this.menuView == null)
        {
            // menuView stays set until OnMenuViewDisappeared clears it. Closing therefore goes
            // through Hide and that callback.
            ShowMenu();
        }
        else
        {
            this.mainCamerawork.Reset();
            this.menuView.Hide();
        }
    }

    public virtual void OnNejikoClicked()
    {
        // The same conditions as IsNormalStatus for modes, fever and camera. The first tap opens
        // the menu, and later taps while it is open play the nejiko action.
        if (this.shippingMode == true || viewingMode == true) { return; }
        if (this.feverModeState != FeverModeStates.InActive) { return; }
        if (!this.dragOrbit.IsInitialPosition()) { return; }
        if (this.menuView == null)
        {
            ShowMenu();
            NGUITools.PlaySound(this.tapSound);
        }
        else
        {
            nejikoController.NejikoAction();
        }
    }

    public override void OnMenuViewDisappeared(object sender)
    {
        SelreriaGUI.SetButtonLabel(menuButton, Localization.instance.Get("menu"));
        this.ShippingButtonShow(true);
        // menuView is cleared before CheckShippingFever, because WaitShippingFever refuses while a
        // menu is set. A milestone reached while the menu was open can start its wait here.
        this.menuView = null;
        SceneController.PopWindow();
        this.RobotTouchActive(true);
        this.LockFactoryGard(false);
        this.LockMachine(false);
        this.nejikoController.ResetNewsAction();
        this.CheckShippingFever();
    }

    public virtual void ShowSettingWindow()
    {
        // Only one setting window at a time, and never during fever. Its Lock is paired with the
        // Unlock in OnSettingWindowClose.
        if (this.settingWindow == null && feverModeState == FeverModeStates.InActive)
        {
            var go = SelreriaGUI.InstantiateToParent(gameObject, settingWindowPrefab) as GameObject;
            settingWindow = go.GetComponent(typeof(YRSettingWindow)) as YRSettingWindow;
            settingWindow.SetCurrentItem(machine.fuel, machine.material1, machine.material2, machine.material3);
            settingWindow.target = gameObject;
            TutorialController.Done("MainTutorial", "TapMachine");
            Lock();
            this.HideButton(false);
            SceneController.PushWindow(settingWindow);
        }
    }

    public virtual void OnMachineTapped()
    {
        if (IsNormalStatus()) ShowSettingWindow();
    }

    public virtual void OnSettingWindowClose(YRSettingWindow settingWindow)
    {
        this.settingWindow = null;
        SceneController.PopWindow();
        // During the tutorial, the locks and the hidden buttons stay in place after the window
        // closes.
        if (!TutorialController.IsTutorial("MainTutorial"))
        {
            Unlock();
            ShowButton(false);
        }
        this.CheckShippingFever();
    }

    public virtual void OnStartCreation(YRSettingWindow settingWindow)
    {
        // The cost comes from the four chosen amounts. The machine starts only if DecreaseMoney
        // reports the money was taken; otherwise nothing happens.
        var cost = ym.CalcCost(settingWindow.GetFuel(), settingWindow.GetMaterial1(), settingWindow.GetMaterial2(), settingWindow.GetMaterial3());
        if (user.DecreaseMoney(cost))
        {
            machineController.Activate(settingWindow.GetFuel(), settingWindow.GetMaterial1(), settingWindow.GetMaterial2(), settingWindow.GetMaterial3());
            // The panel's display is reduced by the same cost that was taken from user.
            infomationPanel.DecreaseMoney(cost);
            MissionManager.GetInstance().Check(MissionType.Slot3);
            MissionManager.GetInstance().Check(MissionType.Material);
            FlurryManager.logEvent("Machine Start");
        }
    }


    public virtual void EnterShippingMode()
    {
        // A repeated call does nothing. During the tutorial the menu button, viewing lock and
        // gravity are left unchanged, but the gard still opens.
        if (shippingMode == true) { return; }

        if (!TutorialController.IsTutorial("MainTutorial")) {
            RobotGravityActive(true);
            LockViewingMode(true);
            dragOrbit.ResetImmediate();
            MenuButtonShow(false);
        }
        factoryController.gardOpen = true;

        NGUITools.PlaySound(this.gardSound);

        mainCamerawork.Transition(shippingCameraPosition);
        SelreriaGUI.SetButtonLabel(shippingButton, Localization.instance.Get("close"));

        this.shippingMode = true;
        Debug.Log("enter shipping mode");

    }

    public virtual void ExitShippingMode()
    {
        // A repeated call does nothing. It ends with CheckShippingFever, so closing the gard can
        // start a fever wait. WaitFeverMode sets Wait before calling this, so the nested check
        // finds fever not InActive and does not wait again.
        if (shippingMode == false) { return; }

        if (!TutorialController.IsTutorial("MainTutorial")) {
		    MenuButtonShow(true);
        } else {
            TutorialController.Done("MainTutorial", "ShipRobot");
        }
        mainCamerawork.Reset();
        nejikoController.NejikoIdle();

        factoryController.gardOpen = false;
        NGUITools.PlaySound(gardSound);

        RobotGravityActive(false);
        SelreriaGUI.SetButtonLabel(shippingButton, Localization.instance.Get("shipping"));
        this.shippingMode = false;
        CheckShippingFever();
        Debug.Log("exit shipping mode");
    }

    /// <summary>
    /// Refused while the setting window or menu is open. With no robots, only the brief gard effect
    /// plays.
    /// </summary>
    public virtual void ToggleShippingMode()
    {
        // window 表示時はできない
        if (settingWindow != null || menuView != null) { return; }
        //ロボットが一つも居ない時は動作しない
        else if (RobotHandler.Count() == 0) { StartCoroutine(DontOpenEffect()); } 
        else if (!shippingMode)
        {
            this.EnterShippingMode();
            TutorialController.Done("MainTutorial", "TapShipButton");
        }
        else {
            this.ExitShippingMode();
        }
    }

    /// <summary>
    /// Opens the gard for 0.1 seconds, then closes it with the sound. Both shipping entry points
    /// use it when RobotHandler is empty.
    /// </summary>
    public virtual IEnumerator DontOpenEffect()
    {
        factoryController.gardOpen = true;
        yield return new WaitForSeconds(0.1f);
        factoryController.gardOpen = false;
        NGUITools.PlaySound(gardSound);
    }

    public virtual void OnGardOpen()
    {
        // The same empty check as ToggleShippingMode, but without the window check.
        if (RobotHandler.Count() == 0) {
            StartCoroutine(DontOpenEffect());
        }else{
            EnterShippingMode();
        }
    }

    public virtual void OnGardClose()
    {
        ExitShippingMode();
    }

    /// <summary>
    /// The machine's pre-fever action runs on every call. The notification shows once, until
    /// EnterFeverMode clears feverAnnouncementShowed.
    /// </summary>
    public virtual void PreFeverAction()
    {
        this.machineController.StartPreFeverAction();
        if (user.feverAnnouncementShowed == false)
        {
            SceneController.PushNotificationMessage(Localization.instance.Get("notification_pre_fever"));
            user.feverAnnouncementShowed = true;
        }
    }

    /// <summary>
    /// Locks each control directly without a snapshot, so no Unlock is owed. ActivateFeverMode
    /// restores robot touch, and InActivateFeverMode restores the gard, machine and nejiko tap.
    /// EnterFeverMode switches the enter collider off again.
    /// </summary>
    public virtual void WaitFeverMode()
    {
        feverModeState = FeverModeStates.Wait;
        ExitShippingMode();
        missionStatePanel.Hide();
        LockButton(true);
        LockViewingMode(true);
        LockNejikoTap(true);
        LockFactoryGard(true);
        LockMachine(true);
        RobotTouchActive(false);
        RobotGravityActive(false);
        HideButton();
        this.missionStatePanel.Hide();
        this.feverEnterCollider.SetActiveRecursively(true);
    }

    /// <summary>
    /// Timeline from entry to Active: fade 1.0 s, fever music 1.0 s, magnet 3.5 s, machine prep 2.2
    /// s, shipping 0.8 s, nejiko 2.7 s, for 11.2 s in total.
    /// </summary>
    public virtual IEnumerator EnterFeverMode()
    {
        feverModeState = FeverModeStates.OnEnter;
        feverEnterCollider.SetActiveRecursively(false);
        user.feverAnnouncementShowed = false;
        user.preShippingFever = false;
        machine.DrawFeverCount();
        feverShippingCount = 0;
        feverMoney = 0;
        
        // プレイヤーへのご褒美ポイント追加
        if (feverJustOnShip == true)
        {
            // Marks the first matching money value that is not yet recorded, so CheckShippingFever
            // will not trigger on that value again.
            if (user.fever777 == false && user.money == 777)
            {
                user.fever777 = true;
            }
            else if (user.fever7777 == false && user.money == 7777)
            {
                user.fever7777 = true;
            }
            else if (user.fever77777 == false && user.money == 77777)
            {
                user.fever77777 = true;
            }
        }

        // Clearing the flag here lets IsShipEnabled return true again.
        feverJustOnShip = false;

        machineController.Interrupt();
        machineController.EndPreFeverAction();

        // The fade runs on AudioManager as its own coroutine. The 1.0 s wait here matches its
        // duration.
        AudioManager.GetInstance().StartCoroutine(AudioManager.GetInstance().FadeEffect(1.0f, AudioManager.Fade.Out));
        yield return new WaitForSeconds(1.0f);

        AudioManager.GetInstance().Loop(false);
        AudioManager.GetInstance().Play("Fever");
        yield return new WaitForSeconds(1.0f);

        // The gard top collider stays off during entry and is switched back on in
        // ActivateFeverMode.
        factoryController.DisableGardTopCollider();
        magnet.Activate();
        yield return new WaitForSeconds(3.5f);

        machineController.PrepareFever();
        fuelBar.Fever(true);
        yield return new WaitForSeconds(2.2f);

        EnterShippingMode();
        yield return new WaitForSeconds(0.8f);

        nejikoController.StartCoroutine(nejikoController.NejikoAction2());
        yield return new WaitForSeconds(2.7f);

        ActivateFeverMode();
    }

    /// <summary>
    /// Reached only at the end of EnterFeverMode. Turning robot touch back on undoes the touch lock
    /// from WaitFeverMode.
    /// </summary>
    private void ActivateFeverMode()
    {
        feverModeState = FeverModeStates.Active;
        factoryController.EnableGardTopCollider();
        SceneController.PushNotificationMessage(Localization.instance.Get("notification_enter_fever"));
        machineController.StartFever();
        RobotTouchActive(true);
        factoryController.StartFeverEffect();
        feverButtonTween.Play(true);
    }

    private void StopFever()
    {
        // Called from Update when fuel goes negative. Robots still in the factory can be shipped
        // during Stop.
        feverModeState = FeverModeStates.Stop;
        feverButtonTween.Play(false);
    }

    private void ExitFeverMode()
    {
        // Both callers require Stop, so OnExit keeps them from calling this twice.
        feverModeState = FeverModeStates.OnExit;

        ShowFeverResultWindow();
    }
    
    /// <summary>
    /// Robots stored in factory data respawn 10 to 20 units above their positions. The state stays
    /// OnExit until the last line, so the CheckShippingFever inside ExitShippingMode cannot start a
    /// new wait.
    /// </summary>
    private void InActivateFeverMode()
    {
        this.ReStoreRobot(15, 5);
        this.UpdateRobotCountLabel();
        machineController.EndFever();
        factoryController.ExitFeverEffect();
        ExitShippingMode();
        ShowButton();
        this.missionStatePanel.ShowIfActive();
        fuelBar.Fever(false);
        AudioManager.GetInstance().Loop(true);
        this.ym.PlayFactoryBGM();
        this.LockFactoryGard(false);
        this.LockMachine(false);
        this.LockNejikoTap(false);
        feverModeState = FeverModeStates.InActive;
    }

    public virtual FeverModeStates GetFeverModeState()
    {
        return feverModeState;
    }

    private void CheckFeverCount()
    {
        // Nothing is checked while preShippingFever is set, until EnterFeverMode clears it.
        if (this.feverModeState != FeverModeStates.InActive) { return; }
        if (user.preShippingFever == true) { return ; }

        // A feverCount of zero outside normal status falls to the next branch, since 0 < 5, and
        // only the pre-fever action runs. The wait is tried again on the next check, for example
        // on the next spawn.
        if (machine.feverCount <= 0 && IsNormalStatus()) {
            WaitFeverMode();
            PreFeverAction();
        } else if (machine.feverCount < 5) {
            PreFeverAction();
        }
    }

    private void CheckShippingFever(){
        // Two independent blocks that can both fire in one call. Examples: 2000 shipped starts a
        // wait; 1995 gives 995, which plays the pre-fever action and sets preShippingFever. The
        // flag is set even if WaitShippingFever refused.
        if (design.totalShippedQuantity % 1000 == 0 && design.totalShippedQuantity != 0) { // 1000統ごとにボーナス
            WaitShippingFever();
            feverJustOnShip = true;
        } else if (design.totalShippedQuantity % 1000 >= 990) {
            PreFeverAction();
            user.preShippingFever = true;
        }

        // Each money value triggers only on an exact match and only while its reward flag is
        // unset.
        if (user.fever777 == false && user.money == 777) {
            feverJustOnShip = true;
            WaitShippingFever();
        } else if (user.fever7777 == false && user.money == 7777) {
            feverJustOnShip = true;
            WaitShippingFever();
            feverJustOnShip = true;
        } else if (user.fever77777 == false && user.money == 77777) {
            feverJustOnShip = true;
            WaitShippingFever();
        }
    }

    private bool WaitShippingFever()
    {
        // The pre-fever action runs before the guards, so a refused wait still plays it. Returns
        // true only when Wait was entered.
        PreFeverAction();
        if (this.feverModeState != FeverModeStates.InActive) { return false; }
        if (viewingMode) { return false; }
        if (settingWindow != null) { return false; }
        if (menuView != null) { return false; }
        if (reportWindow != null) { return false; }
        if (updateResultWindow != null) { return false; }
        if (!this.dragOrbit.IsInitialPosition()) { return false; }

        WaitFeverMode();
        return true;
    }

    public virtual void OnFeverButtonClicked()
    {
        // Sets the machine's creationInterval to zero.
        this.machine.creationInterval = 0;
    }

    public virtual void OnCameraFirstPosition()
    {
        // Viewing drag is unlocked again only outside the tutorial and fever.
        if (TutorialController.IsTutorial("MainTutorial")){ return; }
        if (this.feverModeState != FeverModeStates.InActive) { return; }
        LockViewingMode(false);
    }

    public virtual void OnViewingModeEnter()
    {
        // Locks the other tap targets directly without a snapshot. OnViewingModeReseted unlocks
        // them and reruns CheckShippingFever.
        viewingMode = true;
        this.resetButtonTween.Play(true);
        LockFactoryGard(true);
        LockNejikoTap(true);
        LockMachine(true);
    }

    public virtual void OnViewingModeReseted()
    {
        LockFactoryGard(false);
        LockNejikoTap(false);
        LockMachine(false);
        CheckShippingFever();
    }

    public virtual void OnViewingModeExit()
    {
        // Ignored during fever, so viewingMode stays true until an exit that happens outside
        // fever.
        if (feverModeState != FeverModeStates.InActive){
            return;
        }
        viewingMode = false;
        this.resetButtonTween.Play(false);
    }

    public virtual void OnResetButtonClicked()
    {
        this.dragOrbit.Reset();
    }
	
	public virtual void ShowMachineUpdateResult()
	{
        // Builds the localized result message and the SNS post text, both with $GRADE replaced by
        // the current grade's display name.
        var pre = "machine_upgrade_complete";
        var grade = new Boo.Lang.Hash();
        grade.Add("$GRADE", ym.machineInfos[machine.grade].GetDisplayName());
        var message = Format.Replace(Localization.instance.Get(pre), grade);

        pre = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_sns_machine_upgrade"));
        var postGrade = new Boo.Lang.Hash();
        postGrade.Add("$GRADE", ym.machineInfos[machine.grade].GetDisplayName());
        var postMessage = Format.Replace(pre, postGrade);

        StartCoroutine(ShowUpdateResultWindow(Localization.instance.Get("menu_machine_upgrade"), message, postMessage));
	}
	
	public virtual void ShowFactoryUpdateResult()
	{
        // The same as the machine result, using the factory grade and the factory strings.
        var pre = "factory_upgrade_complete";
        var grade = new Boo.Lang.Hash();
        grade.Add("$GRADE", ym.factoryInfos[factory.grade].GetDisplayName());
        var message = Format.Replace(Localization.instance.Get(pre), grade);

        pre = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_sns_factory_upgrade"));
        var postGrade = new Boo.Lang.Hash();
        postGrade.Add("$GRADE", ym.factoryInfos[factory.grade].GetDisplayName());
        var postMessage = Format.Replace(pre, postGrade);

        StartCoroutine(ShowUpdateResultWindow(Localization.instance.Get("menu_factory_upgrade"), message, postMessage));
    }
	
    public virtual IEnumerator ShowUpdateResultWindow(object title, object message, object postMessage)
    {
        // Locks and hides the buttons right away, one second before the window appears.
        // OnUpdateResultWindowDissapeared makes the matching Unlock.
        Lock();
        HideButton(true);
        yield return new WaitForSeconds(1.0f);
        var ins = SelreriaGUI.InstantiateToParent(this.gameObject, SelreriaGUI.Load(typeof(YRUpdateResultWindow)) as GameObject) ;
        updateResultWindow = ins.GetComponent(typeof(YRUpdateResultWindow)) as YRUpdateResultWindow;
        updateResultWindow.target = this.gameObject;
        updateResultWindow.Show((string)title, (string)message, (string)postMessage);
        SceneController.PushWindow(updateResultWindow);
        EmitConfetti();//紙吹雪
        AudioManager.GetInstance().PlaySE("Complete");
    }

    /// <summary>
    /// Kept in reportWindow, so IsNormalStatus and WaitShippingFever treat it as an open report. No
    /// Lock is taken here, because the WaitFeverMode locks are still in place. Fever mission
    /// progress is reported with the shipped count.
    /// </summary>
    public virtual void ShowFeverResultWindow()
    {
        GameObject obj = SelreriaGUI.Load(typeof(YRFeverResultWindow)) as GameObject;
        GameObject instance = SelreriaGUI.InstantiateToParent(this.gameObject, obj);
        reportWindow = instance.GetComponent(typeof(YRFeverResultWindow)) as YRFeverResultWindow;
        reportWindow.target = this.gameObject;
        reportWindow.Show(feverMoney, feverShippingCount);
        SceneController.PushWindow(reportWindow);
        MissionManager.GetInstance().MakeProgress(MissionType.Fever, new int[]{feverShippingCount});
        MissionManager.GetInstance().Check(MissionType.Fever);
    }

    public virtual void ShowReportWindow(Report report)
    {
        // Paired with the Unlock in OnReportWindowDissapeared.
        Lock();
        HideButton(true);
        GameObject obj = SelreriaGUI.Load(typeof(YRReportWindow)) as GameObject;
        GameObject instance = SelreriaGUI.InstantiateToParent(this.gameObject, obj);
        reportWindow = instance.GetComponent(typeof(YRReportWindow)) as YRReportWindow;
        reportWindow.target = this.gameObject;
        reportWindow.Show(report.value, report.robot);
        SceneController.PushWindow(reportWindow);
    }

    public virtual void OnReportWindowDissapeared()
    {
        reportWindow = null;
        SceneController.PopWindow();
        Unlock();
        ShowButton(false);
    }

    public virtual void OnFeverResultWindowDissapeared()
    {
        // No Unlock here, since ShowFeverResultWindow took no Lock. InActivateFeverMode restores
        // the controls instead.
        if (feverModeState != FeverModeStates.InActive)
        {
            InActivateFeverMode();
        }
        reportWindow = null;
        SceneController.PopWindow();
        ShowButton(false);
    }

    public virtual void OnUpdateResultWindowDissapeared()
    {
        updateResultWindow = null;
        SceneController.PopWindow();
        Unlock();
        ShowButton(false);
        // New events wait until the upgrade window closes, which Start relies on; they run after
        // the Unlock, so the locks of a report or a fever wait stay.
        CheckNewEvent();
    }

    public override void OnAlertDisappeared(YRAlertDialog alert)
    {
        alertDialog = null;
        // Matches the Lock taken when the exit alert opened. An alert blocks Update's exit in
        // Stop, so the same exit check runs here.
        Unlock();
        // 出荷ロボット終了検知
        if (feverModeState == FeverModeStates.Stop && RobotHandler.Count() == 0)
        {
            ExitFeverMode();    
        }
            
    }

    public virtual void OnRobotShipped(Recipe recipe)
    {

        // Outside fever a shipment can reach a milestone. During fever its value at the recipe's
        // design level and the count are added to the totals.
        if (feverModeState == FeverModeStates.InActive)
        {
            CheckShippingFever();
        }
        else
        {
            feverMoney += recipe.GetValue(design.GetLevel(recipe.robotId));
            feverShippingCount += 1;
        }
        UpdateRobotCountLabel();
    }

    public virtual void OnRobotSpawned()
    {

        // Each spawn checks the fever count again, so a wait refused earlier can start now.
        CheckFeverCount();
        UpdateRobotCountLabel();
        NGUITools.PlaySound(spawnSound);
    }

    public virtual void OnNews(Notification notification)
    {
        SceneController.PushNotification(notification);
        // The notification is always queued, but the nejiko news action plays only outside the
        // tutorial.
        if (!TutorialController.IsTutorial("MainTutorial"))
        {
            nejikoController.NewsAction();
        }
    }

    public override void OnMissionCompleted(NotificationCenter.Notification notification)
    {
        Mission mission = notification.data["mission"] as Mission;
        var pre = "notification_mission_complete";
        var number = new Boo.Lang.Hash();
        // The displayed number is missionId + 1, so mission id 0 is shown as 1.
        number.Add("$NUM", (mission.missionId+1)+"");
        var message = Format.Replace(Localization.instance.Get(pre), number);
        OnNews(new SceneController.Notification(message, SceneController.NotificationType.Congratulatory));
    }

}

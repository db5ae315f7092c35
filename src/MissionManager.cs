/*
 * Keeps the mission definitions read from a spreadsheet workbook and checks them against the
 * game's saved mission, factory, machine, design and user data, which it reads from the data
 * managers' singletons. UpdateSpreadsheet fills the missions array, where each mission's position
 * equals its missionId. That id also indexes MissionData.states, and MissionData.current selects
 * the active mission. StartMission selects the active mission, and gameplay code then reports
 * events through MakeProgress. Check completes the mission once its type-specific condition holds.
 * CheckUnlock moves locked missions to unlocked, and GetCompensation pays a finished mission's
 * reward. Any method that indexes missions needs UpdateSpreadsheet or serialized data to have
 * filled the array first.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Replaced as a whole by UpdateSpreadsheet; GetCurrentMission, CheckUnlock and GetCompensation
    /// index it with mission ids, so it must cover every id stored in MissionData.
    /// </summary>
    public Mission[] missions;
    /// <summary>
    /// Set by the first MissionManager whose Awake runs; later copies never overwrite it.
    /// </summary>
    [NonSerialized]
    private static MissionManager instance;

    public MissionManager () {
    }

    [NonSerialized]
    public static int MISSION_COUNT = 45;

    /// <summary>
    /// Returns null until some MissionManager has run Awake.
    /// </summary>
    public static MissionManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Reflects the loaded array, which need not match MISSION_COUNT.
    /// </summary>
    public virtual int GetMissionCount()
    {
        return this.missions.Length;
    }

    /// <summary>
    /// The first instance survives scene loads. A later duplicate destroys its whole GameObject,
    /// including any other components on that object.
    /// </summary>
    public virtual void Awake()
    {
        if (MissionManager.instance == null)
        {
            MissionManager.instance = this;
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
        else
            UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Reads sheet 0 starting at row 3, one mission per row, using 20 columns in a fixed order: id
    /// text, type, title, description, compensation, three unlock robot pairs, shipped total,
    /// machine grade, factory grade, then three completion robot pairs.
    /// </summary>
    public virtual void UpdateSpreadsheet(SpreadsheetWorkbook book)
    {
        UnityScript.Lang.Array missionList = new UnityScript.Lang.Array();
        int count = 0;
        // Counts consecutive rows whose column 0 is non-empty. For example, if rows 3 to 47 are
        // filled and row 48 is blank, count is 45, and any rows after the first blank are ignored.
        while (0 < book.GetString(0, count + 3, 0).Length)
            ++count;
        for (int index = 0; index < count; ++index)
        {
            int row = index + 3;
            int sheet = 0;
            // Each read post-increments column, so every field's cell is set by its position in
            // this sequence; moving or removing one read shifts all later fields.
            int column = 0;
            Mission mission = new Mission();
            // The id is the row's position in the loaded data, not a value from the sheet, so it
            // always matches the mission's index in missions.
            mission.missionId = index;
            mission.localizeId = book.GetString(sheet, row, column++);
            // Unrecognised type text becomes MissionType.None, which IsMissionCompleted treats as
            // already met.
            mission.missionType = MissionManager.MissionTypeWithString(book.GetString(sheet, row, column++));
            mission.title = book.GetString(sheet, row, column++);
            mission.description = book.GetString(sheet, row, column++);
            mission.compensation = book.GetInteger(sheet, row, column++);
            mission.unlockRequirement = new UnlockRequirement();
            // Always three slots, filled even when the cells are blank. Empty slots are told apart
            // later through IsEmpty, and MakeProgress assumes exactly three.
            mission.unlockRequirement.robotRequirements = new RobotRequirement[3];
            mission.unlockRequirement.robotRequirements[0] = new RobotRequirement();
            mission.unlockRequirement.robotRequirements[0].robotResourceId = book.GetString(sheet, row, column++);
            mission.unlockRequirement.robotRequirements[0].quantity = book.GetInteger(sheet, row, column++);
            mission.unlockRequirement.robotRequirements[1] = new RobotRequirement();
            mission.unlockRequirement.robotRequirements[1].robotResourceId = book.GetString(sheet, row, column++);
            mission.unlockRequirement.robotRequirements[1].quantity = book.GetInteger(sheet, row, column++);
            mission.unlockRequirement.robotRequirements[2] = new RobotRequirement();
            mission.unlockRequirement.robotRequirements[2].robotResourceId = book.GetString(sheet, row, column++);
            mission.unlockRequirement.robotRequirements[2].quantity = book.GetInteger(sheet, row, column++);
            mission.unlockRequirement.totalShippedQuantity = book.GetInteger(sheet, row, column++);
            mission.unlockRequirement.machineGrade = book.GetInteger(sheet, row, column++);
            mission.unlockRequirement.factoryGrade = book.GetInteger(sheet, row, column++);
            mission.completeRequirement = new CompleteRequirement();
            mission.completeRequirement.robotRequirements = new RobotRequirement[3];
            mission.completeRequirement.robotRequirements[0] = new RobotRequirement();
            mission.completeRequirement.robotRequirements[1] = new RobotRequirement();
            mission.completeRequirement.robotRequirements[2] = new RobotRequirement();
            mission.completeRequirement.robotRequirements[0].robotResourceId = book.GetString(sheet, row, column++);
            mission.completeRequirement.robotRequirements[0].quantity = book.GetInteger(sheet, row, column++);
            mission.completeRequirement.robotRequirements[1].robotResourceId = book.GetString(sheet, row, column++);
            mission.completeRequirement.robotRequirements[1].quantity = book.GetInteger(sheet, row, column++);
            mission.completeRequirement.robotRequirements[2].robotResourceId = book.GetString(sheet, row, column++);
            mission.completeRequirement.robotRequirements[2].quantity = book.GetInteger(sheet, row, column++);
            missionList.Add((object) mission);
        }
        // The previous missions array is discarded; when no data row is found, count is 0 and the
        // result is an empty array.
        this.missions = (Mission[]) missionList.ToBuiltin(typeof (Mission));
        Debug.Log(count + " missions create");
    }

    /// <summary>
    /// Exact, case-sensitive comparison; any other text, including null, yields None.
    /// </summary>
    public static MissionType MissionTypeWithString(string missionType)
    {
        MissionType missionType1 = MissionType.None;
        string str = missionType;
        if (str == "Pool")
            missionType1 = MissionType.Pool;
        else if (str == "Ship")
            missionType1 = MissionType.Ship;
        else if (str == "Slot3")
            missionType1 = MissionType.Slot3;
        else if (str == "Material")
            missionType1 = MissionType.Material;
        else if (str == "PoolExt")
            missionType1 = MissionType.PoolExt;
        else if (str == "View")
            missionType1 = MissionType.View;
        else if (str == "SNS")
            missionType1 = MissionType.SNS;
        else if (str == "Fuel")
            missionType1 = MissionType.Fuel;
        else if (str == "ShipExt")
            missionType1 = MissionType.ShipExt;
        else if (str == "Fever")
            missionType1 = MissionType.Fever;
        else if (str == "PoolExt2")
            missionType1 = MissionType.PoolExt2;
        return missionType1;
    }

    /// <summary>
    /// A current value of -1 means no active mission; any other value is used directly as an index
    /// into missions.
    /// </summary>
    public virtual Mission GetCurrentMission()
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        if (data.current != -1)
            return this.missions[data.current];
        else
            return (Mission) null;
    }

    public virtual MissionType GetCurrentMissionType()
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        if (data.current != -1)
            return this.missions[data.current].missionType;
        else
            return MissionType.None;
    }

    /// <summary>
    /// Returns true only when a mission is active, its type equals the reported type and its
    /// condition holds. In that case CompleteMission has already run, saved and notified.
    /// </summary>
    public virtual bool Check(MissionType type)
    {
        MissionManager missionManager = this;
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        Mission currentMission = this.GetCurrentMission();
        if (currentMission == null || type != currentMission.missionType || !missionManager.IsMissionCompleted(currentMission))
            return false;
        missionManager.CompleteMission();
        return true;
    }

    /// <summary>
    /// Evaluates the active mission's completion condition from live factory, machine and
    /// mission-progress data, with a different rule for each mission type.
    /// </summary>
    private bool IsMissionCompleted(Mission mission)
    {
        FactoryData factoryData = ((DataManager) FactoryDataManager.GetInstance()).GetData() as FactoryData;
        MissionData missionData = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        MachineData machineData = ((DataManager) MachineDataManager.GetInstance()).GetData() as MachineData;
        RobotRequirement robotRequirement = (RobotRequirement) null;
        CompleteRequirement completeRequirement = mission.completeRequirement;
        MissionType missionType = mission.missionType;
        // Pool needs an exact match: each non-empty slot's robot count must equal its quantity,
        // and the factory total must equal their sum. For example, A×2 and B×1 require exactly 2
        // A, 1 B and 3 robots in total.
        if (missionType == MissionType.Pool)
        {
            int total = 0;
            foreach (RobotRequirement requirement in completeRequirement.robotRequirements)
            {
                robotRequirement = requirement;
                if (!robotRequirement.IsEmpty())
                {
                    if (factoryData.robots[robotRequirement.GetRobotId()] != robotRequirement.quantity)
                        return false;
                    total += robotRequirement.quantity;
                }
            }
            if (factoryData.RobotCount() != total)
                return false;
        }
        else if (missionType == MissionType.Ship)
        {
            int index = 0;
            // Each non-empty slot's counter, raised by MakeProgress for Ship, must reach its
            // quantity; the loop stops at the shorter of the two arrays.
            while (index < missionData.progress.Length && index < completeRequirement.robotRequirements.Length)
            {
                robotRequirement = completeRequirement.robotRequirements[index];
                if (!robotRequirement.IsEmpty() && missionData.progress[index] < robotRequirement.quantity)
                    return false;
                ++index;
            }
        }
        else if (missionType == MissionType.Slot3)
        {
            // All three material slots must hold the same value, and that value must not be -1.
            if (machineData.material1 == -1 || machineData.material1 != machineData.material2 || machineData.material1 != machineData.material3)
                return false;
        }
        else if (missionType == MissionType.Material)
        {
            // Passes when any one of the three material slots holds 2.
            if (machineData.material1 != 2 && machineData.material2 != 2 && machineData.material3 != 2)
                return false;
        }
        else if (missionType == MissionType.PoolExt)
        {
            // At least 15 robots, and no robot index may have more than one.
            if (factoryData.RobotCount() < 15)
                return false;
            for (int index = 0; index < factoryData.robots.Length; ++index)
            {
                if (factoryData.robots[index] > 1)
                    return false;
            }
        }
        else if (missionType == MissionType.PoolExt2)
        {
            // Same rule as PoolExt, but needs at least 20 robots.
            if (factoryData.RobotCount() < 20)
                return false;
            for (int index = 0; index < factoryData.robots.Length; ++index)
            {
                if (factoryData.robots[index] > 1)
                    return false;
            }
        }
        else if (missionType == MissionType.Fuel)
        {
            // progress[0] is set to 1 by MakeProgress when the machine's fuel equals 1.
            if (missionData.progress[0] < 1)
                return false;
        }
        else if (missionType == MissionType.ShipExt)
        {
            // progress[1] is the run length that MakeProgress keeps for ShipExt, so five
            // consecutive shipments of the same robot are needed.
            if (missionData.progress[1] < 5)
                return false;
        }
        else if (missionType == MissionType.Fever)
        {
            if (missionData.progress[0] < 100)
                return false;
        }
        // Types with no branch above, including View, SNS and None, count as complete as soon as
        // they are checked.
        return true;
    }

    /// <summary>
    /// Tests every mission whose state is 0; each one that passes is unlocked and announced with
    /// OnMissionUnlocked, carrying the mission under "mission". This method calls no Save.
    /// </summary>
    public virtual void CheckUnlock()
    {
        MissionManager missionManager = this;
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        for (int index = 0; index < this.missions.Length; ++index)
        {
            if (data.states[index] == 0 && missionManager.IsMissionUnlocked(this.missions[index]))
            {
                data.Unlock(index);
                NotificationCenter defaultCenter = NotificationCenter.DefaultCenter;
                MissionManager missionManager1 = this;
                string name = "OnMissionUnlocked";
                Hash hash = new Hash();
                hash.Add((object) "mission", (object) this.missions[index]);
                Hashtable userInfo = (Hashtable) hash;
                defaultCenter.PostNotification((Component) missionManager1, name, userInfo);
            }
        }
    }

    /// <summary>
    /// Fails if the shipped total, machine grade or factory grade is below the thresholds. It also
    /// fails if the player lacks the design for any completion robot, or has shipped fewer of any
    /// unlock robot than required.
    /// </summary>
    private bool IsMissionUnlocked(Mission mission)
    {
        DesignData designData = ((DataManager) DesignDataManager.GetInstance()).GetData() as DesignData;
        MachineData machineData = ((DataManager) MachineDataManager.GetInstance()).GetData() as MachineData;
        FactoryData factoryData = ((DataManager) FactoryDataManager.GetInstance()).GetData() as FactoryData;
        UnlockRequirement unlockRequirement = mission.unlockRequirement;
        CompleteRequirement completeRequirement = mission.completeRequirement;
        if (designData.totalShippedQuantity < unlockRequirement.totalShippedQuantity || machineData.grade < unlockRequirement.machineGrade || factoryData.grade < unlockRequirement.factoryGrade)
            return false;
        foreach (RobotRequirement robotRequirement in completeRequirement.robotRequirements)
        {
            if (!robotRequirement.IsEmpty() && !designData.IsHavingDesign(robotRequirement.GetRobotId()))
                return false;
        }
        foreach (RobotRequirement robotRequirement in unlockRequirement.robotRequirements)
        {
            if (!robotRequirement.IsEmpty() && designData.shippedQuantites[robotRequirement.GetRobotId()] < robotRequirement.quantity)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true whenever the active mission's type matches, even for types with no case below,
    /// where no progress changes.
    /// </summary>
    public virtual bool MakeProgress(MissionType type, UnityScript.Lang.Array parameter)
    {
        FactoryData factoryData = ((DataManager) FactoryDataManager.GetInstance()).GetData() as FactoryData;
        MissionData missionData = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        Mission currentMission = this.GetCurrentMission();
        if (currentMission == null || currentMission.missionType != type)
            return false;
        CompleteRequirement completeRequirement = currentMission.completeRequirement;
        Recipe recipe = (Recipe) null;
        switch (currentMission.missionType)
        {
            case MissionType.Ship:
                // parameter[0] must be a Recipe. Every slot whose resource id matches gains 1, so
                // two slots naming the same robot both advance.
                recipe = parameter[0] as Recipe;
                for (int index = 0; index < 3; ++index)
                {
                    if (completeRequirement.robotRequirements[index].robotResourceId == recipe.robotResourceId)
                        missionData.MakeProgress(index, 1);
                }
                break;
            case MissionType.Fuel:
                // Progress is cleared first, so it reflects only the fuel value at this call: 1
                // when fuel equals 1, otherwise 0.
                missionData.ResetProgress();
                if ((((DataManager) MachineDataManager.GetInstance()).GetData() as MachineData).fuel == 1)
                    missionData.SetProgress(0, 1);
                break;
            case MissionType.ShipExt:
                recipe = parameter[0] as Recipe;
                // progress[0] holds the last shipped robot id and progress[1] the run length. For
                // example, shipping 7, then 7, then 9 gives (7,1), then (7,2), then (9,1).
                if (missionData.progress[1] == 0)
                {
                    missionData.SetProgress(0, recipe.robotId);
                    missionData.SetProgress(1, 1);
                }
                else if (missionData.progress[0] == recipe.robotId)
                {
                    missionData.MakeProgress(1, 1);
                }
                else
                {
                    missionData.SetProgress(0, recipe.robotId);
                    missionData.SetProgress(1, 1);
                }
                break;
            case MissionType.Fever:
                // parameter[0] must be a boxed int. It overwrites progress[0] rather than adding
                // to it.
                int feverValue = RuntimeServices.UnboxInt32(parameter[0]);
                missionData.SetProgress(0, feverValue);
                break;
        }
        return true;
    }

    /// <summary>
    /// Does nothing when no mission is active. Otherwise it logs the analytics event with the id as
    /// text, marks the mission complete and saves before posting OnMissionCompleted.
    /// </summary>
    private void CompleteMission()
    {
        Mission currentMission = this.GetCurrentMission();
        if (currentMission == null)
            return;
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        UserData userData = ((DataManager) UserDataManager.GetInstance()).GetData() as UserData;
        Hash parameters = new Hash();
        parameters.Add((object) "mission_id", (object) (string.Empty + currentMission.missionId));
        FlurryManager.logEvent("Mission Complete", (Hashtable) parameters);
        data.Complete();
        MissionDataManager.GetInstance().Save();
        NotificationCenter defaultCenter = NotificationCenter.DefaultCenter;
        MissionManager missionManager = this;
        string name = "OnMissionCompleted";
        Hash hash = new Hash();
        hash.Add((object) "mission", (object) currentMission);
        Hashtable userInfo = (Hashtable) hash;
        defaultCenter.PostNotification((Component) missionManager, name, userInfo);
    }

    /// <summary>
    /// Returns null when no mission is active, otherwise the progress array held by MissionData.
    /// </summary>
    public virtual int[] GetProgress()
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        Mission currentMission = this.GetCurrentMission();
        if (currentMission == null)
            return (int[]) null;
        else
            return data.progress;
    }

    /// <summary>
    /// The mission data is saved before the "Mission Start" event is logged.
    /// </summary>
    public virtual void StartMission(int missionId)
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        data.Start(missionId);
        MissionDataManager.GetInstance().Save();
        Hash parameters = new Hash();
        parameters.Add((object) "mission_id", (object) (string.Empty + missionId));
        FlurryManager.logEvent("Mission Start", (Hashtable) parameters);
    }

    /// <summary>
    /// The logged id is read from current before Retire runs, then the data is saved.
    /// </summary>
    public virtual void RetireMission()
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        Hash parameters = new Hash();
        parameters.Add((object) "mission_id", (object) (string.Empty + data.current));
        FlurryManager.logEvent("Mission Retire", (Hashtable) parameters);
        data.Retire();
        MissionDataManager.GetInstance().Save();
    }

    /// <summary>
    /// Saves only when MissionData.Check accepts the id.
    /// </summary>
    public virtual bool CheckMission(int missionId)
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        if (!data.Check(missionId))
            return false;
        MissionDataManager.GetInstance().Save();
        return true;
    }

    /// <summary>
    /// State 4 is the only state in which GetCompensation pays out.
    /// </summary>
    public virtual bool IsNotGetCompensation(int missionId)
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        return data.states[missionId] == 4;
    }

    /// <summary>
    /// In any state other than 4 this does nothing. Otherwise it adds the mission's compensation to
    /// the user's money, calls Done and saves both data sets, then posts OnMoneyIncreased. The
    /// receipt text is the localized label followed by the amount and "G".
    /// </summary>
    public virtual void GetCompensation(int missionId)
    {
        MissionData data = ((DataManager) MissionDataManager.GetInstance()).GetData() as MissionData;
        UserData userData = ((DataManager) UserDataManager.GetInstance()).GetData() as UserData;
        if (data.states[missionId] != 4)
            return;
        userData.IncreaseMoney(this.missions[missionId].compensation);
        data.Done(missionId);
        UserDataManager.GetInstance().Save();
        MissionDataManager.GetInstance().Save();
        Mission mission = this.missions[missionId];
        YRInfomationPanel.Receipt receipt = new YRInfomationPanel.Receipt(Localization.instance.Get("mission_conpensasion_receipt") + " " + mission.compensation + "G", mission.compensation, 0);
        NotificationCenter defaultCenter = NotificationCenter.DefaultCenter;
        MissionManager missionManager = this;
        string name = "OnMoneyIncreased";
        Hash hash = new Hash();
        hash.Add((object) "receipt", (object) receipt);
        Hashtable userInfo = (Hashtable) hash;
        defaultCenter.PostNotification((Component) missionManager, name, userInfo);
    }
}

using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void EveryManagerSavesToPlayerPrefsAndLoadsBackTheSameData()
	{
		var when = new DateTime(2013, 4, 5, 6, 7, 8);
		var user = new UserData { money = 1234, fever7777 = true, preShippingFever = true, today = when, missionComplete = true };
		user.reportMoney[6] = 9;
		user.reportShip[0] = 3;
		var design = new DesignData { totalShippedQuantity = 7 };
		design.shippedQuantites[29] = 7;
		design.possessions[3] = design.checkDesign[3] = design.shippingBadge[4] = design.unifyBadge[5] = true;
		design.checkShippingBadge[4] = design.checkUnifyBadge[29] = true;
		var machine = new MachineData {
			isRunning = true, grade = 5, fuel = 1, material1 = 2, material3 = 4,
			remainingFuel = 1.5f, creationInterval = 0.25f, suspendedTime = when, feverCount = 120,
		};
		var factory = new FactoryData { grade = 2 };
		factory.robots[29] = 4;
		var mission = new MissionData();
		mission.Start(7);
		mission.MakeProgress(1, 3);
		mission.doneDates[2] = "2013/4/5 6:7";
		DataManager[] managers = {
			UserDataManager.GetInstance(), DesignDataManager.GetInstance(), MachineDataManager.GetInstance(),
			FactoryDataManager.GetInstance(), MissionDataManager.GetInstance(),
		};
		object[] saved = { user, design, machine, factory, mission };
		DataManager.IgnoreFlag(false);
		for (int i = 0; i < managers.Length; i++) {
			managers[i].SetData(saved[i]);
			Assert.True(managers[i].Save());
		}
		Engine.Start("None");	// reads PlayerPrefs back from the save folder (there is no such scene)
		for (int i = 0; i < managers.Length; i++) {
			object loaded = Activator.CreateInstance(saved[i].GetType());
			managers[i].SetData(loaded);
			Assert.True(managers[i].Load());
			foreach (FieldInfo f in loaded.GetType().GetFields())
				Assert.Equal(f.GetValue(saved[i]), f.GetValue(loaded));
		}
	}

	[Fact]
	public void LoadFitsSavedArraysToTheCurrentLength()
	{
		PlayerPrefsX.SetIntArray("FactoryData_robots", new[] { 3, 5 });
		PlayerPrefsX.SetIntArray("MissionData_progress", new[] { 1, 2, 3, 4 });
		FactoryData f = World.Factory();
		MissionData m = World.Missions();
		FactoryDataManager.GetInstance().Load();
		MissionDataManager.GetInstance().Load();
		var robots = new int[SelreriaManager.ROBOT_VARIETY];
		robots[0] = 3;
		robots[1] = 5;
		Assert.Equal(robots, f.robots);
		Assert.Equal(new[] { 1, 2, 3 }, m.progress);
	}

	[Fact]
	public void LoadKeepsTheDefaultDateWhenNoneIsSaved()
	{
		PlayerPrefs.SetString("UserData_today", "");
		PlayerPrefs.SetString("MachineData_suspendedTime", "");
		var user = new UserData();
		DateTime today = user.today;
		UserDataManager.GetInstance().SetData(user);
		Assert.True(UserDataManager.GetInstance().Load());
		Assert.Equal(today, user.today);
		MachineData m = World.Machine();
		DateTime suspended = m.suspendedTime;
		Assert.True(MachineDataManager.GetInstance().Load());
		Assert.Equal(suspended, m.suspendedTime);
	}

	[Fact]
	public void MoneyIsCappedAndNeverGoesBelowZero()
	{
		var u = new UserData();
		u.IncreaseMoney(50);
		Assert.Equal(150, u.money);
		Assert.False(u.DecreaseMoney(151));
		Assert.Equal(150, u.money);
		Assert.True(u.DecreaseMoney(150));
		Assert.Equal(0, u.money);
		u.IncreaseMoney(UserData.MAX_MONEY + 1);
		Assert.Equal(9999999, u.money);
	}

	[Fact]
	public void MachineGradeStopsAt7AndFactoryGradeAt2()
	{
		var m = new MachineData();
		var f = new FactoryData();
		for (int i = 0; i < 10; i++) {
			m.Upgrade();
			f.Upgrade();
		}
		Assert.Equal(7, m.grade);
		Assert.Equal(2, f.grade);
	}

	[Fact]
	public void MissionStatesMoveLockedUnlockedCheckedRunningCompleteDone()
	{
		var d = new MissionData();
		Assert.False(d.Check(1));
		d.Unlock(1);
		Assert.Equal(1, d.states[1]);
		Assert.True(d.Check(1));
		Assert.False(d.Check(1));
		d.Start(1);
		d.MakeProgress(0, 4);
		d.Start(0);	// retires mission 1
		Assert.Equal(new[] { 3, 2 }, d.states[..2]);
		Assert.Equal(0, d.current);
		Assert.Equal(new int[3], d.progress);
		d.MakeProgress(0, 4);
		d.Complete();
		Assert.Equal(4, d.states[0]);
		Assert.Equal(-1, d.current);
		Assert.NotEmpty(d.doneDates[0]);
		Assert.Equal(new int[3], d.progress);
		d.Done(0);
		Assert.Equal(5, d.states[0]);
		d.Start(1);
		d.Retire();
		Assert.Equal(2, d.states[1]);
		Assert.Equal(-1, d.current);
	}
}

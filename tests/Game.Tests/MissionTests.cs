using System;
using Xunit;
using Progress = UnityScript.Lang.Array;

public class MissionTests
{
	static void Ship(MissionManager mm, MissionType type, string id)
	{
		mm.MakeProgress(type, new Progress { SelreriaManager.GetInstance().masterRecipeBook.GetRecipe(id) });
	}

	[Fact]
	public void ViewAndSnsCompleteAtOnceButOnlyAsTheRunningMissionOfTheCalledType()
	{
		foreach (MissionType type in new[] { MissionType.View, MissionType.SNS }) {
			MissionManager mm = World.Begin(type);
			Assert.False(mm.Check(MissionType.Pool));
			Assert.True(mm.Check(type));
			Assert.Equal(4, ((MissionData)MissionDataManager.GetInstance().GetData()).states[0]);
			Assert.False(mm.Check(type));
		}
	}

	[Fact]
	public void PoolNeedsExactlyTheListedRobotsAndNoOthers()
	{
		FactoryData f = World.Factory();
		MissionManager mm = World.Begin(MissionType.Pool, ("R1", 3), ("R2", 2));
		f.robots[1] = 3;
		f.robots[2] = 1;
		Assert.False(mm.Check(MissionType.Pool));
		f.robots[2] = 3;
		Assert.False(mm.Check(MissionType.Pool));
		f.robots[2] = 2;
		f.robots[7] = 1;
		Assert.False(mm.Check(MissionType.Pool));
		f.robots[7] = 0;
		Assert.True(mm.Check(MissionType.Pool));
	}

	[Fact]
	public void ShipNeedsEachRequiredQuantityShipped()
	{
		MissionManager mm = World.Begin(MissionType.Ship, ("R1", 2), ("R2", 1));
		foreach (string id in new[] { "R1", "R2", "R3", "R3" }) Ship(mm, MissionType.Ship, id);
		Assert.False(mm.Check(MissionType.Ship));
		Ship(mm, MissionType.Ship, "R1");
		Assert.True(mm.Check(MissionType.Ship));
	}

	[Fact]
	public void Slot3NeedsThreeIdenticalMaterials()
	{
		MachineData m = World.Machine();
		MissionManager mm = World.Begin(MissionType.Slot3);
		Assert.False(mm.Check(MissionType.Slot3));	// three empty slots
		m.material1 = m.material2 = 3;
		m.material3 = 2;
		Assert.False(mm.Check(MissionType.Slot3));
		m.material3 = 3;
		Assert.True(mm.Check(MissionType.Slot3));
	}

	[Fact]
	public void MaterialNeedsMaterial2InAnySlot()
	{
		MachineData m = World.Machine();
		MissionManager mm = World.Begin(MissionType.Material);
		m.material1 = 0;
		m.material2 = 1;
		m.material3 = 3;
		Assert.False(mm.Check(MissionType.Material));
		m.material3 = 2;
		Assert.True(mm.Check(MissionType.Material));
	}

	[Fact]
	public void PoolExtNeeds15AndPoolExt2Needs20RobotsAllDistinct()
	{
		FactoryData f = World.Factory();
		for (int i = 0; i < 14; i++) f.robots[i] = 1;
		MissionManager mm = World.Begin(MissionType.PoolExt);
		Assert.False(mm.Check(MissionType.PoolExt));
		f.robots[0] = 2;
		Assert.False(mm.Check(MissionType.PoolExt));	// 15, one twice
		f.robots[0] = 1;
		f.robots[14] = 1;
		Assert.True(mm.Check(MissionType.PoolExt));
		for (int i = 15; i < 19; i++) f.robots[i] = 1;
		mm = World.Begin(MissionType.PoolExt2);
		Assert.False(mm.Check(MissionType.PoolExt2));
		f.robots[19] = 1;
		Assert.True(mm.Check(MissionType.PoolExt2));
	}

	[Fact]
	public void FuelNeedsFuel1AtTheLastProgress()
	{
		MachineData m = World.Machine();
		MissionManager mm = World.Begin(MissionType.Fuel);
		m.fuel = 1;
		mm.MakeProgress(MissionType.Fuel, new Progress());
		m.fuel = 0;
		mm.MakeProgress(MissionType.Fuel, new Progress());
		Assert.False(mm.Check(MissionType.Fuel));
		m.fuel = 1;
		mm.MakeProgress(MissionType.Fuel, new Progress());
		Assert.True(mm.Check(MissionType.Fuel));
	}

	[Fact]
	public void ShipExtNeedsARunOfFiveOfOneRobot()
	{
		MissionManager mm = World.Begin(MissionType.ShipExt);
		foreach (string id in new[] { "R1", "R1", "R2", "R2", "R2", "R2" }) Ship(mm, MissionType.ShipExt, id);
		Assert.False(mm.Check(MissionType.ShipExt));
		Ship(mm, MissionType.ShipExt, "R2");
		Assert.True(mm.Check(MissionType.ShipExt));
	}

	[Fact]
	public void FeverNeedsALastReportedValueOf100()
	{
		MissionManager mm = World.Begin(MissionType.Fever);
		mm.MakeProgress(MissionType.Fever, new Progress { 60 });
		mm.MakeProgress(MissionType.Fever, new Progress { 50 });
		Assert.False(mm.Check(MissionType.Fever));
		mm.MakeProgress(MissionType.Fever, new Progress { 99 });
		Assert.False(mm.Check(MissionType.Fever));
		mm.MakeProgress(MissionType.Fever, new Progress { 100 });
		Assert.True(mm.Check(MissionType.Fever));
	}

	[Fact]
	public void CheckUnlockOpensALockedMissionOnlyWhenEveryThresholdIsMet()
	{
		Mission mission = World.Mission(MissionType.Pool, ("R2", 1));
		mission.unlockRequirement = new UnlockRequirement {
			robotRequirements = World.Reqs(("R1", 3)), totalShippedQuantity = 10, machineGrade = 2, factoryGrade = 1,
		};
		MissionManager mm = MissionManager.GetInstance();
		mm.missions = new[] { mission, mission };	// mission 0 starts in state 2
		MissionData data = World.Missions();
		DesignData d = World.Design();
		MachineData m = World.Machine();
		FactoryData f = World.Factory();
		Action meet = () => {
			d.totalShippedQuantity = 10;
			d.shippedQuantites[1] = 3;
			d.possessions[2] = true;
			m.grade = 2;
			f.grade = 1;
		};
		Action[] misses = {
			() => d.totalShippedQuantity = 9, () => d.shippedQuantites[1] = 2, () => d.possessions[2] = false,
			() => m.grade = 1, () => f.grade = 0,
		};
		foreach (Action miss in misses) {
			meet();
			miss();
			mm.CheckUnlock();
			Assert.Equal(0, data.states[1]);
		}
		meet();
		mm.CheckUnlock();
		Assert.Equal(new[] { 2, 1 }, data.states[..2]);
	}
}

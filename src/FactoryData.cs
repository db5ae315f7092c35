/*
 * Stores the factory as a stock count per robot id plus a grade that Upgrade raises by one up to
 * 2; RemoveRobot refuses to take a count below zero.
 */
using UnityEngine;

[System.Serializable]
public class FactoryData {
	public int[] robots;
	public int   grade;
	
	public FactoryData()
	{
		robots = new int[ SelreriaManager.ROBOT_VARIETY ];
	}
	
	public virtual void AddRobot( int robotId )
	{
		robots[robotId]++;
	}
	
	public virtual bool RemoveRobot( int robotId )
	{
		if( robots[robotId] > 0 ) {
			robots[robotId]--;
			return true;
		} else {
			return false;
		}
	}
	
	public virtual int RobotCount()
	{
		int count = 0;
		for( int i = 0; i < robots.Length; i++ ) {
			count += robots[i];
		}
		
		return count;
	}
	
	public virtual void Upgrade()
	{
		if( grade == 2 ) return;
		grade++;
	}
}

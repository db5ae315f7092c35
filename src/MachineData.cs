/*
 * Holds the machine's saved state: the chosen fuel and up to three materials, with -1 meaning none
 * chosen, a grade that Upgrade caps at 7, timing values, and a fever counter that DrawFeverCount
 * sets randomly.
 */
using UnityEngine;

[System.Serializable]
public class MachineData
{
	public bool  isRunning;
	public int   grade;
	
	public int   fuel;
	public int   material1;
	public int   material2;
	public int   material3;
	
	public float remainingFuel;
	
	public float creationInterval;
	
	public System.DateTime suspendedTime;

	public int   feverCount;
	public float feverFuel;

	public MachineData()
	{
		suspendedTime = System.DateTime.Now;
		
		feverCount = 25;
		fuel      = -1;
		material1 = -1;
		material2 = -1;
		material3 = -1;
	}
	
	public virtual void Suspend()
	{
		suspendedTime = System.DateTime.Now;
	}
	
	/// <summary>
	/// Counts how many slots hold each material id; for example, material1=2, material2=2,
	/// material3=-1 gives ms[2]==2. Ids must be below 6.
	/// </summary>
	public virtual int[] MaterialArray()
	{
		int[] ms = new int[6];
		
		if( material1 != -1 ) ms[material1]++;
		if( material2 != -1 ) ms[material2]++;
		if( material3 != -1 ) ms[material3]++;
		
		return ms;
	}
	
	public virtual void Upgrade()
	{
		if( grade == 7 ) return;
		grade++;
	}
	
	public virtual void SetFeverCount( int rest )
	{
		feverCount = rest;
	}
	
	public virtual void DecreaseFeverCount()
	{
		feverCount--;
	}
	
	public virtual void DrawFeverCount()
	{
		feverCount = Random.Range( 100, 150 );		
	}
}

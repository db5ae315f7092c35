/*
 * Tracks each mission as an int state code, a completion time string for each mission, the current
 * mission index (-1 for none) and three progress counters. Start, Complete and Retire move the
 * current mission between codes and reset progress. Mission 0 begins at code 2.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MissionData
{
	public int[]    states;
	public string[] doneDates;
	public int      current;
	public int[]    progress;
	public MissionData()
	{
		states   = new int[ MissionManager.MISSION_COUNT ];
		doneDates = new string[ MissionManager.MISSION_COUNT ];
		
		progress = new int[3];
		current = -1;
		
		states[0] = 2;
	}
	
	public virtual void Unlock( int index )
	{
		states[index] = 1;
	}
	
	/// <summary>
	/// Moves a mission from code 1 to 2, returning true only when it was at 1; any other state is
	/// left alone.
	/// </summary>
	public virtual bool Check( int index )
	{
		if( states[index] == 1 ) {
			states[index] = 2;
			return true;
		}
		return false;
	}

	public virtual void Start( int index )
	{
		// Retire first returns any previous current mission to code 2, so only one mission is at
		// code 3 at a time.
		Retire();
		current = index;
		ResetProgress();
		states[current] = 3;
	}

	/// <summary>
	/// Needs a current mission: with current at -1, the array index throws.
	/// </summary>
	public virtual void Complete()
	{
		states[current] = 4;
			
		DateTime now = DateTime.Now;
		doneDates[current] = now.Year + "/" +
				       		 now.Month + "/" + 
				       		 now.Day + " " + 
				       		 now.Hour + ":" +
				       		 now.Minute;
				       		 
		current = -1;
		
		ResetProgress();
	}
	
	public virtual void Done( int index )
	{
		states[index] = 5;
	}

	public virtual void Retire()
	{
		if( current != -1 ) states[current] = 2;
		ResetProgress();
		current = -1;
	}
	
	public virtual bool IsNotChecked()
	{
		for(int i =0; i < states.Length; i++) {
			if( states[i] == 1 ) return true;
			if( states[i] == 4 ) return true;
		}
		
		return false;
	}
	
	public virtual void ResetProgress()
	{
		for(int i =0; i < progress.Length; i++) progress[i] = 0;
	}
	
	public virtual void MakeProgress( int index, int prog )
	{
		progress[index] += prog;
	}
	public virtual void SetProgress( int index, int prog )
	{
		progress[index] = prog;
	}
	
	public virtual bool IsComplete()
	{
		for(int i =0; i < states.Length; i++) {
			if( (states[i] != 4) && (states[i] != 5) ) return false;
		}
		return true;
	}
}

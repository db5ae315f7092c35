/*
 * Saved player wallet and daily history. Money starts at 100 and is capped at MAX_MONEY, and
 * reportMoney and reportShip hold seven days with index 0 as today, which ReportManager shifts as
 * days pass.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UserData
{
	public int money;
	
	public bool feverAnnouncementShowed;

	public bool preShippingFever;

	public bool fever777;
	public bool fever7777;
	public bool fever77777;
	
	public int[]    reportMoney;
	public int[]    reportShip;
	public DateTime today;
	
	public bool designComplete;
	public bool missionComplete;
	
	public UserData()
	{
		money = 100;
		today = DateTime.Today;
		
		reportMoney = new int[7];
		reportShip  = new int[7];
	}
	
	public static int MAX_MONEY = 9999999;

	public virtual void IncreaseMoney( int _money )
	{
		// Adding past the cap clamps; for example, 9999990 + 20 gives 9999999.
		money += _money;
		if( money > MAX_MONEY ) {
			money = MAX_MONEY;
		}
	}
	
	// Return true if successfully decreased.
	public virtual bool DecreaseMoney( int _money )
	{
		if( CheckDecreaseMoney( _money ) ) {
			money -= _money;
			return true;
		} else {
			return false;
		}
	}
	
	// Return true if money would not become negative.
	public virtual bool CheckDecreaseMoney( int _money )
	{
		// Spending exactly the balance is allowed: money 50 with cost 50 leaves 0.
		if( money - _money < 0 ) {
			return false;
		} else {
			return true;
		}
	}
	
	public virtual void RobotShipedToday( int value )
	{
		reportMoney[0] += value;
		reportShip[0]++;
	}

	/// <summary>
	/// Moves each day one slot older and empties today; the value in the last slot is dropped.
	/// </summary>
	public virtual void ShiftReportMoney()
	{
		for( int i = reportMoney.Length - 1; i > 0; i-- )
			reportMoney[i] = reportMoney[i-1];
		reportMoney[0] = 0;
	}

	public virtual void ShiftReportShip()
	{
		for( int i = reportShip.Length - 1; i > 0; i-- )
			reportShip[i] = reportShip[i-1];
		reportShip[0] = 0;
	}
	
	/// <summary>
	/// Reverse of the shift: each slot takes the next slot's value, so today's value is lost and
	/// the last slot becomes 0.
	/// </summary>
	public virtual void UnShiftReportMoney()
	{
		for( int i = 0; i < reportMoney.Length-1; i++ )
			reportMoney[i] = reportMoney[i+1];
		reportMoney[reportMoney.Length-1] = 0;
	}

	public virtual void UnShiftReportShip()
	{
		for( int i = 0; i < reportShip.Length-1; i++ )
			reportShip[i] = reportShip[i+1];
		reportShip[reportShip.Length-1] = 0;
	}
	
	public virtual void CompleteDesign()
	{
		designComplete = true;
	}

	public virtual void CompleteMission()
	{
		missionComplete = true;
	}
}

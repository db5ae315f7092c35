/*
 * Keeps the seven-slot report history in UserData in step with the calendar. Check compares the
 * stored day with today and shifts the money and ship arrays by the days that have passed, while
 * RobotShipped adds to today's slot.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ReportManager
{
	UserData userData;
	
	public ReportManager()
	{
		userData = ((DataManager)UserDataManager.GetInstance()).GetData() as UserData;
	}
	
	public virtual void Check()
	{
		DateTime today = Today();
		if( userData.today != today ) {
			// If the stored day is three days ago, lastLogin is 3 and the arrays shift three
			// times. Gaps are clamped to 7, which clears every slot. A negative gap, from a clock
			// set back, unshifts instead.
			TimeSpan span = today - userData.today;
			int lastLogin =  span.Days;
			Debug.Log( "last login : " + lastLogin + "days ago" );
			if( lastLogin == 1 ) {
				if(userData.reportShip[0] != 0) SceneController.currentSceneController.SendMessage( "ShowReportWindow", new Report( today, userData.reportShip[0], userData.reportMoney[0] ), SendMessageOptions.DontRequireReceiver );
			}
			if( lastLogin > 0 ) {
				if( lastLogin > 7 ) lastLogin = 7;
				for( int i = 0; i < lastLogin; i++ ) {
					userData.ShiftReportMoney();
					userData.ShiftReportShip();
				}
			} else if( lastLogin < 0 ) {
				if( lastLogin < -7 ) lastLogin = -7;
				for( int j = 0; j > lastLogin; j-- ) {
					userData.UnShiftReportMoney();
					userData.UnShiftReportShip();
				}
			}
			
			userData.today = today;
		}
	}
	
	private DateTime Today()
	{
		return DateTime.Today;
	}
	
	public virtual void RobotShipped( int value )
	{
		userData.RobotShipedToday( value );
	}
}

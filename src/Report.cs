/*
 * Holds one daily report: a date, the number of robots shipped and the money earned.
 */
using UnityEngine;

[System.Serializable]
public class Report
{
	public System.DateTime date;
	public int             robot;
	public int             value;
	public Report( System.DateTime d, int r, int v )
	{
		date = d;
		robot = r;
		value = v;
	}
}

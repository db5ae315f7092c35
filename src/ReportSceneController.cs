/*
 * Draws a report screen: two line graphs, one of money and one of ships, over the days held in the
 * user data, plus a total summary and a share message. DrawReport finds each series' maximum,
 * rounds it to a scale value, then places a cloned vertex per day and a stretched, rotated line
 * segment between neighbouring vertices. Array index 0 is drawn rightmost, under today's date
 * label. The template objects are hidden once cloned. UpdateSummary sums both series into the
 * comment text and into the message given to the share buttons.
 */
using System;
using BooLang=Boo.Lang;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class ReportSceneController : SceneController
{

	public GameObject graphCanvas;
	public UILabel moneyScale;
	public UILabel shipScale;
	public GameObject dateLabel;
	public GameObject moneyVertex;
	public GameObject shipVertex;
	public GameObject moneyGraphLine;
	public GameObject shipGraphLine;
	public UILabel nejikoComment;
	public YRTwitterButton twitterButton;
	public YRFacebookButton facebookButton;
	public UILabel shipLabel;
	public UILabel moneyLabel;
	public NejikoController nejikoController;

	private int nejikoTapCount = 0;

	/// <summary>
	/// Horizontal pixel spacing between days and the pixel height matching the scale maximum.
	/// </summary>
	private static int GRAPH_WIDTH = 68;
	private static int GRAPH_HEIGHT = 248;
	
	public override void Start()
	{
		base.Start();
		this.DrawReport();
		this.UpdateSummary();
	}

	private void DrawReport()
	{
		UserData user = ((DataManager)UserDataManager.GetInstance()).GetData() as UserData;
		
		int i;
		int maxMoney = 0;
		int maxShip = 0;
		// 最大値を計算。
		for (i=0;i<user.reportMoney.Length;i++)
		{
			if (user.reportMoney[i] > maxMoney) maxMoney = user.reportMoney[i];
		}
		
		for (i=0;i<user.reportShip.Length;i++)
		{
			if (user.reportShip[i] > maxShip) maxShip = user.reportShip[i];
		}
		maxMoney = RoundScale(maxMoney);
		// Ship scale gets 50% headroom before rounding, so its graph peaks at about two thirds of
		// the height.
		maxShip = RoundScale((int)(maxShip * 1.5f));
		this.SetScaleLabel(moneyScale, maxMoney);
		this.SetScaleLabel(shipScale, maxShip);

		GameObject vertex = null;
		Vector3 pos = new Vector3();
		int report = 0;
		Vector3 lastPos = new Vector3();
		for (i=0;i<user.reportMoney.Length;i++)
		{
			// Reading from the array's end puts the last element at x = 0 and element 0 at the
			// right edge.
			report = user.reportMoney[user.reportMoney.Length - i - 1];
			// y is the value's share of the scale times GRAPH_HEIGHT; 125 against a 250 scale
			// gives 124.
			pos = new Vector3(i * GRAPH_WIDTH,Mathf.Floor(GRAPH_HEIGHT * (long)report / maxMoney),0);
			if (i != 0) DrawGpaphLine(lastPos, pos, this.moneyGraphLine);
			vertex = SelreriaGUI.InstantiateToParent(this.graphCanvas,this.moneyVertex);
			vertex.transform.localPosition = pos;
			// Only the rightmost point, element 0, gets the value label, placed 30 units above it.
			if (i == user.reportMoney.Length -1)
			{
				moneyLabel.transform.localPosition = pos + new Vector3(0,30,0);
				moneyLabel.text = report + "";
			}
			lastPos = pos;
		}
		// The template is hidden after cloning so only the placed copies show.
		this.moneyVertex.SetActiveRecursively(false);

		for (i=0;i<user.reportShip.Length;i++)
		{
			report = user.reportShip[user.reportShip.Length - i - 1];
			pos = new Vector3(i * GRAPH_WIDTH,Mathf.Floor(GRAPH_HEIGHT * report / maxShip),0);
			// lastPos still holds the money graph's last point here, but no line is drawn when i
			// is 0, so the two series stay apart.
			if (i != 0) DrawGpaphLine(lastPos, pos, this.shipGraphLine);
			vertex = SelreriaGUI.InstantiateToParent(this.graphCanvas,this.shipVertex);
			vertex.transform.localPosition = pos;
			if (i == user.reportShip.Length -1)
			{
				shipLabel.transform.localPosition = pos + new Vector3(0,30,0);
				shipLabel.text = report + "";
			}
			lastPos = pos;
		}
		this.shipVertex.SetActiveRecursively(false);

		for (i=0;i<user.reportShip.Length;i++)
		{
			GameObject date = SelreriaGUI.InstantiateToParent(graphCanvas,this.dateLabel);
			// Offsets run from -(n - 1) up to 0, so the rightmost label is today; Sundays are
			// tinted red and Saturdays blue.
			DateTime day = user.today.AddDays(i - user.reportShip.Length + 1);
			UILabel label = (UILabel)date.GetComponent(typeof(UILabel));
			label.text = day.Day + Localization.instance.Get("day");
			date.transform.localPosition = new Vector3(i * GRAPH_WIDTH, -50, 0);
			if (day.DayOfWeek== DayOfWeek.Sunday)
			{
				label.color = new Color(1,0.50980395f,0.50980395f);
			}
			else if (day.DayOfWeek== DayOfWeek.Saturday)
			{
				label.color = new Color(0.50980395f,0.50980395f,1);
			}
		}
		dateLabel.SetActiveRecursively(false);

		moneyGraphLine.SetActiveRecursively(false);
		shipGraphLine.SetActiveRecursively(false);
	}

	private void DrawGpaphLine(Vector3 pos1, Vector3 pos2, GameObject graphLineObject)
	{
		// The segment starts at pos1, its x scale becomes the segment length and its z rotation
		// the slope angle; from (0,0) to (68,51) that is length 85 at about 36.87 degrees.
		GameObject line = SelreriaGUI.InstantiateToParent(this.graphCanvas, graphLineObject);

		var y = pos2.y - pos1.y;
		var x = pos2.x - pos1.x;
		var squareLen = Mathf.Sqrt(x*x + y*y);
		line.transform.localPosition = pos1;
		var scale = line.transform.localScale;
		scale.x = squareLen;
		line.transform.localScale = scale;
		var rot = Mathf.Atan2(y, x) * Mathf.Rad2Deg;
		var rotation = line.transform.localRotation;
		var angles = rotation.eulerAngles;
		angles.z = rot;
		rotation.eulerAngles = angles;
		line.transform.localRotation = rotation;
	}

	private void UpdateSummary()
	{
		UserData user = ((DataManager)UserDataManager.GetInstance()).GetData() as UserData;
		int totalShip = 0;
		int totalMoney = 0;
		int i;
		for (i=0;i<user.reportShip.Length;i++)
		{
			totalShip += user.reportShip[i];
		}
		for (i=0;i<user.reportMoney.Length;i++)
		{
			totalMoney += user.reportMoney[i];
		}

		// "$NUM" takes the ship total and "$VALUE" the money total in both the comment and the
		// share message.
		this.nejikoComment.text = Format.Replace(Localization.instance.Get("nejiko_summary"),new BooLang.Hash {
			{"$NUM",totalShip + ""},{"$VALUE",totalMoney + ""}
		});


		var twipreText = SelreriaManager.PreComposePostMessage(Localization.instance.Get("post_report_one_week"));
		twipreText = Format.Replace(twipreText,new BooLang.Hash {
			{"$NUM",totalShip + ""},{"$VALUE",totalMoney + ""}
		});
		this.twitterButton.message = twipreText;
		this.facebookButton.message = twipreText;
	}

	private int RoundScale(int value)
	{
		int result;
		// まず2桁に減らす。
		int exponent = 0;
		// Drops digits until two remain, counting them in exponent; 237 becomes 23 with exponent
		// 1.
		while (value >= 100)
		{
			value = value / 10;
			exponent++;
		}

		int varue = value / 10;
		int amari = 0;
		// The leading digit gives the tens and the second digit picks the next step up: a second
		// digit below 5 gives x5, otherwise the next multiple of 10. 23 gives 25, so 237 scales to
		// 250; 87 gives 90; 0 gives 5.
		if (value % 10 < 5)
		{
			amari = 5;
		} else
		{
			varue++;
		}
		result =  varue* 10 + amari;
		for (int i = 0; i<exponent;i++)
		{
			result *= 10;
		}
		return result;
	}

	private void SetScaleLabel(UILabel label, int value)
	{
		string label_text = null;
		// 2500000 shows "2M", 250000 shows "250K", and values under 10000 show in full.
		if (value > 1000000)
		{
			label_text = (value/1000000) + "M"; 
		} else if (value >= 10000)
		{
			label_text = (value/1000) + "K"; 
		} else {
			label_text = value + ""; 
		}

		label.text = label_text;
	}
	
	public virtual void OnNejikoTapped()
	{
		nejikoTapCount++;
		nejikoController.NejikoAction();
		// The secret message appears only on exactly the hundredth tap.
		if (nejikoTapCount == 100)
		{
			this.nejikoComment.text = Localization.instance.Get("nejiko_secret_message");
		}
	}
}

/*
 * Sizes a fuel bar to the screen width, then each frame eases the bar's length toward the running
 * machine's remaining fuel fraction and shows that fraction as a percentage. In fever mode the
 * fraction becomes feverFuel over 30 and the colour tweens to FeverColor.
 */
using System;
using UnityEngine;

[Serializable]
public class YRFuelBar : SelreriaGUI {
    private SelreriaManager ym;
	private MachineData machine;
	private float fuelBarScale;
	private float fuelBarScaleMax;
	private bool fever = false;
	
	[System.NonSerialized]
	static private readonly Color NormalColor = new Color(244.0f / 255, 157.0f / 255, 104.0f / 255);
	[System.NonSerialized]
	static private readonly Color FeverColor = new Color(152.0f / 255, 233.0f / 255, 255.0f / 255);
	
	public UILabel fuelLabel;
	public GameObject fuelBar;
	public GameObject fuelBarBG;
	
	virtual public void Start() {
		ym = SelreriaManager.GetInstance();
		machine = MachineDataManager.GetInstance().GetData() as MachineData;
		
		var v = AdViewRect.GetGameViewRect();		
		// Converts the view width to a 960-high reference frame, so a 1136 by 640 view gives 1704.
		// The background is then 20 narrower than that and the bar 70 narrower.
		var w = (int)(v.width * 960 / v.height);
		var renderWidth = w - 20;
		var bgScale = fuelBarBG.transform.localScale;
		bgScale.x = renderWidth;
		fuelBarBG.transform.localScale = bgScale;
		var fuelBarScaleOrigin = w - 70;
		var barScale = fuelBar.transform.localScale;
		barScale.x = fuelBarScaleOrigin;
		fuelBar.transform.localScale = barScale;
		var barPos = fuelBar.transform.localPosition;
		barPos.x = fuelBarScaleOrigin / 2;
		fuelBar.transform.localPosition = barPos;
		// The full-length scale that a fraction of 1 maps to.
		fuelBarScaleMax = fuelBar.transform.localScale.x;
		UpdateFuelLabel(false);
		(fuelBar.GetComponent(typeof(UISprite)) as UISprite).color = NormalColor;
	}
	
	virtual public void Update() {
		UpdateFuelLabel(true);
	}
	
	private void UpdateFuelLabel(bool animation) {
		float f;
		if (fever) {
			f = machine.feverFuel / 30;
		} else {
			// When the machine is not running, or its fuel index is -1, the bar empties at once
			// with no animation.
			if (!machine.isRunning || machine.fuel == -1) {
				UpdateFuelLabel(0, false);
				return;
			}
			// Remaining fuel divided by the endurance of the machine's fuel type.
			f = machine.remainingFuel / ym.machineFuels[machine.fuel].endurance;
		}
		UpdateFuelLabel(f, animation);
	}
	
	private void UpdateFuelLabel(float f, bool animation) {
        var f2 = Mathf.Clamp01(f);
		var fbs = f2 * fuelBarScaleMax;
		// A lerp factor of deltaTime closes about that fraction of the gap each frame, so the bar
		// approaches its target gradually.
		if (animation) fuelBarScale = Mathf.Lerp(fuelBarScale, fbs, Time.deltaTime);
		else fuelBarScale = fbs;
		// Scale and label are written only when the whole-number length changes. The label rounds
		// up, so any fraction above 0 shows at least "1%".
		if (Mathf.Floor(fuelBar.transform.localScale.x) != Mathf.Floor(fuelBarScale)) {
			var fx = fuelBarScale;
			var vfb = fuelBar.transform.localScale;
			vfb.x = fx;
			fuelBar.transform.localScale = vfb;
			fuelLabel.text = Mathf.Ceil(f2 * 100) + "%";
		} else if (Mathf.Floor(fuelBarScale) == 0) {
			if (fuelBar.transform.localScale.x != 0) {
				var z = 0;
				var vfb2 = fuelBar.transform.localScale;
				vfb2.x = z;
				fuelBar.transform.localScale = vfb2;
				fuelLabel.text = "0%";
			}
		}
	}
	
	virtual public void Fever(bool fever) {
		if (fever) {
			TweenColor.Begin(fuelBar, 0.5f, FeverColor);
		} else {
			(fuelBar.GetComponent(typeof(UISprite)) as UISprite).color = NormalColor;		
		}
		this.fever = fever;
	}
}

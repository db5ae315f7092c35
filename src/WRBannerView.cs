/*
 * A banner that removes itself at Start unless the localization language is Japanese and the
 * current time is before a fixed display limit. Clicking it logs an analytics event carrying the
 * machine grade from the shared MachineDataManager data, then opens one of two links chosen by
 * platform.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WRBannerView : MonoBehaviour
{
	[NonSerialized]
	private const string playStoreURL = "http://banner.example/rd_a.html";

	[NonSerialized]
	private static readonly DateTime displayLimit = DateTime.Parse("2013/12/31 23:59");

	[NonSerialized]
	private const string appStoreURL = "http://banner.example/rd_i.html";

	public virtual void Start()
	{
		if (Localization.instance.currentLanguage != "Japanese")
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
		if (DateTime.Now > WRBannerView.displayLimit)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
		return;
	}

	public virtual void OnButtonClick()
	{
		object machineData = MachineDataManager.GetInstance().GetData();
		MachineData machineData2;
		if (machineData is MachineData)
		{
			machineData2 = (MachineData) machineData;
		}
		else
		{
			machineData2 = (MachineData) RuntimeServices.Coerce(machineData, typeof(MachineData));
		}
		string eventName = "Warurobo Banner Click";
		Hash hash = new Hash();
		hash.Add("machine grade", string.Empty + machineData2.grade);
		FlurryManager.logEvent(eventName, hash);
		// iPhone players get the app store link; every other platform, including the editor, gets
		// the play store link.
		RuntimePlatform platform = Application.platform;
		if (platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL(WRBannerView.appStoreURL);
		}
		else
		{
			Application.OpenURL(WRBannerView.playStoreURL);
		}
		return;
	}
}

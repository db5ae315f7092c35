/*
 * Fills a shop row from a MachineInfo and places a copy of the machine model from Resources. The
 * copy's MachineController and collider are removed, so it only displays.
 */
using System;
using UnityEngine;

[Serializable]
public class YRMachineIndexItem : YRShopIndexItem {
	public UILabel machineName;
	public GameObject machineView;
	
	virtual public void SetMachineInfo(MachineInfo machineInfo) {
		machineName.text = machineInfo.GetDisplayName();
		valueLabel.text = machineInfo.machineValue + "G";
		descriptionLabel.text = machineInfo.GetDescription();
		var m = InstantiateToParent(machineView, (GameObject)Resources.Load(machineInfo.resourcePath));
		m.transform.localPosition = Vector3.zero;
		var dirty = m.GetComponent(typeof(MachineController)) as MachineController;
		if (dirty) Destroy(dirty);
		if (m.collider) Destroy(m.collider);
	}
}

/*
 * Forwards item clicks to target as the clicked YRDesignIndexItem, and hands the carousel view
 * down to every item so the items share the panel's view.
 */
using System;
using UnityEngine;

[Serializable]
public class YRDesignIndexPanel : YRCarruselPanel {
	public YRDesignIndexItem[] items;
	
	virtual public void OnItemClicked(GameObject sender) {
		if (target != null) target.SendMessage("OnItemClicked", sender.GetComponent(typeof(YRDesignIndexItem)) as YRDesignIndexItem, SendMessageOptions.DontRequireReceiver);
	}
	
	override public void SetCarruselView(YRCarruselView carruselView_) {
		base.SetCarruselView(carruselView_);
		foreach (var item in items) item.SetCarruselView(carruselView_);
	}
}

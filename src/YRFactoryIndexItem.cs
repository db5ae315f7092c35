/*
 * Fills a shop row from a FactoryInfo: its name, its price with a "G" suffix, its description and
 * its sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class YRFactoryIndexItem : YRShopIndexItem {
	public UILabel factoryName;
	public UISprite factoryImage;
	
	virtual public void SetFactoryInfo(FactoryInfo factoryInfo) {
		factoryName.text = factoryInfo.GetDisplayName();
		valueLabel.text = factoryInfo.factoryValue + "G";
		descriptionLabel.text = factoryInfo.GetDescription();
		factoryImage.spriteName = factoryInfo.spriteName;
	}
}

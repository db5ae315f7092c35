/*
 * Carousel panel page holding the shop index rows assigned in the inspector.
 */
using UnityEngine;


[System.Serializable]
public class YRShopIndexPanel : YRCarruselPanel
{
    public YRShopIndexItem[] items;
}

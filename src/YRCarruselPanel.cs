/*
 * Forwards presses and releases on the panel to its carousel view as OnFingerDown and OnFingerUp
 * messages; nothing is sent until SetCarruselView has supplied a view. The required BoxCollider is
 * what lets the UI event system deliver OnPress to it.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(UIDragPanelContents))]
[RequireComponent(typeof(BoxCollider))]
public class YRCarruselPanel : SelreriaGUI
{
    [HideInInspector]
    public YRCarruselView carruselView;

    public virtual void OnPress(
        bool pressed)
    {
        if (this.carruselView == null)
        {
            return;
        }
        if (pressed)
        {
            this.carruselView.SendMessage("OnFingerDown", SendMessageOptions.DontRequireReceiver);
            return;
        }
        else
        {
            this.carruselView.SendMessage("OnFingerUp", SendMessageOptions.DontRequireReceiver);
        }
        return;
    }

    public virtual void SetCarruselView(
        YRCarruselView carruselView_)
    {
        this.carruselView = carruselView_;
        return;
    }
}

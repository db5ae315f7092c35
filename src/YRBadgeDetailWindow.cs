/*
 * Shows a badge requirement text in a window that closes by playing its contents and background
 * tweens in reverse. Hide also flips animDir, so OnAnimationEnd ignores end callbacks while the
 * window is open; after Hide it notifies the target with OnBadgeDetailWindowDisappeared and
 * destroys the window.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class YRBadgeDetailWindow : SelreriaGUI
{
    public UILabel message;

    public TweenPosition contentsButtonTween;

    public TweenColor backgoundButtonTween;

    private string requirement;

    private bool animDir;

    public virtual void Start()
    {
        this.animDir = true;
        return;
    }

    public virtual void SetMessage(
        string req)
    {
        this.requirement = req;
        this.message.text = req;
        return;
    }

    public virtual void OnAnimationEnd()
    {
        if (this.animDir)
        {
            return;
        }
        if (this.target != null)
        {
            this.target.SendMessage("OnBadgeDetailWindowDisappeared", SendMessageOptions.DontRequireReceiver);
        }
        UnityEngine.Object.Destroy(this.gameObject);
        return;
    }

    public override void Hide()
    {
        this.contentsButtonTween.Play(false);

        this.backgoundButtonTween.Play(false);

        this.animDir = false;
        return;
    }
}

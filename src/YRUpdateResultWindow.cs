/*
 * Result popup that fills in the title and message, hands the post text to both share buttons,
 * slides in on Show, and on Hide slides out, tells the target and destroys itself.
 */
using UnityEngine;


[System.Serializable]
public class YRUpdateResultWindow : SelreriaGUI
{

    public TweenPosition tweenPosition;
    public UILabel titleLabel;
    public UILabel messageLabel;
    public YRTwitterButton twitterButton;
    public YRFacebookButton facebookButton;
    
    
    private bool tweenDir;
    
    public virtual void Start()
    {
        // Places the tween at its starting pose so the window stays out of view until Show plays
        // it.
        tweenPosition.Sample(0);
    }
    
    public virtual void Show(string title, string message, string postMessage)
    {
        titleLabel.text = title;
        messageLabel.text = message;
        twitterButton.message = postMessage;
        facebookButton.message = postMessage;
        tweenPosition.Play(true);
        tweenDir = true;
    }
    
    public override void Hide()
    {
        tweenPosition.Play(false);
        tweenDir = false;
    }
    
    public virtual void OnAnimationEnd()
    {
        // Acts only after the hide tween; the window is destroyed even when no target is set.
        if(!tweenDir){
            if(target != null)
                target.SendMessage("OnUpdateResultWindowDissapeared", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}

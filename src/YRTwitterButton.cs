/*
 * Sets the SNS button's post target to Twitter on Awake; everything else comes from the base
 * button.
 */
using UnityEngine;


[System.Serializable]
public class YRTwitterButton : YRSNSButton
{
    public override void Awake()
    {
        postTo = SNS.Twitter;
    }
}

/*
 * One row of the shop index. It holds labels and a purchase button, and remembers its index so a
 * click can be reported to the target. SetParchaseButtonState restyles the button for each
 * purchase state.
 */
using UnityEngine;


[System.Serializable]
public class YRShopIndexItem : SelreriaGUI
{
    public UILabel valueLabel;
    public UILabel descriptionLabel;
    public UIButton purchaseButton;
    
    /// <summary>
    /// Position of this row, sent with the purchase message so the receiver knows which item was
    /// clicked.
    /// </summary>
    private int index;
    
    public virtual void SetIndex(int index)
    {
        this.index = index;
    }
    
    /// <summary>
    /// Forwards the click to the target with this row's index; with no target the click is dropped.
    /// </summary>
    public virtual void OnPurchaseButtonClicked(GameObject sender)
    {
        if(target!=null)
            target.SendMessage("OnPurchaseButtonClicked", index, SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Turning off both the UIButton component and the collider stops clicks in every state except
    /// Purchase, which turns both back on.
    /// </summary>
    public virtual void SetParchaseButtonState(PurchaseButtonStates state)
    {
        switch(state){
        // Deactivates the whole button hierarchy; no other state here sets it active again.
        case PurchaseButtonStates.Hide :
            purchaseButton.gameObject.SetActiveRecursively(false);
            break;
            
        case PurchaseButtonStates.Active :
            SetButtonLabel(purchaseButton.gameObject, Localization.instance.Get("item_active"));
            purchaseButton.enabled = false;
            purchaseButton.gameObject.collider.enabled = false;
            SetButtonLabelColor(purchaseButton.gameObject, Color.white);
            // In this state the button color is white; Purchase shows red, NotEnoughMoney yellow
            // and NotAvailable gray.
            SetButtonColor(purchaseButton.gameObject, Color.white);
            break;
            
        case PurchaseButtonStates.Purchase :
            SetButtonLabel(purchaseButton.gameObject, Localization.instance.Get("item_buy"));
            purchaseButton.enabled = true;
            purchaseButton.gameObject.collider.enabled = true;
            SetButtonLabelColor(purchaseButton.gameObject, Color.white);
            SetButtonColor(purchaseButton.gameObject, Color.red);
            break;
            
        case PurchaseButtonStates.NotEnoughMoney :
            SetButtonLabel(purchaseButton.gameObject, Localization.instance.Get("item_not_enough"));
            purchaseButton.enabled = false;
            purchaseButton.gameObject.collider.enabled = false;
            SetButtonLabelColor(purchaseButton.gameObject, Color.white);
            SetButtonColor(purchaseButton.gameObject, Color.yellow);
            break;
            
        case PurchaseButtonStates.NotAvailable :
            SetButtonLabel(purchaseButton.gameObject, Localization.instance.Get("item_not_available"));
            purchaseButton.enabled = false;
            purchaseButton.gameObject.collider.enabled = false;
            SetButtonLabelColor(purchaseButton.gameObject, Color.gray);
            SetButtonColor(purchaseButton.gameObject, Color.gray);
            break;
        }
    }
}

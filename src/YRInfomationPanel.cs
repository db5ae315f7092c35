/*
 * Shows the player's money and total shipped count. Money increases set the idleMoney target, and
 * a coroutine counts the label up to it. An "OnMoneyIncreased" notification carries a Receipt,
 * which becomes an on-screen receipt object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class YRInfomationPanel : SelreriaGUI {
    [Serializable]
    public class Receipt {
        public String text;
        public int money;
        public int ship;
        public Receipt(String text, int money, int ship) {
            this.text = text;
            this.money = money;
            this.ship = ship;
        }
    }
	
	public UILabel moneyLabel;
	public UILabel totalShippingLabel;
	public ParticleSystem starEffect;
	
	int money;
	int idleMoney;

	int ship;
	int idleShip;
	
	UserData userData;
	DesignData designData;

	bool roleCount = false;

    GameObject receiptPrefab;

    virtual public void OnEnable() {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnMoneyIncreased");
    }

    virtual public void OnDisable() {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMoneyIncreased");
    }

    virtual public void Start() {
        userData = UserDataManager.GetInstance().GetData() as UserData;
        designData = DesignDataManager.GetInstance().GetData() as DesignData;
        
        UpdateMoneyLabel();
        UpdateShippingLabel();

        // receiptPrefab is loaded here, so IssueReceipt depends on Start having run.
        receiptPrefab = (GameObject)Load(typeof(YRReceipt));
    }

    IEnumerator StartCountUpMoney() {
        // roleCount lets only one count loop run at a time. Later increases only move idleMoney,
        // and the running loop follows the new target.
        if (roleCount) yield break;

        roleCount = true;
        moneyLabel.gameObject.SendMessage("OnHover", true);
        while (money != idleMoney) {
            int dir = (idleMoney - money <= 0) ? -1 : 1;
            // Each tick adds 1, plus 10 while the gap is over 100, plus 100 while it is over 1000.
            // A gap of 1500 shrinks by 111 to 1389, while a gap of 50 shrinks by 1, and the loop
            // always ends exactly on the target.
            if (Mathf.Abs(idleMoney - money) > 1000) {
                money += dir * 100;
            }
            if (Mathf.Abs(idleMoney - money) > 100) {
                money += dir * 10;
            }
            money += dir * 1;
            moneyLabel.text = "" + money;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.2f);
        moneyLabel.gameObject.SendMessage("OnHover", false);
        roleCount = false;
    }
	
	virtual public void OnMoneyIncreased(NotificationCenter.Notification notification) {
        // The notification data must hold a Receipt under the "receipt" key.
        var receipt = notification.data["receipt"] as Receipt;
        IssueReceipt(receipt.text, receipt.money, receipt.ship);
    }

    virtual public void UpdateMoneyLabel() {
        UpdateMoneyLabelWithMoney(userData.money);
    }

    virtual public void UpdateShippingLabel() {
        UpdateShippingLabelWithShip(designData.totalShippedQuantity);
    }

    private void UpdateMoneyLabelWithMoney(int _money) {
		// Setting both values stops any running count loop on its next check.
		idleMoney = money = _money;
		moneyLabel.text = "" + money;
	}
	
	private void UpdateShippingLabelWithShip(int _ship) {
		idleShip = ship = _ship;
		totalShippingLabel.text = "" + ship;
	}
	
	virtual public void IncreaseIdleMoney(int _money) {
		idleMoney += _money;
		// The target is capped at UserData.MAX_MONEY.
		if (idleMoney > UserData.MAX_MONEY) idleMoney = UserData.MAX_MONEY;
		StartCoroutine(StartCountUpMoney());
		starEffect.Emit(3);
	}
	
	virtual public void DecreaseMoney(int _money) {
		idleMoney -= _money;
		if (idleMoney < 0) idleMoney = 0;
		// A decrease takes effect at once, floored at 0, with no count animation.
		money = idleMoney;
		UpdateMoneyLabelWithMoney(money);
	}
	
	/// <summary>
	/// Does nothing for 0. The caller must run this as a coroutine for the highlight to turn off
	/// after 0.2 s.
	/// </summary>
	virtual public IEnumerator IncreaseIdleShip(int _ship) {
        if (_ship != 0) {
    		ship = idleShip += _ship;
            totalShippingLabel.gameObject.SendMessage("OnHover", true);
    		UpdateShippingLabelWithShip(ship);
            yield return new WaitForSeconds(0.2f);
            totalShippingLabel.gameObject.SendMessage("OnHover", false);
        }
	}
	
	virtual public void IssueReceipt(String text, int money, int ship) {
		// The receipt is created as a sibling of this panel and is given this panel as its owner.
		var receipt = InstantiateToParent(transform.parent.gameObject, receiptPrefab);
        var rr = (YRReceipt)receipt.GetComponent(typeof(YRReceipt));
        rr.Show(gameObject, text, money, ship);
	}
}

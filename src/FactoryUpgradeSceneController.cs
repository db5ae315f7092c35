/*
 * Lists one carousel panel per factory grade from SelreriaManager.factoryInfos, using the first
 * item of each panel. UpdateButton sets each item's purchase button from the stored factory grade
 * and the user's money. A purchase deducts the price, upgrades the factory, saves user and factory
 * data, logs the new grade and moves to the ChangeGrade scene.
 */
using UnityEngine;

[System.Serializable]
public class FactoryUpgradeSceneController : SceneController
{
	public YRCarruselView carruselView;
	public GameObject factoryIndexPanelPrefab;
	public YRInfomationPanel informationPanel;
	
	private UserData user;
	private FactoryData factory;
	private SelreriaManager ym;
	private YRFactoryIndexItem[] factoryItems;

	public override void Start(){
		base.Start();
		
		user = UserDataManager.GetInstance().GetData() as UserData;
		factory = FactoryDataManager.GetInstance().GetData() as FactoryData;
		
		ym = SelreriaManager.GetInstance();
		
		GameObject[] carruselPanels = new GameObject[ym.factoryInfos.Length];
		factoryItems = new YRFactoryIndexItem[ym.factoryInfos.Length];
		
		for(int i = 0; i < ym.factoryInfos.Length; i += 1){
			carruselPanels[i] = (GameObject)Object.Instantiate(factoryIndexPanelPrefab);
			YRShopIndexPanel panel = (YRShopIndexPanel)carruselPanels[i].GetComponent(typeof(YRShopIndexPanel));
			// Each panel shows a single factory grade, so only its first item is used.
			YRFactoryIndexItem item = (YRFactoryIndexItem)panel.items[0];
			item.SetFactoryInfo(ym.factoryInfos[i]);
			item.SetIndex(i);
			item.target = this.gameObject;
			factoryItems[i] = item;
		}
		
		UpdateButton();
		
		carruselView.SetCarruselPanels(carruselPanels);
	}
	
	public virtual void OnPurchaseButtonClicked(int index){
		// Nothing changes unless DecreaseMoney succeeds for the price of that grade.
		if(user.DecreaseMoney(ym.factoryInfos[index].factoryValue)){
			factory.Upgrade();
			UserDataManager.GetInstance().Save();
			// Both stores are saved so that the money spent and the new grade persist together.
			FactoryDataManager.GetInstance().Save();
			FlurryManager.logEvent("Factory Upgrade", new Boo.Lang.Hash{{"grade", string.Empty + factory.grade}});
			// The new grade is passed as text under "ChangeFactory".
			StartCoroutine_Auto (ChangeScene("ChangeGrade", new Boo.Lang.Hash{{"ChangeFactory", string.Empty + factory.grade}}));
			
			informationPanel.UpdateMoneyLabel();
			AudioManager.GetInstance().PlaySE("Register");
		}
	}
	
	/// <summary>
	/// Example with grade 2: items 0 and 1 are hidden, item 2 is active, and item 3 shows Purchase
	/// or NotEnoughMoney depending on CheckDecreaseMoney. Items 4 and above are not available.
	/// Because the checks run in this order, the last branch only catches grades two or more above
	/// the current one.
	/// </summary>
	public virtual void UpdateButton(){
		for(int i = 0; i < factoryItems.Length; i += 1){
			//レベルが現在のレベルと等しいとき、アクティブに
			if(factory.grade == i){
				factoryItems[i].SetParchaseButtonState(PurchaseButtonStates.Active);
			}
			//既に保有しているレベルであれば、非アクティブに
			else if(factory.grade > i){
				factoryItems[i].SetParchaseButtonState(PurchaseButtonStates.Hide);
			}
			//購入可能なレベルであるとき
			else if(factory.grade + 1 == i){
				if(user.CheckDecreaseMoney(ym.factoryInfos[i].factoryValue)){
					factoryItems[i].SetParchaseButtonState(PurchaseButtonStates.Purchase);
				}
				else{
					factoryItems[i].SetParchaseButtonState(PurchaseButtonStates.NotEnoughMoney);
				}
			}
			//購入できないレベルであれば、使用不可に
			else if(factory.grade < i){
				factoryItems[i].SetParchaseButtonState(PurchaseButtonStates.NotAvailable);
			}
		}
	}
	
	public override void OnMenuButtonClicked(GameObject sender = null){
		base.OnMenuButtonClicked(sender);
		carruselView.recieveSwipe = false;
	}
	
	public override void OnMenuViewDisappeared(System.Object sender){
		base.OnMenuViewDisappeared(sender);
		carruselView.recieveSwipe = true;
	}
}

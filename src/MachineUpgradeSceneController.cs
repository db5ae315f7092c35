/*
 * Lists eight machine grades on four carousel panels of two items each, indexed i * 2 + j into
 * SelreriaManager.machineInfos. UpdateButton sets each purchase button from the stored machine
 * grade and the user's money, using the same rules as the factory screen. A purchase deducts the
 * price, calls MachineController.CreateRobotBackgroundOnData, stops the machine and upgrades it.
 * It then saves user and machine data, logs the grade and moves to the ChangeGrade scene.
 */
using UnityEngine;

[System.Serializable]
public class MachineUpgradeSceneController : SceneController
{
	public YRCarruselView carruselView;
	public GameObject machineIndexPanelPrefab;
	public YRInfomationPanel informationPanel;

	
	private YRMachineIndexItem[] machineItems;
	private SelreriaManager ym;
	private MachineData machine;
	private UserData user;
	
	public override void Start(){
		base.Start();
		
		user = UserDataManager.GetInstance().GetData() as UserData;
		machine = MachineDataManager.GetInstance().GetData() as MachineData;
		
		ym = SelreriaManager.GetInstance();
		
		GameObject[] carruselPanels = new GameObject[4];
		machineItems = new YRMachineIndexItem[8];
		
		for(int i = 0; i < 4; i += 1){
			carruselPanels[i] = (GameObject)Object.Instantiate(machineIndexPanelPrefab);
			YRShopIndexPanel panel = (YRShopIndexPanel)carruselPanels[i].GetComponent(typeof(YRShopIndexPanel));
			for(int j = 0; j < 2; j += 1){
				// For example, panel 3, slot 1 gives index 7, the last of the eight.
				int index = i * 2 + j;
				YRMachineIndexItem item = (YRMachineIndexItem)panel.items[j];
				item.SetMachineInfo(ym.machineInfos[index]);
				item.SetIndex(index);
				item.target = this.gameObject;
				machineItems[index] = item;
			}
		}
		
		UpdateButton();
		
		carruselView.SetCarruselPanels(carruselPanels);
	}
	
	public virtual void OnPurchaseButtonClicked(int index){
		if(user.DecreaseMoney(ym.machineInfos[index].machineValue)){
			// Runs before the machine is stopped and upgraded, while the data still holds the old
			// grade.
			MachineController.CreateRobotBackgroundOnData();
			
			// isRunning is cleared before Upgrade, and both changes are saved below.
			machine.isRunning = false;
			machine.Upgrade();
			UserDataManager.GetInstance().Save();
			MachineDataManager.GetInstance().Save();
			FlurryManager.logEvent("Machine Upgrade", new Boo.Lang.Hash{{"grade", string.Empty + machine.grade}});
			// The new grade is passed as text under "ChangeMachine".
			StartCoroutine_Auto (ChangeScene("ChangeGrade", new Boo.Lang.Hash{{"ChangeMachine", string.Empty + machine.grade}}));
			
			informationPanel.UpdateMoneyLabel();
			AudioManager.GetInstance().PlaySE("Register");
		}
	}
	
	/// <summary>
	/// Example with grade 0: item 0 is active, and item 1 shows Purchase or NotEnoughMoney
	/// depending on CheckDecreaseMoney. Items 2 to 7 are not available, and no item is hidden.
	/// </summary>
	public virtual void UpdateButton(){
		for(int i = 0; i < machineItems.Length; i += 1){
			//レベルが現在のレベルと等しいとき、アクティブに
			if(machine.grade == i){
				machineItems[i].SetParchaseButtonState(PurchaseButtonStates.Active);
			}
			//既に保有しているレベルであれば、非アクティブに
			else if(machine.grade > i){
				machineItems[i].SetParchaseButtonState(PurchaseButtonStates.Hide);
			}
			//購入可能なレベルであるとき
			else if(machine.grade + 1 == i){
				if(user.CheckDecreaseMoney(ym.machineInfos[i].machineValue)){
					machineItems[i].SetParchaseButtonState(PurchaseButtonStates.Purchase);
				}
				else{
					machineItems[i].SetParchaseButtonState(PurchaseButtonStates.NotEnoughMoney);
				}
			}
			//購入できないレベルであれば、使用不可に
			else if(machine.grade < i){
				machineItems[i].SetParchaseButtonState(PurchaseButtonStates.NotAvailable);
			}
		}
	}
	
	/// <summary>
	/// Swipes are blocked while the menu is open and allowed again when it disappears.
	/// </summary>
	public override void OnMenuButtonClicked(GameObject sender = null){
		base.OnMenuButtonClicked(sender);
		carruselView.recieveSwipe = false;
	}
	
	public override void OnMenuViewDisappeared(System.Object sender){
		base.OnMenuViewDisappeared(sender);
		carruselView.recieveSwipe = true;
	}
}

/*
 * Drives one shop entry in a scroll view. OnEnable caches the label's original text and, for
 * consumables and materials, appends the owned amount from InventoryManager. Clicking either opens
 * the menu's buy window with this item or, for directPurchase items, buys one at once. Holding a
 * directPurchase item buys repeatedly until release or scrolling. ConfirmBuy grants gold, one
 * consumable or material (refreshing the label and counting a daily quest purchase), or value
 * units of any other category.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

	public string id;
	public ItemCategory category;
	public int price;
	public bool ruby;
	
	public int value;

	public bool directPurchase; // will buy without confirmation; hold to buy bulk

	float pressedTime;
	float bulkTime;

	UILabel l_name;
	string nameDefault;
	int amount;
	bool hold;
	UIScrollView sv;
	
	void OnEnable(){
		// Requires the item to sit two levels below a UIScrollView, which Update reads to cancel a
		// hold.
		sv = transform.parent.parent.GetComponent<UIScrollView>();
		if(id == "gold"){
			l_name = transform.Find("name").GetComponent<UILabel>();
			// Caching only when empty keeps re-enables from appending the owned count onto an
			// already suffixed label.
			if(string.IsNullOrEmpty(nameDefault)){
				nameDefault = l_name.text;
			}
		}else{
			l_name = transform.Find("name").GetComponent<UILabel>();
			if(string.IsNullOrEmpty(nameDefault)){
				nameDefault = l_name.text;
			}
			if(category == ItemCategory.consume){
				amount = InventoryManager.instance.consumeDatabase.GetItem(id).amount;
				l_name.text = nameDefault+" (own: "+amount+")";
			}else if(category == ItemCategory.material){
				amount = InventoryManager.instance.materialDatabase.GetItem(id).amount;
				l_name.text = nameDefault+" (own: "+amount+")";
			}
		}
	}

	void Update(){
		if(!directPurchase) return;

		if(hold){
			pressedTime += Time.deltaTime;

			// After 0.5 s of holding, one purchase fires every 0.08 s, about 12 per second.
			if(pressedTime >= 0.5f){
				bulkTime += Time.deltaTime;
				if(bulkTime >= 0.08f){
					ConfirmBuy();
					bulkTime = 0;
				}
			}

			// Starting to drag the list ends the hold so scrolling does not keep buying.
			if(sv.isDragging){
				hold = false;
			}
		}else{
			pressedTime = 0;
		}
	}

	void OnClick(){
		if(directPurchase){
			ConfirmBuy();
		}else{
			MainMenu.instance.OpenBuyWindow(nameDefault, price, ruby, this);
		}
	}

	void OnPress(bool isPressed){
		if(!directPurchase) return;
		
		if(isPressed){
			hold = true;
		}else{
			hold = false;
		}
	}

	public void ConfirmBuy(){

		if(directPurchase){
			// The gold check runs only for directPurchase items; purchases coming from the buy
			// window skip it here.
			if(!MainMenu.instance.CanSpendGold(price)) return;
		}

		if(id == "gold"){
			MainMenu.instance.AddGold(value);
			MainMenu.instance.PlaySpendMoneyClip();
		}else{
			if(category == ItemCategory.consume){
				InventoryManager.instance.AddItem(id, category, 1);
				amount = InventoryManager.instance.consumeDatabase.GetItem(id).amount;
				l_name.text = nameDefault+" (own:"+amount+")";
				DailyQuest.instance.PurchaseItem();
			}else if(category == ItemCategory.material){
				InventoryManager.instance.AddItem(id, category, 1);
				amount = InventoryManager.instance.materialDatabase.GetItem(id).amount;
				l_name.text = nameDefault+" (own:"+amount+")";
				DailyQuest.instance.PurchaseItem();
			}else{
				// Other categories grant value units, without a label refresh or daily quest
				// count.
				InventoryManager.instance.AddItem(id, category, value);
			}
			MainMenu.instance.PlaySpendMoneyClip();
		}
	}
}

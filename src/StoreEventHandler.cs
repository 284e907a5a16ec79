/*
 * Subscribes handlers to Soomla's static StoreEvents in its constructor, so events reach it only
 * once an instance exists. Only three handlers act. A completed market purchase credits coins for
 * the bought pack, and a cancelled purchase or an unexpected store error shows a toast. The other
 * handlers are empty subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using Soomla;

public class StoreEventHandler {

	/// <summary>
	/// Each construction adds another full set of handlers and nothing here unsubscribes, so every
	/// extra instance makes each event run its handlers again.
	/// </summary>
	public StoreEventHandler(){
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
	}
	
	public void onMarketRefund(PurchasableVirtualItem pvi) {
	}
	
	/// <summary>
	/// PurchaseDone runs for every market purchase, whatever the ID. The IDs match those
	/// ShopCam.ItemPressed buys. Packs 1 to 4 credit 1000, 2200, 6000 and 13000 coins, each with a
	/// short toast and one analytics event. An unknown ID gets only PurchaseDone, with no coins.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		Manager.Instance.PurchaseDone();
		switch (pvi.ID){
            case "Abnabat_Pack1":
                Manager.Instance.AddCoins(1000);
                UnityAndroid.MakeToast("1000 تا آبنبات اضافه شد.", Toast.LENGTH_SHORT);
                Manager.Instance.SendGoogleAnalytic("Purchase.Package1", "Purchase", "Purchase", 1);
				break;
            case "Abnabat_Pack2":
                Manager.Instance.AddCoins(2200);
                UnityAndroid.MakeToast("2200 تا آبنبات اضافه شد.", Toast.LENGTH_SHORT);
                Manager.Instance.SendGoogleAnalytic("Purchase.Package2", "Purchase", "Purchase", 1);
				break;
            case "Abnabat_Pack3":
                Manager.Instance.AddCoins(6000);
                UnityAndroid.MakeToast("6000 تا آبنبات اضافه شد.", Toast.LENGTH_SHORT);
                Manager.Instance.SendGoogleAnalytic("Purchase.Package3", "Purchase", "Purchase", 1);
				break;
            case "Abnabat_Pack4":
                Manager.Instance.AddCoins(13000);
                UnityAndroid.MakeToast("13000 تا آبنبات اضافه شد.", Toast.LENGTH_SHORT);
                Manager.Instance.SendGoogleAnalytic("Purchase.Package4", "Purchase", "Purchase", 1);
				break;
		}
	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
	}
	
	public void onGoodEquipped(EquippableVG good) {
	}

	public void onGoodUnequipped(EquippableVG good) {
	}

	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade){
	}
	
	public void onBillingSupported() {
	}
	
	public void onBillingNotSupported() {
	}		
	
	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi){
	}
	
	public void onItemPurchaseStarted(PurchasableVirtualItem pvi){
	}
	
	/// <summary>
	/// Shows a long toast; no coins are added and Manager is not called.
	/// </summary>
	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi){
        UnityAndroid.MakeToast("خرید انجام نشد.", Toast.LENGTH_LONG);
	}
	
	/// <summary>
	/// Every unexpected store error shows the same fixed long toast, and the message argument is
	/// not shown.
	/// </summary>
	public void onUnexpectedErrorInStore(string message){
        UnityAndroid.MakeToast("خرید انجام نشد. دوباره تلاش کنید.", Toast.LENGTH_LONG);
	}
	
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
	}
	
	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
	}

	public void onRestoreTransactionsStarted(){
	}
	
	public void onRestoreTransactionsFinished(bool success){
	}

	public void onSoomlaStoreInitialized(){
	}

	public void onIabServiceStarted(){
	}

	public void onIabServiceStopped(){
	}
}

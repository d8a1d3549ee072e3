/*
 * Keeps the in-game cookie balance in step with the Soomla store. Start hooks the store events,
 * initializes the store with StoreAssets and grants 100 starting cookies once per install. After a
 * purchase, CookieDataCtr copies the new balance into DataMng.CookieCntData and compares it with
 * HoldCookie to find the amount just bought. A gain of 550 or 1200 raises setAdDispCnt and hides
 * the banner. The success, cancel and unsupported-billing paths each clear PcsModalMng.PcsClcFlag.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using Soomla.Store;
using Soomla;

public class PurchaseMng : MonoBehaviour {

	public static int HoldCookie;

	void Start () {
		// The handlers are attached before Initialize, so the initialized event is not missed.
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;

		SoomlaStore.Initialize(new StoreAssets());
		if(!PlayerPrefs.HasKey("boolInitialCookies")) {
			// The PlayerPrefs flag makes this a one-time grant per install.
			StoreInventory.GiveItem(StoreAssets.COOKIE_CURRENCY_ITEM_ID , 100);
			PlayerPrefs.SetInt("boolInitialCookies" , 1);
		}

		StartCoroutine("CookieDataCtr" , false);
	}

	/// <summary>
	/// Waits 0.3 s before reading the balance. With flag false it only refreshes
	/// DataMng.CookieCntData and leaves HoldCookie and the ad level alone.
	/// </summary>
	IEnumerator CookieDataCtr(bool flag) {

		//データベースの都合上の遅延
		yield return new WaitForSeconds(0.3f);

		//Cookies取得
		Debug.Log("Cookies: " + StoreInventory.GetItemBalance(StoreAssets.COOKIE_CURRENCY_ITEM_ID).ToString());
		DataMng.CookieCntData = StoreInventory.GetItemBalance(StoreAssets.COOKIE_CURRENCY_ITEM_ID);

		//Cookies販売ボタン管理
		if(flag) {

			//増加分計算
			int clcCookies = DataMng.CookieCntData - HoldCookie;
			Debug.Log("AddCookie: " + clcCookies);

			//バナー非表示条件分岐
			switch(clcCookies) {
				// Example: with HoldCookie at 200 and a new balance of 750, the gain is 550. The
				// cases match pack sizes in StoreAssets, so any other gain, such as 100 or 320,
				// leaves the ads as they are.
				case 550:
					if(PlayerPrefs.GetInt("setAdDispCnt") == 0) {
						PlayerPrefs.SetInt("setAdDispCnt" , 1);
						//バナー非表示
						ADGUnitySDK_BN.hideADG();
					}
					break;
				case 1200:
					// Raises the level to 2 from 0 or 1 and never lowers a level already reached.
					if(PlayerPrefs.GetInt("setAdDispCnt") < 2) {
						PlayerPrefs.SetInt("setAdDispCnt" , 2);
						//バナー非表示
						ADGUnitySDK_BN.hideADG();
					}
					break;
				default:break;
			}

			//情報更新
			HoldCookie = DataMng.CookieCntData;
			Debug.Log("setAdDispCnt: " + PlayerPrefs.GetInt("setAdDispCnt"));

			//販売ボタン更新
			GameObject.Find("MapScene(Clone)").SendMessage("CookieDataCtr");

			//ポップエンドアップデート
			PcsModalMng.PcsClcFlag = false;
		}
	}

	//各種イベントの実装

	// ストアの初期化が完了した時
	public void onSoomlaStoreInitialized() {
		Debug.Log("onSoomlaStoreInitialized");
		// 課金サービスをバックグラウンドで開始
		SoomlaStore.StartIabServiceInBg();
	}

	// 課金開始
	public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
		Debug.Log("Start Purchase!!");
	}

	// 課金完了
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		Debug.Log("onItemPurchasedSuccess!! Cookies: " + StoreInventory.GetItemBalance(StoreAssets.COOKIE_CURRENCY_ITEM_ID) + " Item: " + pvi + " payload :" + payload);
		// Both purchase events run the same refresh with flag true.
		StartCoroutine("CookieDataCtr" , true);
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, System.Collections.Generic.Dictionary<string, string> extra) {
		Debug.Log("onMarketPurchaseSuccess!! Cookies: " + StoreInventory.GetItemBalance(StoreAssets.COOKIE_CURRENCY_ITEM_ID) + " Item: " + pvi + " payload :" + payload);
		StartCoroutine("CookieDataCtr" , true);
	}
	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		PcsModalMng.PcsClcFlag = false;
	}

	// Purchasingの機能がサポートされていないハードウェアだった際の処理
	public void onBillingNotSupported() {
		PcsModalMng.PcsClcFlag = false;
	}
}

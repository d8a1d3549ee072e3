/*
 * Defines the store catalog that PurchaseMng passes to SoomlaStore.Initialize. It holds one cookie
 * currency, four cookie packs bought with real money through the market, and three single-use
 * goods bought with cookies. The Get methods hand these static instances to Soomla as new arrays,
 * and GetCategories returns an empty one, so no categories are defined.
 */
using UnityEngine;
using Soomla.Store;
using Soomla;

public class StoreAssets : IStoreAssets {

	/// <summary>
	/// The same constant serves as the pack currency, the price currency of every good and the
	/// balance key in CmnMng and PurchaseMng, so all of them move together if it changes.
	/// </summary>
	public const string COOKIE_CURRENCY_ITEM_ID = "currency_cookie";

	// 販売制商品のitem id
	public const string COOKIE100_PACK_PRODUCT_ID = "cookie100";
	public const string COOKIE320_PACK_PRODUCT_ID = "cookie320";
	/// <summary>
	/// The 550 and 1200 sizes must match the cases in PurchaseMng.CookieDataCtr that remove banner
	/// ads; changing these amounts stops those cases from matching.
	/// </summary>
	public const string COOKIE550_PACK_PRODUCT_ID = "cookie550";
	public const string COOKIE1200_PACK_PRODUCT_ID = "cookie1200";

	// 消費型商品のitem id
	public const string HINT_ITEM_ID 	= "game_hint";
	public const string UNLOCK_ITEM_ID 	= "stage_unlock";
	public const string HEART_ITEM_ID 	= "heart_add";

	/// <summary>
	/// A fixed asset version, handed to Soomla along with the catalog.
	/// </summary>
	public int GetVersion() {
		return 5;
	}

//-------------------------------------------------------------------------------------
//-------------------------------------------------------------------------------------

	// 仮想通貨（ゲーム内通貨）
	public static VirtualCurrency COOKIE_CURRENCY = new VirtualCurrency(
			"Cookies", 					// Name
			string.Empty,   			// Description
			COOKIE_CURRENCY_ITEM_ID		// item id
		);

	// 購入だけで貰えるもの
	public static VirtualCurrencyPack COOKIE100_PACK = new VirtualCurrencyPack(
			"100 Cookies",				// Name
			"100 Cookies!", 			// Description
			"cookie_100",         		// 販売に使う画像名
			100,              			// 購入だけで貰えるゲーム内通貨の量
			COOKIE_CURRENCY_ITEM_ID,	// currency id
			new PurchaseWithMarket(COOKIE100_PACK_PRODUCT_ID, 0.99) // 商品に応じて、ゲーム内通貨を付与
		);
	/// <summary>
	/// The price per cookie falls with pack size: 100 for 0.99 is about 0.99 cents each, while 1200
	/// for 9.99 is about 0.83 cents each.
	/// </summary>
	public static VirtualCurrencyPack COOKIE320_PACK = new VirtualCurrencyPack(
			"320 Cookies",				// Name
			"320 Cookies!", 			// Description
			"cookie_320",         		// 販売に使う画像名
			320,              			// 購入だけで貰えるゲーム内通貨の量
			COOKIE_CURRENCY_ITEM_ID,	// currency id
			new PurchaseWithMarket(COOKIE320_PACK_PRODUCT_ID, 2.99) // 商品に応じて、ゲーム内通貨を付与
		);
	public static VirtualCurrencyPack COOKIE550_PACK = new VirtualCurrencyPack(
			"550 Cookies",				// Name
			"550 Cookies!", 			// Description
			"cookie_550",         		// 販売に使う画像名
			550,              			// 購入だけで貰えるゲーム内通貨の量
			COOKIE_CURRENCY_ITEM_ID,	// currency id
			new PurchaseWithMarket(COOKIE550_PACK_PRODUCT_ID, 4.99) // 商品に応じて、ゲーム内通貨を付与
		);
	public static VirtualCurrencyPack COOKIE1200_PACK = new VirtualCurrencyPack(
			"1200 Cookies",				// Name
			"1200 Cookies!", 			// Description
			"cookie_1200",         		// 販売に使う画像名
			1200,              			// 購入だけで貰えるゲーム内通貨の量
			COOKIE_CURRENCY_ITEM_ID,	// currency id
			new PurchaseWithMarket(COOKIE1200_PACK_PRODUCT_ID, 9.99) // 商品に応じて、ゲーム内通貨を付与
		);

//-------------------------------------------------------------------------------------
//-------------------------------------------------------------------------------------

	// 消費型
	public static VirtualGood HINT_ITEM = new SingleUseVG(
			"game hint item",    			// Name
			"game hint item!",   			// Description
			HINT_ITEM_ID,            		// item id
			new PurchaseWithVirtualItem(COOKIE_CURRENCY_ITEM_ID, 30)	// 30Cookiesで販売
		);
	/// <summary>
	/// An unlock costs 100 cookies, so the 100 starting cookies from PurchaseMng buy exactly one
	/// unlock, or three hints or hearts at 30 each.
	/// </summary>
	public static VirtualGood UNLOCK_ITEM = new SingleUseVG(
			"stage unlock item",    		// Name
			"stage unlock item!",   		// Description
			UNLOCK_ITEM_ID,            		// item id
			new PurchaseWithVirtualItem(COOKIE_CURRENCY_ITEM_ID, 100)	// 100Cookiesで販売
		);
	public static VirtualGood HEART_ITEM = new SingleUseVG(
			"heart add item",    			// Name
			"heart add item!",   			// Description
			HEART_ITEM_ID,            		// item id
			new PurchaseWithVirtualItem(COOKIE_CURRENCY_ITEM_ID, 30)	// 30Cookiesで販売
		);

//-------------------------------------------------------------------------------------
//-------------------------------------------------------------------------------------

	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[]{COOKIE_CURRENCY};
	}

	public VirtualGood[] GetGoods() {
	    return new VirtualGood[] {HINT_ITEM, UNLOCK_ITEM, HEART_ITEM};
    }

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		// The array order is the order Soomla receives, smallest pack first.
		return new VirtualCurrencyPack[]{COOKIE100_PACK, COOKIE320_PACK,
										COOKIE550_PACK, COOKIE1200_PACK};
	}

	/// <summary>
	/// An empty array rather than null, so Soomla gets a list with no categories.
	/// </summary>
	public VirtualCategory[] GetCategories() { return new VirtualCategory[0]; }
}

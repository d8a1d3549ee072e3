/*
 * Checks the cookie economy: starter cookies, a life from a video ad, and retrying a failed
 * video-ad init. It also covers the cookie shop's prices by country and its purchases, offer-wall
 * earnings, opening map blocks, and what quitting removes and saves. Cookies reads the store
 * inventory, which DataMng.CookieCntData must match. Static switches such as
 * APUnityPlugin.InitError and Billing.PayNext are set before the command they affect.
 */
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using TapjoyUnity;
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string Map = "MapScene(Clone)";

	static int Cookies => StoreInventory.GetItemBalance(StoreAssets.COOKIE_CURRENCY_ITEM_ID);

	[Fact]
	public void TheStoreGivesTheStarterCookiesOnce()
	{
		Play.Launch();
		Play.Do("wait 0.4");
		Assert.True(Play.Logged("Store: initialized"));
		Assert.Equal(100, Cookies);
		Assert.Equal(100, DataMng.CookieCntData);
		Engine.Quit();
		// A relaunch on the same folder still holds 100, so the starter cookies are given once.
		Play.Launch(dir: Play.Dir);
		Play.Do("wait 0.4");
		Assert.Equal(100, Cookies);
		Assert.Equal(100, DataMng.CookieCntData);
	}

	[Fact]
	public void AVideoGrantsALifeWhenItsEndCardCloses()
	{
		foreach (string platform in new[] { "LinuxPlayer", "Android" })
		{
			// While the video plays, the map music sits at 0 and no life is given. 0.1 s later the
			// end card closes, lives go from 3 to 4 and the volume returns to 1.
			Play.Launch(platform, null, Saved.Lives(3), Saved.LastPlay(10));
			Play.ToMap("tap LifeBtn", "wait 1", "tap VideoBtn", "wait 1");
			Assert.Equal(0f, GameObject.Find("MapBGM").GetComponent<AudioSource>().volume);
			Assert.Equal(3, PlayerPrefs.GetInt("recLifeCnt"));
			Play.Do("wait 0.1");
			Assert.Equal(4, PlayerPrefs.GetInt("recLifeCnt"));
			Assert.Equal("4", Play.Counter(Map, "LifeDig"));
			Assert.Equal(1f, GameObject.Find("MapBGM").GetComponent<AudioSource>().volume);
			Play.Do("wait 0.6");
			Assert.Null(GameObject.Find("LifeModal(Clone)"));
			Assert.True(CmnMng.VideoAdSuccess);
			Play.NoErrors();
		}
		Play.Launch("IPhonePlayer", null, Saved.Lives(3), Saved.LastPlay(10));
		Play.ToMap("tap LifeBtn", "wait 1");
		Assert.Null(GameObject.Find("VideoBtn"));
	}

	[Fact]
	public void AFailedVideoAdInitTriesAgainAfterAWhile()
	{
		// With the error set, one failure is logged within 3 s. Once cleared, a retry within 2.5 s
		// succeeds. The finally clears it for later tests even if an assert fails.
		APUnityPlugin.InitError = "no network";
		try
		{
			Play.Launch();
			Play.Do("wait 3");
			Assert.Equal(1, Engine.Logged.Count(l => l.Contains("Fail InitVideoAdCallback")));
			APUnityPlugin.InitError = null;
			Play.Do("wait 2.5");
			Assert.True(CmnMng.VideoAdSuccess);
		}
		finally { APUnityPlugin.InitError = null; }
	}

	[Fact]
	public void TheCookieShopShowsPricesForTheCountryAndBuysThroughTheStore()
	{
		Play.Launch();
		// The country is awaited before prices show. Pack 3 is tapped with no payment queued, so
		// cookies stay 100 and the purchase flag ends cleared.
		Play.Until(() => DataMng.Area != null);
		Play.ToMap("tap CookieBtn", "wait 1");
		Play.Do("tap PurchaseBtn3", "wait 0.5");
		Assert.True(Play.Logged("Billing: cookie550 not paid"));
		Assert.Equal(100, Cookies);
		Assert.False(PcsModalMng.PcsClcFlag);
		Play.Do("tap CautionBtn");
		Assert.True(Play.CanTap("CautionClose"));
		Play.Do("tap CautionClose", "tap PurchaseBoard/CloseBtn", "wait 0.6");
		Assert.Null(GameObject.Find("PurchaseModal(Clone)"));

		// Another country: the USD price sprites.
		DataMng.Area = "US";
		Application.internetReachability = NetworkReachability.NotReachable;
		Play.Do("tap CookieBtn", "wait 1");
		Assert.False(GameObject.Find("PrivText3").renderer.enabled);
		Assert.Equal("price_usd1", Play.Sprite("CreditText1"));
		Play.Do("tap PurchaseBtn1");
		Assert.False(PcsModalMng.PcsClcFlag);
		Play.NoErrors();
	}

	[Fact]
	public void PaidPacksAddCookiesAndTheLargerOnesTurnTheBannerOff()
	{
		Play.Launch();
		Play.ToMap("tap CookieBtn", "wait 1");
		// Worked: 100 + 100 = 200 for pack 1, + 550 = 750 for pack 3, + 1200 = 1950 for pack 4.
		// Packs 3 and 4 raise setAdDispCnt to 1 and 2, hiding the banner twice in all.
		foreach ((int pack, int cookies, int adLevel) in new[] { (1, 200, 0), (3, 750, 1), (4, 1950, 2) })
		{
			Billing.PayNext();
			Play.Do("tap PurchaseBtn" + pack, "wait 0.4");
			Assert.Equal(cookies, Cookies);
			Assert.Equal(cookies.ToString(), Play.Counter(Map, "CookieDig"));
			Assert.Equal(adLevel, PlayerPrefs.GetInt("setAdDispCnt"));
		}
		Assert.Equal(2, Engine.Logged.Count(l => l == "ADGUnitySDK_BN.hideADG"));
		Play.NoErrors();
	}

	[Fact]
	public void TapjoyConnectsAfterLaunchAndEarnedCurrencyBecomesCookies()
	{
		Play.Launch();
		// The connection comes between 1.9 and 2.1 s. Earn(50) is collected when the free-cookie
		// button opens the wall: 100 + 50 = 150, and the 50 is spent on the SDK side.
		Play.Do("wait 1.9");
		Assert.False(Tapjoy.IsConnected);
		Play.Do("wait 0.2");
		Assert.True(Tapjoy.IsConnected && CmnMng.TapjoyConnectFlag);
		Tapjoy.Earn(50);
		Play.ToMap("tap CookieBtn", "wait 1", "tap FreeBtn");
		Assert.True(Play.Logged("Tapjoy: offer wall WallOpen shows"));
		Assert.Equal(150, Cookies);
		Assert.Equal(150, DataMng.CookieCntData);
		Assert.True(Play.Logged("Tapjoy: spent 50"));
	}

	[Fact]
	public void ABlockOpensForCookiesOrForStars()
	{
		// With 150 cookies and 75 stars, Block1 costs 100 cookies and leaves 50. Block2 then opens
		// only by stars, with no cookies spent. Block3's star button cannot be tapped, so
		// recBlockOpen stays 2.
		Play.Launch(prefs: Saved.Cookies(150).Append(("recStars", 75)).ToArray());
		Play.ToMap("tap Block1", "wait 1");
		Assert.Equal("need_stars30", Play.Sprite("StarTextObj"));
		Play.Do("tap BlockBoard/CookieBtn", "wait 0.5");
		Assert.Equal(50, Cookies);
		Assert.Equal("50", Play.Counter(Map, "CookieDig"));
		Assert.Equal(1, PlayerPrefs.GetInt("recBlockOpen"));
		Assert.Null(GameObject.Find("Block1"));

		Play.Do("tap Block2", "wait 1");
		Assert.False(Play.CanTap("BlockBoard/CookieBtn"));
		Play.Do("tap StarBtn", "wait 0.5");
		Assert.Equal(50, Cookies);
		Assert.Null(GameObject.Find("Block2"));

		Play.Do("tap Block3", "wait 1");
		Assert.False(Play.CanTap("StarBtn"));
		Play.Do("tap BlockBoard/CloseBtn", "wait 0.6");
		Assert.Null(GameObject.Find("BlockModal(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("recBlockOpen"));
		Play.NoErrors();
	}

	[Fact]
	public void QuitDeletesTheScreenshotFinishesTheAdsAndSaves()
	{
		Play.Launch("IPhonePlayer");
		Play.ToMap("tap Volume");
		// The screenshot is written to the temporary cache first, so its absence shows Quit
		// removes it. The relaunch shows the muted volume was saved.
		string shot = Path.Combine(Application.temporaryCachePath, "screenshotR.png");
		File.WriteAllBytes(shot, new byte[1]);
		Engine.Quit();
		Assert.False(File.Exists(shot));
		Assert.True(Play.Logged("ADGUnitySDK_BN.finishADG") && Play.Logged("ADGUnitySDK_RC.finishADG") && Play.Logged("ADGUnitySDK_IS.finishADG"));
		Play.Launch(dir: Play.Dir);
		Assert.Equal(0, PlayerPrefs.GetInt("setVolume"));
	}
}

/*
 * Plays whole stages through Play's typed commands and checks scoring, the hint item, saved
 * results, ads, sharing and the offer wall. ToGame and FindAll are the shared steps. ToGame goes
 * from the start menu through the map and the stage modal into a stage. FindAll taps all ten
 * spots, which ends the stage on the result board. Each test starts with Play.Launch, which resets
 * the game's static fields and data folder, so the asserts see only what that test's taps
 * produced.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	const string Game = "GameScene(Clone)";

	/// <summary>
	/// The 1.5 s wait lets the stage modal open. The 3.2 s after Start is the loading scene's full
	/// run: MapTests finds it still showing at 1.8 s and gone 1.4 s later.
	/// </summary>
	static void ToGame(int stage = 1) => Play.ToMap("tap StageBtn" + stage, "wait 1.5", "tap StartBtn", "wait 3.2");

	/// <summary>
	/// The trailing second lets the result board replace the game scene before callers look for
	/// either.
	/// </summary>
	static void FindAll() => Play.Do(Enumerable.Range(0, 10).Select(i => "tap Spot" + i).Append("wait 1").ToArray());

	/// <summary>
	/// A found or hinted spot shows by enabling its Spot object's renderer.
	/// </summary>
	static bool CircleShows(int spot) => GameObject.Find("Spot" + spot).renderer.enabled;

	[Fact]
	public void WrongTapsAndFoundSpotsScoreUntilTheResult()
	{
		// Stage 1 starts with five stars earned and digits 1, 3, 5, 7 and 9 left in its table.
		// Finding spot 1 takes out digit 1 and raises the count to 6.
		Play.Launch(prefs: new[] { ("recStarDB1", (object)"13579"), ("recStarCnt1", 5) });
		ToGame();
		// A miss with no score leaves it at 0, not below.
		Play.Do("tap Picture");
		Assert.Equal(0, GameMng.ScrCnt);
		// Two finds in a row give 30, while the lone find of Spot2 after a miss adds only 10, from
		// 27 to 37.
		Play.Do("tap Spot0", "tap Spot1");
		Assert.Equal(30, GameMng.ScrCnt);
		Assert.Equal(6, GameMng.StarCnt);
		Assert.Equal("3579", GameMng.StarTable);
		// A miss takes 3 points, from 30 to 27, and resets the combo. The 0.4 s wait lets the
		// counter and the minus mark show it.
		Play.Do("tap Picture", "wait 0.4");
		Assert.Equal(27, GameMng.ScrCnt);
		Assert.Equal(0, GameMng.CmbCnt);
		Assert.Equal("27", Play.Counter(Game, "ScrDig"));
		Assert.True(GameObject.Find("MinusObj").renderer.enabled);
		Play.Do("wait 0.6");
		Assert.Null(GameObject.Find("InCorrect(Clone)"));
		Play.Do("tap Spot1");
		Assert.Equal(27, GameMng.ScrCnt);
		Play.Do("tap Spot2");
		Assert.Equal(37, GameMng.ScrCnt);
		Assert.True(Play.Playing("GameBGM"));
		FindAll();
		Assert.Null(GameObject.Find(Game));
		Assert.NotNull(GameObject.Find("Result(Clone)"));
		Assert.False(Play.Playing("GameBGM"));
		Play.NoErrors();
	}

	[Fact]
	public void TheHintItemTakesThirtyCookiesAndShowsASpot()
	{
		Play.Launch();
		ToGame();
		// Spot0 is found first; the hint then circles Spot1 and leaves Spot2 hidden.
		Play.Do("tap Spot0", "tap ItemBtn", "wait 0.5");
		Assert.Equal("100", Play.Counter("ItemBoard", "CookieDig"));
		// Use takes 30 of the 100 starter cookies, both in the store balance and in DataMng's
		// count.
		Play.Do("tap UseBtn", "wait 0.6");
		Assert.Null(GameObject.Find("ItemModal(Clone)"));
		Assert.Equal(70, Soomla.Store.StoreInventory.GetItemBalance("currency_cookie"));
		Assert.Equal(70, DataMng.CookieCntData);
		Assert.True(CircleShows(1));
		Assert.False(CircleShows(2));
		Play.Do("tap ItemBtn", "wait 0.5", "tap ItemBoard/CloseBtn", "wait 0.6");
		Assert.Null(GameObject.Find("ItemModal(Clone)"));
		Assert.False(CircleShows(2));
		Assert.Equal(70, DataMng.CookieCntData);
		Play.NoErrors();
	}

	[Fact]
	public void WithFewerThanThirtyCookiesUseCannotBeTapped()
	{
		// One short of the 30-cookie price.
		Play.Launch(prefs: Saved.Cookies(29));
		ToGame();
		Play.Do("tap ItemBtn", "wait 0.5");
		Assert.False(Play.CanTap("UseBtn"));
		Assert.Equal("usebtn_off", Play.Sprite("UseBtn"));
	}

	[Fact]
	public void ResultSavesScoreAndStarsAndUnlocksOnlyAfterTheHighestStage()
	{
		// The saved best of 600 beats this clear's 550, so it is kept. Stars go from 5 to 10 as
		// the five remaining digits are taken, which empties the table.
		Play.Launch(prefs: new[] { ("recPlayLv", (object)2), ("recBestScore1", 600), ("recStars", 5), ("recStarDB1", "13579"), ("recStarCnt1", 5) });
		ToGame(1);
		FindAll();
		Assert.Equal("1", Play.Counter("ResultBoard", "StgDig"));
		Assert.Equal("550", Play.Counter("ResultBoard", "ScrDig"));
		Assert.Equal(10, Enumerable.Range(0, 10).Count(i => Play.Sprite("Star" + i) == "star_on"));
		Assert.True(Play.CanTap("NextBtn") && Play.CanTap("ShareBtn") && Play.CanTap("WallBtn"));
		Assert.Equal(600, PlayerPrefs.GetInt("recBestScore1"));
		Assert.Equal(10, PlayerPrefs.GetInt("recStars"));
		Assert.Equal(10, PlayerPrefs.GetInt("recStarCnt1"));
		Assert.Equal("", PlayerPrefs.GetString("recStarDB1"));
		// Stage 1 is below the highest open stage, so recPlayLv stays 2; clearing stage 2 raises
		// it to 3.
		Assert.Equal(2, PlayerPrefs.GetInt("recPlayLv"));
		Assert.True(Play.Logged("ADGUnitySDK_RC.initADG"));

		// A replay gives no star for a digit already taken out, so the total is not raised again.
		Play.Do("tap NextBtn", "wait 2");
		ToGame(1);
		FindAll();
		Assert.Equal(10, PlayerPrefs.GetInt("recStars"));
		Assert.True(Play.Logged("ADGUnitySDK_RC.showADG"));

		Play.Do("tap NextBtn", "wait 2");
		ToGame(2);
		FindAll();
		Assert.Equal(550, PlayerPrefs.GetInt("recBestScore2"));
		Assert.Equal(3, PlayerPrefs.GetInt("recPlayLv"));

		Play.Launch(prefs: ("recPlayLv", 30));
		Play.ToMap("drag -20", "wait 0.5");
		ToGame(30);
		FindAll();
		Assert.Equal(30, PlayerPrefs.GetInt("recPlayLv"));
		Play.NoErrors();
	}

	[Fact]
	public void NextWalksTheHeroToTheNewStageWithAnInterstitialEveryThirdReturn()
	{
		Play.Launch();
		ToGame(1);
		FindAll();
		// After 1.2 s the map and its music are back. The extra second lets the hero's tween reach
		// stage 2's button and remove itself.
		Play.Do("tap NextBtn", "wait 1.2");
		Assert.Null(GameObject.Find("Result(Clone)"));
		Assert.True(Play.Playing("MapBGM"));
		Play.Do("wait 1");
		Assert.Equal(GameObject.Find("StageBtn2").transform.position.x, GameObject.Find("Jackie").transform.position.x, 3);
		Assert.Null(GameObject.Find("Jackie").GetComponent<iTween>());
		for (int i = 0; i < 3; i++)
		{
			ToGame(1);
			FindAll();
			Play.Do("tap NextBtn", "wait 2");
		}
		// Four returns to the map in all log two interstitials.
		Assert.Equal(2, Engine.Logged.Count(l => l == "ADGUnitySDK_IS.showInterADG"));
		Play.NoErrors();
	}

	[Fact]
	public void NoRectangleOrInterstitialOnceAdsAreBoughtOff()
	{
		Play.Launch(prefs: ("setAdDispCnt", 2));
		ToGame(1);
		FindAll();
		Play.Do("tap NextBtn", "wait 2");
		Assert.False(Play.Logged("ADGUnitySDK_RC.initADG") || Play.Logged("ADGUnitySDK_RC.showADG") || Play.Logged("showInterADG"));
	}

	[Fact]
	public void ShareSendsTheScoreWithTheScreenshotOnlyOnPhones()
	{
		// Only the start and end of the log line are matched. The end names the image: none on the
		// default platform, or the saved screenshot on Android.
		const string message = "Share: ステージ1を550点でクリア！ /  / ■くまのがっこう";
		Play.Launch();
		ToGame(1);
		FindAll();
		Play.Do("tap ShareBtn", "wait 0.6");
		Assert.Contains(Engine.Logged, l => l.StartsWith(message) && l.EndsWith("image: none"));

		Play.Launch("Android");
		ToGame(1);
		FindAll();
		Play.Do("tap ShareBtn", "wait 0.6");
		string shot = Path.Combine(Application.persistentDataPath, "screenshotR.png");
		Assert.True(File.Exists(shot));
		Assert.Contains(Engine.Logged, l => l.StartsWith(message) && l.EndsWith("image: " + shot));
	}

	[Fact]
	public void OfferWallButtonsOpenTheWallModalOrThePluginsWall()
	{
		// Three wall buttons are tapped per run: start menu, map and result board. Desktop opens a
		// modal for each, while Android hands each to the plugin.
		foreach (string platform in new[] { "WindowsPlayer", "Android" })
		{
			Play.Launch(platform);
			Play.Do("wait 3", "tap Wall");
			Play.ToMap("tap MapWall");
			ToGame(1);
			FindAll();
			Play.Do("tap WallBtn");
			bool android = platform == "Android";
			Assert.Equal(android ? 0 : 3, Engine.Roots.Count(o => o.name == "WallModal(Clone)"));
			Assert.Equal(android ? 3 : 0, Engine.Logged.Count(l => l == "APUnityPlugin: offer wall shows for YOUR_ANDROID_APP_KEY"));
		}
	}
}

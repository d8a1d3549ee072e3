/*
 * Covers the map scene. It checks entering from the start menu and how saved data places the hero,
 * stage buttons, blocks and counters. It also checks dragging, the volume toggle, the life timer,
 * the stage modal, the loading screen, and buying a life with cookies. Some tests rewrite
 * recLastPlay between commands to move the life deadline without waiting.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
	const string Map = "MapScene(Clone)";

	[Fact]
	public void PlayOpensTheMapAndIgnoresPressesWhileItLoads()
	{
		Play.Launch();
		Play.Do("wait 3", "tap TelleVio");
		Assert.True(Play.Logged("OpenURL: http://ad.studio.example/applist/all.php?Name=KumagakuHidden"));
		// The second TelleVio tap lands while the map loads and opens no further URL.
		Play.Do("tap Play", "tap TelleVio");
		Assert.NotNull(GameObject.Find(Map));
		Assert.Single(Engine.Logged, l => l.StartsWith("OpenURL"));
		Play.Do("wait 0.5");
		Assert.Null(GameObject.Find("StartScene"));
		Play.NoErrors();
	}

	[Fact]
	public void MapShowsTheHeroStagesBlocksAndCounters()
	{
		// Twelve open stages give StageBtn12 but no StageBtn13; two open blocks remove Block2 and
		// leave Block3.
		Play.Launch(prefs: Saved.Cookies(42).Concat(new[] { ("recPlayLv", (object)12), ("recBlockOpen", 2), ("recStars", 37), Saved.Lives(3), Saved.LastPlay(10) }).ToArray());
		Play.ToMap();
		GameObject stage = GameObject.Find("StageBtn12");
		// The map scrolls so the current stage button sits at x -3.84, and the hero stands on it.
		Assert.Equal(-3.84f - stage.transform.localPosition.x, GameObject.Find("Map").transform.position.x, 3);
		Assert.Equal(stage.transform.position.x, GameObject.Find("Jackie").transform.position.x, 3);
		Assert.Equal(-1f, GameObject.Find("Jackie").transform.localScale.x);
		Assert.Null(GameObject.Find("StageBtn13"));
		Assert.Null(GameObject.Find("Block2"));
		Assert.NotNull(GameObject.Find("Block3"));
		Assert.Equal("3", Play.Counter(Map, "LifeDig"));
		Assert.Equal("42", Play.Counter(Map, "CookieDig"));
		Assert.Equal("37", Play.Counter(Map, "StarDig"));
		// 30 minutes per life, minus 10 minutes and a few seconds since the last play, leaves 19
		// whole minutes.
		Assert.Equal("19", Play.Counter(Map, "MinDig"));
		Assert.True(Play.CanTap("LifeBtn"));
		Assert.Equal("vol_on", Play.Sprite("Volume"));
		Assert.True(CmnMng.BanaShow);
		Play.NoErrors();
	}

	[Fact]
	public void DragScrollsTheMapWithinItsBoundsAndOpensNoStage()
	{
		Play.Launch(prefs: ("recPlayLv", 3));
		// The second drag starts on StageBtn3 yet opens no modal; together the drags move the map
		// 3 units left.
		Play.ToMap("drag -2", "drag -1 StageBtn3", "wait 1");
		Assert.Equal(-3.84f - GameObject.Find("StageBtn3").transform.localPosition.x - 3, GameObject.Find("Map").transform.position.x, 2);
		Assert.Null(GameObject.Find("StageModal(Clone)"));
		// Drags beyond the ends stop at -20.5 and -3.84.
		Play.Do("drag -40");
		Assert.Equal(-20.5f, GameObject.Find("Map").transform.position.x, 3);
		Play.Do("drag 40");
		Assert.Equal(-3.84f, GameObject.Find("Map").transform.position.x, 3);
	}

	[Fact]
	public void VolumeTogglesTheMusicAndTheIcon()
	{
		Play.Launch();
		Play.ToMap("tap Volume");
		Assert.Equal(0, PlayerPrefs.GetInt("setVolume"));
		Assert.False(Play.Playing("MapBGM"));
		Assert.Equal("vol_off", Play.Sprite("Volume"));
		Play.Do("tap Volume");
		Assert.True(Play.Playing("MapBGM") && Play.Sprite("Volume") == "vol_on");
	}

	[Fact]
	public void LifeTimerAddsALifeAlsoWhenTheDeadlinePassedBeforeTheMapOpened()
	{
		Play.Launch(prefs: new[] { Saved.Lives(3), Saved.LastPlay(10) });
		// The deadline goes by while the player is still on the start menu.
		PlayerPrefs.SetString("recLastPlay", DateTime.Now.AddMinutes(-31).ToString(CultureInfo.InvariantCulture));
		Play.ToMap("wait 1.5");
		Play.NoErrors();
		Assert.Equal("4", Play.Counter(Map, "LifeDig"));
		Assert.Equal("28", Play.Counter(Map, "MinDig"));

		Play.Do("tap LifeBtn", "wait 1");
		// With the life modal open the deadline passes again. The fifth life closes the modal,
		// removes LifeBtn and shows the full sprite.
		PlayerPrefs.SetString("recLastPlay", DateTime.Now.AddMinutes(-31).ToString(CultureInfo.InvariantCulture));
		Play.Do("wait 2.5");
		Assert.Equal("5", Play.Counter(Map, "LifeDig"));
		Assert.Equal("time_max", Play.Sprite("TimeColon"));
		Assert.Null(GameObject.Find("LifeBtn"));
		Assert.Null(GameObject.Find("LifeModal(Clone)"));
		Play.NoErrors();
	}

	[Fact]
	public void StageSelectShowsTheStageAndStartSpendsALife()
	{
		Play.Launch(prefs: new[] { ("recBestScore1", (object)85), ("recStarCnt1", 2) });
		Play.ToMap("tap StageBtn1", "wait 1.5");
		Assert.Equal("1", Play.Counter("SelectBoard", "StgDig"));
		Assert.Equal("85", Play.Counter("SelectBoard", "ScrDig"));
		// A saved count of 2 lights two of three stars.
		Assert.Equal(new[] { "star_on", "star_on", "star_off" }, Enumerable.Range(0, 3).Select(i => Play.Sprite("Star" + i)));
		Assert.Equal("stage_picture1", Play.Sprite("StgImg"));
		Play.Do("tap CloseBtn", "wait 1");
		Assert.Null(GameObject.Find("StageModal(Clone)"));

		// Start spends a life at once, from 5 to 4, and stamps the last-play time now.
		Play.Do("tap StageBtn1", "wait 1.5", "tap StartBtn", "wait 0.65");
		Assert.Equal(4, PlayerPrefs.GetInt("recLifeCnt"));
		Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("recLastPlay"), CultureInfo.InvariantCulture)).TotalMinutes, 0, 1);
		Assert.Equal("4", Play.Counter(Map, "LifeDig"));
		Play.Do("wait 1");
		Assert.NotNull(GameObject.Find("GameScene(Clone)"));
		Assert.Null(GameObject.Find(Map));
		Play.NoErrors();
	}

	[Fact]
	public void WithNoLivesStartCannotBeTapped()
	{
		Play.Launch(prefs: new[] { Saved.Lives(0), Saved.LastPlay(1) });
		Play.ToMap("tap StageBtn1", "wait 1.5");
		Assert.False(Play.CanTap("StartBtn"));
		Assert.Equal("startbtn_nolife", Play.Sprite("StartBtn"));
	}

	[Fact]
	public void LoadingScreenWalksThenStartsTheGameMusic()
	{
		Play.Launch();
		// Between 1.8 s and 3.2 s after Start the loading scene gives way to the game music.
		Play.ToMap("tap StageBtn1", "wait 1.5", "tap StartBtn", "wait 1.8");
		Assert.NotNull(GameObject.Find("LoadScene(Clone)"));
		Assert.False(Play.Playing("GameBGM"));
		Play.Do("wait 1.4");
		Assert.Null(GameObject.Find("LoadScene(Clone)"));
		Assert.True(Play.Playing("GameBGM"));
	}

	[Fact]
	public void ALifeForThirtyCookies()
	{
		Play.Launch(prefs: new[] { Saved.Lives(3), Saved.LastPlay(10) });
		// Thirty of the 100 starter cookies buy one life, from 3 to 4, and the modal closes.
		Play.ToMap("tap LifeBtn", "wait 1", "tap LifeBoard/CookieBtn", "wait 1");
		Assert.Equal(70, Soomla.Store.StoreInventory.GetItemBalance("currency_cookie"));
		Assert.Equal(4, PlayerPrefs.GetInt("recLifeCnt"));
		Assert.Equal("70", Play.Counter(Map, "CookieDig"));
		Assert.Equal("4", Play.Counter(Map, "LifeDig"));
		Assert.Null(GameObject.Find("LifeModal(Clone)"));
		Play.Do("tap LifeBtn", "wait 1", "tap LifeBoard/CloseBtn", "wait 1");
		Assert.Null(GameObject.Find("LifeModal(Clone)"));
		Assert.Equal(4, PlayerPrefs.GetInt("recLifeCnt"));

		// Lives reach the maximum later: the map no longer looks for the modal that was closed.
		Play.Do("tap LifeBtn", "wait 1", "tap LifeBoard/CookieBtn", "wait 1");
		// Lives reach the maximum after the modal has closed; NoErrors checks that the map copes.
		PlayerPrefs.SetString("recLastPlay", DateTime.Now.AddMinutes(-31).ToString(CultureInfo.InvariantCulture));
		Play.Do("wait 2.5");
		Assert.Equal("time_max", Play.Sprite("TimeColon"));
		Play.NoErrors();
	}

	[Fact]
	public void WithFewerThanThirtyCookiesTheCookieButtonCannotBeTapped()
	{
		// 20 cookies, under the 30-cookie price.
		Play.Launch(prefs: Saved.Cookies(20).Append(Saved.Lives(3)).Append(Saved.LastPlay(10)).ToArray());
		Play.ToMap("tap LifeBtn", "wait 1");
		Assert.False(Play.CanTap("LifeBoard/CookieBtn"));
	}
}

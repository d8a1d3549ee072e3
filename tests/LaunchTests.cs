/*
 * Checks what launching sets up: seeded save data, the start menu's timing, life recovery from the
 * saved last-play time, how that time reads across cultures, and the country lookup with its
 * server up or down. Relaunching with dir: Play.Dir after Engine.Quit reads the same saved data
 * again.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchSeedsTheSaveDataAndShowsTheMenu()
	{
		Play.Launch();
		Assert.Equal(1, PlayerPrefs.GetInt("recPlayLv"));
		Assert.Equal(5, PlayerPrefs.GetInt("recLifeCnt"));
		Assert.Equal("0123456789", PlayerPrefs.GetString("recStarDB30"));
		Assert.Equal(1, PlayerPrefs.GetInt("setVolume"));
		// Five lowercase letters then eight digits; the relaunch below shows it is kept.
		Assert.Matches("^[a-z]{5}[0-9]{8}$", PlayerPrefs.GetString("setUUIDmock"));
		Assert.Equal(3.2f, CmnMng.DispW, 3);
		Assert.Equal(5.28f, GameObject.Find("WebViewBar").transform.position.y, 3);
		Assert.True(Play.Logged("view くまがく間違い_PC | StartUp"));
		// Play is not tappable at 2 s but is by 2.6 s.
		Play.Do("wait 2");
		Assert.False(Play.CanTap("Play"));
		Play.Do("wait 0.6");
		Assert.True(Play.CanTap("Play") && Play.CanTap("Wall") && Play.CanTap("TelleVio"));
		Assert.True(Play.Playing("MapBGM"));
		Assert.True(Play.Logged("Aid: dialog shows"));
		string id = PlayerPrefs.GetString("setUUIDmock");
		Engine.Quit();
		Play.Launch(dir: Play.Dir);
		Assert.Equal(id, PlayerPrefs.GetString("setUUIDmock"));
		Play.NoErrors();
	}

	[Fact]
	public void OnIPhoneTheWallButtonIsHidden()
	{
		Play.Launch("IPhonePlayer");
		Play.Do("wait 2.6");
		Assert.False(Play.CanTap("Wall"));
		Assert.Equal(0f, GameObject.Find("TelleVio").transform.position.x);
		Assert.True(Play.Logged("view くまがく間違い_iOS | StartUp"));
	}
}

public class LivesTests
{
	[Fact]
	public void LivesRecoverOnLaunchForWholePeriodsOnly()
	{
		// Worked: 2 lives, last play 75 minutes ago. Two whole 30-minute periods give 4 lives, and
		// the stored time moves up 60 minutes, keeping the 15 left over toward the next life.
		Play.Launch(prefs: new[] { Saved.Lives(2), Saved.LastPlay(75) });
		Assert.Equal(4, DataMng.LifeCntData);
		Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("recLastPlay"), CultureInfo.InvariantCulture)).TotalMinutes, 14, 16);

		// Four lives and four periods would pass 5, so the count stops at 5 and the stored time
		// becomes now.
		Play.Launch(prefs: new[] { Saved.Lives(4), Saved.LastPlay(120) });
		Assert.Equal(5, PlayerPrefs.GetInt("recLifeCnt"));
		Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("recLastPlay"), CultureInfo.InvariantCulture)).TotalMinutes, 0, 1);

		// The clock was set back before the stored time: no lives are taken away.
		Play.Launch(prefs: new[] { Saved.Lives(3), Saved.LastPlay(-61) });
		Assert.Equal(3, DataMng.LifeCntData);
	}

	[Fact]
	public void TheSavedTimeStaysReadableAfterTheRegionChanges()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		try
		{
			// The time is saved under one culture and read under another. The finally restores the
			// thread's culture so later tests do not run under en-US.
			CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
			Play.Launch();
			Engine.Quit();
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Play.Launch(dir: Play.Dir);
			Play.ToMap();
			Play.NoErrors();
			Assert.Equal(5, DataMng.LifeCntData);
		}
		finally { CultureInfo.CurrentCulture = before; }
	}
}

public class CountryTests
{
	[Fact]
	public void TheCountryComesFromTheGeoipService()
	{
		Play.Launch();
		Play.Until(() => DataMng.Area != null);
		Assert.Equal("JP", DataMng.Area);
		Play.ToMap("tap CookieBtn", "wait 1");
		Assert.True(GameObject.Find("PrivText3").renderer.enabled);
	}

	[Fact]
	public void WithTheServiceDownTheLookupKeepsAskingAndTheGameGoesOn()
	{
		// The finally restarts the server even when an assert fails, so later tests still get
		// answers. The closing Until shows the game kept asking after three failed seconds.
		Play.StopGeoip();
		try
		{
			Play.Launch();
			Play.Until(() => Engine.time > 3);
			Assert.Null(DataMng.Area);
			Assert.True(Play.CanTap("Play"));
		}
		finally { Play.RestartGeoip(); }
		Play.Until(() => DataMng.Area != null);
		Assert.Equal("JP", DataMng.Area);
		Play.NoErrors();
	}
}

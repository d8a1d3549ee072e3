// Stand-ins for the ad, analytics and sharing plugins: the ADG ad SDK (banner, rectangle, interstitial),
// the APUnityPlugin video ads and offer wall, Aid, CGoogleAnalytics and SocialConnector. None talks to a
// service: each logs what it was asked to do, and the video ad answers success at once (its init fails
// on a later frame while a test has set InitError, as on a device without network).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>Settings and calls of one ADG ad kind; each kind keeps its own state.</summary>
public class ADGUnitySDK<T>
{
	public static string AndroidLocationID, IOSLocationID, AdType, Horizontal, Vertical;
	public static bool IsIOSEasyPosition;
	public static int Width, Height;
	public static int[] Margin;
	static bool initialised;

	internal static void Reset() => initialised = false;
	static void Log(string call) => Debug.Log(typeof(T).Name + "." + call);

	public static void initADG() { initialised = true; Log("initADG " + AdType); }
	public static bool canCallADG() => initialised;
	public static void showADG() => Log("showADG");
	public static void hideADG() => Log("hideADG");
	public static void finishADG() => Log("finishADG");
	public static void initInterADG() { initialised = true; Log("initInterADG"); }
	public static void loadInterADG() => Log("loadInterADG");
	public static void showInterADG() => Log("showInterADG");
}

public class ADGUnitySDK_BN : ADGUnitySDK<ADGUnitySDK_BN> { }
public class ADGUnitySDK_RC : ADGUnitySDK<ADGUnitySDK_RC> { }

public class ADGUnitySDK_IS : ADGUnitySDK<ADGUnitySDK_IS>
{
	public static string AndroidInterLocationID, IOSInterLocationID, MessageObjName;
	public static int BackgroundType, CloseButtonType, Span;
	public static bool IsPercentage, IsPreventAccidentClick;
}

public class APUnityPluginSetting
{
	public const string iOSAppkey = "iOSAppkey", AndroidAppKey = "AndroidAppKey", onStatusArea = "onStatusArea",
		orientation = "orientation", isClose = "isClose", iOSVideoAdAppkey = "iOSVideoAdAppkey",
		AndroidVideoAdAppKey = "AndroidVideoAdAppKey", callbackInitVideoAdObject = "callbackInitVideoAdObject",
		callbackPrepareAdDelegateObject = "callbackPrepareAdDelegateObject", callbackLoadTriggerObject = "callbackLoadTriggerObject",
		callbackOnTriggerClickObject = "callbackOnTriggerClickObject", iOSVideoAdTriggerKey = "iOSVideoAdTriggerKey",
		AndroidVideoAdTriggerKey = "AndroidVideoAdTriggerKey", iOSVideoAdCreativeId = "iOSVideoAdCreativeId",
		AndroidVideoAdCreativeId = "AndroidVideoAdCreativeId", iOSVideoAdUserId = "iOSVideoAdUserId",
		AndroidVideoAdUserId = "AndroidVideoAdUserId", iOSVideoAdSecretKey = "iOSVideoAdSecretKey",
		AndroidVideoAdSecretKey = "AndroidVideoAdSecretKey", isReceiveEndcardEventNotification = "isReceiveEndcardEventNotification";

	internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public void setParam(string key, object value) => values[key] = value;
	internal string Get(string key) => values.TryGetValue(key, out object v) ? v + "" : "";
}

public static class APUnityPlugin
{
	public delegate void AndroidInitVideoAdDelegate();
	public delegate void AndroidInitVideoAdErrorDelegate(string error);
	public delegate void AndroidPrepareAdSuccessDelegate();
	public delegate void AndroidPrepareAdErrorDelegate(string error);

	/// <summary>Test-only: the error every init answers with until the test clears it.</summary>
	public static string InitError;

	public static void InitVideoAdd(APUnityPluginSetting setting, AndroidInitVideoAdDelegate success, AndroidInitVideoAdErrorDelegate failure)
	{
		if (InitError != null)
		{
			GameObject.Find(setting.Get(APUnityPluginSetting.callbackInitVideoAdObject)).GetComponent<MonoBehaviour>().StartCoroutine(Fail(failure));
			return;
		}
		Debug.Log("APUnityPlugin: video ads initialised for " + setting.Get(APUnityPluginSetting.callbackInitVideoAdObject));
		success();
	}

	static IEnumerator Fail(AndroidInitVideoAdErrorDelegate failure)
	{
		yield return null;
		failure(InitError);
	}

	public static void PrepareAdDelegate(APUnityPluginSetting setting, AndroidPrepareAdSuccessDelegate success, AndroidPrepareAdErrorDelegate failure)
	{
		Debug.Log("APUnityPlugin: video ad prepared");
		success();
	}

	/// <summary>Answers with the trigger's key, a creative id and the file url of a blank trigger image.</summary>
	public static void LoadTrigger(APUnityPluginSetting setting, Action<string> success, Action<string> failure)
	{
		string image = Path.Combine(Application.temporaryCachePath, "trigger.png");
		File.WriteAllBytes(image, Texture2D.BlankPng);
		string key = setting.Get(Application.platform == RuntimePlatform.Android ? APUnityPluginSetting.AndroidVideoAdTriggerKey : APUnityPluginSetting.iOSVideoAdTriggerKey);
		success(JsonSerializer.Serialize(new Dictionary<string, string> { ["url"] = new Uri(image).AbsoluteUri, ["trigger_key"] = key, ["creative_id"] = "creative-" + key.Length }));
	}

	public static Dictionary<string, string> parseObjectToDictionary(string text) => JsonSerializer.Deserialize<Dictionary<string, string>>(text);
	public static string getTriggerUrl(Dictionary<string, string> response) => response["url"];
	public static string getTriggerKey(Dictionary<string, string> response) => response["trigger_key"];
	public static string getCreativeId(Dictionary<string, string> response) => response["creative_id"];

	/// <summary>Plays the video ad: play success, then the end card's close when that notification was asked for.</summary>
	public static void OnTriggerClick(APUnityPluginSetting setting, Action<string> playSuccess, Action<string> playFailure, Action endcardClose, Action<string> endcardFailure)
	{
		Debug.Log("APUnityPlugin: video ad plays for trigger " + setting.Get(APUnityPluginSetting.AndroidVideoAdTriggerKey));
		playSuccess("played");
		if (setting.Get(APUnityPluginSetting.isReceiveEndcardEventNotification) == true.ToString()) { endcardClose(); }
	}

	public static void show(APUnityPluginSetting setting) => Debug.Log("APUnityPlugin: offer wall shows for " + setting.Get(APUnityPluginSetting.AndroidAppKey));
}

public class AidManager : MonoBehaviour
{
	public string AidID;
	public static bool AIDInitDone;

	IEnumerator startAID()
	{
		Debug.Log("Aid: started with " + AidID);
		yield return null;
		AIDInitDone = true;
		Aid.showDialog();
	}
}

public static class Aid
{
	public static void showDialog() => Debug.Log("Aid: dialog shows");
}

public class CGoogleAnalytics : MonoBehaviour
{
	public string appname;
	public CGoogleAnalytics analytics => this;
	public void TrackSession(bool start) => Debug.Log("Analytics " + appname + ": session " + (start ? "starts" : "ends"));
	public void TrackAppview(string view) => Debug.Log("Analytics " + appname + ": view " + view);
}

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath) =>
		Debug.Log("Share: " + text.Replace("\n", " / ") + " | url: " + url + " | image: " + (imagePath ?? "none"));
}

namespace UnityEngine
{
	/// <summary>Puts every plugin stand-in back to its first state for a clean start.</summary>
	internal static class Plugins
	{
		internal static void Reset()
		{
			Soomla.Store.StoreEvents.Reset();
			Soomla.Store.Billing.payNext = false;
			TapjoyUnity.Tapjoy.Reset();
			ADGUnitySDK_BN.Reset(); ADGUnitySDK_RC.Reset(); ADGUnitySDK_IS.Reset();
			AidManager.AIDInitDone = false;
		}
	}
}

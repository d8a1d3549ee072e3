/*
 * Plays a rewarded video ad from the life modal. OnEnable downloads the trigger image whose URL
 * LifeModalMng stored in the static fields. VideoPlayCtr needs that texture; it blocks modal
 * input, mutes the map music and asks the plugin to play the ad with the stored trigger key and
 * creative id. The callbacks restore portrait orientation and music. When the end card closes, one
 * life is added and saved, and the modal closes through FromVideoAd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

public class LifeModalVideoPlay : MonoBehaviour
{
	public GameObject LifeModal;

	private GameObject CommonObj;
	private GameObject MapScene;
	private AudioSource MapBGM;

	private Texture buttonTexture;

	private string resultText = string.Empty;
	private string endcardText = string.Empty;

	/// <summary>
	/// Static so LifeModalMng.LoadTriggerSuccess can fill them before this component is enabled.
	/// </summary>
	public static string imageUrl;
	public static string triggerKey;
	public static string creativeId;

	private GUIStyle labelStyle;
	
	private static bool isDownloadDone = false;

	void Awake () {

		MapScene = GameObject.Find("MapScene(Clone)");
		CommonObj = GameObject.Find ("CommonObj");

		MapBGM = GameObject.Find ("MapBGM").GetComponent<AudioSource>();
	}

	private void OnEnable() {
		endcardText = string.Empty;
		
		Debug.Log ("imageUrl====>" + imageUrl + ", " + "triggerKey====>" + triggerKey + ", " + "creativeId====>" + creativeId);
		StartCoroutine ("ImageLoad");
	}

	IEnumerator ImageLoad () {
		
		WWW www = new WWW (imageUrl);
		yield return www;

		// On a failed download buttonTexture keeps its old value, null on a first load, so presses
		// are ignored.
		if (string.IsNullOrEmpty (www.error)) {
			buttonTexture = www.texture;
			isDownloadDone = true;
		}
	}

	IEnumerator VideoPlayCtr () {

		// A press before buttonTexture has finished downloading, or after the download failed, does
		// nothing.
		if (buttonTexture == null) { yield break; }

		LifeModalMng.LifeClcFlag = true;

		buttonTexture.hideFlags = HideFlags.HideAndDontSave;
		// Rotation is freed for the ad, and the callbacks below force portrait again.
		Screen.orientation = ScreenOrientation.AutoRotation;

		yield return new WaitForSeconds (1.0f);

		// Failure and end-card callbacks set the music back to full volume.
		MapBGM.volume = 0.0f;

		yield return new WaitForSeconds (0.1f);
		
		APUnityPluginSetting parameters = new APUnityPluginSetting ();

		// iOSの時の処理
		parameters.setParam (APUnityPluginSetting.iOSVideoAdTriggerKey, triggerKey);
		parameters.setParam (APUnityPluginSetting.iOSVideoAdCreativeId, creativeId);
		
		parameters.setParam (APUnityPluginSetting.iOSVideoAdUserId, "UnityiOSSampleUser");
		parameters.setParam (APUnityPluginSetting.iOSVideoAdSecretKey, "YOUR_IOS_VIDEO_SECRET_KEY");
		
		// Androidの時の処理
		parameters.setParam (APUnityPluginSetting.AndroidVideoAdTriggerKey, triggerKey);
		parameters.setParam (APUnityPluginSetting.AndroidVideoAdCreativeId, creativeId);
		
		parameters.setParam (APUnityPluginSetting.AndroidVideoAdUserId, "UnityAndroidSampleUser");
		parameters.setParam (APUnityPluginSetting.AndroidVideoAdSecretKey, "YOUR_ANDROID_VIDEO_SECRET_KEY");
		
		parameters.setParam (APUnityPluginSetting.callbackOnTriggerClickObject, name);
		parameters.setParam (APUnityPluginSetting.isReceiveEndcardEventNotification, true);
		
		APUnityPlugin.OnTriggerClick (parameters, VideoAdPlaySuccess, VideoAdPlayFailure, VideoAdEndcardClose, VideoAdEndcardFailure);
	}

	private void VideoAdPlaySuccess(string responseText) {
		
		Debug.Log ("VideoAdPlaySuccess!! " + responseText);
		isDownloadDone = false;
		
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.orientation = ScreenOrientation.Portrait;
	}

	private void VideoAdPlayFailure(string error) {

		Debug.Log ("Fail VideoAdPlayFailure On Unity. msg => " + error);
		MapBGM.volume = 1.0f;
		Screen.orientation = ScreenOrientation.Portrait;
		// Input is unblocked only on failure; on success it stays blocked until FromVideoAd closes
		// the modal.
		LifeModalMng.LifeClcFlag = false;
	}
	
	private void VideoAdEndcardClose() {

		MapBGM.volume = 1.0f;

		endcardText = "エンドカードを閉じました。";

		Screen.orientation = ScreenOrientation.Portrait;
		
		// The count is read back from PlayerPrefs, increased, saved and copied to DataMng: 3 saved
		// lives become 4.
		int getLifeCnt = PlayerPrefs.GetInt ("recLifeCnt") + 1;
		PlayerPrefs.SetInt ("recLifeCnt", getLifeCnt);
		DataMng.LifeCntData = getLifeCnt;

		LifeModal.SendMessage ("FromVideoAd");

		// With VideoAdSuccess false, the next life modal skips loading a trigger unless the flag
		// is set again.
		CmnMng.VideoAdSuccess = false;
		CommonObj.SendMessage ("PrepareAdCtr");
	}

	private void VideoAdEndcardFailure(string error) {
	
		Debug.Log ("Endcard close is failure." + error);
		MapBGM.volume = 1.0f;
	}
}

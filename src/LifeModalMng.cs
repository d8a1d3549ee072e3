/*
 * Runs the life-refill modal. Awake marks the modal as shown and input as blocked, and disables
 * the cookie button when cookies are short. Depending on platform and CmnMng.VideoAdSuccess, it
 * then either moves the cookie button to x 0 or asks the ad plugin for a video trigger. A loaded
 * trigger fills LifeModalVideoPlay's static fields and shows the video button. Start slides the
 * board in and unblocks input; closing, buying and returning from a video each end by sliding the
 * board out and destroying the modal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

public class LifeModalMng : MonoBehaviour
{
	public GameObject LifeBoard;
	public GameObject CookieBtn;
	public GameObject VideoBtn;

	private int Required = 30;

	/// <summary>
	/// LifeDispFlag lets MapMng.TimeMng close an open modal when lives reach 5; LifeClcFlag blocks
	/// button input while the board moves or an action runs.
	/// </summary>
	public static bool LifeDispFlag;
	public static bool LifeClcFlag;

	private static object loadTriggerResponse = null;

	void Awake () {

		LifeDispFlag = true;
		LifeClcFlag = true;

		// With fewer than 30 cookies the cookie button's collider is turned off, so it can't be tapped.
		if (DataMng.CookieCntData < Required) {
			CookieBtn.collider2D.enabled = false;
		}

		// On iPhone no trigger is requested, so only the cookie button is shown, moved to x 0.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Vector3 pos = CookieBtn.transform.position;
			pos.x = 0.0f;
			CookieBtn.transform.position = pos;
		} else if (Application.platform == RuntimePlatform.Android) {
			if (CmnMng.VideoAdSuccess) {
				VideoTriggerCtr ();
			} else {
				Vector3 pos = CookieBtn.transform.position;
				pos.x = 0.0f;
				CookieBtn.transform.position = pos;
			}
		} else if (CmnMng.VideoAdSuccess) {
			VideoTriggerCtr ();
		} else {
			Vector3 pos = CookieBtn.transform.position;
			pos.x = 0.0f;
			CookieBtn.transform.position = pos;
		}
	}

	IEnumerator Start () {

		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo(LifeBoard, iTween.Hash("y", 0.5,  "time", 0.5, "oncomplete", "oncomplete", "oncompletetarget", gameObject, "easeType", "linear"));
		LifeClcFlag = false;
	}

	IEnumerator LifeModalClose () {
		
		LifeClcFlag = true;
		LifeDispFlag = false;

		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo(LifeBoard, iTween.Hash("y", -9.2,  "time", 0.3, "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));
		yield return new WaitForSeconds (0.4f);
		Destroy (gameObject);
	}

	/// <summary>
	/// No balance check is made here: Awake keeps the button from being tapped with fewer than 30
	/// cookies.
	/// </summary>
	IEnumerator CookieBtnCtr () {
		
		LifeClcFlag = true;
		// The modal goes away here too, so MapMng must no longer look for it at the maximum.
		LifeDispFlag = false;

		DataMng.CookieCntData -= Required;
		StoreInventory.TakeItem ("currency_cookie", Required);

		// Here the life is added directly; on the video path LifeModalVideoPlay adds it before
		// sending FromVideoAd.
		DataMng.LifeCntData++;
		PlayerPrefs.SetInt ("recLifeCnt", DataMng.LifeCntData);
		
		transform.parent.gameObject.SendMessage ("CookieDataCtr");
		transform.parent.gameObject.SendMessage ("LifeDataCtr");

		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo(LifeBoard, iTween.Hash("y", -9.2,  "time", 0.3, "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));
		yield return new WaitForSeconds (0.4f);
		Destroy(gameObject);
	}

	void VideoTriggerCtr () {
		
		Debug.Log ("Load Trigger button");
		
		APUnityPluginSetting parameters = new APUnityPluginSetting ();

		parameters.setParam (APUnityPluginSetting.iOSVideoAdTriggerKey, "YOUR_IOS_VIDEO_TRIGGER_KEY");
		parameters.setParam (APUnityPluginSetting.AndroidVideoAdTriggerKey, "YOUR_ANDROID_VIDEO_TRIGGER_KEY");
		
		parameters.setParam (APUnityPluginSetting.callbackLoadTriggerObject, name);
		
		APUnityPlugin.LoadTrigger (parameters, LoadTriggerSuccess, LoadTriggerFailure);
	}
	
	private void LoadTriggerSuccess(string responseText) {
		
		Debug.Log ("Trigger display button!!!");
		Dictionary<string, string> LtObj = APUnityPlugin.parseObjectToDictionary (responseText);
		
		loadTriggerResponse = LtObj;
		
		LifeModalVideoPlay.imageUrl = APUnityPlugin.getTriggerUrl (LtObj);
		LifeModalVideoPlay.triggerKey = APUnityPlugin.getTriggerKey (LtObj);
		LifeModalVideoPlay.creativeId = APUnityPlugin.getCreativeId (LtObj);

		// Activating the button after the static fields are set lets the video script's OnEnable
		// start downloading imageUrl.
		VideoBtn.SetActive (true);
	}
	
	private void LoadTriggerFailure(string error) {

		Debug.Log ("Fail LoadTriggerCallback On Unity. msg => " + error);
	}
	
	/// <summary>
	/// Reached after the ad's end card closes, when the life is already added, so this only redraws
	/// the map counters and closes the modal.
	/// </summary>
	private void FromVideoAd () {
		
		transform.parent.gameObject.SendMessage ("CookieDataCtr");
		transform.parent.gameObject.SendMessage ("LifeDataCtr");

		StartCoroutine ("LifeModalClose");
	}
}

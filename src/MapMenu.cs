/*
 * Handles taps on the map screen by the tapped object's name. The wall button opens a wall modal
 * or, on Android, the plugin's own wall. The volume button toggles the saved setting and the map
 * music, and the life and cookie buttons spawn their modals under the map scene.
 */
using UnityEngine;

public class MapMenu : MonoBehaviour
{
	public GameObject MapScene;
	public GameObject LifeModal;
	public GameObject PurchaseModal;
	
	public GameObject WallModal;

	private AudioSource EnterSound;

	private AudioSource MapBGM;

	void Awake () {
		
		EnterSound = GameObject.Find ("EnterSound").GetComponent<AudioSource>();

		MapBGM = GameObject.Find ("MapBGM").GetComponent<AudioSource>();
	}

	private void OnMouseUp () {

		// The enter sound plays for every button before any volume toggle, so it follows the old
		// setting.
		if (PlayerPrefs.GetInt ("setVolume") ==1) {
			EnterSound.Play ();
		}

		if (name == "MapWall") {

			if (Application.platform == RuntimePlatform.IPhonePlayer) {

				Instantiate (WallModal);

			} else if (Application.platform == RuntimePlatform.Android) {

				APUnityPluginSetting parameters = new APUnityPluginSetting ();
		
				// iOSの時の処理
				parameters.setParam (APUnityPluginSetting.iOSAppkey, "YOUR_IOS_APP_KEY");
				parameters.setParam (APUnityPluginSetting.onStatusArea, true);

				parameters.setParam (APUnityPluginSetting.orientation, "UIInterfaceOrientationPortrait");
				parameters.setParam (APUnityPluginSetting.isClose, true);
		
				// Androidの時の処理
				parameters.setParam (APUnityPluginSetting.AndroidAppKey, "YOUR_ANDROID_APP_KEY");
		
				APUnityPlugin.show (parameters);

			} else {

				Instantiate (WallModal);
			}

		}

		if (name == "Volume") {
			if (PlayerPrefs.GetInt ("setVolume") == 1) {
				PlayerPrefs.SetInt ("setVolume", 0);
				MapBGM.Stop ();
			} else if (PlayerPrefs.GetInt ("setVolume") == 0) {
				PlayerPrefs.SetInt ("setVolume", 1);
				MapBGM.Play();
			}

			// The map scene then swaps the volume icon to match the new setting.
			MapScene.SendMessage ("VolumeCtr");
		}

		if (name == "LifeBtn") {
			GameObject InstObj = (GameObject)Instantiate (LifeModal);
			// Parenting to MapScene lets the modal's SendMessage calls to its parent reach the
			// map's counter redraws.
			InstObj.transform.parent = MapScene.transform;
		}

		if (name == "CookieBtn") {
			GameObject InstObj = (GameObject)Instantiate (PurchaseModal);
			InstObj.transform.parent = MapScene.transform;
		}
	}
}

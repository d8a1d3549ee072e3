/*
 * Handles the start screen's buttons, choosing the action by the GameObject's name. A press
 * enlarges the button. A release restores its size, plays the enter sound when the saved volume
 * setting is 1, and then opens the map, the wall or an external page. The static
 * StartMng.StClcFlag ignores all further presses once Play is chosen.
 */
using UnityEngine;
using System.Collections;

public class StartMenu : MonoBehaviour {

public GameObject StartScene;
public GameObject MapScene;
public GameObject WallModal;
private AudioSource EnterSound;

		void Awake () {
			// Awake throws if no object is named EnterSound.
			EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
		}
	

	void OnMouseDown()
	{
		if(!StartMng.StClcFlag)
		{
			transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			
		}
	}

	void OnMouseUp()
	{
		
		if(!StartMng.StClcFlag)
		{
			if(PlayerPrefs.GetInt("setVolume") == 1)
			{
				EnterSound.Play();

			}
			transform.localScale = new Vector3(1f, 1f, 1f);

			switch(name)
			{
			case "Play":
				// This is set before the transition starts, so presses during the half-second
				// switch are ignored.
				StartMng.StClcFlag = true;
				StartCoroutine("MoveMap");
				break;

			case "Wall":
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Instantiate(WallModal);
				}
				else if(Application.platform == RuntimePlatform.Android)
				{
					// On Android, the plugin shows its own screen instead of the WallModal prefab.
					APUnityPluginSetting connectUnityPlugin = new APUnityPluginSetting();
					connectUnityPlugin.setParam(APUnityPluginSetting.iOSAppkey, "YOUR_IOS_APP_KEY");
					connectUnityPlugin.setParam(APUnityPluginSetting.onStatusArea, true);
					connectUnityPlugin.setParam(APUnityPluginSetting.orientation,"UIInterfaceOrientationPortrait");
					connectUnityPlugin.setParam(APUnityPluginSetting.isClose,true);

					connectUnityPlugin.setParam(APUnityPluginSetting.AndroidAppKey, "YOUR_ANDROID_APP_KEY");

					APUnityPlugin.show(connectUnityPlugin);
				}
				else
				{
					Instantiate(WallModal);
				}
			break;

			case "TelleVio":
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Application.OpenURL("https://itunes.apple.com/jp/artist/sample-studio/id000000000");
				}
				else if(Application.platform == RuntimePlatform.Android)
				{
					Application.OpenURL("http://ad.studio.example/applist/all.php?Name=KumagakuHidden");
				}
				else
				{
					Application.OpenURL("http://ad.studio.example/applist/all.php?Name=KumagakuHidden");
				}

			break;
			

			}

		}

	}

IEnumerator  MoveMap()
{
	Instantiate(MapScene);
	// The map and the start scene both exist for half a second before the start scene is removed.
	yield return new WaitForSeconds(0.5f);
	Destroy(StartScene);
}

}

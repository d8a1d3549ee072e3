/*
 * Clears the shared press flag and hides the wall button on iPhone. It then runs a timed intro:
 * the logo slides in, ads show, music plays, the loading text hides and the menu appears.
 */
using UnityEngine;
using System.Collections;

public class StartMng : MonoBehaviour {

public GameObject CommonObj;
public GameObject Logo;
public GameObject StMenu;
public GameObject LoadText;
public GameObject WallBtn;
public GameObject TelleVioBtn;
public static bool StClcFlag;
public AudioSource MapBGM;

void Awake () {
	// The flag is static, so it stays set between scene loads unless it is cleared here.
	StClcFlag = false;

	if(Application.platform == RuntimePlatform.IPhonePlayer)
	{
	WallBtn.SetActive(false);
	Vector3 pos = TelleVioBtn.transform.position;
	// With the wall button hidden, the other button is centred horizontally.
	pos.x = 0.0f;
	TelleVioBtn.transform.position = pos;
	}

}

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo (
		Logo, 
		iTween.Hash ("y", 4.7, "time", 0.8, "easeType", "linear")
		);

		yield return new WaitForSeconds(0.5f);
		CommonObj.SendMessage("AidAdDisp");

		yield return new WaitForSeconds(0.5f);
		if(PlayerPrefs.GetInt("setVolume") == 1)
		{
			MapBGM.Play();

		}
		yield return new WaitForSeconds(0.5f);
		LoadText.SetActive(false);

		yield return new WaitForSeconds(0.5f);
		StMenu.SetActive(true);

	}
}

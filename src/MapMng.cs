/*
 * Builds and updates the map screen. Awake scrolls the map to the current stage, places Jackie
 * there, draws the life, cookie and star counts as digit sprites, and starts the life countdown.
 * Modals later send CookieDataCtr, LifeDataCtr and BlockObjCtr to redraw parts. TimeCtr redraws
 * minutes and seconds each second until recovery is due. TimeRecoverCtr then asks CommonObj to
 * update lives and reruns TimeMng, which stops the cycle at 5 lives.
 */
using System.Collections;
using UnityEngine;

public class MapMng : MonoBehaviour
{
	public GameObject MapObj;
	public GameObject[] Stages;
	public GameObject Jackie;
	public GameObject LifeBtn;
	public GameObject[] BlockObj;

	private GameObject CommonObj;

	//Volume
	public SpriteRenderer VolomeBtn;
	public Sprite[] VolumeImg;

	//Life
	public SpriteRenderer[] LifeDig;
	public Sprite[] LifeNum;

	//Time
	public SpriteRenderer[] MinDig;
	public SpriteRenderer[] SecDig;
	public SpriteRenderer TimeColon;
	public Sprite TimeMax;

	//Cookie
	public SpriteRenderer[] CookieDig;

	//Star
	public SpriteRenderer[] StarDig;

	public Sprite[] MapStateNum;

	private float dist;
	
	/// <summary>
	/// Draws one decimal place per renderer, ones in renderers[0]. Zero places above the number's
	/// top digit are blanked, but the ones place always shows: 42 over 4 digits draws 2 and 4, then
	/// two blanks.
	/// </summary>
	void DispNumber(int score, int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites) {
		int kurai = 1;
		for (int i = 0; i < digit; i++) {
			int num = score / kurai % 10;
			renderers[i].sprite = sprites[num];
			
			if (i > 0 && i >= score.ToString().Length - 1 && num == 0) {
				renderers[i].sprite = null;
			}

			kurai *= 10;
		}
	}
	
	/// <summary>
	/// Same digit walk, but zero places keep sprites[0], so 7 seconds shows as 07.
	/// </summary>
	void DispTimeNumber(int score, int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites) {
		int kurai = 1;
		for (int i = 0; i < digit; i++) {
			int num = score / kurai % 10;
			renderers[i].sprite = sprites[num];
			
			if (i > 0 && i >= score.ToString().Length - 1 && num == 0) {
				renderers[i].sprite = sprites[0];
			}
			
			kurai *= 10;
		}
	}

	void Awake () {

		Vector3 objPos = MapObj.transform.position;
		// recPlayLv counts from 1, so stage n is Stages[n-1]; the map shifts so that stage's x
		// lands at -3.84.
		objPos.x = -3.84f - Stages[PlayerPrefs.GetInt ("recPlayLv")-1].transform.position.x;
		MapObj.transform.position = objPos;

		Vector3 jp = Jackie.transform.position;
		jp.x = Stages[PlayerPrefs.GetInt ("recPlayLv")-1].transform.position.x;
		jp.y = Stages[PlayerPrefs.GetInt ("recPlayLv")-1].transform.position.y + 0.35f;
		Jackie.transform.position = jp;

		if (PlayerPrefs.GetInt ("recPlayLv") == 12 || PlayerPrefs.GetInt ("recPlayLv") == 17 || PlayerPrefs.GetInt ("recPlayLv") == 18 || 
		    PlayerPrefs.GetInt ("recPlayLv") == 18 || PlayerPrefs.GetInt ("recPlayLv") == 19 || PlayerPrefs.GetInt ("recPlayLv") == 20 ||
		    PlayerPrefs.GetInt ("recPlayLv") == 21 || PlayerPrefs.GetInt ("recPlayLv") == 22 || PlayerPrefs.GetInt ("recPlayLv") == 23) {

			Vector3 js = Jackie.transform.localScale;
			js.x = -1.0f;
			Jackie.transform.localScale = js;
		}

		DispNumber (DataMng.LifeCntData, 1, LifeDig, null, LifeNum);
		DispNumber (DataMng.CookieCntData, 4, CookieDig, null, MapStateNum);
		DispNumber (DataMng.StarCntData, 4, StarDig, null, MapStateNum);

		VolumeCtr ();
		BlockObjCtr ();

		TimeMng ();
	}

	void Start () {

		CommonObj = GameObject.Find("CommonObj");

		// The banner is set up only while setAdDispCnt is 0: BanaShow is set if the ad SDK is
		// callable, else it is initialised.
		if (PlayerPrefs.GetInt ("setAdDispCnt") == 0) {
			if (ADGUnitySDK_BN.canCallADG ()) {
				CmnMng.BanaShow = true;
			} else {
				ADGUnitySDK_BN.initADG ();
			}
		}

	}

	void VolumeCtr () {

		VolomeBtn.sprite = VolumeImg[PlayerPrefs.GetInt ("setVolume")];
	}

	void BlockObjCtr () {

		for (int i=0; i<BlockObj.Length; i++) {
			// Blocks with an index below recBlockOpen are hidden; with 2 open, BlockObj[0] and [1]
			// are.
			if (PlayerPrefs.GetInt ("recBlockOpen") > i) {
				BlockObj[i].SetActive(false);
			}
		}
	}

	void CookieDataCtr () {
		DispNumber (DataMng.CookieCntData, 4, CookieDig, null, MapStateNum);
	}

	void LifeDataCtr () {
		DispNumber (DataMng.LifeCntData, 1, LifeDig, null, LifeNum);

		// At 5 lives the countdown stops, the timer digits clear, TimeMax fills the colon slot and
		// the life button hides.
		if (DataMng.LifeCntData == 5) {
			StopCoroutine("TimeCtr");
			
			MinDig[0].sprite = null;
			MinDig[1].sprite = null;
			SecDig[0].sprite = null;
			SecDig[1].sprite = null;
			
			LifeBtn.SetActive(false);
			TimeColon.sprite = TimeMax;
		}
	}

	IEnumerator StageMoveCtr (int no) {

		Vector3 jp = Jackie.transform.position;
		// Jackie starts at the previous stage and faces left (scale x -1) when the current stage
		// lies at a lower x, then walks to Stages[no].
		jp.x = Stages[PlayerPrefs.GetInt ("recPlayLv")-2].transform.position.x;
		jp.y = Stages[PlayerPrefs.GetInt ("recPlayLv")-2].transform.position.y + 0.35f;
		Jackie.transform.position = jp;

		dist = Stages [PlayerPrefs.GetInt ("recPlayLv") - 1].transform.position.x - Jackie.transform.position.x;

		Debug.Log (dist);

		if (dist < 0.0f) {
			Vector3 js = Jackie.transform.localScale;
			js.x = -1.0f;
			Jackie.transform.localScale = js;
		} else {
			Vector3 js = Jackie.transform.localScale;
			js.x = 1.0f;
			Jackie.transform.localScale = js;
		}

		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo(Jackie, iTween.Hash("x", Stages[no].transform.position.x, "y", Stages[no].transform.position.y + 0.35f,  "time", 0.8, "oncomplete", "CharaStop", "oncompletetarget", gameObject, "easeType", "linear"));
		iTween.RotateTo(Jackie, iTween.Hash("z", 10, "time", 0.1, "LoopType", "pingPong", "easeType", "linear"));
	}
	
	IEnumerator CharaStop () {
		
		yield return new WaitForFixedUpdate ();
		Jackie.GetComponent<iTween>().isRunning = false;
		Destroy (Jackie.GetComponent<iTween>());

		// Facing is reset from the same level list Awake uses, so Jackie ends mirrored only on
		// those levels.
		if (PlayerPrefs.GetInt ("recPlayLv") == 12 || PlayerPrefs.GetInt ("recPlayLv") == 17 || PlayerPrefs.GetInt ("recPlayLv") == 18 || 
		    PlayerPrefs.GetInt ("recPlayLv") == 18 || PlayerPrefs.GetInt ("recPlayLv") == 19 || PlayerPrefs.GetInt ("recPlayLv") == 20 ||
		    PlayerPrefs.GetInt ("recPlayLv") == 21 || PlayerPrefs.GetInt ("recPlayLv") == 22 || PlayerPrefs.GetInt ("recPlayLv") == 23) {

			Vector3 js = Jackie.transform.localScale;
			js.x = -1.0f;
			Jackie.transform.localScale = js;
		} else {
			Vector3 js = Jackie.transform.localScale;
			js.x = 1.0f;
			Jackie.transform.localScale = js;
		}
	}

	void TimeMng () {

		if (DataMng.LifeCntData == 5) {
			MinDig[0].sprite = null;
			MinDig[1].sprite = null;
			SecDig[0].sprite = null;
			SecDig[1].sprite = null;

			LifeBtn.SetActive(false);
			TimeColon.sprite = TimeMax;

			// An open life modal is found by its clone name and closed once lives reach 5.
			if (LifeModalMng.LifeDispFlag) {
				GameObject.Find("LifeModal(Clone)").SendMessage("LifeModalClose");
			}

		} else { 

			LifeBtn.SetActive(true);
			StartCoroutine ("TimeCtr");
		}
	}

	IEnumerator TimeCtr () {
		while (true) {
			// Time left is recLastPlay plus RecoveryTime minutes minus now; 30 minutes of recovery
			// checked 12 min 20 s after the save leaves 17 and 40.
			System.TimeSpan tp = System.DateTime.Parse (PlayerPrefs.GetString ("recLastPlay"), System.Globalization.CultureInfo.InvariantCulture).AddMinutes(DataMng.RecoveryTime) - System.DateTime.Now;

			// The loop ends once under a second is left, also when the deadline passed before the
			// map opened, so the time left drawn is never negative.
			if (tp.TotalSeconds < 1) {
				break;
			}
			DispTimeNumber (tp.Minutes, 2, MinDig, null, MapStateNum);
			DispTimeNumber (tp.Seconds, 2, SecDig, null, MapStateNum);

			yield return new WaitForSeconds (1.0f);
		}
		StartCoroutine ("TimeRecoverCtr");
	}

	IEnumerator TimeRecoverCtr () {

		yield return new WaitForSeconds (1.0f);
		
		// Lives are redrawn after CommonObj gets LifeData, and TimeMng then restarts the countdown
		// or shows the maximum.
		CommonObj.SendMessage ("LifeData");
		LifeDataCtr();
		
		TimeMng();
	}
	
	void InstCtr () {
		// While setAdDispCnt is below 2, InstCnt cycles 0, 1, 2, 0, and an interstitial is shown
		// and reloaded only at 0, so once every third call.
		if (PlayerPrefs.GetInt ("setAdDispCnt") < 2) {
			if (CmnMng.InstCnt == 0) {
			
				Debug.Log ("Disp Inter");

				ADGUnitySDK_IS.showInterADG();
				CmnMng.InstCnt++;
				ADGUnitySDK_IS.loadInterADG();

			} else if (CmnMng.InstCnt == 1) {

				CmnMng.InstCnt++;

			} else if (CmnMng.InstCnt == 2) {
			
				CmnMng.InstCnt = 0;
			}
		}
	}
}

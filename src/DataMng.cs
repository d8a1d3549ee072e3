using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Seeds default save data on first launch, adds time-based life recovery and looks up the player's
/// country.
/// </summary>
public class DataMng : MonoBehaviour {

    public static int StarCntData;
	public static int CookieCntData;
	public static int LifeCntData;
	public static int RcvTimMin;
	public static int RcvTimSec;

	public static string Area;

	public static int MaxStageCnt = 30;  //最大ステージ数
	public static int RecoveryTime = 30; //ライフ回復所要時間(分)

	void Awake() {

		//プレイデータ
		if(!PlayerPrefs.HasKey("recPlayLv")) {
			PlayerPrefs.SetInt("recPlayLv" , 1);
		}
		//星数データ
		if(!PlayerPrefs.HasKey("recStars")) {
			PlayerPrefs.SetInt("recStars" , 0);
		}
        //評価データ
		for(int i = 1; i < MaxStageCnt+1; i++) {
			if(!PlayerPrefs.HasKey("recBestScore" + i)) {
				PlayerPrefs.SetInt("recBestScore" + i , 0);
			}
			if(!PlayerPrefs.HasKey("recStarCnt" + i)) {
				PlayerPrefs.SetInt("recStarCnt" + i , 0);
			}
			if(!PlayerPrefs.HasKey("recStarDB" + i)) {
				PlayerPrefs.SetString("recStarDB" + i , "0123456789");
			}
		}
		//Cookie数データ
		if(!PlayerPrefs.HasKey("recCookieCnt")) {
			PlayerPrefs.SetInt("recCookieCnt" , 100);
		}
		//ライフ数データ
		if(!PlayerPrefs.HasKey("recLifeCnt")) {
			PlayerPrefs.SetInt("recLifeCnt" , 5);
		}
        //ライフ周期回復用
        if (!PlayerPrefs.HasKey("recLastPlay"))
        {
			// Written and read back in the invariant culture, so a change of the device's region
			// keeps it readable.
			PlayerPrefs.SetString("recLastPlay" , DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }
		//ブロック解放数
		if(!PlayerPrefs.HasKey("recBlockOpen")) {
			PlayerPrefs.SetInt("recBlockOpen" , 0);
		}
		//広告表示カウント
		if(!PlayerPrefs.HasKey("setAdDispCnt")) {
			PlayerPrefs.SetInt("setAdDispCnt" , 0);
		}

        //データ取得
		StarCntData = PlayerPrefs.GetInt("recStars");

		LifeData();

		StartCoroutine("CountryCode");
	}

	//ライフ周期回復算出
	void LifeData() {

		TimeSpan diff = DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("recLastPlay"), CultureInfo.InvariantCulture);
		// Whole recovery periods since the last stored time. Example: 75 minutes at 30 per life
		// gives 2 lives, and recLastPlay moves ahead 60 minutes so 15 minutes of progress carry
		// over.
		// A clock set back before the stored time recovers nothing rather than taking lives away.
		int recov  = Math.Max(0, (int)(diff.TotalMinutes/RecoveryTime));
        int sum = PlayerPrefs.GetInt("recLifeCnt") + recov;
		DateTime dt = DateTime.Parse(PlayerPrefs.GetString("recLastPlay"), CultureInfo.InvariantCulture).AddMinutes(recov*RecoveryTime);

		//〜分後経過によるライフ表示落ち込み防止
		if (sum >= 5)
		{
            // Lives are capped at 5; the clock restarts at now, so time past the cap is not
            // banked.
            PlayerPrefs.SetInt("recLifeCnt", 5);
			PlayerPrefs.SetString("recLastPlay" , DateTime.Now.ToString(CultureInfo.InvariantCulture));
		}
		else
		{
            PlayerPrefs.SetInt("recLifeCnt", sum);
			PlayerPrefs.SetString("recLastPlay" , dt.ToString(CultureInfo.InvariantCulture));
		}

		LifeCntData = PlayerPrefs.GetInt("recLifeCnt");
	}

	//ジオデータ取得
	IEnumerator CountryCode(){

		WWW www = new WWW("http://www.telize.com/geoip");
		yield return www;

		//エラー格納
		if(!string.IsNullOrEmpty(www.error)) {
			yield return new WaitForSeconds(0.5f);
			// On error the lookup retries every 0.5 s with no limit until it succeeds.
			StartCoroutine("CountryCode");
			yield break;
		}

		//デコード
		var jsonData = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
		
		//国コード
		Area = (string)jsonData["country_code"];

		Debug.Log("country_code" + Area);
    }
}

/*
 * Sets up a portrait screen and the app's startup services on Awake. It derives the screen size in
 * world units and places the bar object from it, fills in ad SDK settings for the banner,
 * rectangle and interstitial units, and starts the video ad and offer wall setup. On first launch
 * it also creates a random user id and a default volume, and it sends one startup page view to
 * analytics. Video ads run through a callback chain: a successful init calls PrepareAdCtr, and a
 * successful load sets VideoAdSuccess. Static fields let other scripts read display size, ad flags
 * and offer wall state without holding a reference to this object.
 */
using UnityEngine;
using System;
using System.Collections;
using TapjoyUnity;

public class CmnMng : MonoBehaviour {

	public static float DispW = 0;  //表示画面の幅(ミリ)
	public static float DispH;		//表示画面の高さ(ミリ)
	public static float DispS;		//表示画面のスケール(ピクセル)

	public GameObject WebViewBar;

	public GameObject GoogleAnalyticsManager;
	public CGoogleAnalytics ga;
	public AidManager aidManager;
    private bool AidAdFlag;

	public static bool BanaShow;		// バナーフラグ
	public static bool RectShow;		// レクタングルフラグ   
	public static bool InstShow;		// インタースティシャルフラグ
	public static int InstCnt;

    private string errorMsg = string.Empty;
    /// <summary>
    /// Set to true by PrepareAdSuccess; no code in this class sets it back to false.
    /// </summary>
    public static bool VideoAdSuccess;

	/// <summary>
	/// Guards the one-time Tapjoy handler hookup in TapjoyConnectCtr; TapjoyMng resets it to false
	/// before the connect attempt.
	/// </summary>
	public static bool TapjoyConnectFlag;
	/// <summary>
	/// Set to true whenever a Tapjoy balance answer arrives, even when the balance is zero.
	/// </summary>
	public static bool CurrencyBalanceFlag;
	/// <summary>
	/// Offer wall placement, created in TapjoyConnectCtr once Tapjoy reports connected; null until
	/// then.
	/// </summary>
	public static TJPlacement WallOpen;

	void Awake() {

		//画面の向きを固定
		Screen.orientation = ScreenOrientation.Portrait;

		// DispCtr must run before anything that reads DispW or DispH, because it computes them and
		// then calls WebViewBarPosi, which needs DispH.
		DispCtr();

        //Guidを取得
        if (!PlayerPrefs.HasKey("setUUIDmock"))
        {
            // Runs only when no id has been stored, so the id created on first launch is kept on
            // every later launch.
            makeUUIDmock();
        }
        //設定情報を取得
        if (!PlayerPrefs.HasKey("setVolume")) {
			// Volume defaults to 1 when no setting was ever saved.
			PlayerPrefs.SetInt("setVolume" , 1);
		}

		//アナリティクス
		Analytics();
	}

	void Start()
    {

    }

	//================================================================================================
	//表示コントローラー
	//================================================================================================
	void DispCtr() {

		//画面の幅を求める　ミリ＝ピクセル÷(ピクセル÷設計寸法)÷100
		DispS = (Mathf.Min(Screen.width , Screen.height) / (CameraSetting.targetWidth / 2f));
		// The shorter screen side sets the scale, so portrait and landscape share it. Example: on
		// a 1080×1920 screen with a targetWidth of 720, DispS is 1080 / 360 = 3, so DispW is 1080
		// / 3 / 100 = 3.6 and DispH is 1920 / 3 / 100 = 6.4.
		DispW = Screen.width / DispS / 100;
		DispH = Screen.height / DispS / 100;

		//WebViewBar位置合わせ
		WebViewBarPosi();

        // The Tapjoy connect is deferred through this coroutine, so DispCtr goes on to the ad
        // setup without waiting for it.
        StartCoroutine("TapjoyMng");

		//アドジェネ広告初期化
		AidAd();
		AdGen();
		// iOS gets no video ad setup; Android and every other platform, the editor included, run
		// AppPromoVideoAd.
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
		}
		else if(Application.platform == RuntimePlatform.Android) {

			//AppPromoビデオ広告初期化
			AppPromoVideoAd();
		}
		else {
			AppPromoVideoAd();
		}
	}

	//=========================================================
	//ユーザーGUID発行
	//=========================================================
	void makeUUIDmock()
    {
		//ユーザーIDを生成
		string HitguidStr;	//13桁cookieGUID
		// The array holds 26 lowercase letters, each once. Random.Range with int bounds excludes
		// the upper bound, so 0 to 25 reaches every index.
		string[] mockGuid = new String[] {
			"q","w","e","r","t","y","u","i","o","p","a","s","d",
			"f","g","h","j","k","l","z","x","c","v","b","n","m"
		};

		//ランダム文字列と数字でユーザーID生成
		string chara1 = mockGuid[ UnityEngine.Random.Range(0 , 26) ];
		string chara2 = mockGuid[ UnityEngine.Random.Range(0 , 26) ];
		string chara3 = mockGuid[ UnityEngine.Random.Range(0 , 26) ];
		string chara4 = mockGuid[ UnityEngine.Random.Range(0 , 26) ];
		string chara5 = mockGuid[ UnityEngine.Random.Range(0 , 26) ];
		// Always eight digits, from 10000000 to 99999999.
		int numChara1 = UnityEngine.Random.Range(10000000 , 100000000);

		// Five letters plus eight digits gives a 13-character id, such as qwert12345678.
		HitguidStr = chara1+chara2+chara3+chara4+chara5+numChara1;

		PlayerPrefs.SetString("setUUIDmock" , HitguidStr);
		// Saved at once, so the id is on disk without waiting for Unity's save at quit.
		PlayerPrefs.Save();
	}

	//================================================================================================
	//アクションバー Screen基準で動かす
	//================================================================================================
	void WebViewBarPosi() {

		Vector3 barPosition = WebViewBar.transform.position;

		// Only y changes; x and z keep their scene values. With DispH at 6.4, the bar sits at y
		// 6.0.
		barPosition.y = DispH - 0.4f;
		
		WebViewBar.transform.position = barPosition;
	}

	//================================================================================================
	//Google Analytics
	//================================================================================================
	void Analytics() {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			// One name per platform; any platform that is neither iOS nor Android is reported as
			// PC.
			GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "くまがく間違い_iOS";
		}
		else if(Application.platform == RuntimePlatform.Android) {
			GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "くまがく間違い_And";
		}
		else {
			GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "くまがく間違い_PC";
		}

		//セッション開始
		ga.analytics.TrackSession(true);
		
		// A session start, one startup page view and then a session end, so each launch records a
		// single short session.
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			ga.analytics.TrackAppview( "くまがく間違い_iOS | StartUp" );
		}
		else if(Application.platform == RuntimePlatform.Android) {
			ga.analytics.TrackAppview( "くまがく間違い_And | StartUp" );
		}
		else {
			ga.analytics.TrackAppview( "くまがく間違い_PC | StartUp" );
		}

		//セッション終了
		ga.analytics.TrackSession(false);
	}

	//================================================================================================
	//Aid初期化＆表示
	//================================================================================================
	void AidAd() {

		//Aidの設定
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			// Only the ID is set here; the Aid SDK itself is started later by AidAdDisp.
			aidManager.AidID = "YOUR_IOS_AID_ID";
		}
		else if(Application.platform == RuntimePlatform.Android) {
			aidManager.AidID = "YOUR_ANDROID_AID_ID";
		}
		else {
			aidManager.AidID = "id000000000";
		}
	}
	void AidAdDisp() {

		// Acts only while setAdDispCnt is below 1. PurchaseMng raises it to 1 or 2 after the
		// larger cookie packs.
		if(PlayerPrefs.GetInt("setAdDispCnt") < 1) {
			//Aid起動
			if(!AidManager.AIDInitDone) {
				// The first call starts the SDK through the manager's coroutine; once AIDInitDone
				// is true, later calls show the dialog directly.
				aidManager.StartCoroutine("startAID");
			}
			else {
				Aid.showDialog();
			}
		}
	}

	//================================================================================================
	//アドジェネ初期化＆表示
	//================================================================================================
	void AdGen() {

		// Size choice: an iPad, or a non-iPad screen wider than 320 pixels, gets half the screen,
		// so 750×1334 gives 375×667. A non-iPad 1080 or wider is fixed at 414×736, and 320 or
		// narrower stays 0×0. The halves use integer division, so 751 becomes 375.
		float Wid = 0;
		float Hei = 0;

		//バナー表示サイズ設定
		if(SystemInfo.deviceModel.Contains("iPad")) {
			Wid = Screen.width / 2;
			Hei = Screen.height / 2;
		}
		else {
			//iPhone6Plus
			if(Screen.width >= 1080) {
				Wid = 414;
				Hei = 736;
			}
			//320以上
			else if(Screen.width > 320) {
				Wid = Screen.width / 2;
				Hei = Screen.height / 2;
			}
		}
		
		// All three display flags start false on each run, before any ad is shown.
		BanaShow = false;
		RectShow = false;
		InstShow = false;

		// An iPad uses the tablet location and the TABLET type; every other device, Android
		// included, uses the phone location and SP.
		if(SystemInfo.deviceModel.Contains("iPad")) {

			// Android用の初期化パラメータ(未対応)
			ADGUnitySDK_BN.AndroidLocationID = "";
			// IOS用の初期化パラメータ
			ADGUnitySDK_BN.IOSLocationID = "YOUR_IOS_TABLET_BANNER_LOCATION_ID";
			// 広告タイプ
			ADGUnitySDK_BN.AdType = "TABLET";
			// IOS用埋め込み広告使用フラグ(IOSの埋め込み広告使用の場合はtrue)
			ADGUnitySDK_BN.IsIOSEasyPosition = true;
			
			// 水平配置位置 LEFT, CENTER, RIGHT が指定できる。
			ADGUnitySDK_BN.Horizontal = "CENTER";
			// 垂直配置位置。(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_BN.Vertical = "BOTTOM";
			
			// 横方向マージン(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_BN.Width = 0;
			// 縦方向マージン(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_BN.Height = 0;
		}
		else {

			// Android用の初期化パラメータ
			ADGUnitySDK_BN.AndroidLocationID = "YOUR_ANDROID_BANNER_LOCATION_ID";
			// IOS用の初期化パラメータ
			ADGUnitySDK_BN.IOSLocationID = "YOUR_IOS_BANNER_LOCATION_ID";
			// 広告タイプ
			ADGUnitySDK_BN.AdType = "SP";
			// IOS用埋め込み広告使用フラグ(IOSの埋め込み広告使用の場合はtrue)
			ADGUnitySDK_BN.IsIOSEasyPosition = true;
			
			// 水平配置位置 LEFT, CENTER, RIGHT が指定できる。
			ADGUnitySDK_BN.Horizontal = "CENTER";
			// 垂直配置位置。(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_BN.Vertical = "BOTTOM";
			
			// 横方向マージン(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_BN.Width = 0;
			// 縦方向マージン(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_BN.Height = 0;
		}

		//広告表示カウント 1回目のみ
		if(PlayerPrefs.GetInt("setAdDispCnt") < 1) {
			//バナー初期化(初回のみ)
			ADGUnitySDK_BN.initADG();
		}

		// Android用の初期化パラメータ
		ADGUnitySDK_RC.AndroidLocationID = "YOUR_ANDROID_RECT_LOCATION_ID";
		// IOS用の初期化パラメータ
		ADGUnitySDK_RC.IOSLocationID = "YOUR_IOS_RECT_LOCATION_ID";
		// 広告タイプ
		ADGUnitySDK_RC.AdType = "RECT";
		// IOS用埋め込み広告使用フラグ(IOSの埋め込み広告使用の場合はtrue)
		ADGUnitySDK_RC.IsIOSEasyPosition = true;
		
		// 水平配置位置 LEFT, CENTER, RIGHT が指定できる。
		ADGUnitySDK_RC.Horizontal = "CENTER";

		// The rectangle is centered vertically on iPhone and placed at the top elsewhere; on
		// Android a margin then pushes it down.
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			//垂直配置位置。(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_RC.Vertical = "CENTER";
		}
		else {
			//垂直配置位置。(設定位置は公式ドキュメントを参照)
			ADGUnitySDK_RC.Vertical = "TOP";
		}
			
		// 横方向マージン(設定位置は公式ドキュメントを参照)
		ADGUnitySDK_RC.Width = 0;
		// 縦方向マージン(設定位置は公式ドキュメントを参照)
		ADGUnitySDK_RC.Height = 0;
		
		if(Application.platform == RuntimePlatform.Android)
        {
            // Placementの配置を、広告の縦幅い125pxずらします
            int y = (int)(Screen.height / 2 - 125 * Screen.dpi / 160);

            // The top margin in pixels is half the screen height minus 125 dp converted at 160
            // dpi, which puts the top edge 125 dp above the middle. Example: height 1920 at 480
            // dpi gives 960 − 375 = 585. If Screen.dpi reports 0, the margin is just half the
            // height.
            ADGUnitySDK_RC.Margin = new int[]{0, y, 0, 0};
        }

		InstCnt = 0;
		
		// Android用の初期化パラメータ
		ADGUnitySDK_IS.AndroidInterLocationID = "YOUR_ANDROID_INTERSTITIAL_LOCATION_ID";
		// IOS用の初期化パラメータ
		ADGUnitySDK_IS.IOSInterLocationID = "YOUR_IOS_INTERSTITIAL_LOCATION_ID";
		
		// インタースティシャル背景の種類
		ADGUnitySDK_IS.BackgroundType = 1;
		// インタースティシャルの閉じるボタンの種類（BUTTON_BUILD_IN  BUTTON_NORMALの 2種類から指定）
		ADGUnitySDK_IS.CloseButtonType = 0;
		// インタースティシャル間隔
		ADGUnitySDK_IS.Span = 100;
		// インタースティシャル広告サイズ百分率指定フラグ
		ADGUnitySDK_IS.IsPercentage = true;
		// インタースティシャル誤クリック防止フラグ
		ADGUnitySDK_IS.IsPreventAccidentClick = false;
		
		// ADGReceiveAdイベントを受信したいスクリプトがアタッチされたオブジェクト名を指定してください
		ADGUnitySDK_IS.MessageObjName = name;
		// Init comes after every interstitial setting above and before loadInterADG, which depends
		// on it.
		ADGUnitySDK_IS.initInterADG();
		// 事前に広告のロードをしておくと、showInterADGメソッドの呼び出しに
		// 広告の表示が間に合い、快適なユーザー体験を実現できます。
		ADGUnitySDK_IS.loadInterADG();
	}

	/// <summary>
	/// Both handlers only log; no state in this class changes on an ad result.
	/// </summary>
	private void ADGReceiveAd(string msg) {Debug.Log("ADGReceiveAd: " + msg);}	//新しい広告が取得された時に発生するイベント
	private void ADGFailedToReceiveAd(string msg) {Debug.Log("ADGFailedToReceiveAd: " + msg);}	//新しい広告の取得が失敗した時に発生するイベント

	//================================================================================================
	//AppPromoビデオ広告初期化＆表示
	//================================================================================================
	void AppPromoVideoAd() {

		//AppPromoの初期化
		APUnityPluginSetting setting = new APUnityPluginSetting();
		
		setting.setParam(APUnityPluginSetting.iOSVideoAdAppkey,           "YOUR_IOS_VIDEO_AD_APP_KEY");
		setting.setParam(APUnityPluginSetting.AndroidVideoAdAppKey,       "YOUR_ANDROID_VIDEO_AD_APP_KEY");

		// ビデオ広告のSendMessage送り先オブジェクトを指定
		setting.setParam(APUnityPluginSetting.callbackInitVideoAdObject,     name);
		
		//callback awake
		APUnityPlugin.InitVideoAdd(setting,
		                           new APUnityPlugin.AndroidInitVideoAdDelegate(InitVideoAdSuccess),
		                           new APUnityPlugin.AndroidInitVideoAdErrorDelegate(InitVideoAdFailure));

	}
	
	// 初期化成功イベント
	void InitVideoAdSuccess() {
		Debug.Log("Success InitVideoAdCallback On Unity");
		// The video is loaded only after init succeeds; this is the only call to PrepareAdCtr, so
		// the load never starts before init.
		PrepareAdCtr();
	}
	// 初期化失敗イベント
	void InitVideoAdFailure(string error) {
		// Keeps the last error text in errorMsg and leaves VideoAdSuccess as it was.
		errorMsg = error;
		Debug.Log("Fail InitVideoAdCallback On Unity. msg => " + error);
		// A failed init tries again after 5 seconds, so a lasting failure doesn't re-initialize
		// every frame.
		Invoke("AppPromoVideoAd", 5.0f);
	}

	void PrepareAdCtr() {
		// AppPromo広告のロード
		APUnityPluginSetting setting = new APUnityPluginSetting();
		
		// Load callbacks are sent to this object by its name, as with init.
		setting.setParam(APUnityPluginSetting.callbackPrepareAdDelegateObject,             name);
		
		APUnityPlugin.PrepareAdDelegate(setting,
		                                new APUnityPlugin.AndroidPrepareAdSuccessDelegate(PrepareAdSuccess),
		                                new APUnityPlugin.AndroidPrepareAdErrorDelegate(PrepareAdFailure));
	}

	// 広告ロード成功イベント
	void PrepareAdSuccess() {
		Debug.Log("Success PrepareAdCallback On Unity");
		VideoAdSuccess = true;
	}
	// 広告ロード失敗イベント
	void PrepareAdFailure(string error) {
		// A load failure is only stored and logged; unlike an init failure, no retry is scheduled
		// here.
		errorMsg = error;
		Debug.Log("Fail prepareAdFailure On Unity. msg => " + error);
	}

    IEnumerator TapjoyMng() {

        // The two one-second waits bracket the flag reset: the flags are cleared after one second,
        // and the connect is tried one second later.
        yield return new WaitForSeconds(1.0f);

        TapjoyConnectFlag = false;
		CurrencyBalanceFlag = false;

		yield return new WaitForSeconds(1.0f);

		// SendMessage calls TapjoyConnectCtr on every component of this GameObject that defines
		// it, not only on this one.
		gameObject.SendMessage("TapjoyConnectCtr");
    }

	//================================================================================================
	//Tapjoy接続
	//================================================================================================
	void TapjoyConnectCtr() {

		// Connect is called only when Tapjoy is not yet connected, so a repeated call opens no
		// second connection.
		if(!Tapjoy.IsConnected) {
			Tapjoy.Connect();
		}

		// Once connected, the offer wall is prepared and balance answers are taken, only once.
		if(Tapjoy.IsConnected && !TapjoyConnectFlag) {
			TapjoyConnectFlag = true;
			// Subscribing only once matters, because a second subscription would credit each
			// balance answer twice.
			Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;

			WallOpen = TJPlacement.CreatePlacement("WallOpen");
			// Content is requested right away, so the offer wall can later be shown through
			// WallOpen.
			WallOpen.RequestContent();
		}
	}

	//通貨残高の応答 獲得した通貨をCookiesとして付与
	void HandleGetCurrencyBalanceResponse(string currencyName, int balance) {

		CurrencyBalanceFlag = true;

		// A zero or negative balance does nothing beyond setting the flag above.
		if(balance > 0) {
			Soomla.Store.StoreInventory.GiveItem(StoreAssets.COOKIE_CURRENCY_ITEM_ID , balance);
			DataMng.CookieCntData += balance;
			// Spending the whole credited amount brings the Tapjoy balance back to zero, so the
			// next balance answer does not credit the same cookies again. Example: a balance of 50
			// adds 50 to the store inventory and to CookieCntData, then spends 50.
			Tapjoy.SpendCurrency(balance);
		}
	}

	void OnApplicationQuit() {

		//テンポラリーキャッシュのゴミを消去
		String path = Application.temporaryCachePath + "/screenshotR.png";
		// File.Delete does not throw when the file is absent, so quitting with no screenshot in
		// the cache still works.
		System.IO.File.Delete(path);

		// All three ADG units are finished at quit, the banner included even on runs where initADG
		// was skipped.
		ADGUnitySDK_BN.finishADG();
		ADGUnitySDK_RC.finishADG();
		ADGUnitySDK_IS.finishADG();
	}
}

/*
 * Shows the result of a finished stage, saves its progress, and then returns to the map. Awake
 * reads the stage number, score and stars from GameMng, draws them with sprites, updates the
 * stored best score, star totals and unlocked level, and starts the board animation. RsltBoardOpen
 * and StarBoardOpen chain through iTween's oncomplete and end by showing the buttons and clearing
 * the static RsltClcFlag that RsltMenu checks. MoveMapScene slides everything away, creates the
 * map and destroys this object. OnDestroy then sends the level-up and InstCtr messages to that
 * map.
 */
using UnityEngine;
using System.Collections;

public class RsltMng : MonoBehaviour
{
    public GameObject MapScene;
    public GameObject LoadScene;
    public GameObject ResultBoard;
    public GameObject ShareBtn;
    public GameObject NextBtn;
    public GameObject WallBtn;
    public SpriteRenderer[] StgDig;
    public Sprite[] StgNum;
    public SpriteRenderer[] ScrDig;
    public Sprite[] ScrNum;
    public GameObject StarBoard;
    public SpriteRenderer[] Stars;
    public Sprite StarOn;

    /// <summary>
    /// Set in Awake when this play unlocked the next stage. OnDestroy reads it to tell the map.
    /// </summary>
    private bool LvUpFlag;
    private GameObject mapScene;

    public static bool RsltClcFlag;
    private AudioSource MapBGM;

    //テキスト更新メソッド
    void DispNumber(int score, int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites)
    {
        // Writes digits from the ones place up, with renderers[0] as the ones digit. A zero beyond
        // the number's length is blanked: score 7 with digit 2 shows 7 and a blank. Score 105
        // keeps its middle 0, because place 1 is below length 3 minus 1. score must be
        // non-negative, since a negative digit would index sprites out of range.
        int n = 1;
        for (int i = 0; i < digit; i++) //桁数分だけ
        {
            int num = score / n % 10; //表示する数字だけ取り出す

            renderers[i].sprite = sprites[num]; //表示する数字に差し替える

            if (i > 0 && i >= score.ToString().Length - 1 && num == 0) //数値の桁数を超えた0の場合
            {
                renderers[i].sprite = null; //空白に置き換える
            }

            n *= 10; //次の桁のため10倍していく
        }
    }

    void Awake()
    {
        RsltClcFlag = true;
        LvUpFlag = false;

        int stgNo = GameMng.GmStgNo;
        int scrCnt = GameMng.ScrCnt;
        int starCnt = GameMng.StarCnt;

        DispNumber(stgNo, 2, StgDig, null, StgNum);
        DispNumber(scrCnt, 3, ScrDig, null, ScrNum);

        // starCnt must not exceed the length of Stars.
        for (int i = 0; i < starCnt; i++)
        {
            Stars[i].sprite = StarOn;
        }

        // Best scores are stored per stage, such as key recBestScore3 for stage 3, and are only
        // ever raised.
        if (scrCnt > PlayerPrefs.GetInt("recBestScore" + stgNo)) { PlayerPrefs.SetInt("recBestScore" + stgNo, scrCnt); }

        // The running star total grows by GameMng.GetStarCnt, not by starCnt, and is saved right
        // away.
        DataMng.StarCntData += GameMng.GetStarCnt;
        
        PlayerPrefs.SetInt("recStars", DataMng.StarCntData);

        PlayerPrefs.SetInt("recStarCnt" + stgNo, starCnt);
        PlayerPrefs.SetString("recStarDB" + stgNo, GameMng.StarTable);

        // Only a clear of the highest unlocked stage unlocks the next one, and never past the last
        // stage. With recPlayLv 3, clearing stage 3 sets it to 4, while replaying stage 2 changes
        // nothing.
        if (stgNo == PlayerPrefs.GetInt("recPlayLv") && stgNo != DataMng.MaxStageCnt)
        {
            PlayerPrefs.SetInt("recPlayLv", stgNo + 1);
            LvUpFlag = true;
        }

        StartCoroutine("RsltBoardOpen");
    }
    
    void Start()
    {
        // Ad handling runs only while setAdDispCnt is below 2. If the ad is not ready, this call
        // only prepares it, and a later Start shows it once CmnMng.RectShow is true.
        if (PlayerPrefs.GetInt("setAdDispCnt") < 2)
        {
            if (!CmnMng.RectShow) //レクトンの準備が整っていない場合
            {
                ADGUnitySDK_RC.initADG(); //メソッドコール

                if (ADGUnitySDK_RC.canCallADG()) { CmnMng.RectShow = true; } //レクトンが準備完了次第trueに
            }
            else if (CmnMng.RectShow) //レクトンが準備されていた場合・・・。
            {
                ADGUnitySDK_RC.showADG(); //レクトンの表示コールを行う
            }
        }

        // Looked up here and used in OnDestroy, so an object named MapBGM must exist.
        MapBGM = GameObject.Find("MapBGM").GetComponent<AudioSource>();
    }

    IEnumerator RsltBoardOpen()
    {
        yield return new WaitForSeconds(0.1f);

        if (PlayerPrefs.GetInt("setVolume") == 1) { gameObject.GetComponent<AudioSource>().Play(); }

        // When the slide ends, iTween calls StarBoardOpen on this object by name.
        iTween.MoveTo(ResultBoard, iTween.Hash("y", 4, "time", 0.5,
            "oncomplete", "StarBoardOpen", "oncompletetarget", gameObject, "easeType", "linear"));
    }

    IEnumerator StarBoardOpen()
    {
        StarBoard.SetActive(true);
        yield return new WaitForSeconds(0.1f);

        iTween.MoveTo(StarBoard, iTween.Hash("y", 2.9, "time", 0.2,
            "oncomplete", "Complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.2f);

        // The buttons appear 0.2 s after the star board starts moving, and only then is input
        // allowed.
        ShareBtn.SetActive(true);
        NextBtn.SetActive(true);
        WallBtn.SetActive(true);

        RsltClcFlag = false;
    }

    IEnumerator MoveMapScene()
    {
        // Blocks the buttons for the rest of the exit sequence.
        RsltClcFlag = true;

        yield return new WaitForSeconds(0.1f);

        iTween.MoveTo(StarBoard, iTween.Hash("y", 3.6, "time", 0.1,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.1f);

        StarBoard.SetActive(false);

        iTween.MoveTo(ShareBtn, iTween.Hash("x", 4.9, "time", 0.5,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        iTween.MoveTo(WallBtn, iTween.Hash("x", -4.9, "time", 0.5,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        iTween.MoveTo(NextBtn, iTween.Hash("y", -6.0, "time", 0.5,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.1f);

        // Hides the ad before the result board slides off.
        ADGUnitySDK_RC.hideADG();

        iTween.MoveTo(ResultBoard, iTween.Hash("x", -6.9, "time", 0.3,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.4f);

        Vector3 position = gameObject.transform.position;
        // Changes this object's depth before the map is created. Both objects exist for the 0.5 s
        // before Destroy.
        position.z = -5;
        gameObject.transform.position = position;

        mapScene = (GameObject)Instantiate(MapScene);

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // mapScene is set only in MoveMapScene; destroyed otherwise (the app quitting on the result),
        // there is no map to tell.
        if (mapScene == null) { return; }
        // The map is told to move to the new stage before it receives InstCtr.
        if (LvUpFlag) { mapScene.SendMessage("StageMoveCtr", GameMng.GmStgNo); }
        mapScene.SendMessage("InstCtr");
        if (PlayerPrefs.GetInt("setVolume") == 1) { MapBGM.Play(); }
    }
}

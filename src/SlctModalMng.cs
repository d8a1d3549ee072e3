/*
 * Shows the stage selection modal for the stage in the static SlctStgNo, which StageSlct sets
 * before creating the modal. Awake disables the start button when no lives are left, reads and
 * draws the stored best score and stars, and starts the opening slides, which clear SlctClcFlag
 * when done. ModalClose, reached from SlctModalMenu, slides the boards away, then either spends a
 * life and starts the game for StartBtn or destroys the modal for CloseBtn. MoveGame creates the
 * loading and game scenes and destroys the parent map.
 */
using UnityEngine;
using System.Collections;

public class SlctModalMng : MonoBehaviour
{
    private GameObject MapScene;
    public GameObject GameScene;
    public GameObject LoadScene;
    public GameObject SelectBoard;
    public GameObject StartBtn;
    public Sprite NonLife;
    public SpriteRenderer[] StgDig;
    public Sprite[] StgNum;
    public SpriteRenderer[] ScrDig;
    public Sprite[] ScrNum;
    public GameObject StarBoard;
    public SpriteRenderer[] Stars;
    public Sprite StarOn;
    public SpriteRenderer StgImg;
    public Sprite[] StgImgs;
    
    /// <summary>
    /// Set from outside before this modal is instantiated, since Awake reads it at once.
    /// </summary>
    public static int SlctStgNo;
    private int BestScr;
    private int StarCnt;

    public static bool SlctClcFlag;
    private AudioSource MapBGM;
    private AudioSource EnterSound;
    private AudioSource CloseSound;

    //テキスト更新メソッド
    void DispNumber(int score, int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites)
    {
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
        SlctClcFlag = true;
        // Found by name, so the map must be a clone of a prefab named MapScene. ModalClose sends
        // LifeDataCtr to it.
        MapScene = GameObject.Find("MapScene(Clone)");

        // With zero lives, the start button's collider is turned off so it cannot be pressed, and
        // the button shows NonLife.
        if (DataMng.LifeCntData == 0)
        {
            StartBtn.collider2D.enabled = false;
            StartBtn.GetComponent<SpriteRenderer>().sprite = NonLife;
        }

        BestScr = PlayerPrefs.GetInt("recBestScore" + SlctStgNo);
        StarCnt = PlayerPrefs.GetInt("recStarCnt" + SlctStgNo);

        DispNumber(SlctStgNo, 2, StgDig, null, StgNum);
        DispNumber(BestScr, 3, ScrDig, null, ScrNum);

        for (int i = 0; i < StarCnt; i++) { Stars[i].sprite = StarOn; }

        // The stage image needs more than one star. The array is indexed from zero, so stage 1
        // uses StgImgs[0].
        if (PlayerPrefs.GetInt("recStarCnt" + SlctStgNo) > 1)
        {
            StgImg.sprite = StgImgs[SlctStgNo - 1];
        }
        else
        {
            StgImg.sprite = null;
        }

        StartCoroutine("SlctBoardOpen");
    }

    void Start()
    {
        MapBGM = GameObject.Find("MapBGM").GetComponent<AudioSource>();
        EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
        CloseSound = GameObject.Find("CloseSound").GetComponent<AudioSource>();
    }

    IEnumerator SlctBoardOpen()
    {
        yield return new WaitForSeconds(0.1f);

        iTween.MoveTo(SelectBoard, iTween.Hash("x", 0, "time", 0.5,
            "oncomplete", "StarBoardOpen", "oncompletetarget", gameObject, "easeType", "linear"));
    }

    IEnumerator StarBoardOpen()
    {
        StarBoard.SetActive(true);
        yield return new WaitForSeconds(0.1f);

        iTween.MoveTo(StarBoard, iTween.Hash("y", -2.1, "time", 0.2,
            "oncomplete", "Complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.2f);

        SlctClcFlag = false;
    }

    IEnumerator ModalClose(string btn)
    {
        SlctClcFlag = true;
        yield return new WaitForSeconds(0.1f);

        if (btn == "StartBtn")
        {
            // The time is saved only when leaving full lives at 5, before the count drops. The
            // invariant culture keeps the saved text format fixed.
            if (DataMng.LifeCntData == 5) { PlayerPrefs.SetString("recLastPlay", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
            DataMng.LifeCntData--;
            PlayerPrefs.SetInt("recLifeCnt", DataMng.LifeCntData);

            // Waits for the end of the frame after saving before asking the map to update its life
            // display.
            yield return new WaitForEndOfFrame();
            MapScene.SendMessage("LifeDataCtr");

            if (PlayerPrefs.GetInt("setVolume") == 1) { EnterSound.Play(); }
        }
        else
        {
            if (PlayerPrefs.GetInt("setVolume") == 1) { CloseSound.Play(); }
        }

        iTween.MoveTo(StarBoard, iTween.Hash("y", -1.4, "time", 0.1,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.1f);
        StarBoard.SetActive(false);
        yield return new WaitForSeconds(0.1f);

        iTween.MoveTo(SelectBoard, iTween.Hash("x", -6.7, "time", 0.3,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.4f);

        // Any other name leaves the modal in place, with both boards moved away.
        if (btn == "StartBtn") { StartCoroutine("MoveGame"); }
        else if (btn == "CloseBtn") { Destroy(gameObject); }
    }

    IEnumerator MoveGame()
    {
        // Hides this object's own sprite during the 0.5 s before its parent is destroyed.
        GetComponent<Renderer>().enabled = false;
        GameMng.GmStgNo = SlctStgNo;

        Instantiate(LoadScene);
        Instantiate(GameScene);
        MapBGM.Stop();

        yield return new WaitForSeconds(0.5f);

        // The parent is the map this modal was attached to, so destroying it removes the map and
        // this modal together. The 0.5 s wait lets the new scenes appear first.
        Destroy(transform.parent.gameObject);
    }
}

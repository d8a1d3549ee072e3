using UnityEngine;

/// <summary>
/// Game scene: one play of stage GmStgNo. Keeps the score, combo and stars that the spots and wrong
/// taps change, and opens the result once every spot is found.
/// </summary>
public class GameMng : MonoBehaviour
{
    public GameObject Result;
    public GameObject[] Spots;
    public SpriteRenderer[] ScrDig;
    public Sprite[] ScrNum;

    public static int GmStgNo;
    public static int ScrCnt;
    public static int CmbCnt;
    public static int StarCnt;
    public static int GetStarCnt;
    public static string StarTable;

    private AudioSource GameBGM;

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
        ScrCnt = 0;
        CmbCnt = 0;
        GetStarCnt = 0;

        // The stage's stars so far and the digits of the spots that still give a star.
        StarCnt = PlayerPrefs.GetInt("recStarCnt" + GmStgNo);
        StarTable = PlayerPrefs.GetString("recStarDB" + GmStgNo);

        GameBGM = GameObject.Find("GameBGM").GetComponent<AudioSource>();

        DispNumber(ScrCnt, 3, ScrDig, null, ScrNum);
    }

    /// <summary>
    /// Sent after the counters change: redraws the score and, once every spot is found (its
    /// collider off), ends the play.
    /// </summary>
    void GmStateCtr()
    {
        DispNumber(ScrCnt, 3, ScrDig, null, ScrNum);

        for (int i = 0; i < Spots.Length; i++)
        {
            if (Spots[i].collider2D.enabled) { return; }
        }

        GameBGM.Stop();
        Instantiate(Result);
        Destroy(gameObject);
    }

    /// <summary>
    /// Sent by ItemModalMng when the hint was used: the first spot not yet found shows its circle.
    /// </summary>
    void ItemUseAction()
    {
        for (int i = 0; i < Spots.Length; i++)
        {
            if (Spots[i].collider2D.enabled)
            {
                Spots[i].renderer.enabled = true;
                return;
            }
        }
    }
}

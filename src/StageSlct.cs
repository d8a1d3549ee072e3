/*
 * A stage marker on the map. Awake draws StgNo with digit sprites and hides the marker when StgNo
 * is above the stored recPlayLv. A tap, meaning a press and release less than 0.1 world units
 * apart, opens the stage modal for this stage under MapScene.
 */
using UnityEngine;

public class StageSlct : MonoBehaviour
{
    public GameObject MapScene;
    public GameObject StageModal;
    public int StgNo;
    public SpriteRenderer[] StgDig;
    public Sprite[] StgNum;

    private Vector3 MouseDownPoint;
    private Vector3 MouseUpPoint;
    private AudioSource EnterSound;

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
        // Uses every StgDig renderer, so a marker with two renderers shows stage 7 as 7 and a
        // blank.
        DispNumber(StgNo, StgDig.Length, StgDig, null, StgNum);

        if (StgNo > PlayerPrefs.GetInt("recPlayLv"))
        {
            // An inactive object gets no mouse events, so stages above recPlayLv cannot be opened.
            gameObject.SetActive(false);
        }

        EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
    }

    void OnMouseDown()
    {
        MouseDownPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void OnMouseUp()
    {
        MouseUpPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float dis = Vector3.Distance(MouseDownPoint, MouseUpPoint);

        if (dis < 0.1f)
        {
            // Must be set before Instantiate, because the modal's Awake reads SlctStgNo during
            // that call.
            SlctModalMng.SlctStgNo = StgNo;
            GameObject Mdl = (GameObject)Instantiate(StageModal);
            // Parenting the modal to the map means it is destroyed along with the map when a game
            // starts.
            Mdl.transform.parent = MapScene.transform;

            if (PlayerPrefs.GetInt("setVolume") == 1) { EnterSound.Play(); }
        }
    }
}

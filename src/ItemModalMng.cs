/*
 * Runs the item modal: it slides ItemBoard in, shows the cookie count with sprite digits, and on
 * use spends 30 cookies, slides the board out and destroys itself. The static ItemClcFlag is true
 * while the board opens or closes, which blocks the buttons handled by ItemModalMenu. When the
 * modal is destroyed after a use, OnDestroy tells the parent to run ItemUseAction.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class ItemModalMng : MonoBehaviour
{
    public GameObject ItemBoard;
    public GameObject UseBtn;
    public Sprite BtnOff;
    public SpriteRenderer[] CookieDig;
    public Sprite[] MapStateNum;

    public static bool ItemClcFlag;
    private bool ItemUseFlag;
    /// <summary>
    /// Cookie cost of one use, and also the minimum count that keeps UseBtn enabled.
    /// </summary>
    int Required = 30;

    void DispNumber(int score, int digit, SpriteRenderer[] renderers, SpriteRenderer[] comma, Sprite[] sprites)
    {
        int devider = 1; // 一桁目は1で割る
        for (int i = 0; i < digit; i++)
        {
            int n = (score / devider) % 10; // 各桁の数を取り出す
            renderers[i].sprite = sprites[n];

            // Blanks leading zeros above the ones digit: for 45 shown in 4 digits, digit 0 shows
            // 5, digit 1 shows 4 and digits 2 and 3 are cleared, while for 100 the middle zero
            // stays because its index is below the length minus one.
            if (i > 0 && i >= score.ToString().Length-1 && n == 0) // 零の桁ならず第一位でなく第二位以降で数字が表示桁と等しいかもしくは大きいならば
            {
                renderers[i].sprite = null; // 表示を消す
            }

            devider *= 10;
        }
    }

    // Use this for initialization
    void Awake()
    {
        ItemClcFlag = true;
        ItemUseFlag = false;

        if (DataMng.CookieCntData < Required)       //クッキーが30個未満
        {
            UseBtn.collider2D.enabled = false;
            UseBtn.GetComponent<SpriteRenderer>().sprite = BtnOff;
        }

        CookieDataCtr();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(ItemBoard, iTween.Hash("y", 0.5, "time", 0.3, "oncomplete", "oncomplete", "oncompletetarget", this.gameObject, "easeType", "linear"));

        // Input is reopened right after the tween starts, not when it finishes.
        ItemClcFlag = false;
    }

    void CookieDataCtr()
    {
        DispNumber(DataMng.CookieCntData, 4, CookieDig, null, MapStateNum);
    }

    IEnumerator ItemModalClose()
    {
        ItemClcFlag = true;

        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(ItemBoard, iTween.Hash("y", -9.2, "time", 0.3, "oncomplete", "complete", "oncompletetarget", this.gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.4f);
        Destroy(this.gameObject);
    }

    IEnumerator ItemUseCtr()
    {
        ItemClcFlag = true;
        ItemUseFlag = true;

        DataMng.CookieCntData -= Required;
        StoreInventory.TakeItem("currency_cookie", Required);
        CookieDataCtr();

        iTween.MoveTo(ItemBoard, iTween.Hash("y", -9.2, "time", 0.3, "oncomplete", "complete", "oncompletetarget", this.gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.4f);
        Destroy(this.gameObject);

    }

    void OnDestroy()
    {
        if (ItemUseFlag)
        {
            transform.parent.SendMessage("ItemUseAction");
        }
    }
}

/*
 * Runs the purchase modal. It adapts the price and notice sprites to the region, requests the
 * Tapjoy currency balance and connection when they are missing, slides the board in and out, and
 * starts a Soomla store purchase for the chosen pack. The static PcsClcFlag blocks the modal's
 * buttons while true: Awake sets it, Start clears it, and closing or buying sets it again. The
 * buttons reach PcsModalClose and PurchaseBtnCtr through SendMessage.
 */
using UnityEngine;
using System.Collections;
using TapjoyUnity;

public class PcsModalMng : MonoBehaviour
{
    public static bool PcsClcFlag;
    public GameObject PurchaseBoard;
    private GameObject CommonObj;
    public SpriteRenderer[] CreditText;
    public Sprite[] UsdText;
    public SpriteRenderer PrivText3;
    public SpriteRenderer PrivText4;
    public SpriteRenderer CautionCover;
    
    void Awake()
    {
        PcsClcFlag = true;
        CommonObj = GameObject.Find("CommonObj");

        // For any area other than JP, the first four credit sprites are replaced, so both arrays
        // need at least four entries.
        if (DataMng.Area == "JP")
        {
            PrivText3.enabled = true;
            PrivText4.enabled = true;
            CautionCover.enabled = false;
        }
        else
        {
            for (int i = 0; i < 4; i++) { CreditText[i].sprite = UsdText[i]; }
        }

        // Must come after the CommonObj lookup, since ModalTapjoyCtr may send a message to that
        // object.
        ModalTapjoyCtr();
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);

        // The flag is cleared right after this tween starts, not when it ends.
        iTween.MoveTo(PurchaseBoard, iTween.Hash("y", 0.5, "time", 0.5,
            "oncomplete", "oncomplete", "oncompletetarget", gameObject, "easeType", "linear"));

        PcsClcFlag = false;
    }

    void ModalTapjoyCtr()
    {
        if (!CmnMng.CurrencyBalanceFlag) //コインのリクエストが発行されていない場合
        {
            Tapjoy.GetCurrencyBalance();
        }

        if (!CmnMng.TapjoyConnectFlag) //TJが捕捉されていない場合
        {
            CommonObj.SendMessage("TapjoyConnectCtr");
        }
    }

    IEnumerator PcsModalClose()
    {
        PcsClcFlag = true;

        yield return new WaitForSeconds(0.1f);

        // The 0.4 s wait outlasts the 0.3 s slide, so the board has left the view before the
        // object is destroyed.
        iTween.MoveTo(PurchaseBoard, iTween.Hash("y", -9.2, "time", 0.3,
            "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));

        yield return new WaitForSeconds(0.4f);
        Destroy(gameObject);

    }

    void PurchaseBtnCtr(int price)
    {
        // The flag is set only while a network is reachable, so offline the buttons stay usable.
        if (Application.internetReachability != NetworkReachability.NotReachable) //通信状態がWiFiもしくは3G接続の場合
        {
            PcsClcFlag = true;            
        }
        // Records the cookie count before the purchase starts. price comes from the button name:
        // PurchaseBtn3 gives 3 and buys COOKIE550_PACK, and values outside 1 to 4 buy nothing.
        PurchaseMng.HoldCookie = DataMng.CookieCntData;

        if (price == 1) { Soomla.Store.StoreInventory.BuyItem(StoreAssets.COOKIE100_PACK.ItemId); }
        if (price == 2) { Soomla.Store.StoreInventory.BuyItem(StoreAssets.COOKIE320_PACK.ItemId); }
        if (price == 3) { Soomla.Store.StoreInventory.BuyItem(StoreAssets.COOKIE550_PACK.ItemId); }
        if (price == 4) { Soomla.Store.StoreInventory.BuyItem(StoreAssets.COOKIE1200_PACK.ItemId); }
    }
}

/*
 * Handles the purchase modal's buttons. While PcsModalMng.PcsClcFlag is false, a press enlarges
 * the button, and the release restores it, plays a sound when the volume setting is 1, and acts by
 * the object's name. The caution buttons open and close CautionObj whatever the flag.
 */
using UnityEngine;

public class PscModalMenu : MonoBehaviour
{
    public GameObject PurchaseModal;
    public GameObject CautionObj;
    private AudioSource EnterSound;
    private AudioSource CloseSound;

    void Awake()
    {
        EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
        CloseSound = GameObject.Find("CloseSound").GetComponent<AudioSource>();
    }

    void OnMouseDown()
    {
        if (!PcsModalMng.PcsClcFlag)
        {
            gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        }
    }

    void OnMouseUp()
    {
        if (!PcsModalMng.PcsClcFlag)
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            if (name == "CloseBtn")
            {
                if (PlayerPrefs.GetInt("setVolume") == 1) { CloseSound.Play(); }
            }
            else
            {
                if (PlayerPrefs.GetInt("setVolume") == 1) { EnterSound.Play(); }
            }

            if (name == "CloseBtn") { PurchaseModal.SendMessage("PcsModalClose"); }
            if (name == "FreeBtn") { CmnMng.WallOpen.ShowContent(); }
            // The text after PurchaseBtn must be an integer, or int.Parse throws. For example,
            // PurchaseBtn2 sends 2 to PurchaseBtnCtr.
            if (name.Contains("PurchaseBtn")) { PurchaseModal.SendMessage("PurchaseBtnCtr", int.Parse(name.Replace("PurchaseBtn", string.Empty))); }
        }

        // This is outside the flag check, so the caution panel also works while the modal is
        // sliding.
        if (name == "CautionBtn")
        {
            CautionObj.SetActive(true);
            if (PlayerPrefs.GetInt("setVolume") == 1) { EnterSound.Play(); }
        }

        if (name == "CautionClose")
        {
            CautionObj.SetActive(false);
            if (PlayerPrefs.GetInt("setVolume") == 1) { CloseSound.Play(); }
        }
    }
}

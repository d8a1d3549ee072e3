/*
 * Drives the item modal's buttons: a press enlarges the button, a release restores it and, by the
 * object's name, sends ItemModalClose or ItemUseCtr to ItemModal with an optional sound, while
 * ItemModalMng.ItemClcFlag blocks all input when set.
 */
using UnityEngine;

public class ItemModalMenu : MonoBehaviour
{
    public GameObject ItemModal;
    private AudioSource EnterSound;
    private AudioSource CloseSound;

    // Use this for initialization
    void Awake()
    {
        // Both sound sources are looked up by object name, so objects named EnterSound and
        // CloseSound must exist in the scene when this wakes.
        EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
        CloseSound = GameObject.Find("CloseSound").GetComponent<AudioSource>();
    }

    void OnMouseDown()
    {
        if(ItemModalMng.ItemClcFlag == false)
            this.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
    }

    void OnMouseUp()
    {
        if (ItemModalMng.ItemClcFlag == false)
        {
            this.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            if (this.name == "CloseBtn")
            {
                ItemModal.SendMessage("ItemModalClose");

                if (PlayerPrefs.GetInt("setVolume") == 1)
                {
                    CloseSound.Play();
                }
            }

            if (this.name == "UseBtn")
            {
                ItemModal.SendMessage("ItemUseCtr");

                if (PlayerPrefs.GetInt("setVolume") == 1)
                {
                    EnterSound.Play();
                }
            }
        }
    }
}

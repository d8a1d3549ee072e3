using UnityEngine;

/// <summary>
/// The game's item button: opens the item modal under the game scene.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public GameObject GameScene;
    public GameObject ItemModal;
    private AudioSource EnterSound;

    void Awake()
    {
        EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
    }

    void OnMouseUp()
    {
        GameObject InstObj = (GameObject)Instantiate(ItemModal);
        // ItemModalMng sends ItemUseAction to its parent, so the modal goes under the game scene.
        InstObj.transform.parent = GameScene.transform;

        if (PlayerPrefs.GetInt("setVolume") == 1) { EnterSound.Play(); }
    }
}

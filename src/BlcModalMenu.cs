/*
 * Handles taps on the block modal's buttons, but only while BlcModalMng.BlockClcFlag is false. A
 * press enlarges the button. A release shrinks it back and sends the modal BlockModalClose or
 * UnlockCtr, with a sound when the setting is 1.
 */
using UnityEngine;

public class BlcModalMenu : MonoBehaviour
{
	public GameObject BlockModal;
	
	private AudioSource EnterSound;
	private AudioSource CloseSound;

	void Awake () {
		
		EnterSound = GameObject.Find ("EnterSound").GetComponent<AudioSource>();
		CloseSound = GameObject.Find ("CloseSound").GetComponent<AudioSource>();
	}
	
	private void OnMouseDown () {

		if (!BlcModalMng.BlockClcFlag) {
			gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		}

	}

	private void OnMouseUp () {

		if (!BlcModalMng.BlockClcFlag) {

			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			if (name == "CloseBtn") {
				BlockModal.SendMessage("BlockModalClose");

				if (PlayerPrefs.GetInt("setVolume") == 1) {
					CloseSound.Play();
				}
				
			} else {
				// The object name goes along because UnlockCtr charges cookies only when it equals
				// "CookieBtn".
				BlockModal.SendMessage("UnlockCtr", name);

				if (PlayerPrefs.GetInt("setVolume") == 1) {
					EnterSound.Play();
				}
			}
		}
	}
}

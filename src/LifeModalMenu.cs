/*
 * Handles taps on the life modal's buttons, acting only while LifeModalMng.LifeClcFlag is false. A
 * press enlarges the button and a release shrinks it back. The release then closes the modal, buys
 * a life with cookies, or has this object play a video ad.
 */
using UnityEngine;

public class LifeModalMenu : MonoBehaviour
{
	public GameObject LifeModal;
	public GameObject LifeBoard;

	private AudioSource EnterSound;
	private AudioSource CloseSound;

	void Awake () {

		EnterSound = GameObject.Find ("EnterSound").GetComponent<AudioSource>();
		CloseSound = GameObject.Find ("CloseSound").GetComponent<AudioSource>();
	}
	
	private void OnMouseDown () {

		if (!LifeModalMng.LifeClcFlag) {
			gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		}

	}

	private void OnMouseUp () {

		if (!LifeModalMng.LifeClcFlag) {

			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			if (name == "CloseBtn") {
				LifeModal.SendMessage("LifeModalClose");

				if (PlayerPrefs.GetInt("setVolume") == 1) {
					CloseSound.Play();
				}

			} else if (name == "CookieBtn") {
				LifeModal.SendMessage("CookieBtnCtr");

				if (PlayerPrefs.GetInt("setVolume") == 1) {
					EnterSound.Play();
				}

			} else if (name == "VideoBtn") {
				
				// Sent to this same object rather than the modal, so the video script must sit on
				// the button; no sound plays here.
				gameObject.SendMessage("VideoPlayCtr");
			}
		}
	}
}

/*
 * Plays a loading animation: Jackie moves, shrinks and wobbles. When the scale tween completes,
 * the loader destroys itself and then starts the game music if the volume setting is 1.
 */
using System.Collections;
using UnityEngine;

public class LoadMng : MonoBehaviour
{
	public GameObject Jackie;
	
	private int WaitTime;

	private AudioSource GameBGM;

	void Awake () {

		// The integer range excludes 20, so the tween lasts 1.0 to 1.9 seconds; 14 gives 1.4.
		WaitTime = Random.Range(10, 20);
		StartCoroutine ("JackieCtr");

		GameBGM = GameObject.Find ("GameBGM").GetComponent<AudioSource>();
	}

	IEnumerator JackieCtr () {

		float wt = WaitTime / 10f;

		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo(Jackie, iTween.Hash("x", -1.64, "y", 1.38,  "time", wt, "easeType", "linear"));
		iTween.ScaleTo(Jackie, iTween.Hash("x", 0.3, "y", 0.3, "time", wt, "oncomplete", "thisDestroy", "oncompletetarget", gameObject, "easeType", "linear"));
		iTween.RotateTo(Jackie, iTween.Hash("z", 10, "time", 0.1, "LoopType", "pingPong", "easeType", "linear"));

	}

	IEnumerator thisDestroy () {
		
		yield return new WaitForSeconds (0.3f);
		Destroy(gameObject);
	}

	void OnDestroy () {
		
		if (PlayerPrefs.GetInt("setVolume") == 1) {
			GameBGM.Play ();
		}
	}
}

/*
 * Opens the next map block, either by paying cookies or by holding enough stars. Awake reads how
 * many blocks are open, disables and greys out each button the player can't use, and shows the
 * matching star requirement. Start slides the board in and only then clears the static
 * BlockClcFlag that BlcModalMenu checks. UnlockCtr and BlockModalClose set the flag again, slide
 * the board out and destroy the modal after 0.4 seconds.
 */
using System.Collections;
using UnityEngine;
using Soomla.Store;

public class BlcModalMng : MonoBehaviour
{
	public GameObject BlockBoard;
	public GameObject StarTextObj;
	public Sprite[] StarText;
	public GameObject CookieBtn;
	public Sprite CookieBtnOff;
	public GameObject StarBtn;
	public Sprite StarBtnOff;
	private int BtnNo;

	/// <summary>
	/// Stars needed, indexed by how many blocks are already open: with recBlockOpen at 2, the star
	/// button needs 120 stars.
	/// </summary>
	private int[] RequiredStar = new int[]{30, 70, 120, 170, 220, 250};
	private int RequiredCookie = 100;

	public static bool BlockClcFlag;

	void Awake () {

		BlockClcFlag = true;

		BtnNo = PlayerPrefs.GetInt ("recBlockOpen");

		if (DataMng.CookieCntData < RequiredCookie) {
			CookieBtn.collider2D.enabled = false;
			CookieBtn.GetComponent<SpriteRenderer> ().sprite = CookieBtnOff;
		} 

		// The star path only checks the total and never deducts stars.
		if (DataMng.StarCntData < RequiredStar [BtnNo]) {
			StarBtn.collider2D.enabled = false;
			StarBtn.GetComponent<SpriteRenderer> ().sprite = StarBtnOff;
		}

		StarTextObj.GetComponent<SpriteRenderer> ().sprite = StarText [BtnNo];
	}

	IEnumerator Start () {

		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo(BlockBoard, iTween.Hash("y", 0,  "time", 0.5, "oncomplete", "oncomplete", "oncompletetarget", gameObject, "easeType", "linear"));
		BlockClcFlag = false;
	}

	IEnumerator BlockModalClose () {
		
		BlockClcFlag = true;

		yield return new WaitForSeconds (0.1f);
		iTween.MoveTo(BlockBoard, iTween.Hash("y", -9.2,  "time", 0.3, "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));
		yield return new WaitForSeconds (0.4f);
		Destroy (gameObject);
	}

	IEnumerator UnlockCtr (string name) {
		
		BlockClcFlag = true;

		// The saved count rises before the parent gets BlockObjCtr, so the redraw there already
		// counts the new block.
		BtnNo++;
		PlayerPrefs.SetInt ("recBlockOpen", BtnNo);

		if (name == "CookieBtn") {
			DataMng.CookieCntData -= RequiredCookie;
			StoreInventory.TakeItem ("currency_cookie", RequiredCookie);
			transform.parent.SendMessage ("CookieDataCtr");
		}

		transform.parent.SendMessage ("BlockObjCtr");

		iTween.MoveTo(BlockBoard, iTween.Hash("y", -9.2,  "time", 0.3, "oncomplete", "complete", "oncompletetarget", gameObject, "easeType", "linear"));
		yield return new WaitForSeconds (0.4f);
		Destroy(gameObject);
	}
}

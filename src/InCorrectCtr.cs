/*
 * Plays the feedback for a wrong tap: the object may play its sound, grows to full size in 0.2 s,
 * then reveals MinusObj, nudges it upward and destroys itself, through timed coroutines chained
 * from the tween's completion callback.
 */
using UnityEngine;
using System.Collections;

public class InCorrectCtr : MonoBehaviour
{
    public GameObject MinusObj;

    // Use this for initialization
    void Awake()
    {
        // Sound plays only when the stored setVolume flag equals 1; any other value, including an
        // unset key, stays silent.
        if (PlayerPrefs.GetInt("setVolume") == 1)
        {
            this.gameObject.GetComponent<AudioSource>().Play();
        }
    }

    void Start()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0, "y", 1.0,
                                                    "time", 0.2,
                                                    "oncomplete", "MinusCtr",
                                                    "oncompletetarget", this.gameObject,
                                                    "easeType", "linear"));
    }

    IEnumerator MinusCtr()
    {
        yield return new WaitForSeconds(0.1f);
        MinusObj.renderer.enabled = true;

        yield return new WaitForSeconds(0.3f);
        Vector3 position = MinusObj.transform.position;
        position.y += 0.08f;
        MinusObj.transform.position = position;
        StartCoroutine("ObjDestroy");
    }

    IEnumerator ObjDestroy()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy(this.gameObject);
    }
}

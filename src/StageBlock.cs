/*
 * Opens BlockModal as a child of MapScene when this object is tapped rather than dragged. Press
 * and release must be less than 0.1 world units apart, so a map drag that began here opens
 * nothing.
 */
using UnityEngine;

public class StageBlock : MonoBehaviour
{
    public GameObject MapScene;
    public GameObject BlockModal;
    private Vector3 MouseDownPoint;
    private Vector3 MouseUpPoint;
    private AudioSource EnterSound;

    void Awake()
    {
        EnterSound = GameObject.Find("EnterSound").GetComponent<AudioSource>();
    }

    void OnMouseDown()
    {
        MouseDownPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void OnMouseUp()
    {
        MouseUpPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float dis = Vector3.Distance(MouseDownPoint, MouseUpPoint);

        if (dis < 0.1f)
        {
            GameObject Mdl = (GameObject)Instantiate(BlockModal);
            Mdl.transform.parent = MapScene.transform;

            if (PlayerPrefs.GetInt("setVolume") == 1) { EnterSound.Play(); }
        }
    }
}

/*
 * Button on the stage modal: while SlctModalMng.SlctClcFlag is false, it grows on press, then on
 * release shrinks back and sends its own name to StageModal's ModalClose, which uses that name to
 * start or close.
 */
using UnityEngine;

public class SlctModalMenu : MonoBehaviour
{
    public GameObject StageModal;

    void OnMouseDown()
    {
        if (!SlctModalMng.SlctClcFlag)
        {
            gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        }
    }

    void OnMouseUp()
    {
        if (!SlctModalMng.SlctClcFlag)
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            StageModal.SendMessage("ModalClose", name);
        }
    }
}

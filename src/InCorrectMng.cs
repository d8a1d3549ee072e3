/*
 * Handles a tap on the wrong area: the press records where it landed, and the release spawns an
 * InCorrect marker there under GameScene, resets the combo count, lowers the score and asks
 * GameScene to update its state.
 */
using UnityEngine;

public class InCorrectMng : MonoBehaviour
{
    public GameObject GameScene;
    public GameObject InCorrect;
    private Vector3 screenPoint;
    private Vector3 tapPoint;

    void OnMouseDown()
    {
        screenPoint = Camera.main.WorldToScreenPoint(this.gameObject.transform.position);
        tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    void OnMouseUp()
    {
        GameObject obj = (GameObject)Instantiate(InCorrect);
        Vector3 newPosition = obj.transform.position;
        newPosition.x = tapPoint.x;
        newPosition.y = tapPoint.y;
        obj.transform.position = newPosition;

        obj.transform.parent = GameScene.transform;

        GameMng.CmbCnt = 0;
        // Deducts 3 but never goes below zero: 5 becomes 2, while 2 becomes 0.
        if (GameMng.ScrCnt >= 3)
        {
            GameMng.ScrCnt -= 3;
        }
        else
        {
            GameMng.ScrCnt = 0;
        }

        GameScene.SendMessage("GmStateCtr");
        
    }
}

using UnityEngine;

/// <summary>
/// One of the differences in the picture. A tap finds it: the combo grows, the points grow with the
/// combo, and a star is given while the stage's star table still holds this spot's digit.
/// </summary>
public class CorrectMng : MonoBehaviour
{
    public GameObject GameScene;
    public int SpotNo;

    void OnMouseUp()
    {
        // The spot is found once: its collider goes off and its circle shows.
        gameObject.collider2D.enabled = false;
        gameObject.renderer.enabled = true;

        GameMng.CmbCnt++;
        GameMng.ScrCnt += 10 * GameMng.CmbCnt;

        if (GameMng.StarTable.Contains(SpotNo.ToString()))
        {
            GameMng.StarTable = GameMng.StarTable.Replace(SpotNo.ToString(), string.Empty);
            GameMng.StarCnt++;
            GameMng.GetStarCnt++;
        }

        GameScene.SendMessage("GmStateCtr");
    }
}

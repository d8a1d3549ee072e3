/*
 * Lets the player drag the map sideways with one pointer and keeps the map inside fixed bounds. A
 * drag starts when a press lands on an object named MapMove or on one whose name contains
 * StageBtn. MouseDrag then shifts the map by each frame's horizontal pointer movement. A release
 * or a second touch ends the drag. The static isClicked flag holds the drag state between frames,
 * and Move runs last in every frame to clamp the map's position after any drag.
 */
using UnityEngine;

public class MapMove : MonoBehaviour
{
    /// <summary>
    /// Static, so every MapMove instance shares it. It is true from a successful MouseDown until
    /// MouseUp.
    /// </summary>
    public static bool isClicked = false;
    /// <summary>
    /// World position of the pointer at the previous drag step. The next step moves the map by the
    /// x difference from this point.
    /// </summary>
    private Vector2 currentPoint;
    public GameObject Map;
    private GameObject obj;
    private float xMin, xMax;

    void Awake()
    {
        // Limits for the map's x position, used by Move. xMin must stay below xMax for Mathf.Clamp
        // to work as a range.
        xMax = -3.84f;
        xMin = -20.5f;
    }

    void Update()
    {
        //マウスボタンを押した場合
        if (Input.GetMouseButtonDown(0) && !isClicked)
        {
            Vector3 mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D contactObj = Physics2D.OverlapPoint(mousePoint);

			//タッチした場所にオブジェクトがある場合
			if (contactObj) { obj = contactObj.transform.gameObject; }

			// obj is refreshed only when something was hit, so both checks are guarded by
			// contactObj. A press on any other collider, or on empty space, starts no drag.
			if (contactObj && (obj.name == "MapMove" || contactObj.name.Contains("StageBtn")))
			{
				MouseDown();
			}
        }

        //マウスのボタンをクリックしてtrueの間、一本指以下ならドラッグ
        if (Input.GetMouseButton(0) && Input.touchCount <= 1 && isClicked) { MouseDrag(); }

        //マウスのボタンから指を放した場合
        if (Input.GetMouseButtonUp(0) && isClicked) { MouseUp(); }

        //二本指以上でタッチした場合
        if (Input.touchCount >= 2) { MouseUp(); }

        //左右の矢印キー
        float horizontal = Input.GetAxisRaw("Horizontal");
        Vector2 movement = new Vector2(horizontal, 0).normalized;
        Move(movement);
    }

    void MouseDown()
    {
        //マウス位置をワールド座標に変換
        Vector3 mapScreenPoint = Camera.main.WorldToScreenPoint(Map.transform.position);
        // Uses the map's screen depth as z, so the converted point lies on the map's plane.
        Vector3 mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, mapScreenPoint.z));
        Vector2 tapPoint = new Vector2(mousePoint.x, mousePoint.y);

		//タッチした場所のコライダーを取得
		Collider2D contactObj = Physics2D.OverlapPoint(tapPoint);

		if (contactObj)
		{
			//座標から下向きにレイを飛ばす
			RaycastHit2D hitCol = Physics2D.Raycast(tapPoint, -Vector2.up);

			if (hitCol) //レイがある場合
			{
				// Stores the start point, and the first drag step measures from here.
				currentPoint = new Vector2(mousePoint.x, mousePoint.y); //座標を取得
				isClicked = true; //fleagをtrueに
			}
		}
    }

    void MouseDrag()
    {
        //bool型のfleagがfalseの場合呼び出しを拒否
        if (!isClicked) { return; }
        
        // カメラのビューポート座標をワールド座標に変換
        Vector3 mapScreenPoint = Camera.main.WorldToScreenPoint(Map.transform.position);
        Vector3 mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, mapScreenPoint.z));
        // Only x is kept, so y adds zero and the drag is horizontal only. Example: with
        // currentPoint.x at 1.0 and the pointer at 1.5, the map moves right by 0.5.
        Vector2 worldPoint = new Vector2(mousePoint.x, 0);
        
        // 移動前の座標までの距離を加算
        Map.transform.position = new Vector3(Map.transform.position.x +
            (worldPoint.x - currentPoint.x), Map.transform.position.y + worldPoint.y, Map.transform.position.z);

        currentPoint = worldPoint; // 現在の座標を更新
    }

    void MouseUp() { isClicked = false; }
    
    private void Move(Vector3 direction)
    {
        Vector2 minPosition = Camera.main.ViewportToWorldPoint(new Vector3(0, 0));
        Vector2 maxPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, 1));

        Vector3 pos = Map.transform.position;
        // Runs every frame, so a drag past the limits is undone in the same frame: an x of -25
        // becomes -20.5. y is kept between the world bottom and top of the camera view.
        pos.x = Mathf.Clamp(pos.x, xMin, xMax);
        pos.y = Mathf.Clamp(pos.y, minPosition.y, maxPosition.y);
        Map.transform.position = pos;
    }
}

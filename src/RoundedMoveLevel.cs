/*
 * Turns the object it sits on after each shot and, every frame, pops bubbles from the
 * MoveBubbleGrid that leave the bound rect or touch other bubbles, then removes whatever
 * CreateMesh reports as unlinked. RotateMove supplies the target rotation, the bounds and the
 * grid; until it is called, boxGrid stays null and Update only eases the rotation. Reset puts the
 * rotation back to identity but keeps the grid, so the checks go on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Turns the bubble cluster after a shot and pops bubbles that leave the field or hit others.
/// </summary>
public class RoundedMoveLevel :MonoBehaviour {
	Vector3 ballPos = new Vector3();
    float angle;
    Quaternion newRot;
    LBRect _boundRect;
    BubbleGrid _grid; //气泡grid
    MoveBubbleGrid  boxGrid;
	BubbleManager bubble_manager;
	
	GameObject controller;
    void Start()
    {
		controller = GameObject.Find("Controller");
		bubble_manager = controller.GetComponent<BubbleManager>();
        newRot = Quaternion.identity;
    }
	
	//转动气泡方法
    public void RotateMove(Vector3 _dir,Vector3 _ballPos,LBRect temp_boundRect,MoveBubbleGrid temp_grid)
    {
        _boundRect = temp_boundRect;
        boxGrid = temp_grid;
        //计算气泡的运动角度
		angle = Vector2.Angle(_dir- _ballPos, _ballPos-transform.position) / 4f;
        // Flipping the sign when the ball lands right of centre makes the cluster turn the other
        // way.
        if (transform.position.x < _ballPos.x)
            angle *= -1;
        // The target builds on the current rotation, so a shot fired before the turn settles adds
        // to the turn still in progress.
        newRot = transform.rotation * Quaternion.AngleAxis(angle, Vector3.back);
    }

	/// <summary>
	/// Lerp with Time.deltaTime closes only a frame-sized share of the remaining gap, so the turn
	/// slows as it nears newRot.
	/// </summary>
	void Update () {
        //让气泡球慢慢地转
        if (transform.rotation != newRot)
            transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Time.deltaTime);
        //格子不为空的情况产生消除效果
        if (boxGrid != null)
        {
            for (int row = 0; row < G.moverows; row++)
            {
                for (int col = 0; col < G.movecols; col++)
                {
                    Bubble relevantBubble = boxGrid.Get(row, col);
                    if (relevantBubble != null)  //气泡不为空
                    {
                        //出界后的处理
                        if (relevantBubble.transform.position.x > _boundRect.right - G.radius
                            || relevantBubble.transform.position.x < _boundRect.left + G.radius
                            || relevantBubble.transform.position.y > _boundRect.top
                            || relevantBubble.transform.position.y < -_boundRect.top)
                        {
                            // X keeps a G.radius margin inside the left and right edges, while y
                            // is checked against top and its negative with no margin.
                            boxGrid.Remove(new Index(row, col));
                            bubble_manager.createEffect(G.effect_boom2, relevantBubble.transform.position);
                            Destroy(relevantBubble.gameObject);
                            //出界都有可能产生掉球
                            List<Index> unlinkeds = CreateMesh.Instance.GetUnlinkedRotate();
                            // Unlinked removal runs once for each bubble popped, inside the scan,
                            // so cells later in the same pass already see the result.
                            CreateMesh.Instance.RemoveBubbles(unlinkeds, CreateMesh.RemoveType.UnlinkRemoval);
                        }
                    }

                    // Destroy takes effect at the end of the frame; a bubble already popped out of
                    // bounds has left the grid and is not checked again.
                    if (boxGrid.Get(row, col) != null)
                    {
                        //碰撞上哪些球
                        bool isColliding = CreateMesh.Instance.IsCollidingOthers(relevantBubble.transform.position, 0.82f);
                        // A hit pops only the bubble being scanned, and every bubble it touches is
                        // tested again when its own cell comes up.
                        if (isColliding)
                        {
                            bubble_manager.createEffect(G.effect_boom2, relevantBubble.transform.position);
                            boxGrid.Remove(new Index(row, col));
                            Destroy(relevantBubble.gameObject);
                            //气泡撞击后可能产生掉球
                            List<Index> unlinkeds = CreateMesh.Instance.GetUnlinkedRotate();
                            CreateMesh.Instance.RemoveBubbles(unlinkeds, CreateMesh.RemoveType.UnlinkRemoval);
                        }
                    }

                }
            }
        }
	}
    /// <summary>
    /// 回到初始位置
    /// </summary>
    public void Reset()
    {
        // Clearing both the target and the current rotation stops the lerp at once.
        newRot = Quaternion.identity;
        transform.rotation = Quaternion.identity;
        angle = 0;
    }
}

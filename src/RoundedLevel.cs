/*
 * Rotates the bubble grid for the RoundedFlags game type. Rotate stores the grid and the bounds
 * and works out a target rotation from the shot. Update then eases toward that rotation every
 * frame. It also removes any bubble that has crossed the bounds, shows an effect for it, and then
 * clears the bubbles left unlinked. Instance points to whichever RoundedLevel ran Start most
 * recently.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundedLevel : MonoBehaviour
{

	public static RoundedLevel Instance;
	private Vector3 ballPos;
	private float angle;
	private Quaternion newRot;
	private LBRect _boundRect;
	private BubbleGrid _grid;
	private BubbleManager bubble_manager;
	GameObject controller;

	// Use this for initialization
	void Start ()
	{
		controller = GameObject.Find ("Controller");
		bubble_manager = controller.GetComponent<BubbleManager> ();
		Instance = this;
		newRot = Quaternion.identity;
	}

	//旋转
	public void Rotate (Vector3 _dir, Vector3 _ballPos, LBRect temp_boundRect, BubbleGrid temp_grid)
	{
		_boundRect = temp_boundRect;
		_grid = temp_grid;
		// The turn is a quarter of the angle between the shot's approach (dir minus ball) and the
		// ball's offset from the centre. For example, 80° gives a 20° step.
		angle = Vector2.Angle (_dir - _ballPos, _ballPos - transform.position) / 4;
		// The sign flips when the centre is left of the ball, so a hit on the other side of the
		// centre turns the grid the other way.
		if (transform.position.x < _ballPos.x) {
			angle *= -1;
		}

		// 旋转速度
		newRot = transform.rotation * Quaternion.AngleAxis (angle, Vector3.back);
	}

	void Update ()
	{
		if (Commondata.current_game_type != GameType.RoundedFlags) {
			return;
		}
		if (transform.rotation != newRot) {
			// Each frame moves the rotation a deltaTime fraction of the remaining gap toward
			// newRot, so it slows as it closes in.
			transform.rotation = Quaternion.Lerp (transform.rotation, newRot, Time.deltaTime);
		}

		// Nothing is checked until Rotate has supplied a grid and bounds.
		if (_grid != null) {
			for (int r=0; r<G.rows; r++) {
				for (int c=0; c<G.cols; c++) {
					Bubble bubble = _grid.Get (r, c);
					if (bubble != null) {
						//超出右边边界则消除
						if (bubble.transform.position.x > _boundRect.right - G.radius) {
							_grid.Remove (new Index (r, c));
							bubble_manager.createEffect (G.effect_boom2, bubble.transform.position);
							Destroy (bubble.transform.GetComponent<Bubble> ().gameObject);
						} else if (bubble.transform.position.x < _boundRect.left + G.radius) {
							//超出左边边界则消除
							_grid.Remove (new Index (r, c));
							bubble_manager.createEffect (G.effect_boom2, bubble.transform.position);
							Destroy (bubble.transform.GetComponent<Bubble> ().gameObject);
						} else if (bubble.transform.position.y > _boundRect.top) {
							//超出上边界则消除
							_grid.Remove (new Index (r, c));
							bubble_manager.createEffect (G.effect_boom2, bubble.transform.position);
							Destroy (bubble.transform.GetComponent<Bubble> ().gameObject);
						} else if (bubble.transform.position.y < -_boundRect.top) {
							//超出下边界则消除
							_grid.Remove (new Index (r, c));
							bubble_manager.createEffect (G.effect_boom2, bubble.transform.position);
							Destroy (bubble.transform.GetComponent<Bubble> ().gameObject);
						} else {
							// A bubble inside the bounds skips the unlinked check. After each
							// removed bubble, the unlinked set is found again and removed.
							continue;
						}

						List<Index> unLinkedIndexes = bubble_manager.GetUnlinkedRotate ();
						bubble_manager.RemoveBubbles (unLinkedIndexes, BubbleManager.RemoveType.UnlinkRemoval);
					}
				}
			}
		}
	}

	//复位
	public void Reset ()
	{
		// The target and the current rotation are both reset, so Update does not ease back to an
		// earlier angle.
		newRot = Quaternion.identity;
		transform.rotation = Quaternion.identity;
		angle = 0;
	}
}

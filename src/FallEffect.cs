/*
 * Turns a bubble into a falling physics body and clears it once it lands. Start makes sure the
 * object has a Rigidbody2D with heavy gravity, frozen rotation and a random sideways push, plus a
 * CircleCollider2D. Update adds either component back if it is missing. On touching another
 * bubble, the bubble is removed with the boom0 effect and 600 points are scored, but only when
 * this bubble is one of the types from Bubble_1 to Bubble_8 and has come to a full stop.
 */
using UnityEngine;

public class FallEffect : MonoBehaviour {
	

	public float initialVelocity = 10f;
	public float initialAngle;
	private BubbleManager bullemanage;

	private Rigidbody2D rigid;
	private CircleCollider2D circle;
	// Use this for initialization
	void Start () {
		bullemanage = GameObject.Find ("Controller").GetComponent<BubbleManager> ();
		rigid = gameObject.GetComponent<Rigidbody2D> ();
		if (!rigid) {
			rigid = gameObject.AddComponent<Rigidbody2D> ();
		}
		rigid.isKinematic = false;
		rigid.gravityScale=60f;
		rigid.freezeRotation = true;
		// Random.Range with int arguments returns an int from -500 up to, but not including, 500.
		rigid.velocity += new Vector2(Random.Range(-500, 500),0f);
		circle = base.gameObject.GetComponent<CircleCollider2D>();
		if (!circle) {
			circle = gameObject.AddComponent<CircleCollider2D> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!rigid) {
			rigid = gameObject.AddComponent<Rigidbody2D> ();
			rigid.isKinematic = false;
			rigid.gravityScale=60f;
			rigid.freezeRotation = true;
			rigid.velocity += new Vector2(Random.Range(-500, 500),0f);
		
		}
		if (!circle) {
			circle = gameObject.AddComponent<CircleCollider2D> ();
		}
	}

	//碰撞处理
	void OnCollisionEnter2D (Collision2D col) {
		//碰撞判断
		Bubble thisbub = gameObject.GetComponent<Bubble> ();
		Bubble targetbub = col.gameObject.GetComponent<Bubble> ();
		if (thisbub && targetbub && thisbub.type >= Bubble.Type.Bubble_1 && thisbub.type <= Bubble.Type.Bubble_8) {
			// A collision with another falling bubble is ignored, so falling bubbles never clear
			// each other.
			if (col.gameObject.GetComponent<FallEffect> ()) {
				return;
			}
			// Removal needs the velocity to be exactly zero on both axes, so a bubble that is
			// still sliding or bouncing is left alone.
			if (rigid.velocity.x == 0) {
				if (rigid.velocity.y == 0) {
					rigid.isKinematic = true;
					circle.enabled = false;
					thisbub.BeginRemove (0.01f,bullemanage.boom0);
					bullemanage.ChangeFraction(600);
				}
			}
		}
	}
}

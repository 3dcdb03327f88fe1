/*
 * Scores bubbles that strike this object and flies them to a target point. Collisions are ignored
 * unless BubbleManager.costCoin is set. An unmarked Ball53 or Ball54 bubble is marked, scored and,
 * after 0.2 s, swapped for its moving copy. onMoveToPoint then shows a brief marker and tweens the
 * copy to position, and onEnd plays a sound and destroys it.
 */
using UnityEngine;
using System.Collections;

public class TrigerPen : MonoBehaviour {
	public int score;
	public Transform position;
	public AudioClip collider_pen;
	public AudioClip moveToPoint;

	private BubbleManager bullemanage;
	private GameObject controller;
	public GameObject levelScore;
	public GameObject monsterPoint;
	public GameObject ball_53_move;
	public GameObject ball_54_move;


	void Start () {
		controller = GameObject.Find("Controller");
		bullemanage = controller.GetComponent<BubbleManager>();
	}
	
	void Update () {
	}
	void OnCollisionEnter2D(Collision2D col)
	{
		if(!bullemanage.costCoin){
			return;
		}

		if (col.gameObject.name.Contains("ball"))
		{
			Singleton<AudioManager>.Instance.PlaySound(collider_pen);
		}
		// The isColliderRanged flag lets each bubble score only once, even if it touches again
		// before the coroutine removes it.
		if (col.gameObject.name.Contains("Ball53") && !col.gameObject.GetComponent<Bubble>().isColliderRanged)
		{
			col.gameObject.GetComponent<Bubble>().isColliderRanged = true;
			bullemanage.ChangeFraction(score);
			Singleton<AudioManager>.Instance.PlaySound(collider_pen);
			StartCoroutine(jumpTOTargetTwo(col.gameObject));
		}

		if (col.gameObject.name.Contains("Ball54") && !col.gameObject.GetComponent<Bubble>().isColliderRanged)
		{
			col.gameObject.GetComponent<Bubble>().isColliderRanged = true;
			bullemanage.ChangeFraction(score);
			Singleton<AudioManager>.Instance.PlaySound(collider_pen);
			StartCoroutine(jumpTOTarget(col.gameObject));
		}

		// Refreshes on every collision that passes the costCoin check, whether or not it scored.
		levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();

	}

	/**
	 * 第一种
	 */
	IEnumerator jumpTOTarget(GameObject col)
	{
		yield return new WaitForSeconds(0.2f);
		// The bubble may be destroyed during the 0.2 s wait, and Unity's null check then skips it.
		// Physics and both colliders, including the naodai child's, are turned off before the
		// swap.
		if (col)
		{
			col.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			col.gameObject.GetComponent<Collider2D>().enabled = false;
			col.gameObject.transform.Find("naodai").GetComponent<Collider2D>().enabled = false;

			var ball = Object.Instantiate(ball_54_move);
			ball.transform.position = col.gameObject.transform.position;
			Object.Destroy(col.gameObject);
			onMoveToPoint(ball);
		}
	}
	/**
	 * 第二种
	 */
	IEnumerator jumpTOTargetTwo(GameObject col)
	{
		yield return new WaitForSeconds(0.2f);
		if (col)
		{
			col.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
			col.gameObject.GetComponent<Collider2D>().enabled = false;
			col.gameObject.transform.Find("naodai").GetComponent<Collider2D>().enabled = false;

			var ball = Object.Instantiate(ball_53_move);
			ball.transform.position = col.gameObject.transform.position;
			Object.Destroy(col.gameObject);
			onMoveToPoint(ball);
		}
	}

    private void onMoveToPoint(GameObject ball)
	{

        GameObject monsterPointTip = Object.Instantiate(monsterPoint, ball.transform.position, monsterPoint.transform.rotation) as GameObject;
        monsterPointTip.SetActive(true);
		// The marker is destroyed after 1 s, while the move starts after 0.3 s and lasts 1 s.
		Object.Destroy(monsterPointTip,1.0f);
		
        Hashtable args = new Hashtable();
        args.Add("x", position.position.x);
        args.Add("y",position.position.y);
        args.Add("time", 1f);
        args.Add("delay", 0.3f);
        // iTween calls onEnd by name on oncompletetarget, which is this object, passing the ball,
        // so renaming onEnd breaks the call.
        args.Add("oncomplete", "onEnd");
        args.Add("oncompleteparams", ball);
        args.Add("oncompletetarget", gameObject);
        args.Add("easetype",iTween.EaseType.linear);

        iTween.MoveTo(ball, args);
		
		iTween.ScaleTo(ball, iTween.Hash("scale", new Vector3(25f, 25f, 40f), "delay",0.3f,"easetype", "easeInOutSine","time",1f));
	}

    void onEnd(GameObject ball)
    {
        Singleton<AudioManager>.Instance.PlaySound(moveToPoint);
        Object.Destroy(ball);
    }
	
	void OnTriggerEnter2D(Collider2D col)
	{
	}
}

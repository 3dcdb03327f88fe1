/*
 * Scores balls that hit this object, but only while the BubbleManager found on the Controller
 * object in Start has costCoin set. Ordinary balls matched by name are removed at once, with a
 * score popup and a fall effect. Ball53 and Ball54 objects are scored once. After a short wait
 * each is swapped for a prefab copy, which iTween moves to the position transform while it grows,
 * and onEnd then plays a sound and destroys it. The level label is refreshed from
 * Commondata.current_Fraction after every counted contact.
 */
using UnityEngine;
using System.Collections;

public class Pot : MonoBehaviour {

	public int score;
	public GameObject ScorePopPerfab;
	
	public Transform position;
	
	BubbleManager bullemanage;
	GameObject controller;
	public GameObject ballFallEffect;
	public GameObject levelScore;
	
	public AudioClip collider_pen;
	public AudioClip moveToPoint;
	public GameObject  monsterPoint;
	public GameObject ball_53_move;
	
	public GameObject ball_54_move;
	
	// Use this for initialization
	void Start () {
		// Start must run before any collision, since OnCollisionEnter2D dereferences bullemanage
		// without a check.
		controller = GameObject.Find ("Controller");
		bullemanage =controller.GetComponent<BubbleManager>();
	}
	 
	void OnCollisionEnter2D( Collision2D col )
	{
		if(bullemanage.costCoin==false)
			return;
		
		if(col.gameObject.name.Contains("ball") || col.gameObject.name.Contains("Ball_21_26") || col.gameObject.name.Contains("BounceBall"))
		{
			bullemanage.ChangeFraction(score);
			Singleton<AudioManager>.Instance.PlaySound(collider_pen);

			// Destroy takes effect at the end of the frame, so physics and the collider are
			// switched off first to stop further contacts this frame.
			col.gameObject.GetComponent<Rigidbody2D>().isKinematic=true;
			col.gameObject.GetComponent<Collider2D>().enabled=false;
			
			Destroy(col.gameObject);
			
			GameObject scorepop = (GameObject)Instantiate(ScorePopPerfab,this.gameObject.transform.position,ScorePopPerfab.transform.rotation);
			FractionScript fraction_temp = scorepop.GetComponent<FractionScript>();
			fraction_temp.setNumber(score);
			
			Instantiate(ballFallEffect,col.transform.position,ballFallEffect.transform.rotation);
			
		}
		if(col.gameObject.name.Contains("Ball53") )
		{
			// The flag makes a ball score once even if it touches again during the 0.2 second
			// wait.
			if(col.gameObject.GetComponent<Bubble>().isColliderRanged==false)
			{
				col.gameObject.GetComponent<Bubble>().isColliderRanged=true;
				bullemanage.ChangeFraction(score);
				Singleton<AudioManager>.Instance.PlaySound(collider_pen);
				StartCoroutine(jumpTOTargetTwo(col.gameObject));
			}
			
		}
		if(col.gameObject.name.Contains("Ball54") )
		{
			if(col.gameObject.GetComponent<Bubble>().isColliderRanged==false)
			{
				col.gameObject.GetComponent<Bubble>().isColliderRanged=true;
				bullemanage.ChangeFraction(score);
				Singleton<AudioManager>.Instance.PlaySound(collider_pen);
				StartCoroutine(jumpTOTarget(col.gameObject));
			}
		}
		// Runs for any contact while costCoin is true, even when no name matched.
		levelScore.GetComponent<UILabel>().text = Commondata.current_Fraction.ToString();
	}
	
	IEnumerator jumpTOTarget(GameObject col)
	{
		yield return new WaitForSeconds(0.2f);
		// Unity's overloaded bool check skips the swap if the ball was destroyed during the wait.
		if(col)
		{
			col.gameObject.GetComponent<Rigidbody2D>().isKinematic=true;
			col.gameObject.GetComponent<Collider2D>().enabled=false;
			col.gameObject.transform.Find("naodai").GetComponent<Collider2D>().enabled=false;
			
			GameObject ball = Instantiate(ball_54_move);
			ball.transform.position = col.gameObject.transform.position;
			Destroy(col.gameObject);
			
			onMoveToPoint(ball);
		}
		
	}
  
  IEnumerator jumpTOTargetTwo(GameObject col)
  {
    yield return new WaitForSeconds(0.2f);
    if(col)
    {
      col.gameObject.GetComponent<Rigidbody2D>().isKinematic=true;
      col.gameObject.GetComponent<Collider2D>().enabled=false;
      col.gameObject.transform.Find("naodai").GetComponent<Collider2D>().enabled=false;
      
      GameObject ball = Instantiate(ball_53_move);
      ball.transform.position = col.gameObject.transform.position;
      Destroy(col.gameObject);
      
      onMoveToPoint(ball);
      
    }
    
  }
  
  void onMoveToPoint(GameObject ball)
  {
    GameObject temp_light = (GameObject)Instantiate(monsterPoint,ball.transform.position,monsterPoint.transform.rotation);
    temp_light.SetActive(true);
    Destroy(temp_light,1);
    Hashtable args = new Hashtable();
    args.Add("x",position.position.x);
    args.Add("y",position.position.y);
    args.Add("time",1f);
    args.Add("delay",0.3f);
    // iTween calls onEnd by name on this object with ball, so renaming onEnd breaks it silently.
    args.Add("oncomplete", "onEnd");
    args.Add("oncompleteparams",ball);
    args.Add("oncompletetarget",this.gameObject);
    args.Add("easetype",iTween.EaseType.linear);
    iTween.MoveTo(ball,args);
      
    // Scaling shares the move's 0.3 second delay and 1 second time, so both tweens end together
    // about 1.3 seconds after the call.
    iTween.ScaleTo(ball,iTween.Hash("scale",new Vector3(25f,25f,40f),"delay",0.3f,"easetype","easeInOutSine","time",1f));
  }
  
  void onEnd(GameObject ball)
  {
    Singleton<AudioManager>.Instance.PlaySound(moveToPoint);
    Destroy(ball);
  }
	
}

/*
 * Swings the object between -rot and +rot on a repeating schedule. A ping-pong rotation tween
 * stays disabled until each play enables it for one round trip.
 */
using UnityEngine;
using System.Collections;

public class LevelEffect : MonoBehaviour
{
	private TweenRotation tween;
	public float EffectDuration = 2f;
	public float repeatRate = 4f;
	public float maxstartDuration =3f;
	public float minstartDuration;
	public Vector3 rot = new Vector3 (0, 0, 45);
	void Start ()
	{
		Quaternion goalRotation = Quaternion.Euler (rot);
		tween = TweenRotation.Begin (gameObject, EffectDuration, goalRotation);
		tween.style = UITweener.Style.PingPong;
		Vector3 fromRot = new Vector3 (-1*rot.x,-1*rot.y,-1*rot.z);
		tween.from = fromRot;
		tween.enabled = false;

		// Period adds a full round trip to the pause, e.g. 4 + 2*2 = 8 seconds.
		InvokeRepeating ("playEffect", Random.Range (minstartDuration, maxstartDuration), repeatRate + EffectDuration * 2);
	}

	void playEffect ()
	{
		tween.enabled = true;
		StartCoroutine (unActive());
	}

	IEnumerator unActive ()
	{
		yield return new WaitForSeconds (EffectDuration*2);
		tween.enabled = false;
	}
}

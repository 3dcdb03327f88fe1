/*
 * Plays the win-screen star reveal. Each frame it polls a shared flag in Commondata. When the flag
 * is set, it reads the earned star count, starts a coroutine and clears the flag. The coroutine
 * enables and plays forward a TweenScale on the left, middle and right stars in turn, with one
 * sound per star.
 */
using UnityEngine;
using System.Collections;

public class winStarEffect : MonoBehaviour {

	public GameObject winStarLeft;
	public GameObject winStarMiddle;
	public GameObject winStarRight;
	/// <summary>
	/// Copied from Commondata.current_game_star before the coroutine starts, and picks how many
	/// stars the switch reveals.
	/// </summary>
	private int winStarNum;

	/// <summary>
	/// Seconds waited between one star's reveal and the next.
	/// </summary>
	public float dealy;

	/// <summary>
	/// Sounds for the left, middle and right stars respectively.
	/// </summary>
	public AudioClip one1;
	public AudioClip one2;
	public AudioClip one3;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Commondata.UI_win_isvisible)
		{
			winStarNum = Commondata.current_game_star;

			StartCoroutine(playEffect());
			
			// Clearing the flag stops Update from starting another reveal on the next frame.
			Commondata.UI_win_isvisible = false;
		}
	}

	IEnumerator playEffect()
	{
		switch (winStarNum)
		{
			case 1:
				TweenScale scal1 =  (TweenScale)winStarLeft.GetComponent(typeof(TweenScale));
				scal1.enabled = true;
				scal1.PlayForward();
				Singleton<AudioManager>.Instance.PlaySound(one1);
				
				break;
			
			case 2:
				TweenScale scal2_1 =  (TweenScale)winStarLeft.GetComponent(typeof(TweenScale));
				scal2_1.enabled = true;
				scal2_1.PlayForward();
				Singleton<AudioManager>.Instance.PlaySound(one1);
				
				yield return new WaitForSeconds(dealy);
				TweenScale scal2_2 =  (TweenScale)winStarMiddle.GetComponent(typeof(TweenScale));
				scal2_2.enabled = true;
				Singleton<AudioManager>.Instance.PlaySound(one2);
				scal2_2.PlayForward();
				
				break;
			
			case 3:
				TweenScale scal3_1 =  (TweenScale)winStarLeft.GetComponent(typeof(TweenScale));
				scal3_1.enabled = true;
				scal3_1.PlayForward();
				Singleton<AudioManager>.Instance.PlaySound(one1);
				
				yield return new WaitForSeconds(dealy);
				TweenScale scal3_2 =  (TweenScale)winStarMiddle.GetComponent(typeof(TweenScale));
				scal3_2.enabled = true;
				scal3_2.PlayForward();
				Singleton<AudioManager>.Instance.PlaySound(one2);
				
				yield return new WaitForSeconds(dealy);
				TweenScale scal3_3 =  (TweenScale)winStarRight.GetComponent(typeof(TweenScale));
				scal3_3.enabled = true;
				scal3_3.PlayForward();
				Singleton<AudioManager>.Instance.PlaySound(one3);
				
				break;

			// Counts outside 1 to 3, such as 0, reveal no stars and only log.
			default:
				Debug.Log("winstar Num is error");
				break;
		}
	}
}

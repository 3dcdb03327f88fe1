/*
 * Drives the Animator integer "anim_tag" as a small state machine. Tag 0 is idle: after more than
 * 8 s at tag 0, Update plays the next variant in the cycle 1, 2, 3 (2 also plays the provoke
 * sound). Any other tag is set back to 0 once more than 1 s has passed. scared sets tag 4 and
 * happy sets tag 5 with the laugh sound, and both restart the timer. Tag 6, set by monsterDead,
 * ends everything: Update stops changing tags, and a second monsterDead call does not replay the
 * sound. Update also does nothing while manager.iswinorlose or gameOver is true.
 */
using UnityEngine;

public class MonsterAnimMashineController : MonoBehaviour {

	public AudioClip dead;
	public AudioClip provoke;
	public AudioClip laugh;

	private GameObject controller;
	private BubbleManager manager;
	private Animator monster_anim;
	private float idle1_time;
	/// <summary>
	/// Holds the next idle variant to play. It cycles 1, 2, 3, then back to 1.
	/// </summary>
	private int tagNum;
	private bool gameOver;

	// Use this for initialization
	void Start () {
		idle1_time = 0f;
		tagNum=1;
		controller = GameObject.Find ("Controller");
		manager = controller.GetComponent<BubbleManager> ();
		monster_anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (monster_anim.GetInteger ("anim_tag") == 6) {
			return;
		} else {
			if (manager.iswinorlose || gameOver) {
				return;
			}
		}
		if (monster_anim.GetInteger ("anim_tag") == 0) {
			idle1_time += Time.deltaTime;
			if (idle1_time > 8) {
				switch (tagNum) {
				case 1:
					monster_anim.SetInteger ("anim_tag", 1);
					tagNum++;
					idle1_time = 0f;
					break;
				case 2:
					Singleton<AudioManager> .Instance.PlaySound (provoke);
					monster_anim.SetInteger ("anim_tag", 2);
					tagNum++;
					idle1_time = 0f;
					break;
				case 3:
					monster_anim.SetInteger ("anim_tag", 3);
					tagNum = 1;
					idle1_time = 0f;
					break;
				default:
					idle1_time=0f;
					break;
				}
			}
		} else {
			// The timer is not cleared when the tag returns to 0, so the 8 s idle wait counts from
			// when the variant started. A variant at t=0 goes back to idle just after 1 s, and the
			// next variant plays just after 8 s.
			idle1_time += Time.deltaTime;
			if (idle1_time > 1) {
			//如果某动画播放一次，恢复到种植状态
				monster_anim.SetInteger ("anim_tag", 0);
			}
		}
	}

	public void scared () {
		//设置当碰撞时动画tag为4，为发射动作
		monster_anim.SetInteger ("anim_tag", 4);
		idle1_time = 0f;
	}

	public void happy () {
		Singleton<AudioManager> .Instance.PlaySound (laugh);
		monster_anim.SetInteger ("anim_tag", 5);
		idle1_time = 0f;
	}

	public void monsterDead () {
		if (monster_anim.GetInteger ("anim_tag") == 6) {
			return;
		}
		Singleton<AudioManager> .Instance.PlaySound (dead);
		monster_anim.SetInteger ("anim_tag", 6);
	}
}

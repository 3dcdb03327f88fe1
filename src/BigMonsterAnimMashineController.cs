/*
 * Drives the monster's Animator through its integer anim_tag parameter. Update waits until the
 * BubbleManager found in Start reports its target count reached, then plays the death state once.
 * Until then it rotates three idle actions every 8 seconds and returns any other state to 0 after
 * 1 second.
 */
using UnityEngine;

public class BigMonsterAnimMashineController : MonoBehaviour {

	private GameObject controller;
	private BubbleManager manager;
	//动画组建
	Animator monster_anim;

	float idle1_time;
	/// <summary>
	/// The next idle action to play, cycling 1, 2, 3 and back to 1.
	/// </summary>
	int tagNum;

	//get mp3
	public AudioClip dead;
	public AudioClip provoke;  //发威
	public AudioClip laugh; //大笑

	bool gameOver;
		// Use this for initialization
	void Start () {
		idle1_time = 0;
		tagNum = 1;
		controller = GameObject.Find ("Controller");
		manager = controller.GetComponent <BubbleManager>();
		monster_anim = gameObject.GetComponent<Animator>();

	}
	
	// Update is called once per frame
	void Update () {

		if(manager.Target_current_number == manager.Target_quantity && !gameOver)
		{
			Singleton<AudioManager>.Instance.PlaySound(dead);//播放音乐
			monster_anim.SetInteger("anim_tag",6);//死亡      
			// Setting this flag makes the death sound and state fire only on the first frame the
			// two counts match.
			gameOver = true;
		}

		//游戏结束后, idle
		if(manager.iswinorlose || gameOver)  return;

		//到达等待时间播放动画
		if(monster_anim.GetInteger("anim_tag") == 0)
		{
			idle1_time += Time.deltaTime;
			if(idle1_time > 8)
			{
				switch(tagNum)
				{
				case 1:
					monster_anim.SetInteger("anim_tag",1);//摇头、
					++tagNum;
					idle1_time = 0;
					break;
				case 2:
					Singleton<AudioManager>.Instance.PlaySound(provoke);//播放音乐
					monster_anim.SetInteger("anim_tag",2);//发威
					++tagNum;
					idle1_time = 0;
					break;
				case 3:
					monster_anim.SetInteger("anim_tag",3);//噗吐泡泡
					tagNum = 1;
					idle1_time = 0;
					break;
				default:
					idle1_time = 0;
					break;
				}

			}

		}else{

			idle1_time += Time.deltaTime;
			// Any non-idle state, including 4 or 5 from scared or happy, returns to 0 after more
			// than 1 second. The timer is not reset here, so the idle branch resumes counting from
			// just over 1 and the next action comes about 7 seconds later.
			if(idle1_time > 1)
			{
				monster_anim.SetInteger("anim_tag",0);//idle
			}
			
		}

	}

	public void scared()
	{
		monster_anim.SetInteger("anim_tag",4);//害怕
		idle1_time = 0;
	}

	public void happy()
	{
		Singleton<AudioManager>.Instance.PlaySound(laugh);
		monster_anim.SetInteger("anim_tag",5);//高兴
		idle1_time = 0;
	}



}

/*
 * Moves the map avatar from one level node to the next, then saves results and opens the play
 * panel for the next level. Update schedules DogMove whenever Commondata.dogcan_move is set.
 * DogMove clears the flag and tweens the avatar, and its oncomplete, complete, does the rest.
 * complete saves stars, coins and progress and pushes messages. When a next level exists and a
 * heart is left, it shows that level's target icon and the play panel. It always ends by
 * incrementing Commondata.level_number. ButtonSendMessage opens the play panel directly, using
 * saved progress.
 */
using UnityEngine;

public class Dogpath : MonoBehaviour {

	public Transform[] path;
	private GameObject canvas;
	private GameObject planbg;
	private GameObject planplay;
	private GameObject noEnoughHeart;

	//解决UI按钮闪烁问题
	private GameObject levelOneButton;
	/// <summary>
	/// Together with dogPos, this records how far the avatar sits above the level "1" button, so it
	/// keeps the same height above every node.
	/// </summary>
	private float levelOneButtonPos;
	private float dogPos;


	private GameObject LevelTargetType1;
	private GameObject LevelTargetType2;
	private GameObject LevelTargetType3;
	private GameObject LevelTargetType4;
	private GameObject LevelTargetType5;
	private int levelTarget;

	public AudioClip dialog_show;
	public AudioClip btn_click;


	// Use this for initialization
	void Start () {
		//Canvas控件加载

		canvas = GameObject.Find ("UI Root");
		planbg = canvas.transform.Find("PanelBG").gameObject;
		planplay = canvas.transform.Find("PanelPlay").gameObject;
		LevelTargetType1 = planplay.transform.Find ("Type").gameObject;
		LevelTargetType2 = planplay.transform.Find ("Type1").gameObject;
		LevelTargetType3 = planplay.transform.Find ("Type2").gameObject;
		LevelTargetType4 = planplay.transform.Find ("Type3").gameObject;
		LevelTargetType5 = planplay.transform.Find ("Type4").gameObject;
		noEnoughHeart = canvas.transform.Find ("NoEnoughHeart").gameObject;

		//解决UI按钮闪烁问题
		levelOneButton = GameObject.Find ("1").gameObject;
		levelOneButtonPos = levelOneButton.transform.position.y;
		dogPos = gameObject.transform.position.y;
	}
	
	void OnDrawGizmos () {
		iTween.DrawPath (path);
	}
		
	void Update () {
		// Invoke runs DogMove after 0.2 s, and DogMove clears the flag when it runs.
		if (Commondata.dogcan_move) {
			Invoke("DogMove", 0.2f);	
		}

	}

	void DogMove () {
		Commondata.dogcan_move = false;
		Transform[] paths = new Transform[2];
		float time = 0f;

		//当前关大于游戏总关数
		if (Commondata.level_number >= G.GameMaxLevel) {
			// Levels are numbered from 1 and `path` from 0. Past the last level the avatar stays
			// on the final node for 0.5 s; otherwise it goes to path[level_number], the next node,
			// over 1.5 s. For example, level 3 targets path[3].
			paths [0] = path [G.GameMaxLevel - 1];
			paths [1] = path [G.GameMaxLevel - 1];
			time = 0.5f;
		} else {
			paths [0] = path [Commondata.level_number - 1];
			paths [1] = path [Commondata.level_number];
			time = 1.5f;
		}

		// This offset is added to the target node's y so the avatar ends at the height recorded in
		// Start.
		float YMoveDistance = dogPos - levelOneButtonPos;
		iTween.MoveTo(gameObject, iTween.Hash("x", paths[1].position.x, "y", paths[1].position.y + YMoveDistance, "time", time, "easeType", iTween.EaseType.linear, "oncomplete", "complete"));
	}

	void complete () {
		// Coins are given only when this run beat the stored stars. For example, 3 stars against a
		// stored 1 adds getCanAddCoin(3, 1) coins, saves 3 stars and pushes the star messages.
		int star=Singleton<GameDataManager> .Instance.getLevelStar (Commondata.level_number);
		if (Commondata.current_game_star > star) {
			Commondata.current_level_add_coin = Singleton<GameDataManager> .Instance.getCanAddCoin (Commondata.current_game_star, star);
			Singleton<GameDataManager> .Instance.AddCoinNumber (Commondata.current_level_add_coin);
			Singleton<GameDataManager> .Instance.setLevelStar (Commondata.level_number, Commondata.current_game_star);

			Singleton<PushUserData> .Instance.PushStarMessage (1);
			Singleton<PushUserData> .Instance.PushLevelStarMessage ();
	 	}
		//保存新一关回合数
		Singleton<GameDataManager> .Instance.setLevelNumber (Commondata.level_number);

		// Level and leaderboard messages are pushed after every finished move, whether or not the
		// star record went up.
		Singleton<PushUserData> .Instance.PushLevelMessage (1);
		Singleton<PushUserData> .Instance.Leaderboards();

		// When there is no next level, isNext is forced false, so no play panel opens. The level
		// number is still incremented at the end.
		if (Commondata.level_number >= G.GameMaxLevel) {
			Commondata.isNext = false;	
		}


		if (Commondata.isNext) {
			// With no hearts, only the NoEnoughHeart dialog opens. In both branches the menu layer
			// stops accepting play.
			if (Singleton<GameDataManager> .Instance.getHeartNumber() < 1) {
				noEnoughHeart.SetActive (true);
				Commondata.menulayer_iscanplay = false;

			} else {
				Commondata.menulayer_iscanplay = false;
				Commondata.game_is_pause = false;
				// The next level is level_number + 1 because the increment happens only at the end
				// of this method.
				int levelnum = Commondata.level_number + 1;

				//加载关卡目标显示
				levelTarget = Singleton<Levels>.Instance.loadLevelTarget (levelnum);
				// Exactly one of the five target icons stays active for a known GameType. Any
				// other value leaves the icons as they were.
				switch (levelTarget) {
				case GameType.Ordinary:
					LevelTargetType1.SetActive (true);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.CollectChesses:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (true);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.SaveMonster:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (true);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.RoundedFlags:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (true);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.BottonChance:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (true);
					break;
				}

				//评分板
				Commondata.rate_can_loading=true;
				// rate_can_loading is set first. The play panel and its sound appear only if the
				// rating board is not already loading.
				if (!Commondata.rate_is_loading) {
					planbg.SetActive (true);
					planplay.SetActive (true);
					Singleton<AudioManager> .Instance.PlaySound (dialog_show);
					Commondata.UI_play_isvisible = true;
				}

			}
		}

		//当前回合数加1
		Commondata.level_number++;
	}

	public void ButtonSendMessage () {
		// The level comes from saved progress plus one, so the button opens the first unplayed
		// level, not level_number.
		int levelNumber = Singleton<GameDataManager> .Instance .getLevelNumber()+1;


		Singleton<AudioManager> .Instance.PlaySound (btn_click);
		// The click sound always plays, but the panel opens only while menulayer_iscanplay is
		// true. That flag is then cleared, so more clicks do nothing until it is set again.
		if (Commondata.menulayer_iscanplay) {
			if (Singleton<GameDataManager> .Instance.getHeartNumber() < 1) {
				noEnoughHeart.SetActive (true);
			} else {
				Commondata.menulayer_iscanplay = false;
				//设置当前关数
				Commondata.level_number = levelNumber;
				Commondata.game_is_pause = false;
				int levelnum = Commondata.level_number;
				//加载关卡目标显示
				levelTarget = Singleton<Levels>.Instance.loadLevelTarget (levelnum);
				switch (levelTarget) {
				case GameType.Ordinary:
					LevelTargetType1.SetActive (true);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.CollectChesses:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (true);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.SaveMonster:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (true);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.RoundedFlags:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (true);
					LevelTargetType5.SetActive (false);
					break;
				case GameType.BottonChance:
					LevelTargetType1.SetActive (false);
					LevelTargetType2.SetActive (false);
					LevelTargetType3.SetActive (false);
					LevelTargetType4.SetActive (false);
					LevelTargetType5.SetActive (true);
					break;
				}

				// Unlike complete, this path opens the panels without checking the rating board
				// and plays no dialog sound.
				planbg.SetActive (true);
				planplay.SetActive (true);

				Commondata.UI_play_isvisible = true;
			}
		}
	}
}

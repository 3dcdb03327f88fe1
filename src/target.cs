using UnityEngine;

/// <summary>
/// The level-target display: shows the target of the current game type and hides the others.
/// </summary>
public class target : MonoBehaviour {

	//游戏类型1..5的目标图标
	public GameObject[] targets;

	public void changgeAcivae () {
		for (int i = 0; i < targets.Length; i++) {
			targets [i].SetActive (i == Commondata.current_game_type - 1);
		}
	}
}

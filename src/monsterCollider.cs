/*
 * Counts each bubble's naodai child once on entering this trigger, reporting one to
 * setTargetCurNum after 0.5 s. In the BottonChance game type it also plays the monster death on
 * every entry.
 */
using UnityEngine;

public class monsterCollider : MonoBehaviour {

	private BubbleManager bullemanage;
	private GameObject controller;

	void Start () {
		controller = GameObject.Find("Controller");
		bullemanage = controller.GetComponent<BubbleManager>();
	}
	
	void Update () {
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.name.Contains("naodai"))
		{
			if(!col.transform.parent.GetComponent<Bubble>().isRanged)
			{
				col.transform.parent.GetComponent<Bubble>().isRanged = true;
				Invoke("setNumber",0.5f);
			}
			if(Commondata.current_game_type == GameType.BottonChance){
				col.gameObject.GetComponent<MonsterAnimMashineController>().monsterDead();
			}
		}
	}

	void setNumber()
	{
		bullemanage.setTargetCurNum(1);
	}
}

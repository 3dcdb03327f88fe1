/*
 * Shows the stars won on the current level each time Commondata.UI_play_isvisible is raised, then
 * lowers the flag so the display runs once per raise.
 */
using UnityEngine;

public class playStarEffect : MonoBehaviour {


	public GameObject winStarLeft;
	public GameObject winStarMiddle;
	public GameObject winStarRight;


    private int winStarNum;
	
	// Update is called once per frame
	void Update () {
        if(Commondata.UI_play_isvisible){
            winStarNum = Singleton<GameDataManager>.Instance.getLevelStar(Commondata.level_number);

            // Everything is hidden first, so playEffect only needs to turn on the stars that were
            // earned.
            this.setVisbile(false);
            this.playEffect();
            Commondata.UI_play_isvisible = false;
        }
          
	}



	public void setVisbile(bool visible){

		if(winStarLeft != null){
			winStarLeft.SetActive(visible);
		}
		
		if(winStarMiddle!= null){
			winStarMiddle.SetActive(visible);
		}
		
		if(winStarRight!= null){
			winStarRight.SetActive(visible);
		}
	}


	void playEffect(){

		// A count of 2 shows the left and middle stars; counts outside 1 to 3 leave all three
		// hidden.
		switch(winStarNum){
		case 1:
			winStarLeft.SetActive(true);

			break;
		case 2:
			winStarLeft.SetActive(true);
			winStarMiddle.SetActive(true);
			break;

		case 3:
			winStarLeft.SetActive(true);
			winStarMiddle.SetActive(true);
			winStarRight.SetActive(true);
			break;

		default:
			break;
		}
	}


}

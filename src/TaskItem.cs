/*
 * Draws one row of a task list and pays out its coin rewards. OnEnable finds the row's child
 * widgets, reads the task number (1-9) from the LabelEdit label, and redraws that task's current
 * tier. Each tier shows a target, a progress bar and a reward text, built from a PlayerPrefs tier
 * key and a counter read from GameDataManager. Either the progress bar or the getReward claim
 * button is shown. onButtonClick advances the same key, adds the coins, redraws the row and asks
 * the TaskNumber on RewardButton to recount. The fields it uses are only filled by OnEnable, and
 * the keys and targets are shared with TaskNumber.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour {
	/// <summary>
	/// leftLabel and rightLabel are children of progress and show the current count and the target.
	/// rightLabel2 shows the reward text, such as "x20", and description shows the tier's target
	/// number.
	/// </summary>
	private GameObject leftLabel;
	private GameObject rightLabel;
	private GameObject rightLabel2;
	private GameObject description;
	private GameObject progress;
	/// <summary>
	/// labelEdit carries the task number this row represents. getReward is the claim button, shown
	/// in place of progress once a target is reached.
	/// </summary>
	private GameObject labelEdit;
	private GameObject getReward;
	/// <summary>
	/// Dereferenced after every claim to call SetTaskNumber on its TaskNumber component, so it must
	/// be assigned in the scene and carry that component.
	/// </summary>
	public GameObject RewardButton;

	/// <summary>
	/// Coin rewards by tier, parsed with int.Parse on claim. Index 0 is task 1, 1-4 task 2, 5-8
	/// task 3, 9-13 task 4, 14 task 5, 15 task 6, 16-17 task 7, 18-19 task 8 and 20 task 9.
	/// </summary>
	private static string[] GoldNumber = { "20","10", "20", "40", "60",  "30", "60", "90", "120", "30", "60", "90", "120","160","160","160","40","120","40","160","160"};

	void Start () {
	}

	/// <summary>
	/// Children are looked up again on every enable, before selectTask reads them.
	/// </summary>
	void OnEnable () {
		// transform.Find returns null when a child of that name is missing, and reading
		// .gameObject from it then throws, so the child names must match the prefab exactly.
		progress = transform.Find("progress").gameObject;
		leftLabel = progress.transform.Find("leftLabel").gameObject;   
		rightLabel = progress.transform.Find("rightLabel").gameObject; 
		description = transform.Find("description").gameObject;
		rightLabel2 = transform.Find("rightLabel2").gameObject;
		labelEdit = transform.Find("LabelEdit").gameObject;
		getReward = transform.Find("getReward").gameObject;
		selectTask();
	}

	/// <summary>
	/// LabelEdit holds the task number set on this item. int.Parse throws on non-numeric text, and
	/// numbers outside 1-9 leave the item unchanged.
	/// </summary>
	void selectTask(){
		int buttonNumber = int.Parse(labelEdit.GetComponent<UILabel>().text);
		// With no default case, an unknown task number leaves every widget as it was.
		switch (buttonNumber)
		{
		case 1:
			setTask1();
			break;
		case 2:
			setTask2();
			break;
		case 3:
			setTask3();
			break;
		case 4:
			setTask4();
			break;
		case 5:
			setTask5();
			break;
		case 6:
			setTask6();
			break;
		case 7:
			setTask7();
			break;
		case 8:
			setTask8();
			break;
		case 9:
			setTask9();
			break;
		}
	}

	void setTask1(){
		// PlayerPrefs returns the default 0 for a key never written, so a new player starts every
		// task at its first tier.
		int state = PlayerPrefs.GetInt("TaskFace",0);
		// 0代表未完成  
		// 1代表完成
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		// The 0/1 values are written first, so the bar starts empty before the state check below.
		leftLabel.GetComponent<UILabel>().text = "0";
		rightLabel.GetComponent<UILabel>().text = "1";
		progressBar.value = 0;
		rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[0];
		// When unclaimed and not logged in, the bar shows 0/1 but the visibility of progress and
		// getReward is left as it was.
		if(0 == state ){
			if(FB.IsLoggedIn){
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progressBar.value = 1;
			progress.SetActive(true);
			getReward.SetActive(false);
			leftLabel.GetComponent<UILabel>().text = "1";
			rightLabel.GetComponent<UILabel>().text = "1";
		}
	}

	void setTask2(){
		int state = PlayerPrefs.GetInt("TaskLevel",0);
		UILabel label = description.GetComponent<UILabel>();
		// The level count is used as-is here, with no cap on it.
		int curLevel = Singleton<GameDataManager>.Instance.getLevelNumber();
		// The start value 100 is what remains at state 4. No branch below matches that state, so
		// description and rightLabel2 keep their previous text. For example, state 4 with level
		// 120 reached shows 100/100.
		int allLevel = 100;
		if( state == 0){
			label.text = "10";
			allLevel = 10;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[1];
		}else if(state == 1){
			label.text = "30";
			allLevel = 30;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[2];
		}else if(state == 2){
			label.text = "50";
			allLevel = 50;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[3];
		}else if(state == 3){
			label.text = "100";
			allLevel = 100;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[4];
		}
		// At state 4 every tier is claimed, so curLevel is pinned to the last target and the bar
		// reads full. For example 100/100 with no claim button.
		if(curLevel >= allLevel || state == 4){
			if(state == 4){
				curLevel = allLevel;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				// The target is reached but this tier is unclaimed, so the bar is hidden and the
				// claim button is shown.
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = curLevel.ToString();
		rightLabel.GetComponent<UILabel>().text = allLevel.ToString();
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		// For example, state 1 with level 12 reached gives 12/30 = 0.4.
		progressBar.value = curLevel*1.0f/allLevel;
	}
	
	void setTask3(){
		// curStar is the sum of the stars over every passed level, from getStarNumber. The tiers
		// need 50, 100, 200 and 300 stars.
		int state = PlayerPrefs.GetInt("TaskStar",0);
		UILabel label = description.GetComponent<UILabel>();
		int curStar = getStarNumber();
		// 300 is the target that remains once state reaches 4.
		int allStar = 300;
		if( state == 0){
			label.text = "50";
			allStar = 50;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[5];
		}else if(state == 1){
			label.text = "100";
			allStar = 100;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[6];
		}else if(state == 2){
			label.text = "200";
			allStar = 200;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[7];
		}else if(state == 3){
			label.text = "300";
			allStar = 300;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[8];
		}
		// For example, state 2 with 230 stars gives 230 >= 200, so the claim button is shown with
		// the text x90.
		if(curStar >= allStar || state == 4){
			if(state == 4){
				curStar = allStar;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = curStar.ToString();
		rightLabel.GetComponent<UILabel>().text = allStar.ToString();
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		progressBar.value = curStar*1.0f/allStar;
	}

	/// <summary>
	/// Each tier asks for 3 stars on one fixed level (15, 22, 36, 90, 109), so allStar is a star
	/// count, not a level.
	/// </summary>
	void setTask4(){
		int state = PlayerPrefs.GetInt("TaskLevelStar",0);
		UILabel label = description.GetComponent<UILabel>();
		// At state 5 no branch sets curStar, and it stays 0 until it is pinned to 3 below.
		int curStar = 0;
		// For example, state 1 with 2 stars on level 22 gives 2/3 ≈ 0.67 and keeps the bar
		// visible.
		int allStar = 3;
		if( state == 0){
			label.text = "15";
			curStar = getLevelStarNumber(15);
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[9];
		}else if(state == 1){
			label.text = "22";
			curStar = getLevelStarNumber(22);
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[10];
		}else if(state == 2){
			label.text = "36";
			curStar = getLevelStarNumber(36);
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[11];
		}else if(state == 3){
			label.text = "90";
			curStar = getLevelStarNumber(90);
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[12];
		}else if(state == 4){
			label.text = "109";
			curStar = getLevelStarNumber(109);
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[13];
		}
		// State 5 means all five tiers are claimed.
		if(curStar >= allStar || state == 5){
			if(state == 5){
				curStar = allStar;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = curStar.ToString();
		rightLabel.GetComponent<UILabel>().text = allStar.ToString();
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		progressBar.value = curStar*1.0f/allStar;
	}
	
	void setTask5(){
		int state = PlayerPrefs.GetInt("TaskRainbow",0);
		// The rainbow counter from GameDataManager is compared to a fixed target of 20.
		int number = Singleton<GameDataManager>.Instance.getRainbowNumber();
		// Single-tier task: state 1 means claimed, and the count is pinned to 20.
		if(number >= 20 || state == 1 ){
			if(state == 1){
				number = 20;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = number.ToString();
		// The 20 appears in the check, the label and the divisor, and TaskNumber uses it too. A
		// change must reach all of them.
		rightLabel.GetComponent<UILabel>().text = "20";
		rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[14];
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		progressBar.value = number*1.0f/20.0f;
	}
	
	void setTask6(){
		int state = PlayerPrefs.GetInt("TaskClean",0);
		// This is the same single-tier layout as task 5, but it reads the clean counter and uses
		// GoldNumber[15].
		int number = Singleton<GameDataManager>.Instance.getCleanNumber();
		if(number >= 20  || state == 1){
			if(state == 1){
				number = 20;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = number.ToString();
		rightLabel.GetComponent<UILabel>().text = "20";
		rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[15];
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		progressBar.value = number*1.0f/20.0f;
	}
	
	void setTask7(){
		int state = PlayerPrefs.GetInt("TaskExchange",0);
		UILabel label = description.GetComponent<UILabel>();
		int curExchange = Singleton<GameDataManager>.Instance.getExchangeNumber();
		// 600 is the target that remains at state 2, when both tiers are claimed.
		int allExchange = 600;
		if( state == 0){
			label.text = "100";
			allExchange = 100;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[16];
		}else if(state == 1){
			label.text = "600";
			allExchange = 600;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[17];
		}
		// State 2 means both tiers, 100 and 600, are claimed.
		if(curExchange >= allExchange || state == 2){
			if(state == 2){
				curExchange = allExchange;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = curExchange.ToString();
		rightLabel.GetComponent<UILabel>().text = allExchange.ToString();
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		// For example, state 0 with 40 exchanges gives 40/100 = 0.4.
		progressBar.value = curExchange*1.0f/allExchange;
	}
	
	void setTask8(){
		int state = PlayerPrefs.GetInt("TaskShoot",0);
		UILabel label = description.GetComponent<UILabel>();
		int curShoot = Singleton<GameDataManager>.Instance.getShootNumber();
		// The tiers need 5000 and 10000, and 10000 remains at state 2. For example, state 1 with
		// 7500 gives 0.75.
		int allShoot = 10000;
		if( state == 0){
			label.text = "5000";
			allShoot = 5000;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[18];
		}else if(state == 1){
			label.text = "10000";
			allShoot = 10000;
			rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[19];
		}
		if(curShoot >= allShoot || state == 2){
			if(state == 2){
				curShoot = allShoot;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = curShoot.ToString();
		rightLabel.GetComponent<UILabel>().text = allShoot.ToString();
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		progressBar.value = curShoot*1.0f/allShoot;
	}
	
	void setTask9(){
		int state = PlayerPrefs.GetInt("TaskBatter",0);
		// The batter counter has one target, 500, paid with GoldNumber[20].
		int number = Singleton<GameDataManager>.Instance.getBatterNumber();
		// Single-tier task with target 500; state 1 means claimed.
		if(number >= 500  || state == 1){
			if(state == 1){
				number = 500;
				progress.SetActive(true);
				getReward.SetActive(false);
			}else{
				progress.SetActive(false);
				getReward.SetActive(true);
			}
		}else{
			progress.SetActive(true);
			getReward.SetActive(false);
		}
		leftLabel.GetComponent<UILabel>().text = number.ToString();
		rightLabel.GetComponent<UILabel>().text = "500";
		rightLabel2.GetComponent<UILabel>().text = "x"+GoldNumber[20];
		UIProgressBar progressBar = progress.GetComponent<UIProgressBar>();
		// For example, 250 gives 250/500 = 0.5.
		progressBar.value = number*1.0f/500.0f;
	}

	/// <summary>
	/// Claims the current tier of one task. Each PlayerPrefs key holds how many tiers are already
	/// claimed, and a key already at its last value matches no branch, so nothing is paid twice.
	/// </summary>
	public void onButtonClick(string number){
		// The button passes the task number as a string. Non-numeric text throws here, before any
		// key or coin changes.
		int buttonNumber = int.Parse(number);
		// Each case overwrites state. A number outside 1-9 matches no case and pays nothing, but
		// the redraw and recount below still run.
		int state = 10;
		switch (buttonNumber)
		{
		case 1:
			state = PlayerPrefs.GetInt("TaskFace",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskFace",1);
				// GoldNumber[0] is "20", so a claim adds 20 coins and the key becomes 1.
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[0]));
			}
			break;
		// The tier advances without rechecking progress. selectTask only shows getReward once the
		// current target is met.
		case 2:
			state = PlayerPrefs.GetInt("TaskLevel",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskLevel",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[1]));
			}else if(state == 1){
				PlayerPrefs.SetInt("TaskLevel",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[2]));
			}else if(state == 2){
				PlayerPrefs.SetInt("TaskLevel",3);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[3]));
			}else if(state == 3){
				PlayerPrefs.SetInt("TaskLevel",4);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[4]));
			}
			break;
		// The tier ladder works like task 2: state 0-3 pays GoldNumber[5 + state] and moves to
		// state + 1. For example, state 2 pays 90 coins and stores 3.
		case 3:
			state = PlayerPrefs.GetInt("TaskStar",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskStar",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[5]));
			}else if(state == 1){
				PlayerPrefs.SetInt("TaskStar",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[6]));
			}else if(state == 2){
				PlayerPrefs.SetInt("TaskStar",3);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[7]));
			}else if(state == 3){
				PlayerPrefs.SetInt("TaskStar",4);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[8]));
			}
			break;			
		// There are five tiers: state n pays GoldNumber[9 + n]. For example, state 2 pays index
		// 11, which is 90 coins, and the key becomes 3. At 5 nothing more is paid.
		case 4:
			state = PlayerPrefs.GetInt("TaskLevelStar",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskLevelStar",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[9]));
			}else if(state == 1){
				PlayerPrefs.SetInt("TaskLevelStar",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[10]));
			}else if(state == 2){
				PlayerPrefs.SetInt("TaskLevelStar",3);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[11]));
			}else if(state == 3){
				PlayerPrefs.SetInt("TaskLevelStar",4);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[12]));
			}else if(state == 4){
				PlayerPrefs.SetInt("TaskLevelStar",5);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[13]));
			}
			break;
		case 5:
			state = PlayerPrefs.GetInt("TaskRainbow",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskRainbow",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[14]));
			}
			break;
		case 6:
			state = PlayerPrefs.GetInt("TaskClean",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskClean",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[15]));
			}
			break;
		// State 0 pays 40 coins and state 1 pays 120, and the key then rests at 2.
		case 7:
			state = PlayerPrefs.GetInt("TaskExchange",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskExchange",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[16]));
			}else if(state == 1){
				PlayerPrefs.SetInt("TaskExchange",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[17]));
			}
			break;
		// State 0 pays 40 coins for 5000 and state 1 pays 160 for 10000, and the key then rests at
		// 2.
		case 8:
			state = PlayerPrefs.GetInt("TaskShoot",0);
			if(state == 0){
				PlayerPrefs.SetInt("TaskShoot",1);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[18]));
			}else if(state == 1){
				PlayerPrefs.SetInt("TaskShoot",2);
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[19]));
			}
			break;
		case 9:
			state = PlayerPrefs.GetInt("TaskBatter",0);
			if(state == 0){
				// Here coins are added before the key is written, the reverse of the other cases.
				Singleton<GameDataManager>.Instance.AddCoinNumber(int.Parse(GoldNumber[20]));
				PlayerPrefs.SetInt("TaskBatter",1);
			}
			break;
		}

		// Redraws this item at its next tier and recounts the waiting rewards shown on
		// RewardButton.
		selectTask();
		// The recount runs after the key is written, so the badge reflects the tier just claimed.
		RewardButton.GetComponent<TaskNumber>().SetTaskNumber();
	}

	//获取总星星数  
	private int getStarNumber(){
		// The loop sums getLevelStar over levels 1 to the level count. For example, three levels
		// with 3, 2 and 0 stars give 5. A count of 0 or less skips the loop and returns 0.
		// TaskNumber caps the same count at G.GameMaxLevel, but no cap is applied here.
		int allLevel = Singleton<GameDataManager>.Instance.getLevelNumber();
		int starNum = 0;
		for(int i=1;i<=allLevel;i++){
			int curLevelStar = Singleton<GameDataManager>.Instance.getLevelStar(i);
			starNum += curLevelStar;
		}
		return starNum;
	}

	private int getLevelStarNumber(int level){
		// Returns the stars earned on one level, which setTask4 compares to 3.
		return Singleton<GameDataManager>.Instance.getLevelStar(level);
	}
	
	/// <summary>
	/// Update does nothing: rows change only on enable or after a claim, not every frame.
	/// </summary>
	void Update () {
	}
}

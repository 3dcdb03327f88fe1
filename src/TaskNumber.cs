/*
 * Counts how many of nine staged tasks have reached their goal and shows that count on a badge
 * label. Each setTask method reads a stored stage from PlayerPrefs, picks that stage's goal,
 * compares it with a counter from GameDataManager, and adds one to readyTasks when the goal is
 * met. Both entry points reset readyTasks before selectTask and setLabelEdit, so the count is
 * rebuilt on every pass.
 */
using UnityEngine;

public class TaskNumber : MonoBehaviour {
	public UILabel LabelEdit;
	private int readyTasks;
	private int AllLevel;

	void Start () {
	}
	public void SetTaskNumber () {
		readyTasks = 0;
		// The levels passed, as OnEnable and TaskItem take them.
		AllLevel = Singleton<GameDataManager>.Instance.getLevelNumber();
		selectTask();
		setLabelEdit();
	}
	
	void OnEnable () {
		// The levels passed, as TaskItem counts them, capped at G.GameMaxLevel. It serves both as
		// the level progress in setTask2 and as the last level summed by getStarNumber.
		AllLevel = Singleton<GameDataManager>.Instance.getLevelNumber();
		if(AllLevel > G.GameMaxLevel){
			AllLevel = G.GameMaxLevel;
		}
		readyTasks = 0;
		selectTask();
		setLabelEdit();
	}
	
	/// <summary>
	/// Each check adds at most one, so readyTasks ends between 0 and 9.
	/// </summary>
	void selectTask(){
		setTask1();
		setTask2();
		setTask3();
		setTask4();
		setTask5();
		setTask6();
		setTask7();
		setTask8();
		setTask9();
	}
	
	void setTask1(){
		// Counts only at stored stage 0 and only while the FB login flag is set.
		int state = PlayerPrefs.GetInt("TaskFace",0);
		if(0 == state){
			if(FB.IsLoggedIn){
				readyTasks +=1;
			}
		}
	}
	
	void setTask2(){
		int state = PlayerPrefs.GetInt("TaskLevel",0);
		int curLevel = AllLevel;
		int allLevel = 100;
		// Stage 0 sets a goal of 10, 1 sets 30, 2 sets 50 and 3 sets 100, and any other value
		// keeps 100. For example, stage 1 with AllLevel 35 counts one. Stage 4 adds nothing.
		if( state == 0){
			allLevel = 10;		
		}else if(state == 1){
			allLevel = 30;
		}else if(state == 2){
			allLevel = 50;
		}else if(state == 3){
			allLevel = 100;
		}
		if(curLevel >= allLevel || state == 4){
			if(state == 4){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	void setTask3(){
		int state = PlayerPrefs.GetInt("TaskStar",0);
		// Uses the same staged pattern on the total star count. Stage 1 with 120 stars meets the
		// goal of 100 and counts one.
		int curStar = getStarNumber();
		int allStar = 300;
		if( state == 0){
			allStar = 50;
		}else if(state == 1){
			allStar = 100;
		}else if(state == 2){
			allStar = 200;
		}else if(state == 3){
			allStar = 300;
		}
		if(curStar >= allStar || state == 4){
			if(state == 4){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	void setTask4(){
		int state = PlayerPrefs.GetInt("TaskLevelStar",0);
		int curStar = 0;
		int allStar = 3;
		// Each stage checks one fixed level for a full 3 stars, so stage 0 needs getLevelStar(15)
		// of at least 3. Stage 5 adds nothing, and values above 5 leave curStar at 0.
		if( state == 0){
			curStar = getLevelStarNumber(15);
		}else if(state == 1){
			curStar = getLevelStarNumber(22);
		}else if(state == 2){
			curStar = getLevelStarNumber(36);
		}else if(state == 3){
			curStar = getLevelStarNumber(90);
		}else if(state == 4){
			curStar = getLevelStarNumber(109);
		}
		if(curStar >= allStar || state == 5){
			if(state == 5){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	void setTask5(){
		int state = PlayerPrefs.GetInt("TaskRainbow",0);
		int number = Singleton<GameDataManager>.Instance.getRainbowNumber();
		// A single goal of 20 counts unless the stored value is 1.
		if(number >= 20 || state == 1 ){
			if(state == 1){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	void setTask6(){
		int state = PlayerPrefs.GetInt("TaskClean",0);
		int number = Singleton<GameDataManager>.Instance.getCleanNumber();
		if(number >= 20  || state == 1){
			if(state == 1){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	void setTask7(){
		int state = PlayerPrefs.GetInt("TaskExchange",0);
		int curExchange = Singleton<GameDataManager>.Instance.getExchangeNumber();
		int allExchange = 600;
		// Stage 0 needs 100, stage 1 needs 600 and stage 2 adds nothing. Other values keep 600.
		if( state == 0){
			allExchange = 100;
		}else if(state == 1){
			allExchange = 600;
		}
		if(curExchange >= allExchange || state == 2){
			if(state == 2){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	void setTask8(){
		int state = PlayerPrefs.GetInt("TaskShoot",0);
		int curShoot = Singleton<GameDataManager>.Instance.getShootNumber();
		int allShoot = 10000;
		if( state == 0){
			allShoot = 5000;
		}else if(state == 1){
			allShoot = 10000;
		}
		if(curShoot >= allShoot || state == 2){
			if(state == 2){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	void setTask9(){
		int state = PlayerPrefs.GetInt("TaskBatter",0);
		int number = Singleton<GameDataManager>.Instance.getBatterNumber();
		if(number >= 500  || state == 1){
			if(state == 1){
			}else{
				readyTasks +=1;
			}
		}
	}
	
	//获取总星星数  
	private int getStarNumber(){
		int starNum = 0;
		// Sums levels 1 through AllLevel inclusive. With AllLevel 0 the loop is skipped and the
		// total is 0.
		for(int i=1;i<=AllLevel;i++){
			int curLevelStar = Singleton<GameDataManager>.Instance.getLevelStar(i);
			starNum += curLevelStar;
		}
		return starNum;
	}
	
	private int getLevelStarNumber(int level){
		return Singleton<GameDataManager>.Instance.getLevelStar(level);
	}

	private void setLabelEdit(){
		// A zero count hides the badge instead of showing 0.
		if(readyTasks == 0){
			LabelEdit.gameObject.SetActive(false);
		}else{
			LabelEdit.gameObject.SetActive(true);
			LabelEdit.text = readyTasks.ToString();
		}
	}
	
	void Update () {
	}
}

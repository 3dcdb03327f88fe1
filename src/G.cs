/*
 * Holds game-wide values as members of a class with no instance members: key name strings, screen
 * and grid sizes, shooting limits and speeds, scoring tables, numeric effect and mode identifiers,
 * and coin and price amounts. The const members are fixed at compile time. The public static
 * fields can be reassigned by any code at run time, and every later reader sees the new value.
 */
using UnityEngine;

public class G {

	/// <summary>
	/// open and close are the int flags 1 and 0. As const values they are copied into each call
	/// site at compile time, so code in another assembly keeps the old value until that assembly is
	/// rebuilt.
	/// </summary>
	public const int open = 1;
	public const int close = 0;

	/// <summary>
	/// These key names share the Paopao_ prefix. bull_clour_num and bull_clean_num hold
	/// Paopao_clour_num and Paopao_clean_num, so those field names and their stored text differ.
	/// </summary>
	public const string sound_name = "Paopao_Sound";
	public const string music_name = "Paopao_music";
	public const string level_star = "Paopao_level_star";
	public const string level_name = "Paopao_level_name";
	public const string count_coin_number = "Paopao_count_coin_number";
	public const string count_heart_number="Paopao_count_heart_number";
	public const string heart_time="Paopao_heart_time";
	public const string level_coin="Paopao_level_coin";
	public const string bull_clour_num="Paopao_clour_num";
	public const string bull_clean_num="Paopao_clean_num";

	/// <summary>
	/// These fields are static but not readonly, so an assignment anywhere changes the value for
	/// all code that reads it afterwards.
	/// </summary>
	public static float width = 480;
	public static float height = 800;

	/// <summary>
	/// shoot_radius of 27 exceeds radius of 21 by 6.
	/// </summary>
	public static float shoot_radius = 27.0f;
	public static float radius = 21.0f;
	public static int rows = 250;
	public static int cols = 11;

	public static int moverows = 50;
	public static int movecols = 11;

	/// <summary>
	/// rowsInData and colsInData describe a 22 by 11 grid. That row count is far below rows (250)
	/// and moverows (50), while all three column counts are 11.
	/// </summary>
	public static int rowsInData = 22;
	public static int colsInData = 11;

	/// <summary>
	/// The allowed range runs from 15 to 165, symmetric about 90 with 75 on each side.
	/// </summary>
	public static float shootingMinAngle = 15;
	public static float shootingMaxAngle = 165;

	public static float bubbleSpeed = 28;
	public static float bubbleotherSpeed = 30;

	/// <summary>
	/// The highest level number is a static field rather than a const, so it can change at run
	/// time.
	/// </summary>
	public static  int GameMaxLevel = 260;

	//对应十个Combo的额外奖励分数
	public static float[] additional_reward={0,0,150.0f,200.0f,300.0f,400.0f,600.0f,900.0f,1200.0f,1600.0f};
	//不同积分消除对应的泡泡掉落个数
	public static   float[] drops_fraction={150,200,250,300,450,500,550,600,650,700};
	//基础积分对应消除一个泡泡的积分
	public static float[] destroy_fraction = {10,20,30,40,50,60,70,80,90,100};
	//当获得过关小熊的情况下的般消除单个泡泡的积分
	public static float bull_fraction = 275;
	//当获得过关小熊，每掉落一个泡泡的积分奖励
	public static float Surplus_bull_fraction = 900;

	/// <summary>
	/// Effect identifiers run 0 to 17 here, then 19 to 22 and 27 to 30 below. No value repeats, so
	/// a new effect needs a number not already taken.
	/// </summary>
	public static  int effect_firework_blue=0;
	public static  int effect_boom2=1;
	public static  int effect_boom3=2;
	public static  int effect_lianji=3;
	public static  int effect_firework_orange=4;
	public static  int effect_firework_green=5;
	public static  int effect_firework_red=6;
	public static  int effect_Lightning=7;
	public static  int effect_small_firework1=8;
	public static  int effect_small_firework2=9;
	public static  int effect_small_firework3=10;
	public static  int effect_small_firework4=11;

	public static  int effect_changeColorBull=12;
	public static  int effect_addBull=13;
	public static  int effect_Swirl=14;
	public static  int effect_Cover=15;
	public static  int effect_AppearProps1=16;
	public static  int effect_AppearProps2=17;

	public static  int getCleanboom = 19;
	public static  int getColorboom = 20;
	public static  int getsmallboom = 21;
	public static  int getlineboom = 22;

	public static  int effect_binboom = 27;
	public static  int effect_xueboom = 28;
	public static  int effect_zengjiabushuboom = 29;
	public static  int effect_jianshaobushuboom = 30;


	/// <summary>
	/// Game mode identifiers 1, 2 and 3.
	/// </summary>
	public static  int game_way_one = 1 ;
	public static  int game_way_two = 2 ;
	public static  int game_way_three = 3 ;


	/// <summary>
	/// The one, two and three star rewards of 20, 30 and 50 rise with the star count. The
	/// three-star amount equals every_level_count_coin.
	/// </summary>
	public static  int every_level_count_coin = 50 ;
	public static  int get_one_star_get_coin = 20;
	public static  int get_two_star_get_coin = 30;
	public static  int get_three_star_get_coin = 50;

	/// <summary>
	/// price_heart at 500 is far above the other prices of 10 and 12.
	/// </summary>
	public static  int price_fill_life = 10;
	public static  int every_heart_time = 10 ;
	public static  int price_props = 10;
	public static  int price_bubbles = 12;
	public static  int price_heart = 500;

	/// <summary>
	/// Fifteen store page addresses, so only indices 0 to 14 are valid. Any other index throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static  string[] more_game_url={
		"https://play.google.com/store/apps/details?id=com.example.othergame1",
		"https://play.google.com/store/apps/details?id=com.example.othergame2",
		"https://play.google.com/store/apps/details?id=com.example.othergame3",
		"https://play.google.com/store/apps/details?id=com.example.othergame4",
		"https://play.google.com/store/apps/details?id=com.example.othergame5",
		"https://play.google.com/store/apps/details?id=com.example.othergame6",
		"https://play.google.com/store/apps/details?id=com.example.othergame7",
		"https://play.google.com/store/apps/details?id=com.example.othergame8",
		"https://play.google.com/store/apps/details?id=com.example.othergame9",
		"https://play.google.com/store/apps/details?id=com.example.othergame10",
		"https://play.google.com/store/apps/details?id=com.example.othergame11",
		"https://play.google.com/store/apps/details?id=com.example.othergame12",
		"https://play.google.com/store/apps/details?id=com.example.othergame13",
		 "https://play.google.com/store/apps/details?id=com.example.othergame14",
		 "https://play.google.com/store/apps/details?id=com.example.othergame15"
	};
	//任务
	public const string taskRainbowNumber="TaskRainNumber";
	/// <summary>
	/// Unlike the Paopao_ keys above, these task key names carry no prefix.
	/// </summary>
	public const string taskCleanNumber="TaskCleanNumber";
	public const string taskExchangeNumber="TaskExchangeNumber";
	public const string taskShootNumber="TaskShootNumber";
	public const string taskBatterNumber="TaskBatterNumber";

	/// <summary>
	/// Twenty guide key names follow the pattern guide_Panel_N_edit for N from 1 to 20.
	/// </summary>
	public const string guide_1="guide_Panel_1_edit";
	public const string guide_2="guide_Panel_2_edit";
	public const string guide_3="guide_Panel_3_edit";
	public const string guide_4="guide_Panel_4_edit";
	public const string guide_5="guide_Panel_5_edit";
	public const string guide_6="guide_Panel_6_edit";
	public const string guide_7="guide_Panel_7_edit";
	public const string guide_8="guide_Panel_8_edit";
	public const string guide_9="guide_Panel_9_edit";
	public const string guide_10="guide_Panel_10_edit";
	public const string guide_11="guide_Panel_11_edit";
	public const string guide_12="guide_Panel_12_edit";
	public const string guide_13="guide_Panel_13_edit";
	public const string guide_14="guide_Panel_14_edit";
	public const string guide_15="guide_Panel_15_edit";
	public const string guide_16="guide_Panel_16_edit";
	public const string guide_17="guide_Panel_17_edit";
	public const string guide_18="guide_Panel_18_edit";
	public const string guide_19="guide_Panel_19_edit";
	public const string guide_20="guide_Panel_20_edit";
	public const string guide_shooter="guide_shooter_ball";
	/// <summary>
	/// removeAd is a standalone key name with no shared prefix.
	/// </summary>
	public const string removeAd="PurchasesRemoveIAd";
}

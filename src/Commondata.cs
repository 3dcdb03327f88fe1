/*
 * Keeps game-wide settings and level progress in public static fields with starting values, so any
 * code can read or change them without an instance. The class has no methods, so it enforces no
 * rules and leaves the order of updates to its callers.
 */
using UnityEngine;

/// <summary>
/// Every field is static, so values outlive scene loads and last until the app quits; nothing in
/// this class resets them between levels.
/// </summary>
public class Commondata
{
	/// <summary>
	/// Fields with no initializer start at the C# default: false for bools and 0 for ints and
	/// floats.
	/// </summary>
	public static bool rate_is_first_loading;
	public static bool rate_is_loading;
	public static bool rate_can_loading;
	public static bool game_is_first_loading=true;
	public static bool button_is_first_loading=true;
	public static bool game_is_pause = false;
	public static bool game_is_end = false;
	public static bool game_save_data = false;
	public static bool menulayer_iscanplay=true;
	public static int  level_number=1;
	public static int  max_bull_number;
	/// <summary>
	/// Starts at 1, the same value as G.open; G.close is 0.
	/// </summary>
	public static int  game_music = 1;
	/// <summary>
	/// Starts at 1, like game_music above.
	/// </summary>
	public static int  game_sound = 1;
	public static int  current_bull_number=0;
	/// <summary>
	/// Null until some code assigns an array, so indexing it before then throws.
	/// </summary>
	public static int[] _shootbullType;
	public static float  current_Fraction = 0;
	public static float  max_Fraction = 0;
	public static int  Combo_number=0;
	public static int Combo_RewardBull=0;
	public static int  current_game_star;
	public static int  current_game_type = 1;
	public static int  current_game_addType=0;
	public static int current_game_time;
	public static int current_heart_num;
	public static int current_target_quantity = 1;
	public static int  current_level_add_coin=0;
	public static int  current_coin_number=0;
	public static int current_clourbull_num = 3;
	public static int current_cleanbull_num = 3;
	public static bool top_target_show=false;
	public static bool LevelLoaded=false;
	public static bool LevelLoaded_starManager=true;
	public static bool UI_win_isvisible;
	public static bool UI_play_isvisible;
	public static bool dogcan_move;

	public static bool isNext;
	public static bool isAdsShowed;
	/// <summary>
	/// These three strings are not const, so code can still replace them at run time.
	/// </summary>
	public static string androidAppUrl = "market://details?id=com.example.game";
	public static string IosAppUrl = "https://itunes.apple.com/us/app/example-game/id1000000000?l=zh&ls=1&mt=8";
	public static string googleShareUrl = "https://play.google.com/store/apps/details?id=com.example.game";

	public static bool time_model_show;
}

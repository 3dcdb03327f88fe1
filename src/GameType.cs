/// <summary>
/// The values of Commondata.current_game_type (1 to 5; no shipped level has DropTheStones), and
/// of current_game_addType for the moving boards (AddUnEqualStep2).
/// </summary>
public static class GameType
{
	//限时关卡：奖励球为横排炸弹Color14
	public const int Ordinary = 1;
	//收集顶部：目标数为第0行空出的格子数
	public const int CollectChesses = 2;
	//救出Color51
	public const int SaveMonster = 3;
	//旋转关卡
	public const int RoundedFlags = 4;
	//底部罐子：怪物球落下得分
	public const int BottonChance = 5;
	//掉落Color53石头：没有关卡用这种类型，类型5的怪物在monsterCollider计数
	public const int DropTheStones = 6;
	//current_game_addType：向下生长的活动盘(250行)，1是旋转的活动盘
	public const int AddUnEqualStep2 = 2;
}

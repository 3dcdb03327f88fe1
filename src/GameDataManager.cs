using System;
using UnityEngine;

/// <summary>
/// The player's saved data: hearts, coins, level progress and stars, props and task counts. All of
/// it lives in PlayerPrefs under the keys in G; each read also copies the value into the
/// Commondata field the labels show.
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
	/// <summary>
	/// Hearts refill one every G.every_heart_time minutes up to this count.
	/// </summary>
	private const int max_heart = 5;
	private const int start_props = 3;
	/// <summary>
	/// G.heart_time holds seconds since this moment (UTC); an int lasts until 2068.
	/// </summary>
	private static readonly DateTime time_zero = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	private int Now()
	{
		return (int)(DateTime.UtcNow - time_zero).TotalSeconds;
	}

	private int HeartWait()
	{
		return G.every_heart_time * 60;
	}

	/// <summary>
	/// Hearts, after adding those refilled since G.heart_time. A new player has five.
	/// </summary>
	public int getHeartNumber()
	{
		int hearts = PlayerPrefs.GetInt(G.count_heart_number, max_heart);
		if (hearts < max_heart) {
			int now = Now();
			int begin = PlayerPrefs.GetInt(G.heart_time, now);
			int gained = (now - begin) / HeartWait();
			if (gained > 0) {
				hearts = Mathf.Min(max_heart, hearts + gained);
				PlayerPrefs.SetInt(G.count_heart_number, hearts);
				// The part of a wait already passed counts toward the next heart.
				PlayerPrefs.SetInt(G.heart_time, begin + gained * HeartWait());
			}
		}
		Commondata.current_heart_num = hearts;
		return hearts;
	}

	/// <summary>
	/// Adds (or with a negative number takes) hearts, kept within 0 to 5. Dropping below five
	/// from full starts the refill wait.
	/// </summary>
	public void AddHeartNumber(int number)
	{
		int hearts = getHeartNumber();
		if (hearts >= max_heart && hearts + number < max_heart) {
			PlayerPrefs.SetInt(G.heart_time, Now());
		}
		hearts = Mathf.Clamp(hearts + number, 0, max_heart);
		PlayerPrefs.SetInt(G.count_heart_number, hearts);
		Commondata.current_heart_num = hearts;
	}

	/// <summary>
	/// Seconds until the next heart, 0 when the hearts are full.
	/// </summary>
	public int getSurplusTime()
	{
		if (getHeartNumber() >= max_heart) {
			return 0;
		}
		int now = Now();
		return HeartWait() - (now - PlayerPrefs.GetInt(G.heart_time, now));
	}

	public int getCoinCountNumber()
	{
		Commondata.current_coin_number = PlayerPrefs.GetInt(G.count_coin_number, 0);
		return Commondata.current_coin_number;
	}

	/// <summary>
	/// Adds coins; callers pass a negative number to spend them.
	/// </summary>
	public void AddCoinNumber(int number)
	{
		int coins = getCoinCountNumber() + number;
		PlayerPrefs.SetInt(G.count_coin_number, coins);
		Commondata.current_coin_number = coins;
	}

	/// <summary>
	/// The highest level passed, 0 for a new player; the map offers the one after it.
	/// </summary>
	public int getLevelNumber()
	{
		return PlayerPrefs.GetInt(G.level_name, 0);
	}

	public void setLevelNumber(int level)
	{
		PlayerPrefs.SetInt(G.level_name, level);
	}

	/// <summary>
	/// Best stars saved for a level, 0 when it was never passed.
	/// </summary>
	public int getLevelStar(int level)
	{
		return PlayerPrefs.GetInt(G.level_star + level, 0);
	}

	public void setLevelStar(int level, int star)
	{
		PlayerPrefs.SetInt(G.level_star + level, star);
	}

	/// <summary>
	/// Coins for the stars above the saved best: each new first, second and third star pays
	/// G.get_one_star_get_coin, get_two_star_get_coin and get_three_star_get_coin.
	/// </summary>
	public int getCanAddCoin(int newStar, int oldStar)
	{
		int[] reward = { 0, G.get_one_star_get_coin, G.get_two_star_get_coin, G.get_three_star_get_coin };
		int coin = 0;
		for (int i = Mathf.Max(oldStar + 1, 1); i <= newStar && i < reward.Length; i++) {
			coin += reward[i];
		}
		return coin;
	}

	public int getNumCleanBull()
	{
		Commondata.current_cleanbull_num = PlayerPrefs.GetInt(G.bull_clean_num, start_props);
		return Commondata.current_cleanbull_num;
	}

	/// <summary>
	/// Adds count clean bubbles and adds price to the coins (callers pass a negative price to buy).
	/// </summary>
	public void setNumCleanBull(int count, int price)
	{
		int cleanBulls = getNumCleanBull() + count;
		PlayerPrefs.SetInt(G.bull_clean_num, cleanBulls);
		Commondata.current_cleanbull_num = cleanBulls;
		AddCoinNumber(price);
	}

	public int getNumClourBull()
	{
		Commondata.current_clourbull_num = PlayerPrefs.GetInt(G.bull_clour_num, start_props);
		return Commondata.current_clourbull_num;
	}

	/// <summary>
	/// Adds count colour bubbles and adds price to the coins (callers pass a negative price to buy).
	/// </summary>
	public void setNumClourBull(int count, int price)
	{
		int clourBulls = getNumClourBull() + count;
		PlayerPrefs.SetInt(G.bull_clour_num, clourBulls);
		Commondata.current_clourbull_num = clourBulls;
		AddCoinNumber(price);
	}

	// Task counts: each set adds one.
	public int getRainbowNumber()
	{
		return PlayerPrefs.GetInt(G.taskRainbowNumber, 0);
	}

	public void setRainbowNumber()
	{
		PlayerPrefs.SetInt(G.taskRainbowNumber, getRainbowNumber() + 1);
	}

	public int getCleanNumber()
	{
		return PlayerPrefs.GetInt(G.taskCleanNumber, 0);
	}

	public void setCleanNumber()
	{
		PlayerPrefs.SetInt(G.taskCleanNumber, getCleanNumber() + 1);
	}

	public int getExchangeNumber()
	{
		return PlayerPrefs.GetInt(G.taskExchangeNumber, 0);
	}

	public void setExchangeNumber()
	{
		PlayerPrefs.SetInt(G.taskExchangeNumber, getExchangeNumber() + 1);
	}

	public int getShootNumber()
	{
		return PlayerPrefs.GetInt(G.taskShootNumber, 0);
	}

	public void setShootNumber()
	{
		PlayerPrefs.SetInt(G.taskShootNumber, getShootNumber() + 1);
	}

	public int getBatterNumber()
	{
		return PlayerPrefs.GetInt(G.taskBatterNumber, 0);
	}

	public void setBatterNumber()
	{
		PlayerPrefs.SetInt(G.taskBatterNumber, getBatterNumber() + 1);
	}
}

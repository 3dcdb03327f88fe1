// Win and lose for each game type, reached by playing shots (a simple player below) or by
// letting the clock or the shots run out; the win panel's stars and coins, the buy panels.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WinLoseTests : GameTest
{
	internal static Bubble Next(BubbleManager m)
	{
		return (Bubble)typeof(BubbleManager).GetField("_next", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
	}

	static float Dist(Vector3 p, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		return (a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) - p).magnitude;
	}

	/// <summary>A player: taps at the bubble of the shooter's colour with the most like neighbours
	/// and a clear line to it; swaps with the next bubble when only that one has such a target.</summary>
	internal static void PlayOut(BubbleManager m, int shots = 80)
	{
		BubbleGrid g = m.GetComponent<BubbleGrid>();
		bool swapped = false;
		for (int i = 0; i < shots && !m.iswinorlose && !Active("Panel_buy_bubble") && !Active("Panel_buy_time"); i++) {
			if (m._shooter == null) { Host.Wait(1); continue; }
			Vector3 s = m.GetShooterPosition();
			var all = Enumerable.Range(0, 30).SelectMany(r => Enumerable.Range(0, 11).Select(c => g.Get(r, c))).Where(b => b != null).ToList();
			Func<Bubble, bool> clear = t => all.All(b => (b.transform.position - t.transform.position).magnitude < 45 || Dist(b.transform.position, s, t.transform.position) > 40);
			Bubble best = all.Where(clear).OrderByDescending(b => b.type == m._shooter.type)
				.ThenByDescending(b => all.Count(n => n.type == b.type && (n.transform.position - b.transform.position).magnitude < 50))
				.ThenBy(b => b.transform.position.y).FirstOrDefault(), next = Next(m);
			if (!swapped && next != null && (best == null || best.type != m._shooter.type) && all.Any(b => b.type == next.type && clear(b))) {
				swapped = true;
				Run("click MainLayerManager.ExchangeBull", "wait 0.5");
				continue;
			}
			swapped = false;
			if (best == null) { Host.Wait(1); continue; }
			Host.Tap(best.transform.position.x + 240, best.transform.position.y + 400);
			Host.Wait(2);
		}
	}

	[Theory]
	[InlineData(1)] // type 2: the top row cleared
	[InlineData(2)] // type 1: the board cleared before the clock runs out
	[InlineData(3)] // type 3: three friends (51) freed
	[InlineData(4)] // type 4: the rotating board emptied but for its centre
	[InlineData(5)] // type 5: the two 53s and the 54 dropped through the exit, each counted once
	public void PlayingALevelToItsGoalShowsTheWinPanelAndSavesStarsAndCoins(int level)
	{
		GameDataManager.Instance.setLevelNumber(level); // a replay: an improvement is saved at the win
		string[] star = { "winStarLeft", "winStarMiddle", "winStarRight" };
		BubbleManager m = Play(level);
		foreach (string n in star) Get<TweenScale>(n).from = Get<Transform>(n).localScale = Vector3.zero; // the stars grow in
		PlayOut(m);
		for (int i = 0; i < 150 && !Active("Panelwin"); i++) Host.Wait(0.1f);
		Assert.True(Active("Panelwin"), Run("show"));
		Assert.InRange(float.Parse(Get<UILabel>("Labelscore").text), 1f, Commondata.current_Fraction); // leftover shots may still score
		Host.Wait(2.5f); // the third star starts growing 1 s in and takes 1 s
		if (level == 5) Assert.Equal(3, m.Target_current_number); // each monster once, all three through the exit
		int stars = Commondata.current_game_star, coins = GameDataManager.Instance.getCanAddCoin(stars, 0);
		Assert.InRange(stars, 1, 3);
		Assert.Equal(coins.ToString(), Get<UILabel>("LabelRewardNum").text);
		Assert.Equal(stars, star.Count(n => Get<Transform>(n).localScale == Vector3.one));
		Assert.Equal(coins, GameDataManager.Instance.getCoinCountNumber());
		Assert.Equal(stars, GameDataManager.Instance.getLevelStar(level));
		Assert.Equal(5, GameDataManager.Instance.getHeartNumber()); // the heart the first shot took is given back
		Assert.Equal(stars, new[] { "StarImageLeft", "StarImageMiddle", "StarImageRight" }.Count(Active)); // the star flights landed
		Run("click MainLayerManager.gamenext");
		Assert.Equal("MainMenuScene", Host.CurrentScene);
		NoErrors();
	}

	[Theory]
	[InlineData(1, "Panel_buy_bubble", "loseText2", "Plan_buy_bubbles", "shots 4")]
	[InlineData(2, "Panel_buy_time", "loseText1", "Plan_buy_times", "time left 19")]
	[InlineData(3, "Panel_buy_bubble", "loseText3", "Plan_buy_bubbles", "shots 4")]
	[InlineData(5, "Panel_buy_bubble", "loseText5", "Plan_buy_bubbles", "shots 4")]
	public void RunningOutOffersMoreForCoinsThenTheLosePanel(int level, string buy, string text, string method, string more)
	{
		BubbleManager m = Play(level);
		GameDataManager.Instance.AddCoinNumber(20);
		Func<bool> over = () => Active(buy);
		for (int i = 0; i < 200 && !over(); i++) Run("tap 20 700", "wait 1"); // shots into the upper left until none is left
		Assert.True(over(), Run("show"));
		Assert.True(Active(text));
		if (buy == "Panel_buy_bubble") Assert.Equal(30, GameDataManager.Instance.getShootNumber()); // the file's 30 shots, all fired
		Run("click MainLayerManager." + method, "wait 1.5");
		Assert.False(Active(buy));
		Assert.Equal(8, GameDataManager.Instance.getCoinCountNumber());
		Assert.False(Commondata.game_is_pause);
		string screen = Run("show");
		Assert.True(screen.Contains(more), screen);
		for (int i = 0; i < 200 && !over(); i++) Run("tap 20 700", "wait 1");
		Run("click MainLayerManager.cancelPlanBuy");
		Assert.False(Active(buy));
		Assert.True(Active("Panellose"));
		NoErrors();
	}

	[Fact]
	public void BuyingShotsWithoutCoinsShowsTheNoticeThenTheLosePanel()
	{
		Play(1);
		Commondata.current_bull_number = 0;
		Run("tap 20 700", "wait 2", "tap 20 700", "wait 3");
		Run("click MainLayerManager.Plan_buy_bubbles");
		Assert.True(Active("Panel_no_coin"));
		Assert.False(Active("Panellose"));
		Run("wait 2.1");
		Assert.False(Active("Panel_no_coin"));
		Assert.True(Active("Panellose"));
		Assert.Equal(0, GameDataManager.Instance.getCoinCountNumber());
		NoErrors();
	}
}

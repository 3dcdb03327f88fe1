// The in-game panels of MainLayerManager and the HUD (shots and time, shot labels,
// stars, the target panel closing into the guide, the shooter's and monsters' animation tags).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays a level in the play scene and works MainLayerManager's pause, settings, exit, replay,
/// prop, swap and share buttons, checking active panels, Commondata.game_is_pause, saved prefs, HUD
/// labels and the `show` output. The tap at (240, 600) is the standard shot; level 1 starts with 29
/// shots, so "shots 29" after a tap means nothing was fired and 28 means one shot was.
/// </summary>
public class PanelTests : GameTest
{
	static Sprite_Animation Shooter { get { return Get<Sprite_Animation>("Plane_animation"); } }

	[Fact]
	public void PauseHoldsShotsUntilContinue()
	{
		Play(1);
		Run("click MainLayerManager.gamepause");
		Assert.True(Active("Panelpause") && Active("PanelBG") && Commondata.game_is_pause);
		// A tap while paused fires nothing, so the count stays at 29.
		Run("tap 240 600", "wait 2");
		Assert.Contains("shots 29", Run("show"));
		Run("click MainLayerManager.gamepausecontinue", "wait 0.2");
		Assert.False(Active("Panelpause") || Active("PanelBG"));
		Assert.True(Commondata.game_is_pause); // play resumes 0.3 s later, so the closing tap is no shot
		// The extra 0.2 s runs past the 0.3 s delay before play resumes, so this tap is a real
		// shot.
		Run("wait 0.2", "tap 240 600", "wait 2");
		Assert.Contains("shots 28", Run("show"));
		NoErrors();
	}

	[Fact]
	public void SettingsSaveMusicAndSound()
	{
		Play(1);
		Run("click MainLayerManager.gamepause", "click MainLayerManager.gameset");
		Assert.True(Active("PanelSet") && !Active("Panelpause"));
		Run("click MainLayerManager.ToggleMusic", "click MainLayerManager.ToggleSound");
		// The default of 1 means a 0 can only come from the toggle having written it.
		Assert.Equal(0, PlayerPrefs.GetInt(G.music_name, 1));
		Assert.Equal(0, PlayerPrefs.GetInt(G.sound_name, 1));
		Assert.Equal("music_image_1", Get<UIButton>("Buttonmusic").normalSprite);
		Assert.Equal("sound_image_1", Get<UIButton>("Buttonsound").normalSprite);
		Run("click MainLayerManager.ToggleMusic");
		// The default is now 0, so a 1 proves the second click wrote it back.
		Assert.Equal(1, PlayerPrefs.GetInt(G.music_name, 0));
		Assert.Equal("music_image_0", Get<UIButton>("Buttonmusic").normalSprite);
		Run("click MainLayerManager.gamesetcontinue", "wait 0.5");
		Assert.False(Active("PanelSet") || Commondata.game_is_pause);
		NoErrors();
	}

	[Fact]
	public void EscapeAsksToLeaveWithTheRightPromptAndBackLeaves()
	{
		Play(1);
		Run("key Escape");
		// Before any shot the exit prompt shows LabelMiddle2, not LabelMiddle.
		Assert.True(Active("PanelExit") && Active("LabelMiddle2") && !Active("LabelMiddle"));
		// Closes the prompt, waits for play to resume, fires a shot, then asks again.
		Run("click MainLayerManager.gameexitcontinue", "wait 0.5", "tap 240 600", "wait 2", "key Escape");
		Assert.True(Active("PanelExit") && Active("LabelMiddle")); // a shot has cost the heart
		Run("click MainLayerManager.gameExitBack");
		Assert.Equal("MainMenuScene", Host.CurrentScene);
		NoErrors();
	}

	[Theory]
	[InlineData(5, "MainPlayScene")]
	[InlineData(0, "MainMenuScene")]
	public void ReplayNeedsAHeart(int hearts, string scene)
	{
		Play(1);
		Run("tap 240 600", "wait 2");
		// Five hearts leave the count as it is; zero empties it.
		GameDataManager.Instance.AddHeartNumber(hearts - 5);
		Run("click MainLayerManager.gamepause", "click MainLayerManager.gamePauseAgain", "wait 1");
		Assert.Equal(hearts == 0, Active("Panel_nolife"));
		// With no hearts the NoLifeOk button returns to the menu; with a heart the level restarts,
		// and the board printed by `show` is level 1's fresh layout.
		if (hearts == 0) Run("click MainLayerManager.NoLifeOk");
		else Assert.Contains("0:  1  1  2  2  3  3  1  1  2  2  3\n   1:   1  2  2  3  3  1  1  2  2  3  .\n   2:  3  3  1  1  2  2  3  3", Run("show"));
		Assert.Equal(scene, Host.CurrentScene);
		NoErrors();
	}

	[Theory]
	[InlineData(11, "ExchangeShootBull_11", "Panel_buyclean", "Plan_buy_Clean", "ClosePlanBuyClean", G.bull_clean_num)]
	[InlineData(12, "ExchangeShootBull_12", "Panel_buy_clour", "Plan_buy_clour", "ClosePlanBuyClour", G.bull_clour_num)]
	public void PropBallsAreUsedOrBoughtWhenOut(int type, string use, string panel, string buy, string close, string key)
	{
		BubbleManager m = Play(5);
		// The prop bar is shown on level 5.
		Assert.True(Active("DaoJU"));
		Run("click MainLayerManager." + use, "wait 0.5");
		Assert.Equal(type, (int)m._shooter.type);
		Run("tap 240 600", "wait 3");
		// One prop used from the starting three leaves two.
		Assert.Equal(2, PlayerPrefs.GetInt(key, 0));
		PlayerPrefs.SetInt(key, 0);
		Run("click MainLayerManager." + use);
		// With no props and no coins the buy panel shows only NagtiveButton.
		Assert.True(Active(panel) && Active("NagtiveButton") && !Active("Buttonbuy")); // no coins
		Run("click MainLayerManager." + close, "wait 0.5");
		// Exactly price_props is added, so the purchase leaves 0 coins and one prop.
		GameDataManager.Instance.AddCoinNumber(G.price_props);
		Run("click MainLayerManager." + use);
		Assert.True(Active("Buttonbuy"));
		Run("click MainLayerManager." + buy, "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt(key, 0));
		Assert.Equal(0, GameDataManager.Instance.getCoinCountNumber());
		Assert.False(Active(panel) || Commondata.game_is_pause);
		NoErrors();
	}

	[Fact]
	public void SwappingChangesShooterAndNext()
	{
		BubbleManager m = Play(5);
		Bubble next = WinLoseTests.Next(m);
		Bubble.Type a = m._shooter.type, b = next.type;
		Run("click MainLayerManager.ExchangeBull", "wait 0.5");
		// The shooter and the next bubble trade types, and the swap is counted once.
		Assert.Equal(new[] { b, a }, new[] { m._shooter.type, WinLoseTests.Next(m).type });
		Assert.Equal(1, GameDataManager.Instance.getExchangeNumber());
		NoErrors();
	}

	[Theory]
	[InlineData(false, "")]
	[InlineData(true, "[Share] Puppy Bubble: I got 0 points in level 1")]
	public void ShareOpensTheLoginPanelOrSharesTheScore(bool google, string line)
	{
		Play(1);
		if (google) GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
		var o = new StringWriter();
		TextWriter was = Console.Out;
		Console.SetOut(o);
		try { Run("click MainLayerManager.ShareButton"); } finally { Console.SetOut(was); }
		Assert.Equal(!google, Active("FaceBookPanel"));
		// When Google Play is not connected the expected line is empty and always matches, so only
		// the FaceBookPanel check tells the cases apart.
		Assert.Contains(line, o.ToString());
		NoErrors();
	}

	[Fact]
	public void TheTimeLeftCountsDownFromTheFirstShot()
	{
		Play(2);
		Run("wait 3");
		// On level 2 the clock does not run before the first shot: 3 s in, it still shows 120, and
		// 5.5 s after a shot it shows 115.
		Assert.Equal("120", Get<UILabel>("BubbleNum").text);
		Run("tap 240 600", "wait 5.5");
		Assert.Equal("115", Get<UILabel>("BubbleNum").text);
		NoErrors();
	}

	[Fact]
	public void TheTargetPanelClosesIntoTheGuideOnTheFirstGame()
	{
		Load("MainPlayScene", 1);
		BubbleManager m = Manager;
		// Set before the target panel closes at about 2.5 s, so its close leads into the guide.
		m.isFirstTouch = true;
		Run("wait 2.5");
		Assert.False(Active("GameTargetPanel"));
		Assert.True(Active("Panel_guide") && m.isGuide);
		Run("wait 4", "tap 240 600", "wait 2");
		Assert.Contains("shots 29", Run("show")); // the guide holds the shot
		NoErrors();
	}

	[Fact]
	public void ShooterAndMonstersPlayTheirAnimations()
	{
		Play(5);   // the 54 rests on the bubbles under it
		Animator small = Get<Transform>("Ball54(Clone)").Find("naodai").GetComponent<Animator>();
		Animator big = Get<Transform>("Ball53(Clone)").Find("naodai").GetComponent<Animator>();
		// Polls in 0.1 s steps, up to 4 s, until the big monster's tag leaves 0.
		for (int i = 0; i < 40 && big.GetInteger("anim_tag") == 0; i++) Host.Wait(0.1f);
		Assert.Equal(1, big.GetInteger("anim_tag")); // an idle move after 8 s
		Assert.Equal(1, small.GetInteger("anim_tag"));
		small.GetComponent<MonsterAnimMashineController>().monsterDead();   // as the exit does
		Host.Wait(1.5f);
		Assert.Equal(6, small.GetInteger("anim_tag")); // dead it stays
		Run("tap 240 600", "wait 0.1");
		// A tap 0.1 s in sets the shooter animation's _middle flag.
		Assert.True(Shooter._middle);
		NoErrors();
	}
}

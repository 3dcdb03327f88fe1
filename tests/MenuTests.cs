// The main menu, the map, the tasks and the social hooks, run through the menu scene
// the start builds (MainMenu on "UI Root", the Dog on the map, the nine TaskItems, the Facebook panel).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the start and menu scenes through the shared base: each test seeds save data or statics,
/// loads a scene, issues start commands (clicks, keys, waits), then checks which named objects are
/// active, what GameDataManager and PlayerPrefs hold and what was printed to standard output.
/// Output is caught by swapping Console.Out only while the commands run. Statics such as
/// FB.IsLoggedIn, GooglePlayConnection.State and the Commondata flags are set freely, because the
/// base constructor puts every recorded static back before the next test.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// The save-data singleton the tests seed before a load and read back after it.
	/// </summary>
	static GameDataManager Data { get { return GameDataManager.Instance; } }

	/// <summary>Runs start commands and returns what the game and the stand-ins wrote to standard output.</summary>
	static string Said(params string[] lines)
	{
		return Said(() => Run(lines));
	}

	/// <summary>
	/// Console.Out is restored in the finally block, so a command that throws still leaves later
	/// output going to the previous writer; the returned text holds only what was written while act
	/// ran.
	/// </summary>
	static string Said(Action act)
	{
		TextWriter was = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { act(); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	/// <summary>
	/// Transform.Find returns null for a path that does not exist, so a wrong path fails here with
	/// a NullReferenceException rather than an assertion message.
	/// </summary>
	static string TaskLabel(string path)
	{
		return GameObject.Find("UI Root").transform.Find("TaskPanel/" + path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void SettingsOpenAndCloseAndKeepMusicAndSound()
	{
		Load("MainMenuScene");
		Run("click MainMenu.ButtonSet");
		Assert.True(Active("PanelSet") && Active("PanelBG"));
		// Each toggle is clicked once from its default, so both end switched off.
		Run("click MainMenu.ToggleMusic", "click MainMenu.ToggleSound", "click MainMenu.ButtonBack");
		Assert.False(Active("PanelSet") || Active("PanelBG"));
		// Reloading the menu proves the toggles persisted: the music flag and both button sprites
		// come from the fresh scene.
		Load("MainMenuScene");
		Assert.Equal(0, Commondata.game_music);
		Assert.Equal("music_image_1", Get<UISprite>("Buttonmusic").spriteName);
		Assert.Equal("sound_image_1", Get<UIButton>("Buttonsound").normalSprite);
		NoErrors();
	}

	[Fact]
	public void ExitAsksFirstAndEscapeOrBackLeavesForTheStartScene()
	{
		Load("MainMenuScene");
		// Escape while the exit prompt is up does nothing: the prompt stays and the scene is still
		// the menu.
		Run("click MainMenu.ButtonKeyBack", "key Escape");
		Assert.True(Active("PanelBG"));
		Assert.Equal("MainMenuScene", Host.CurrentScene);
		Run("click MainMenu.ButtonExitNo");
		Assert.False(Active("PanelBG"));
		// ExitYes reports leaving only as a Quit line on standard output; the test process keeps
		// running.
		Assert.Contains("Quit", Said("click MainMenu.ButtonKeyBack", "click MainMenu.ButtonExitYes"));
		Run("key Escape");
		Assert.Equal("MainStartScene", Host.CurrentScene);
		Load("MainMenuScene");
		// The short wait lets the scene change that follows the click happen.
		Run("click MainMenu.BackToGameStartScene", "wait 0.1");
		Assert.Equal("MainStartScene", Host.CurrentScene);
		NoErrors();
	}

	[Fact]
	public void StartScenePlayButtonOpensTheMenu()
	{
		Load("MainStartScene");
		Run("click StartPlayButton.OnClick");
		Assert.Equal("MainMenuScene", Host.CurrentScene);
		NoErrors();
	}

	// The prompt comes on the second visit (the first only arms it), on levels 5, 10, ... until rated.
	[Theory]
	[InlineData(5, false, true)]
	[InlineData(6, false, false)]
	[InlineData(10, true, false)]
	public void RatePromptOnEveryFifthLevelUntilRated(int level, bool rated, bool shown)
	{
		// Traces: level 5 unrated shows the prompt on the second load; level 6 never; level 10
		// already rated never.
		Data.setLevelNumber(level);
		if (rated) PlayerPrefs.SetInt("rate", 1);
		Load("MainMenuScene");
		Assert.False(Active("RatePanel"));
		Load("MainMenuScene");
		Assert.Equal(shown, Active("RatePanel"));
		if (!shown) return;
		Assert.Contains("[Application] OpenURL " + Commondata.androidAppUrl, Said("click MainMenu.Rate_me", "click MainMenu.Close_rete_panel RatePanel"));
		Assert.False(Active("RatePanel"));
		// Once Rate_me has been clicked, a further visit on the same level shows no prompt.
		Load("MainMenuScene");
		Assert.False(Active("RatePanel"));
		NoErrors();
	}

	[Theory]
	[InlineData(500, 5, 0)]
	[InlineData(499, 0, 499)]
	public void FiveHeartsCost500Coins(int coins, int hearts, int coinsLeft)
	{
		Data.AddCoinNumber(coins);
		// Brings the five starting hearts down to zero, so the buy panel is the only way to get
		// hearts back.
		Data.AddHeartNumber(-5);
		Load("MainMenuScene");
		Run("click MainMenu.buyHeart NoEnoughHeart", "wait 1");
		// Traces: 500 coins buy five hearts and leave 0; 499 coins buy nothing and stay 499. The
		// two spaces match the `show` output.
		Assert.Contains("hearts " + hearts + "  coins " + coinsLeft, Run("show"));
		Assert.Equal(coinsLeft.ToString(), Get<UnityEngine.UI.Text>("Text_coin").text);
		NoErrors();
	}

	// Logged in: the Facebook invite; else connected to Google Play: its friend panel; else the login panel.
	[Theory]
	[InlineData(true, false, null)]
	[InlineData(false, true, "GoogleFriend")]
	[InlineData(false, false, "FaceBookPanel")]
	public void InviteFriendsTakesTheWayThePlayerIsSignedIn(bool facebook, bool google, string panel)
	{
		Load("MainMenuScene");
		// The sign-in state is set after the load and read when the button is clicked.
		FB.IsLoggedIn = facebook;
		if (google) GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
		string said = Said("click MainMenu.FbInviteFriends");
		Assert.Equal(facebook, said.Contains("[Facebook] openFriendsSelector Invite Friends"));
		Assert.Equal(panel == "GoogleFriend", Active("GoogleFriend"));
		Assert.Equal(panel == "FaceBookPanel", Active("FaceBookPanel"));
		NoErrors();
	}

	[Fact]
	public void MapMarkerMovesOnSavesTheResultAndOpensTheNextGoal()
	{
		// With these flags and two fresh stars, loading the menu on level 1 walks the Dog to node
		// 2 and books the result.
		GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
		Commondata.current_game_star = 2;
		Commondata.dogcan_move = Commondata.isNext = true;
		Load("MainMenuScene", 1);
		Host.Wait(2);
		Vector3 dog = GameObject.Find("Dog").transform.position, node = GameObject.Find("2").transform.position;
		Assert.Equal(node.x, dog.x, 1);
		Assert.Equal(node.y, dog.y, 1);
		Assert.Equal(2, Data.getLevelStar(1));
		Assert.Equal(1, Data.getLevelNumber());
		// A two-star result pays the one-star and the two-star reward together.
		Assert.Equal(G.get_one_star_get_coin + G.get_two_star_get_coin, Data.getCoinCountNumber());
		Assert.Equal(2, Commondata.level_number);
		// The play panel for the next level opens with Type shown and neither Type1 nor the left
		// star.
		Assert.True(Active("PanelPlay") && Active("Type"));
		Assert.False(Active("Type1") || Active("winStarLeft"));
		// Pushed because Google Play is connected: the level to the achievements, level and stars to the boards.
		GooglePlayManager gp = SA_Singleton<GooglePlayManager>.Instance;
		Assert.Equal(1, gp.GetAchievement("ACHIEVEMENT_ID_02").CurrentSteps);
		Assert.Equal(2, gp.GetAchievement("ACHIEVEMENT_ID_07").CurrentSteps);
		Assert.Equal(1L, gp.Scores["LEADERBOARD_ID_01"]);
		Assert.Equal(2L, gp.Scores["LEADERBOARD_ID_02"]);
		NoErrors();
	}

	// A replayed level pays and saves only for stars above its best; without a heart the no-heart panel opens.
	[Theory]
	[InlineData(1, 3, 5, 80)]
	[InlineData(3, 2, 5, 0)]
	[InlineData(0, 1, 0, 20)]
	public void MapPaysOnlyForAnImprovement(int best, int stars, int hearts, int coins)
	{
		Data.setLevelStar(1, best);
		Data.AddHeartNumber(hearts - 5);
		Commondata.current_game_star = stars;
		Commondata.dogcan_move = Commondata.isNext = true;
		Load("MainMenuScene", 1);
		Host.Wait(2);
		// Traces: best 1 with 3 new stars saves 3 and pays 80; best 3 with 2 stars keeps 3 and
		// pays 0; best 0 with 1 star pays 20 and, with no hearts, opens NoEnoughHeart instead of
		// PanelPlay.
		Assert.Equal(Math.Max(best, stars), Data.getLevelStar(1));
		Assert.Equal(coins, Data.getCoinCountNumber());
		Assert.Equal(hearts > 0, Active("PanelPlay"));
		Assert.Equal(hearts == 0, Active("NoEnoughHeart"));
		// Google Play is left disconnected here, so nothing is pushed to the leaderboards.
		Assert.Empty(SA_Singleton<GooglePlayManager>.Instance.Scores);
		NoErrors();
	}

	[Fact]
	public void PlayButtonNeedsAHeartAndThePlayHeartStartsTheNextLevel()
	{
		Data.setLevelNumber(3);
		Data.setLevelStar(4, 2);
		Data.AddHeartNumber(-5);
		Load("MainMenuScene");
		Run("click Dogpath.ButtonSendMessage");
		Assert.True(Active("NoEnoughHeart"));
		Assert.False(Active("PanelPlay"));
		// The first buy has no coins to spend; adding exactly price_heart lets the second buy
		// succeed.
		Run("click MainMenu.buyHeart NoEnoughHeart");
		Data.AddCoinNumber(G.price_heart);
		Run("click MainMenu.buyHeart NoEnoughHeart", "click Dogpath.ButtonSendMessage", "wait 0.1");
		// The panel is for level 4, the one after the saved level 3.
		Assert.Equal(4, Commondata.level_number);
		// Level 4's saved best of 2 stars lights winStarMiddle but not winStarRight.
		Assert.True(Active("PanelPlay") && Active("Type3") && Active("winStarMiddle"));
		Assert.False(Active("Type") || Active("winStarRight"));
		// The scene changes between 1.2 s and 2.7 s after startMove, and the play scene then needs
		// about 6 s before `show` reports its game type.
		Run("click itweenpath.startMove", "wait 1.2");
		Assert.Equal("MainMenuScene", Host.CurrentScene);
		Run("wait 1.5");
		Assert.Equal("MainPlayScene", Host.CurrentScene);
		Run("wait 6");
		Assert.Contains("game type 4", Run("show"));
		NoErrors();
	}

	/// <summary>
	/// Formats a task as description, progress left/right, reward and, when its getReward button is
	/// active, " claim"; for example "10 12/10 x10 claim".
	/// </summary>
	static string Task(int i)
	{
		string t = "Task" + i + "/";
		return TaskLabel(t + "description") + " " + TaskLabel(t + "progress/leftLabel") + "/" + TaskLabel(t + "progress/rightLabel") + " "
			+ TaskLabel(t + "rightLabel2") + (GameObject.Find("Task" + i).transform.Find("getReward").gameObject.activeSelf ? " claim" : "");
	}

	/// <summary>
	/// Empty when the LabelEdit badge is hidden, otherwise its count text.
	/// </summary>
	static string Badge()
	{
		Transform b = GameObject.Find("RewardButton").transform.Find("LabelEdit");
		return b.gameObject.activeSelf ? b.GetComponent<UILabel>().text : "";
	}

	// Nine levels passed: the level task (10) is not reached in the list, so the badge does not count it.
	[Fact]
	public void TheBadgeCountsWhatTheTaskListLetsThePlayerClaim()
	{
		Data.setLevelNumber(9);
		Load("MainMenuScene");
		// With nine levels saved the level task shows 9/10, so there is nothing to claim and the
		// badge stays hidden.
		Assert.Equal("", Badge());
		Run("click MainMenu.showTaskPanel");
		Assert.Equal("10 9/10 x10", Task(2));
		NoErrors();
	}

	[Fact]
	public void TasksShowTheirTierAndAClaimPaysOnceAndMovesOn()
	{
		Data.setLevelNumber(12);
		Data.setLevelStar(15, 3);
		for (int i = 0; i < 20; i++) Data.setRainbowNumber();
		for (int i = 0; i < 7; i++) Data.setCleanNumber();
		for (int i = 0; i < 100; i++) Data.setExchangeNumber();
		for (int i = 0; i < 40; i++) Data.setShootNumber();
		for (int i = 0; i < 500; i++) Data.setBatterNumber();
		PlayerPrefs.SetInt("TaskStar", 1);
		Load("MainMenuScene");
		// Five of the nine tasks are claimable (2, 4, 5, 7 and 9), which is the badge count.
		Assert.Equal("5", Badge());
		Run("click MainMenu.showTaskPanel");
		string[] shown = Enumerable.Range(1, 9).Select(Task).ToArray();
		Assert.Equal(new[] {
			" 0/1 x20", "10 12/10 x10 claim", "100 0/100 x60", "15 3/3 x30 claim", " 20/20 x160 claim",
			" 7/20 x160", "100 100/100 x40 claim", "5000 40/5000 x40", " 500/500 x160 claim" }, shown);
		// Claiming task 2 pays its 10 coins and moves it to the next tier, 30 levels for x20.
		Run("click TaskItem.onButtonClick 2", "click MainMenu.hideTaskPanel", "click MainMenu.showTaskPanel");
		Assert.Equal("30 12/30 x20", Task(2));
		Assert.Equal(10, Data.getCoinCountNumber());
		Run("click TaskItem.onButtonClick 9", "click MainMenu.hideTaskPanel", "click MainMenu.showTaskPanel");
		// The second click on task 9 pays nothing more: 10 + 160 = 170 coins, and the badge drops
		// to the remaining three claims (4, 5 and 7).
		Run("click TaskItem.onButtonClick 9");
		Assert.Equal(" 500/500 x160", Task(9));
		Assert.Equal(170, Data.getCoinCountNumber());
		Assert.Equal("3", Badge());
		NoErrors();
	}

	// The banner made at the start goes when the application is paused and a new one comes on resume.
	[Fact]
	public void TheMenuBannerGoesWhileTheApplicationIsPaused()
	{
		Load("MainMenuScene");
		// The pause must print exactly the destroy line, while the resume only has to begin with
		// the create line.
		Assert.Equal("[Ads] DestroyBanner 1", Said(() => Host.Pause(true)).Trim());
		Assert.StartsWith("[Ads] CreateAdBanner 2", Said(() => Host.Pause(false)).Trim());
		NoErrors();
	}

	[Fact]
	public void FacebookPanelFollowsTheLoginAndBuildsTheFriendsRanking()
	{
		Load("MainMenuScene");
		Run("click MainMenu.openFaceBookPanel");
		Assert.Equal("Login FaceBook", Get<UILabel>("FbStatusText").text);
		Assert.False(Active("FriendRankPanel"));
		// The listener is seeded with the ids, scores, names and pictures the panel and the
		// ranking read.
		WRPSampleListener l = new GameObject("Listener").AddComponent<WRPSampleListener>();
		Texture2D annPic = new Texture2D(50, 50) { name = "AnnPic" };
		l.Myid = "me";
		l.FriendScore = new[] { 473, 21 };
		l.FriendRankName = new[] { "Ann", "Me" };
		l.FriendRankId = new[] { "ann", "me" };
		l.MyFriendsId = new[] { "ann" };
		l.MyFriendsPic = new[] { annPic };
		FB.IsInitialized = FB.IsLoggedIn = true;
		// The wait gives the panel time to notice the login and build the ranking.
		Run("wait 2.1");
		Assert.Equal("Logout FaceBook", Get<UILabel>("FbStatusText").text);
		Assert.Same(l.MyProfilePic, Get<UITexture>("rawPicTexture").mainTexture);
		Assert.NotNull(l.MyProfilePic);
		Transform[] cards = GameObject.Find("friendRankContiner").transform.Cast<Transform>().ToArray();
		Assert.Equal(2, cards.Length);
		Func<int, string, string> text = (i, n) => cards[i].Find(n).GetComponent<UILabel>().text;
		// Each score splits into level and stars: 473 shows Level 47 and Star 3, 21 shows Level 2
		// and Star 1, and the cards are ranked by score.
		Assert.Equal(new[] { "Ann", "Level 47", "Star 3", "1" }, new[] { "FriendName", "Score_lv", "Score_star", "RankNum" }.Select(n => text(0, n)));
		Assert.Equal(new[] { "Me", "Level 2", "Star 1", "2" }, new[] { "FriendName", "Score_lv", "Score_star", "RankNum" }.Select(n => text(1, n)));
		// A friend's picture is matched by id through MyFriendsId; the player's own card uses
		// MyProfilePic.
		Assert.Same(annPic, cards[0].Find("TouXiang").GetComponent<UITexture>().mainTexture);
		Assert.Same(l.MyProfilePic, cards[1].Find("TouXiang").GetComponent<UITexture>().mainTexture);
		FB.IsLoggedIn = false;   // a logout leaves the SDK initialized
		Run("wait 0.1");
		Assert.Equal("Login FaceBook", Get<UILabel>("FbStatusText").text);
		Assert.False(Active("FriendRankPanel"));
		// After logout the profile texture goes back to DogTexture.
		Assert.Equal("DogTexture", Get<UITexture>("rawPicTexture").mainTexture.name);
		// With Google Play connected, a logout still lets the next login ask for the picture again.
		GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
		FB.IsLoggedIn = true;
		Run("wait 0.1");
		FB.IsLoggedIn = false;
		Run("wait 0.1");
		FB.IsLoggedIn = true;
		Assert.Contains("[Facebook] getMyProfilePicture", Said("wait 0.1"));
		NoErrors();
	}
}

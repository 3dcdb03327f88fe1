// Aim and shoot, match and drop, the special bubbles and the grid rules they rest on, run through
// the start's play scene. Screen points: the shooter sits at (240, 130), the board is 462 wide
// (walls at world x = -210 and 210 for a bubble's centre).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShootTests : GameTest
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// The grid rows r0..r1 as `show` prints them, without their indent.
	static string Rows(int r0, int r1)
	{
		string[] lines = Run("show").Split('\n');
		return string.Join("\n", lines.SkipWhile(l => !l.StartsWith("grid")).Skip(1).TakeWhile(l => l.StartsWith(" "))
			.Where(l => int.Parse(l.Substring(0, 4)) >= r0 && int.Parse(l.Substring(0, 4)) <= r1).Select(l => l.Trim()));
	}

	static string Label(string name) { return Get<UILabel>(name).text; }

	// A cell set up the way LoadNextLevel makes one: the game's own bubble, on the board's parent.
	static void Put(int row, int col, Bubble.Type type)
	{
		BubbleManager m = Manager;
		Bubble old = m._grid.Get(row, col);
		if (old != null) Object.Destroy(old.gameObject);
		Bubble b = m.GetOneBubbleAtPosition(Misc.IndexToPosition(m._boundRect, new Index(row, col), -1f), type);
		b.transform.parent = m.ball_parent.transform;
		m._grid.Set(row, col, b);
	}

	[Fact]
	public void AimingSetsTheAngleAndTheGuideAndTheShotBouncesOffTheWallIntoTheNearestFreeCell()
	{
		BubbleManager m = Play(1);
		Host.Touch(140, 210, TouchPhase.Began);   // up and to the left, 141.3 degrees
		Host.Frame();
		Assert.Equal(51.3f, GameObject.Find("cannon").transform.rotation.eulerAngles.z, 1);
		List<GameObject> dots = Host.Objects.Where(g => g.name == "LineQiu(Clone)" && g.activeInHierarchy).ToList();
		Assert.Equal(20, dots.Count);
		Assert.All(dots, d => Assert.Equal("sprites_2", d.GetComponent<SpriteRenderer>().sprite.name)); // the shooter's colour 3
		Assert.All(dots, d => Assert.Equal(d.transform.position.x >= -210f, d.transform.localScale.x > 0f)); // cut at the wall
		Host.Touch(140, 210, TouchPhase.Moved);
		Host.Frame();
		Host.Touch(140, 210, TouchPhase.Ended);
		Host.Frame();
		Assert.DoesNotContain(Host.Objects, g => g.name == "LineQiu(Clone)" && g.activeInHierarchy);
		float left = 0f;
		for (int i = 0; i < 90 && m._shooter != null; i++, Host.Frame())
			left = Mathf.Min(left, m._shooter.transform.position.x);
		Assert.Equal(-210f, left, 1);
		Run("wait 2");
		// Aimed left, it turned at the wall and parked in the free cell under (3,7) and (3,8).
		Assert.Equal("4:  .  .  .  .  .  .  .  .  3  .  .", Rows(4, 4));
		Assert.Equal("28", Label("BubbleNum"));
		NoErrors();
	}

	// The board down at the cannon: the guide's first step already meets a bubble, so it records
	// no point, while the dots further up the aimed line lie past the wall.
	[Fact]
	public void AimingAtABubbleRightAboveTheCannonKeepsTheGuideGoing()
	{
		BubbleManager m = Play(1);
		float a = 141.3f * Mathf.Deg2Rad;
		Index first = Misc.PositionToIndex(m._boundRect, m.GetShooterPosition() + new Vector3(Mathf.Cos(a), Mathf.Sin(a)) * G.bubbleSpeed);
		Put(first.row, first.col, Bubble.Type.Color1);
		Host.Touch(140, 210, TouchPhase.Began);
		Host.Frames(2);
		NoErrors();
	}

	[Fact]
	public void ThreeOfTheShotsColourPopWithTheComboScoreAndWhatHangsFalls()
	{
		Play(3);
		Run("tap 408 566.5", "wait 6");     // a 4 into (4,9), beside the 4s at (3,9) and (2,10)
		float score = 3 * G.destroy_fraction[1] + G.additional_reward[1] + G.drops_fraction[1];
		Assert.Equal(score.ToString(), Label("LevelScore"));
		Assert.Equal(score, Commondata.current_Fraction);
		// The three 4s popped and the 1 at (4,10) they held fell.
		Assert.Equal("2:  3  3  4  4  1  1  2  2  3  3  .\n3:   3 51  4  1  1  2  2  3 51  .  .\n4:  4  .  .  1  2 51  3  .  .  .  .", Rows(2, 4));
		Assert.Equal(Bubble.Type.Color1, Host.Objects.Single(g => g.GetComponent<FallEffect>() != null).GetComponent<Bubble>().type);
		Run("tap 114 566.5", "wait 3");     // the next 4 into (4,2): a second match in a row
		score += 4 * G.destroy_fraction[2] + G.additional_reward[2];
		Assert.Equal(score.ToString(), Label("LevelScore"));
		Assert.Equal("2:  3  3  .  .  1  1  2  2  3  3  .\n3:   3 51  .  1  1  2  2  3 51  .  .", Rows(2, 3));
		NoErrors();
	}

	[Theory]
	[InlineData(1, "StarImageLeft")]
	[InlineData(2, "StarImageMiddle")]
	[InlineData(3, "StarImageRight")]
	public void TheStarsLightAtAThirdTwoThirdsAndTheMaximum(int thirds, string lit)
	{
		BubbleManager m = Play(1);
		string[] stars = { "StarImageLeft", "StarImageMiddle", "StarImageRight" };
		m.ChangeFraction(Commondata.max_Fraction * thirds / 3f - 1f);
		Run("wait 3");
		Assert.Equal(stars.Take(thirds - 1), stars.Where(Active));
		m.ChangeFraction(1f);
		Run("wait 3");
		Assert.True(Active(lit));
		Assert.Equal(stars.Take(thirds), stars.Where(Active));
		NoErrors();
	}

	// How each power-up reaches the shooter: the clean and colour props (the prop bar shows from
	// level 5), and the reward of a fifth combo in a row (Combo_RewardBull): a line bomb in game
	// type 1, a bomb in the others. Clean: the band up from where it parks, (5,4); colour: the whole
	// chain of each neighbour (the 2s), and the cloud put beside it hops to (4,7); bomb, parked at
	// (4,10): all within two bubbles, (2,10) at the right edge too; line: its row 5, with the 4
	// parked there before.
	[Theory]
	[InlineData(11, 11, "click MainLayerManager.ExchangeShootBull_11", "tap 240 600", 0, "0:  1  1  2  2  .  .  4  4  1  1  2|1:   1  2  2  3  .  4  4  1  1  2  .|2:  3 41  4  4  .  .  2  2  3 42  4|3:   3  4  4  1  .  2  2  3  3  4  .|4:  4 44  1  1  .  .  3  3  4 45  1")]
	[InlineData(12, 11, "click MainLayerManager.ExchangeShootBull_12", "tap 240 600", 2, "2:  3 41  4  4  1 43  .  .  3 42  4|3:   3  4  4  1  1  .  .  3  3  4  .|4:  4 44  1  1  .  .  3 63  4 45  1|5:   .  .  .  1  .  .  .  .  .  .  .")]
	[InlineData(13, 1, "reward", "tap 450 566.5", 2, "2:  3  3  1  1  2  2  .  .  1  1  .|3:   3  1  1  2  2  .  .  1  .  .  .")]
	[InlineData(14, 2, "reward", "tap 303 530", 4, "4:  4  4  1  1  2  2  3  3  4  4  1")]
	public void EachPowerUpReachesTheShooterAndDoesItsWork(int type, int level, string give, string tap, int r0, string rows)
	{
		BubbleManager m = Play(level);
		if (give == "reward") {
			Commondata.Combo_RewardBull = 1;
			Run("tap 240 600", "wait 6");
		} else {
			Run(give, "wait 1");
		}
		Assert.Equal(type, (int)m._shooter.type);
		if (type == 12) Put(5, 3, Bubble.Type.Color61);   // a cloud beside where it parks
		Run(tap, "wait 3");
		Assert.Equal(rows.Replace("|", "\n"), Rows(r0, 6));
		if (type < 13) Assert.Equal("2", Label(type == 11 ? "Image_clean" : "Image_clour")); // 3 props at the start
		NoErrors();
	}

	// A shot parks at (4,5) beside the special set at (3,5) of level 1 (the shot is a 3 and
	// matches nothing there). 32 swallows the shot; 34 blasts its neighbours; 35 its row (the shot
	// then falls); 36 fills its free neighbours with the shot's colour; 37 and 38 go with the shot;
	// 39 and 40 too, giving +3 and -3 shots; 41-45 freeze cells (38) leftward, both ways, up-right;
	// a cloud hops to another bubble and leaves a plain colour.
	[Theory]
	[InlineData(32, "28", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1  1  2  2 32  3  1  1  2  .")]
	[InlineData(34, "28", "2:  3  3  1  1  2  .  .  3  1  1  2|3:   3  1  1  2  .  .  .  1  1  2  .")]
	[InlineData(35, "28", "2:  3  3  1  1  2  2  3  3  1  1  2")]
	[InlineData(36, "28", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1  1  2  2 36  3  1  1  2  .|4:  .  .  .  .  .  3  3  .  .  .  .")]
	[InlineData(37, "28", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1  1  2  2  .  3  1  1  2  .")]
	[InlineData(38, "28", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1  1  2  2  .  3  1  1  2  .")]
	[InlineData(39, "31", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1  1  2  2  .  3  1  1  2  .")]
	[InlineData(40, "25", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1  1  2  2  .  3  1  1  2  .")]
	[InlineData(41, "28", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1 38 38 38 38  3  1  1  2  .|4:  .  .  .  .  .  3  .  .  .  .  .")]
	[InlineData(43, "28", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1 38 38 38 38 38 38 38  2  .|4:  .  .  .  .  .  3  .  .  .  .  .")]
	[InlineData(45, "28", "2:  3  3  1  1  2  2 38  3  1  1  2|3:   3  1  1  2  2 38  3  1  1  2  .|4:  .  .  .  .  .  3  .  .  .  .  .")]
	[InlineData(61, "28", "2:  3  3  1  1  2  2  3  3  1  1  2|3:   3  1  1  2  2  1 63  1  1  2  .|4:  .  .  .  .  .  3  .  .  .  .  .")]
	public void ASpecialBesideTheParkedShotDoesWhatItsBranchSays(int type, string shots, string rows)
	{
		Play(1);
		Put(3, 5, (Bubble.Type)type);
		Run("tap 240 600", "wait 4");
		Assert.Equal(rows.Replace("|", "\n"), Rows(2, 4));
		Assert.Equal(shots, Label("BubbleNum"));
		NoErrors();
	}

	// A tap at a cell's centre: a shot aimed there parks in it when the cells around are free.
	static string At(int row, int col)
	{
		Vector3 p = Misc.IndexToPosition(Manager._boundRect, new Index(row, col));
		return "tap " + (p.x + 240f) + " " + (p.y + 400f);
	}

	// The specials at a row's end, set off by a shot parked under them on level 1 (row 3 is odd,
	// 10 wide; even rows 11): a rightward (42) or both-way (43) ice sweep stops at the row's last
	// cell; one cut at either end still sets off the 35 it passed (it clears row 3) and the 43
	// still sweeps left; a locked 27 freezes too. An oblique one (45) from (3,9) climbs past the
	// end of no row, nor above row 0 from row 2 of level 7; a 36 fills no cell past its row's
	// end. Every ice bubble made stands in the grid.
	[Theory]
	[InlineData(1, "3,8,42", 4, 8, 3, "3:   3  1  1  2  2  3  3  1 38 38  .")]
	[InlineData(1, "3,8,42 3,9,35", 4, 8, 3, "")]
	[InlineData(1, "3,2,41 3,0,35", 4, 2, 3, "")]
	[InlineData(1, "3,8,43 3,6,27", 4, 8, 3, "3:   3  1  1  2  2 38 38 38 38 38  .")]
	[InlineData(1, "3,1,43 3,3,35", 4, 2, 3, "")]
	[InlineData(1, "3,9,45", 4, 9, 1, "1:   1  2  2  3  3  1  1  2  2  3  .")]
	[InlineData(7, "2,2,45", 3, 1, 0, "0:  1  1  2 38  3  3  4  4  1  1  2")]
	[InlineData(1, "3,9,36", 4, 9, 3, "3:   3  1  1  2  2  3  3  1  1 36  .")]
	public void ASpecialAtARowsEndKeepsToTheBoardAndSetsOffTheBombItPassed(int level, string puts, int row, int col, int shown, string rows)
	{
		BubbleManager m = Play(level);
		foreach (string put in puts.Split(' ')) {
			int[] p = put.Split(',').Select(int.Parse).ToArray();
			Put(p[0], p[1], (Bubble.Type)p[2]);
		}
		Run(At(row, col), "wait 4");
		Assert.Equal(rows, Rows(shown, shown));
		int onBoard = Enumerable.Range(0, G.rows).Sum(r => Enumerable.Range(0, G.cols).Count(c => m._grid.Get(r, c)?.type == Bubble.Type.Color38));
		Assert.Equal(onBoard, Host.Objects.Count(g => g.GetComponent<Bubble>()?.type == Bubble.Type.Color38));
		NoErrors();
	}

	// A 35 left of the parked shot clears row 4 and the neighbour after it; the 39 above still
	// gives its three shots.
	[Fact]
	public void EverySpecialBesideTheParkedShotGoesOffThoughAnEarlierOneClearedANeighbour()
	{
		Play(1);
		Put(4, 4, Bubble.Type.Color35);
		Put(4, 6, Bubble.Type.Color1);
		Put(3, 5, Bubble.Type.Color39);
		Run("tap 240 600", "wait 4");
		Assert.Equal("31", Label("BubbleNum"));
		NoErrors();
	}

	// A second shot beside the cloud's old bubble, while the cloud's hop is still settling, leaves
	// that bubble its plain colour.
	[Fact]
	public void ACloudHitTwiceInARowLeavesItsOldBubblePlain()
	{
		BubbleManager m = Play(1);
		Put(3, 5, Bubble.Type.Color61);
		Run("tap 240 600", "wait 1", At(4, 6), "wait 3");
		Assert.Equal(Bubble.Type.Color1, m._grid.Get(3, 5).type);
		NoErrors();
	}

	[Fact]
	public void ABounceBubbleTurnsTheShotThatTouchesIt()
	{
		BubbleManager m = Play(3);
		Put(6, 5, Bubble.Type.Color69);   // straight above the shooter; a 69 turns shots across 120 degrees
		Bubble shot = m._shooter;
		Run("tap 240 600");
		Vector3 at = shot.transform.position, d = Vector3.zero;
		for (int i = 0; i < 60 && d == Vector3.zero; i++, Host.Frame())
			if (shot.transform.position.x < -1f) d = shot.transform.position - at; else at = shot.transform.position;
		Assert.Equal(150f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg, 0);  // in straight up, out up-left
		Run("wait 3");
		// It parked beside the 4 at (4,0); the 69, left hanging, fell.
		Assert.Equal("4:  4  4  .  1  2 51  3  .  .  .  1", Rows(4, 6));
		NoErrors();
	}

	[Fact]
	public void FriendsAreFreedWhenABlastReachesThem()
	{
		Play(8);
		Put(6, 4, Bubble.Type.Color34);   // a bomb under the friend 51 at (5,4)
		Put(6, 3, Bubble.Type.Color56);   // a big friend with its shell 57 under it
		Put(7, 3, Bubble.Type.Color57);
		Run("tap 240 600", "wait 4");
		Assert.Equal("2/3", Label("TargetNum"));
		Assert.Equal("5:   4  1  1  .  .  3  3  4  4  1  .\n6:  2  2  3  .  .  .  1  1  2  2  3", Rows(5, 7));
		NoErrors();
	}

	[Fact]
	public void TheHangingBoardFallsWhenItsLastHingeGoesAndShotsPassWhereItHung()
	{
		Play(7);
		Put(3, 0, Bubble.Type.Color35);   // a row bomb in the row of the hinges 81 and 88
		Run("tap 166.5 548.3", "wait 2");  // a 3 into (3,1): it pops the 3s above and sets off the 35
		Assert.Equal("2:  .  .  4  4  1  1  2  2  3  3  4", Rows(2, 3));
		MoveBubbleGrid board = Get<CreateMesh>("CreateMesh").boxGrid;
		List<Bubble> hung = Enumerable.Range(0, G.moverows).SelectMany(r => Enumerable.Range(0, G.movecols).Select(c => board.Get(r, c))).Where(x => x != null).ToList();
		Assert.Equal(20, hung.Count);
		Assert.All(hung, x => Assert.NotNull(x.GetComponent<FallEffect>()));
		Assert.Equal((3 * G.destroy_fraction[1] + 20 * G.bull_fraction).ToString(), Label("LevelScore"));
		Run("wait 2");
		Assert.All(hung.Where(x => x), x => Assert.True(x.transform.position.y < -400f, x.transform.position.ToString())); // fallen off the screen
		Run("tap 240 600", "wait 3");   // straight up through where the board hung, into the main board
		Assert.Equal("3:   .  .  .  .  3  .  .  .  .  .  .", Rows(3, 3));
		NoErrors();
	}

	[Fact]
	public void AShotStoppedUnderAHanging53ParksInTheRowBelowAndTheNextShotIsLoaded()
	{
		BubbleManager m = Play(5);   // 53s at (4,1) and (4,8), drawn off their cells
		Run("tap 376 600", "wait 3");   // up under the 53 of (4,8)
		Assert.Equal("5:   .  .  .  .  .  .  .  4  .  .  .", Rows(5, 5));
		Assert.False(m._fired);   // the next shot is loaded
		NoErrors();
	}

	[Theory]
	[InlineData(0, 0, 0f)]
	[InlineData(1, 0, 21f)]
	[InlineData(2, 10, 0f)]   // the right wall's side of the column clamp
	public void AnIndexAndItsPositionMapBothWays(int row, int col, float shift)
	{
		LBRect rect = new LBRect(-231f, -400f, 462f, 800f);
		Vector3 p = Misc.IndexToPosition(rect, new Index(row, col));
		Assert.Equal(-210f + 42f * col + shift, p.x, 3);
		Assert.Equal(379f - Mathf.Sqrt(3f) * 21f * row, p.y, 3);
		foreach (Vector3 near in new[] { p, p + new Vector3(18f, 8f), p + new Vector3(-12f, -15f) }) {
			Index i = Misc.PositionToIndex(rect, near);
			Assert.Equal((row, col), (i.row, i.col));
		}
		if (row % 2 == 0) {   // past the wall beside an even row's edge cell: that cell
			Index outside = Misc.PositionToIndex(rect, p + new Vector3(col == 0 ? -60f : 60f, 0f));
			Assert.Equal((row, col), (outside.row, outside.col));
		}
	}

	[Fact]
	public void ChainsFollowTheShotsColourAndWhatLosesTheTopRowIsUnlinked()
	{
		BubbleManager m = Play(3);   // shooter 4
		System.Func<string, object[], string> call = (name, args) => string.Join(" ", ((List<Index>)typeof(BubbleManager)
			.GetMethod(name, All).Invoke(m, args)).Select(i => i.row + "," + i.col).OrderBy(x => x));
		Assert.Equal("2,10 3,9", call("GetChain", new object[] { new Index(3, 9) }));       // at the right edge
		Assert.Equal("2,2 2,3 3,2", call("GetChain", new object[] { new Index(2, 2) }));
		// Neighbours: left, right, the two above, the two below, off-grid ones left to the callers.
		System.Func<int, int, string> around = (r, c) => string.Join(" ", Misc.GetNeighbours(new Index(r, c)).Select(i => i.row + "," + i.col));
		Assert.Equal("2,-1 2,1 1,-1 1,0 3,-1 3,0", around(2, 0));
		Assert.Equal("1,8 1,10 0,9 0,10 2,9 2,10", around(1, 9));
		Assert.Equal("", call("GetUnlinked", new object[0]));
		m._grid.Remove(3, 0);
		Assert.Equal("4,0", call("GetUnlinked", new object[0]));
		// A middle friend's shells (58) are the two cells above it, at the left edge too.
		Put(2, 0, Bubble.Type.Color58);
		Put(2, 1, Bubble.Type.Color58);
		Assert.Equal("2,0 2,1", call("GetRangeOfMiddleFriend", new object[] { new Index(3, 0), true }));
		NoErrors();
	}
}

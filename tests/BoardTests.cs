// The rotating board (type 4), the moving boards (add 1 and 2) and the
// pots and pens of type 5, played through the start's scenes and taps.
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	[Fact]
	public void TheRotatingBoardTurnsAfterAShotAndPopsWhatLeavesItsBounds()
	{
		BubbleManager m = Play(4);
		BubbleGrid grid = m.GetComponent<BubbleGrid>();
		int count = grid.Count;
		Run("tap 420 220", "wait 3");
		Assert.Equal(count + 1, grid.Count);
		Assert.DoesNotContain("turned 0)", Run("show"));
		Run("tap 420 220", "wait 3", "tap 420 220", "wait 3");
		// The fourth turn carries the shot parked at (8,3) over the board's top edge: it pops without a match.
		Bubble outer = grid.Get(8, 3);
		float score = Commondata.current_Fraction;
		Run("tap 420 220", "wait 3");
		Assert.True(outer == null && grid.Get(8, 3) == null);
		Assert.Equal(score, Commondata.current_Fraction);
		LBRect bounds = m._boundRect;
		for (int r = 0; r < G.rows; r++)
			for (int c = 0; c < G.cols; c++) {
				Bubble b = grid.Get(r, c);
				if (b != null)
					Assert.True(Mathf.Abs(b.transform.position.y) <= bounds.top && b.transform.position.x <= bounds.right - G.radius
						&& b.transform.position.x >= bounds.left + G.radius, r + "," + c + " is out of bounds");
			}
		NoErrors();
	}

	// What hangs from the centre (4,5) through (5,5) stays linked; what hangs from nothing is cut loose.
	[Fact]
	public void OnTheRotatingBoardOnlyWhatLostTheCentreIsUnlinked()
	{
		BubbleManager m = Play(4);
		for (int r = 0; r < G.rows; r++)
			for (int c = 0; c < G.cols; c++)
				if (!new[] { (4, 5), (5, 5), (6, 5), (1, 3) }.Contains((r, c))) m._grid.Remove(r, c);
		Assert.Equal("1,3", string.Join(" ", m.GetUnlinkedRotate().Select(i => i.row + "," + i.col)));
		NoErrors();
	}

	[Theory]
	[InlineData(6, 7, 8)]
	[InlineData(7, 3, 4)]
	public void AShotParksInTheMovingBoardChainsAndDrops(int level, int chainRow, int looseRow)
	{
		Play(level);
		if (level == 7) Assert.Equal("_bubble_8", Manager._grid.Get(3, 7).GetComponent<SpriteRenderer>().sprite.name); // the hinge 88 shows its colour 8
		MoveBubbleGrid box = Get<CreateMesh>("CreateMesh").boxGrid;
		Bubble loose = box.Get(looseRow, 6);
		Assert.Equal(3, (int)Manager._shooter.type);
		Run("tap 240 600", "wait 3");
		// The shot joins the two 3s above it: they pop (3 x 20) and the 1 they held falls (200).
		Assert.Null(box.Get(chainRow, 4));
		Assert.Null(box.Get(chainRow, 5));
		Assert.Null(box.Get(looseRow, 6));
		Assert.NotNull(loose.GetComponent<FallEffect>());
		Assert.Equal(260f, Commondata.current_Fraction);
		Assert.Equal(15, (int)box.Get(level == 6 ? 4 : 0, 5).type);
		Assert.Equal(level == 6, GameObject.Find("CreateMesh").transform.rotation.eulerAngles.z != 0);
		NoErrors();
	}

	[Fact]
	public void AMonsterBallHeldOnTheBoardFallsWhenFreedScoresOnAPenAndCountsOnceAtTheExit()
	{
		BubbleManager m = Play(5);
		Transform ball = Get<Transform>("Ball54(Clone)");
		Vector3 held = ball.position;
		// A 4 joins the 4s at (3,2) and (3,3) and takes the level's heart.
		Run("tap 156 566.5", "wait 20");
		Assert.True(Vector3.Distance(held, ball.position) < 1f);   // it rests on the 101s at (3,4) and (3,5)
		Assert.Equal(0, m.Target_current_number);
		// The 1 that came next, swapped in, joins the two 1s under the 54 (3 x 100); the 54 falls on Pen2 (100).
		Run("click MainLayerManager.ExchangeBull", "wait 0.5", "tap 240 566.5", "wait 1");
		Assert.Equal(300f, Commondata.current_Fraction);
		Assert.True(ball.position.y < held.y - 10f);
		Run("wait 1.5");
		Assert.Equal(400f, Commondata.current_Fraction);
		Assert.Equal("400", Get<UILabel>("LevelScore").text);
		Assert.False(Active("Ball54(Clone)"));
		Transform flying = GameObject.Find("ball_54_move(Clone)").transform;
		Vector3 start = flying.position, to = GameObject.Find("PotTarget").transform.position;
		Run("wait 0.8");
		Assert.True(Vector3.Distance(flying.position, to) < Vector3.Distance(start, to));
		Assert.Equal(1, m.Target_current_number);   // its head crossed the exit
		Run("wait 3");
		Assert.False(Active("ball_54_move(Clone)"));
		Assert.Equal(1, m.Target_current_number);   // once, though the pen scored it too
		NoErrors();
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	// Levels of the game types 2, 1, 3 and 5: the target panel names the goal; once it has closed,
	// the board sits inside the 480 x 800 screen and a shot at its lowest middle bubble lands on it.
	[Theory]
	[InlineData(1, "traget2")]
	[InlineData(2, "traget1")]
	[InlineData(3, "traget3")]
	[InlineData(5, "traget5")]
	public void StartingALevelFillsTheGridInViewAndShowsItsTarget(int level, string goal)
	{
		Load("MainPlayScene", level);
		Assert.Contains("GameTargetPanel [" + goal + "]", Run("show"));
		Host.Wait(6);
		BubbleManager m = Manager;
		Assert.False(Active("GameTargetPanel"));
		Assert.NotNull(m._shooter);
		var board = Enumerable.Range(0, 30).SelectMany(r => Enumerable.Range(0, G.cols).Select(c => m._grid.Get(r, c))).Where(b => b != null).ToList();
		Assert.NotEmpty(board);
		Assert.All(board, b => Assert.True(Mathf.Abs(b.transform.position.x) < 240f && Mathf.Abs(b.transform.position.y) < 400f, b.transform.position.ToString()));
		Bubble aim = board.OrderBy(b => b.transform.position.y).ThenBy(b => Mathf.Abs(b.transform.position.x)).First(), shot = m._shooter;
		Vector3 at = aim.transform.position;
		Host.Tap(at.x + 240f, at.y + 400f);
		Vector3 end = shot.transform.position;
		for (int i = 0; i < 180 && shot; i++, Host.Frame()) end = shot.transform.position;
		Assert.True(Vector3.Distance(end, at) < 2f * G.radius + 1f, end.ToString());   // parked beside it (and popped, maybe)
		NoErrors();
	}
}

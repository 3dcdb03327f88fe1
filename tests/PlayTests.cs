using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void StartingALevelFillsTheGridAndShowsItsTarget()
	{
		Load("MainPlayScene", 1);
		string screen = Run("show");
		Assert.Contains("GameTargetPanel [traget2]", screen);
		Assert.Contains("0:  1  1  2  2  3  3  1  1  2  2  3", screen);
		Host.Wait(6);
		BubbleManager m = Manager;
		Assert.False(Active("GameTargetPanel"));
		Assert.NotNull(m._shooter);
		Assert.Contains("next 3", Run("show"));
		NoErrors();
	}
}

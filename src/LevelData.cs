/// <summary>
/// Level layout, indexed [row, col]. Each cell holds a bubble type code, or "-" for no bubble.
/// </summary>
public class LevelData
{
	public string[,] data;
}

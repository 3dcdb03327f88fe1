/// <summary>
/// Per-cell level strings that LoadData reads by row and column.
/// </summary>
public class LevelDataMove
{
	public string[,] data;
}

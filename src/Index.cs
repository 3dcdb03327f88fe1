/// <summary>
/// A cell of a bubble grid: row 0 is the top row, col 0 the left column.
/// </summary>
public class Index
{
	public int row;
	public int col;

	public Index (int row, int col)
	{
		this.row = row;
		this.col = col;
	}
}

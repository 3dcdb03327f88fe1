using UnityEngine;

/// <summary>
/// The main board's grid, G.rows by G.cols, on the Controller. Counting, shaking and the colour
/// scans are MoveBubbleGrid's. Unlike the moving board's grid, a cell outside the grid reads as
/// empty and writing it does nothing, since the neighbour walks of BubbleManager step past the
/// edges unchecked.
/// </summary>
public class BubbleGrid : MoveBubbleGrid
{
	public new Bubble Get (Index index)
	{
		return Get (index.row, index.col);
	}

	public new Bubble Get (int row, int col)
	{
		if (row < 0 || row >= _rows || col < 0 || col >= _cols) {
			return null;
		}
		return boxGrid [row, col];
	}

	public new void Set (Index index, Bubble bubble)
	{
		Set (index.row, index.col, bubble);
	}

	public new void Set (int row, int col, Bubble bubble)
	{
		if (row < 0 || row >= _rows || col < 0 || col >= _cols) {
			return;
		}
		boxGrid [row, col] = bubble;
	}

	public new void Remove (Index index)
	{
		Set (index.row, index.col, null);
	}

	public void Remove (int row, int col)
	{
		Set (row, col, null);
	}

	/// <summary>
	/// Empties the grid for a new level: the bubbles still on it are destroyed.
	/// </summary>
	public void Reset ()
	{
		if (boxGrid != null) {
			foreach (Bubble bubble in boxGrid) {
				if (bubble != null) {
					Destroy (bubble.gameObject);
				}
			}
		}
		_rows = G.rows;
		_cols = G.cols;
		boxGrid = new Bubble[_rows, _cols];
	}
}

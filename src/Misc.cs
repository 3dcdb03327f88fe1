using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hex layout of the boards. Rows are sqrt(3)*r apart from the top edge down; odd rows are
/// shifted right by r and hold one cell fewer (G.radius, G.cols). The Rotal forms work on the
/// squares of a rotating board, whose world positions follow its rotation.
/// </summary>
public static class Misc
{
	public static Vector3 IndexToPosition (LBRect rect, Index index, float z = 0f)
	{
		float x = rect.left + G.radius + index.col * 2f * G.radius + (index.row % 2 != 0 ? G.radius : 0f);
		float y = rect.top - G.radius - Mathf.Sqrt (3f) * G.radius * index.row;
		return new Vector3 (x, y, z);
	}

	/// <summary>
	/// The cell whose band holds the position: the row of height sqrt(3)*r, counted from the top
	/// edge down, then the 2r wide column in that row, both kept inside the grid.
	/// </summary>
	public static Index PositionToIndex (LBRect rect, Vector3 position)
	{
		int r = (int)Math.Floor ((rect.top - position.y) / (Mathf.Sqrt (3f) * G.radius));
		r = r < 0 ? 0 : (r >= G.rows ? G.rows - 1 : r);
		float shift = r % 2 != 0 ? G.radius : 0f;
		int c = (int)Math.Floor ((position.x - rect.left - shift) / (2f * G.radius));
		int lastCol = r % 2 != 0 ? G.cols - 2 : G.cols - 1;
		c = c < 0 ? 0 : (c > lastCol ? lastCol : c);
		return new Index (r, c);
	}

	/// <summary>
	/// The six cells around index: left, right, the two above and the two below (col-1 and col on
	/// even rows, col and col+1 on odd rows). Cells outside the grid are included; callers check.
	/// </summary>
	public static Index[] GetNeighbours (Index index)
	{
		int r = index.row;
		int c = index.col;
		int d = r % 2 == 0 ? -1 : 0;
		return new Index[] {
			new Index (r, c - 1), new Index (r, c + 1),
			new Index (r - 1, c + d), new Index (r - 1, c + d + 1),
			new Index (r + 1, c + d), new Index (r + 1, c + d + 1)
		};
	}

	public static Vector3 IndexToRotalPosition (Index index, BubbleManager manager)
	{
		return manager.GetSquare (index.row, index.col).transform.position;
	}

	/// <summary>
	/// The free square of the rotating board nearest to position, among the cells around the
	/// bubble that was hit, or on the whole board if none of those is free.
	/// </summary>
	public static Index PositionToRotalIndex2 (Bubble hit, Vector3 position, BubbleManager manager)
	{
		return NearestFreeSquare (hit, position, G.rows, G.cols, manager.GetSquare, index => manager._grid.Get (index) == null);
	}

	public static Index PositionToRotalIndex3 (Bubble hit, Vector3 position, CreateMesh mesh)
	{
		return NearestFreeSquare (hit, position, G.moverows, G.movecols, mesh.GetSquare, index => mesh.boxGrid.Get (index) == null);
	}

	private static Index NearestFreeSquare (Bubble hit, Vector3 position, int rows, int cols, Func<int, int, GameObject> square, Func<Index, bool> free)
	{
		List<Index> cells = new List<Index> ();
		if (hit != null) {
			cells.AddRange (GetNeighbours (new Index (hit.row, hit.col)));
		}
		for (int pass = 0; pass < 2; pass++) {
			Index best = null;
			float bestDistance = 0f;
			foreach (Index index in cells) {
				// Odd rows have no square in the last column.
				if (index.row < 0 || index.row >= rows || index.col < 0 || index.col >= cols || (index.row % 2 != 0 && index.col == cols - 1) || !free (index)) {
					continue;
				}
				Vector3 p = square (index.row, index.col).transform.position;
				float distance = (p.x - position.x) * (p.x - position.x) + (p.y - position.y) * (p.y - position.y);
				if (best == null || distance < bestDistance) {
					best = index;
					bestDistance = distance;
				}
			}
			if (best != null) {
				return best;
			}
			cells.Clear ();
			for (int r = 0; r < rows; r++) {
				for (int c = 0; c < cols; c++) {
					cells.Add (new Index (r, c));
				}
			}
		}
		return new Index (0, 0);
	}
}

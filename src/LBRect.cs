/// <summary>
/// A rectangle given by its left-bottom corner and its size. top starts at bottom + height and can
/// be moved on its own (the board's top edge follows the rows in play); right stays left + width.
/// </summary>
public class LBRect
{
	public float left;
	public float bottom;
	public float width;
	public float height;
	public float top;

	public LBRect (float left, float bottom, float width, float height)
	{
		this.left = left;
		this.bottom = bottom;
		this.width = width;
		this.height = height;
		top = bottom + height;
	}

	public float right {
		get { return left + width; }
	}
}

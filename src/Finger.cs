/// <summary>
/// A touch point in screen coordinates.
/// </summary>
public class Finger
{
	public float x;
	public float y;
}

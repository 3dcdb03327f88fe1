using UnityEngine;

/// <summary>
/// Debug log helper. Calls are compiled only in files that define DEBUG_LEVEL_LOG.
/// </summary>
public static class D
{
	[System.Diagnostics.Conditional("DEBUG_LEVEL_LOG")]
	public static void log(string format, params object[] args)
	{
		// With no arguments the text is printed as it is, so braces in it need no escaping.
		if (args == null || args.Length == 0) {
			Debug.Log(format);
		} else {
			Debug.Log(string.Format(format, args));
		}
	}
}

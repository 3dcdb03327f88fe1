using System;

/// <summary>
/// Reads a text line by line; ReadLine returns null once the text is used up.
/// </summary>
public class FastStringReader : IDisposable
{
	private string _text;
	private int _pos;

	public FastStringReader(string text)
	{
		_text = text;
	}

	public string ReadLine()
	{
		if (_text == null || _pos >= _text.Length) {
			return null;
		}
		int end = _text.IndexOf('\n', _pos);
		if (end < 0) {
			end = _text.Length;
		}
		// A "\r\n" line end leaves no '\r' in the line.
		int len = end - _pos;
		if (len > 0 && _text[end - 1] == '\r') {
			len--;
		}
		string line = _text.Substring(_pos, len);
		_pos = end + 1;
		return line;
	}

	public void Dispose()
	{
		_text = null;
	}
}

using UnityEngine;

/// <summary>
/// Displays an animated number that scrolls to its target value.
/// </summary>

public class NumberChange : MonoBehaviour
{
	/// <summary>
	/// UILabel to modify the text property of.
	/// </summary>
	public UILabel text;
	private int number;
	private int last_number;
	private float timeUpdate;

	// Use this for initialization
	void Start () {
		number = 0;
		last_number = -1;
	}
	
	// Update is called once per frame
	void Update () {
		timeUpdate += Time.deltaTime;
		// The label updates at most every 0.2 s and is rewritten only when the value changes.
		// last_number starts at -1, so the first pass always writes.
		if (timeUpdate > 0.2f) {
			timeUpdate = 0f;

			switch (Commondata.current_game_type) {
			case GameType.Ordinary:
				// Game type 1 shows target minus elapsed, clamped at 0. Every other type shows the
				// shots left.
				number = Commondata.current_target_quantity - Commondata.current_game_time;
				if (number <= 0) {
					number = 0;
				}
				break;
			default:
				number = Commondata.current_bull_number;
				break;
			}


			if (last_number != number) {
				text.text = number.ToString ();
				last_number = number;
			}
		}
	}
}

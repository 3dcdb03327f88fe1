using UnityEngine;

/// <summary>
/// The score bar: its UIProgressBar shows current_Fraction out of max_Fraction.
/// </summary>
public class ProgressChange : MonoBehaviour {

	public void ChangeProgressBar () {
		float value = 0f;
		if (Commondata.max_Fraction > 0) {
			value = Mathf.Clamp (Commondata.current_Fraction / Commondata.max_Fraction, 0f, 1f);
		}
		GetComponent<UIProgressBar> ().value = value;
	}
}

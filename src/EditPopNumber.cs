/*
 * Flies a number label along `path` while it grows and then shrinks, and then changes the shared
 * bubble count according to the label's value. Start finds the BubbleManager on "Controller" and
 * starts the tweens. MoveTo runs for `time` seconds. ScaleTo grows the label for 0.6 s, and
 * scaleComplete shrinks it for the rest of `time`, so the move and the scaling end together. A
 * label of 3 gives time 1.0 and a 0.4 s shrink; any other value gives 0.8 and a 0.2 s shrink.
 * complete applies the change and destroys the label.
 */
using UnityEngine;

public class EditPopNumber : MonoBehaviour {

	public Transform[] path;
	private float time;
	private GameObject control;
	private BubbleManager bullmanager;

	// Use this for initialization
	void Start () {
		control = GameObject.Find ("Controller");
		bullmanager = control.GetComponent<BubbleManager> ();
		itweenMoveToLeft ();

	}
	
	// Update is called once per frame
	void Update () {

	}
	void OnDrawGizmos () {
		iTween.DrawPath (path);
	}

	void itweenMoveToLeft () {

		// int.Parse throws if the label text is not an integer, so the label must hold a number
		// before Start runs.
		if (int.Parse (gameObject.GetComponent<UILabel> ().text) == 3) {
			time = 1.0f;
		} else {
			time = 0.8f;
		}
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", time, "orienttopath", false, "looktime", 0.6f, "easetype", "easeInOutSine"));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3( 2.0f, 2.0f, 2.0f), "easetype", "easeInOutSine", "time", 0.6f,"oncomplete","scaleComplete"));
	}

	void scaleComplete () {
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3( 0.3f, 0.3f, 0.3f), "easetype", "easeInOutSine", "time", time-0.6f,"oncomplete","complete"));
	}

	void complete () {
		if (int.Parse (gameObject.GetComponent<UILabel> ().text) == 3) {
			Commondata.current_bull_number += 3;
			// The count is exactly 3 only when it was 0 before the add, so a shooter bubble is
			// loaded only when the count is refilled from empty and no shooter exists.
			if(Commondata.current_bull_number == 3 && bullmanager._shooter == null){
				bullmanager.LoadShooterBubble();
			}
		} else {
			// A label other than 3 takes 3 away, and the count is clamped so it never drops below
			// zero.
			Commondata.current_bull_number -= 3;
			if (Commondata.current_bull_number < 0) {
				Commondata.current_bull_number = 0;
			}
		}
		Destroy (this.gameObject);
	}


}

/*
 * Clamps the object's local y to the range -421 to 290 every frame, stopping the ScrollRect's
 * movement whenever the object is pushed past either limit.
 */
using UnityEngine;

public class PanelMoveControl : MonoBehaviour {
	private RectTransform trans;
	private UnityEngine.UI.ScrollRect rect;

	// Use this for initialization
	void Start () {
		rect = gameObject.GetComponent<UnityEngine.UI.ScrollRect> ();
	}
	
	// Update is called once per frame
	void Update () {
		MobileUpdate();
	}

	private void MobileUpdate(){
		if (gameObject.transform.localPosition.y > 290f) {
			// Zeroes the ScrollRect's velocity before snapping the object back to the limit.
			rect.StopMovement();
			gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x, 290f, gameObject.transform.localPosition.z);
		}
		if (gameObject.transform.localPosition.y < -421f) {
			rect.StopMovement();
			gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x, -421f, gameObject.transform.localPosition.z);
		}
	}

}

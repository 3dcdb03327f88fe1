/*
 * Shows a pulsing touch hint and lets a BubbleManager accept touches. Each frame, Update casts a
 * ray from the mouse through NguiCamera. If it hits a collider tagged "touchzone", it sets the
 * manager's isCanTouch. Update also flips the scale of the child objects that Start looks up, so
 * Start must run first.
 */
using UnityEngine;

public class guideAncion : MonoBehaviour {
		GameObject fingerTouch;
		GameObject panelBack;
		public GameObject controller;
		private BubbleManager manager;
		public GameObject touch_obj;
		public Camera NguiCamera;

		// Use this for initialization
		void Start () {
				fingerTouch = base.gameObject.transform.Find ("Sprite").gameObject;
				panelBack = base.gameObject.transform.Find ("PanelBack").gameObject;
				manager = controller.GetComponent<BubbleManager> ();
		}
	
		// Update is called once per frame
		float pulseTime;
		bool isSmall;

		void Update () {
				Ray ray = NguiCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit)) {
						Debug.DrawLine (ray.origin, hit.point);
						GameObject hitObject=hit.collider.gameObject;
						if (hitObject.tag == "touchzone") {
								// This class only ever sets the flag to true and never clears it.
								manager.isCanTouch=true;
						}
				}
				
				// Each size holds until the summed frame time passes 0.3 s. Then the timer resets
				// and the scale flips.
				if (pulseTime <= 0.3f) {
						pulseTime = pulseTime + Time.deltaTime;
				} else {
						pulseTime = 0;
						if (!isSmall) {
								fingerTouch.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
								panelBack.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
								isSmall = true;
						} else {
								fingerTouch.transform.localScale = new Vector3 (1f, 1f, 1f);
								panelBack.transform.localScale = new Vector3 (1f, 1f, 1f);
								isSmall = false;
						}
				}
		}
}

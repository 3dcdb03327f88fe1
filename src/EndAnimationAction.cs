/*
 * Finds the win panel and the background panel under "UI Root" in Start. showPanelWin turns both
 * on, and closeAnimationPanel hides this object only while its own Image is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndAnimationAction : MonoBehaviour {

	public GameObject childrenAnimation;//胜利拉玩

	private Image parentImage;

	GameObject canvas;
	GameObject planbg;
	GameObject planwin;

	// Use this for initialization
	void Start () {
		parentImage = this.GetComponent<Image> ();
		canvas = GameObject.Find ("UI Root");
		planbg = canvas.transform.Find("PanelBG").gameObject;
		planwin = canvas.transform.Find("Panelwin").gameObject;
	}
	
	public void showPanelWin () {
		planwin.SetActive(true);
		planbg.SetActive(true);
	}

	public void closeAnimationPanel() {
		if(parentImage.IsActive())
			this.gameObject.SetActive(false);
	}
}

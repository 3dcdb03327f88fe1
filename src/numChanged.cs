using UnityEngine;

/// <summary>
/// The target counter: its UILabel shows how much of the level target is done, as "done/target".
/// </summary>
public class numChanged : MonoBehaviour {

	public void ChangeNumLabel () {
		BubbleManager manager = GameObject.Find ("Controller").GetComponent<BubbleManager> ();
		GetComponent<UILabel> ().text = manager.Target_current_number + "/" + manager.Target_quantity;
	}
}

using UnityEngine;

/// <summary>
/// The start scene's play button: a click opens the main menu.
/// </summary>
public class StartPlayButton : MonoBehaviour {

	public void OnClick () {
		Application.LoadLevel ("MainMenuScene");
	}
}

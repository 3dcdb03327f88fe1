using UnityEngine;

/// <summary>
/// A dot of the aiming line: it takes the shooter's colour.
/// </summary>
public class qiuqiusprite : MonoBehaviour {

	//Color1..Color8对应的点
	public Sprite[] sprites;

	/// <summary>
	/// Shows the sprite of a plain colour; other types keep the current sprite.
	/// </summary>
	public void ChangegameSprite (Bubble.Type type) {
		int i = (int)type - 1;
		if (sprites != null && i >= 0 && i < sprites.Length) {
			GetComponent<SpriteRenderer> ().sprite = sprites [i];
		}
	}
}

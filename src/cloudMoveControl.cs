using UnityEngine;

/// <summary>
/// The cloud that covers a Color61..68 bubble. Each time a shot lands beside its bubble it hops
/// to another bubble while lives last; then it fades out and is gone.
/// </summary>
public class cloudMoveControl : MonoBehaviour {

	//还能移动的次数
	public int lives = 3;

	/// <summary>
	/// Destroys the cloud once the caller's one-second fade has run.
	/// </summary>
	public void DestroySelf () {
		Destroy (gameObject, 1f);
	}
}

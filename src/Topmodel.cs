/*
 * Removes its game object from the scene when it receives a complete message.
 */
using UnityEngine;

public class Topmodel : MonoBehaviour {
	
	
	void complete() {
		Destroy(gameObject);
	}
}

// The host's part of a scene's animation clip: Unity's Animator calls the clip's events on the
// object at their times each time the object is shown. Here the events are a list of
// (seconds, method) pairs, sent as messages from OnEnable on.
using System.Collections;
using UnityEngine;

public class ClipEvents : MonoBehaviour
{
	public float[] times = new float[0];
	public string[] events = new string[0];

	void OnEnable()
	{
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		float at = 0f;
		for (int i = 0; i < events.Length; i++) {
			yield return new WaitForSeconds(times[i] - at);
			at = times[i];
			SendMessage(events[i]);
		}
	}
}

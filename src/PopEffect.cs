using UnityEngine;

/// <summary>
/// After wart_time seconds, hands this object to the bullpath under "Createbull" with a count of 3.
/// </summary>
public class PopEffect : MonoBehaviour
{
	public float wart_time;
	public float add_time;
	private bool handedOff = false;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (handedOff) {
			return;
		}

		add_time += Time.deltaTime;

		if (add_time > wart_time) {
			// handedOff stays true from here on, so the handoff happens only once. add_time is public,
			// so any starting value counts toward the wait.
			handedOff = true;
		}

		if (handedOff) {
			GameObject createBull = GameObject.Find ("Createbull");
			GameObject beginPosition = createBull.transform.Find ("bullbeginPosition").gameObject;
			bullpath bullPath = beginPosition.GetComponent<bullpath> ();
			bullPath.itweenMove (gameObject, 3);
		}
	}
}

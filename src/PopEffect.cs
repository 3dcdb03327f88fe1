using UnityEngine;

/// <summary>
/// After wart_time seconds, hands this object to the bullpath under "Createbull" with a count of 3.
/// </summary>
public class PopEffect : MonoBehaviour
{
	public float wart_time;
	public float add_time;
	private bool can = false;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (can) {
			return;
		}

		add_time += Time.deltaTime;

		if (add_time > wart_time) {
			// can stays true from here on, so the handoff happens only once. add_time is public,
			// so any starting value counts toward the wait.
			can = true;
		}

		if (can) {
			GameObject create = GameObject.Find ("Createbull");
			GameObject path = create.transform.Find ("bullbeginPosition").gameObject;
			bullpath itween_obj = path.GetComponent<bullpath> ();
			itween_obj.itweenMove (gameObject, 3);
		}
	}
}

/*
 * On start, rotates its object to 40 degrees about z over two seconds with a quartic ease-in;
 * waitSeconds only feeds a coroutine that waits.
 */
using UnityEngine;
using System.Collections;

public class clockRotate : MonoBehaviour {
    public float waitSeconds;
    public float runSeconds;

	// Use this for initialization
	void Start () {
        iTween.RotateTo(gameObject, iTween.Hash("rotateto", new Vector3(0,0,40), "time", 2, "tweengroup", runSeconds/0.5, "orienttopath", false, "easetype", "easeInQuart"));
	}

	IEnumerator unActive(){
		yield return new WaitForSeconds(waitSeconds);
    
	}

}

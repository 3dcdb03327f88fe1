/*
 * Each frame sets the label to offer a Facebook login when logged out and a logout when logged in.
 */
using UnityEngine;
using Facebook;

public class FbLoginStatus : MonoBehaviour {
    public UILabel FbStatusText;


	// Update is called once per frame
	void Update () {
        if (!FB.IsLoggedIn)
        {
            FbStatusText.text = "Login FaceBook";
        }
        else
        {
            FbStatusText.text = "Logout FaceBook";
        }
	}
    
   
}

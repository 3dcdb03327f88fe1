/*
 * Every frame shows the friend rank panel while Facebook reports a login and hides it otherwise.
 */
using UnityEngine;
using Facebook;

public class FriendsRankStatus : MonoBehaviour {
    public GameObject FriendRankPanel;
    
    // Update is called once per frame
	void Update () {
        if (FB.IsLoggedIn)
        {
            FriendRankPanel.SetActive(true);    
        }
        else
        {
            FriendRankPanel.SetActive(false);    
        }
	}
}

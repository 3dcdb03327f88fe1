using UnityEngine;
using Facebook;
using Prime31;

/// <summary>
/// Starts the Facebook wrapper as soon as this object enters the scene.
/// </summary>
public class LoginOrLogout : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        FacebookMainWrapper.instance.initFacebook();
    }

}

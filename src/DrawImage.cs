using UnityEngine;
using SmartLocalization;
using Facebook;


/// <summary>
/// Shows the Facebook picture, or the Google Play icon, or the default texture.
/// </summary>
public class DrawImage : MonoBehaviour
{
    public UITexture rawPicTexture;
    bool PicRequested = false;
    Texture2D FBTexture;
    public Texture2D DogTexture;
    void Start()
    {

        rawPicTexture.mainTexture = DogTexture;
        if (WRPSampleListener.instance != null)
        {
            WRPSampleListener.instance.MyProfilePic = null;
        }
    }


    void Update()
    {

        // Asks for the picture once per login; PicRequested resets on logout so a new login asks
        // again.
        if (FB.IsLoggedIn&&!PicRequested)
        {
            FacebookMainWrapper.instance.getMyProfilePicture();
            PicRequested = true;
        }
        // While logged in, the Facebook picture wins over the Google Play icon once it has arrived.
        if (FB.IsLoggedIn && WRPSampleListener.instance.MyProfilePic != null)
        {
            rawPicTexture.mainTexture = WRPSampleListener.instance.MyProfilePic;
        }
        else if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.Instance.player;

            if (player.hasIconImage)
            {
                rawPicTexture.mainTexture = player.icon;
            }
            else
            {
                rawPicTexture.mainTexture = DogTexture;
            }
        }
        // A logout resets the picture whichever branch above ran.
        if (!FB.IsLoggedIn && PicRequested)
        {
            rawPicTexture.mainTexture = DogTexture;
            PicRequested = false;
        }

    }

}

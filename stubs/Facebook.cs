// Stand-in for the Facebook SDK and its wrapper plug-in (FB, FacebookMainWrapper,
// WRPSampleListener; namespaces Facebook, Prime31, SmartLocalization): not the real SDK; there is
// no network and no sign-in. Not logged in unless the host or a test sets FB.IsInitialized and
// FB.IsLoggedIn; friend data is whatever the host or a test puts into the WRPSampleListener
// component (the listener the real wrapper fills; the host adds it to an object). Each wrapper
// call prints one line "[Facebook] <call> ...".
using System;
using UnityEngine;

namespace Facebook { static class Namespace { } }
namespace Prime31 { static class Namespace { } }
namespace SmartLocalization { static class Namespace { } }

public static class FB
{
	public static bool IsInitialized { get; set; }
	public static bool IsLoggedIn { get; set; }
}

public class FacebookMainWrapper
{
	public static readonly FacebookMainWrapper instance = new FacebookMainWrapper();

	public void initFacebook()
	{
		Console.WriteLine("[Facebook] initFacebook");
	}

	// The picture "arrives" at once while logged in: a blank placeholder texture in the listener.
	public void getMyProfilePicture()
	{
		Console.WriteLine("[Facebook] getMyProfilePicture");
		WRPSampleListener l = WRPSampleListener.instance;
		if (FB.IsLoggedIn && l != null && l.MyProfilePic == null) l.MyProfilePic = new Texture2D(50, 50) { name = "MyProfilePic" };
	}

	public void openFriendsSelector(string title, string message, string to, string data, string excludeIds, string filters, int maxRecipients)
	{
		Console.WriteLine("[Facebook] openFriendsSelector " + title + ": " + message);
	}

	public void statusFeed(string to, string link, string picture, string name, string caption, string description, string source, string reference, string actionName, string actionLink)
	{
		Console.WriteLine("[Facebook] statusFeed " + name + ": " + description + " " + link);
	}

	public void submitScore(string score)
	{
		Console.WriteLine("[Facebook] submitScore " + score);
	}
}

public class WRPSampleListener : MonoBehaviour
{
	public static WRPSampleListener instance;

	public Texture2D MyProfilePic;
	public string Myid;
	public int[] FriendScore;            // level and star digits, e.g. 473: level 47, 3 stars
	public string[] FriendRankName, FriendRankId;
	public string[] MyFriendsId;
	public Texture2D[] MyFriendsPic;      // MyFriendsPic[j] is the picture of MyFriendsId[j]

	void Awake()
	{
		instance = this;
	}
}

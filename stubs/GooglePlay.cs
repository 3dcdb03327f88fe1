// Stand-in for the Google Play / Game Center services plug-in (GooglePlayConnection,
// GPConnectionState, SA_Singleton<T>, GooglePlayManager, GooglePlayerTemplate, GPAchievement,
// AndroidSocialGate, GoogleAnalytics, GameCenterManager): not the real services; there is no
// network and no sign-in. Disconnected unless the host or a test sets GooglePlayConnection.State.
// GooglePlayManager keeps what the game pushes (achievement steps, leaderboard scores) so a test can
// read it; each call, an unlock too, prints one line.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public static class GooglePlayConnection
{
	public static GPConnectionState State { get; set; }
}

// One component on its own object, made on first use and kept across scene loads.
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}

public class GooglePlayerTemplate
{
	public bool hasIconImage;
	public Texture2D icon;
}

public class GPAchievement
{
	public string Id;
	public int CurrentSteps, TotalSteps = 100;   // totals live in the Play console; 100 unless a test sets one
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public GooglePlayerTemplate player = new GooglePlayerTemplate();
	public Dictionary<string, GPAchievement> Achievements = new Dictionary<string, GPAchievement>();
	public Dictionary<string, long> Scores = new Dictionary<string, long>();

	public GPAchievement GetAchievement(string id)
	{
		GPAchievement a;
		if (!Achievements.TryGetValue(id, out a)) Achievements[id] = a = new GPAchievement { Id = id };
		return a;
	}

	// Steps go up to the given number (never down, never past the total).
	public void SetStepsImmediate(string id, int steps)
	{
		GPAchievement a = GetAchievement(id);
		a.CurrentSteps = Math.Min(Math.Max(a.CurrentSteps, steps), a.TotalSteps);
		Console.WriteLine("[GooglePlay] SetStepsImmediate " + id + " " + steps);
	}

	public void UnlockAchievementById(string id)
	{
		Console.WriteLine("[GooglePlay] UnlockAchievementById " + id);
	}

	public void SubmitScoreById(string id, long score)
	{
		Scores[id] = score;
		Console.WriteLine("[GooglePlay] SubmitScoreById " + id + " " + score);
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string subjectOrPackage)
	{
		Console.WriteLine("[Share] " + caption + ": " + message);
	}
}

public static class GoogleAnalytics
{
	public static void StartTracking() { Console.WriteLine("[GoogleAnalytics] StartTracking"); }
}

public static class GameCenterManager
{
	public static void SubmitAchievementNoCache(float percent, string achievementId)
	{
		Console.WriteLine("[GameCenter] SubmitAchievementNoCache " + achievementId + " " + percent);
	}
}


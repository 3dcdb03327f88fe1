// What every test shares: the game started as the start starts it (the example's scenes, the
// engine stand-in's frame loop), from an empty save and the statics as a fresh process has them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly Dictionary<FieldInfo, object> initial = new[] { typeof(Commondata), typeof(G), typeof(FB),
		typeof(GooglePlayConnection), typeof(GoogleMobileAd), typeof(WRPSampleListener) }
		.SelectMany(t => t.GetFields(Statics)).Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

	protected GameTest()
	{
		foreach (var kv in initial)
			kv.Key.SetValue(null, kv.Value is Array a ? a.Clone() : kv.Value);
		Host.RandomSeed = 1;
		Host.PrefsPath = null;
		Scenes.Register();
		Host.Reset();
	}

	/// <summary>Loads a scene at a level, as `dotnet run --project example -- scene level` does.</summary>
	protected static void Load(string scene, int level = 1)
	{
		Commondata.level_number = level;
		Host.LoadScene(scene);
		Host.Frames(3);
	}

	/// <summary>Starts a level and waits until the target panel has closed and the board is in place.</summary>
	protected static BubbleManager Play(int level)
	{
		Load("MainPlayScene", level);
		Host.Wait(6);
		return Manager;
	}

	protected static BubbleManager Manager { get { return GameObject.Find("Controller").GetComponent<BubbleManager>(); } }

	/// <summary>Runs start commands (wait, tap, click, key, collide, show) and returns what they printed.</summary>
	protected static string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Commands.Run));
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Host.Objects.First(o => o.name == name).GetComponent<T>();
	}

	protected static bool Active(string name)
	{
		return Host.Objects.Any(o => o.name == name && o.activeInHierarchy);
	}

	protected static void NoErrors()
	{
		Assert.Empty(Host.Errors);
	}
}

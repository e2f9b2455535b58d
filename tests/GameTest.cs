using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host on fresh PlayerPrefs in a temporary file, with the game's statics as a new process has them.
public abstract class GameTest : IDisposable
{
	static readonly List<KeyValuePair<FieldInfo, object>> statics = Snapshot();
	protected readonly string prefsPath = Path.GetTempFileName();
	// What a finished mission stores under its key.
	protected const int Finished = 0x1b;

	protected GameTest()
	{
		foreach (KeyValuePair<FieldInfo, object> s in statics)
			s.Key.SetValue(null, s.Value);
		// Every test plays the same worlds: the engine's Random and the world generator's own are seeded.
		UnityEngine.Random.InitState(1);
		typeof(WorldGenerator).GetField("random", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(1));
		Heyzap.HZIncentivizedAd.available.Clear();
		Heyzap.HZInterstitialAd.available.Clear();
		Host.Start(prefsPath);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		File.Delete(prefsPath);
	}

	static List<KeyValuePair<FieldInfo, object>> Snapshot()
	{
		List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type t in typeof(GameControl).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters)
				continue;
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		}
		return list;
	}

	protected static string Do(string command)
	{
		return Host.Do(command);
	}

	protected static void Wait(float seconds)
	{
		PlayerLoop.Run(seconds);
	}

	protected static T Find<T>(string path) where T : Component
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, path + " not found");
		return go.GetComponent<T>();
	}
}

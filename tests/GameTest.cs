using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a new run of the game from level 0, built as the start builds it, with what it prints captured.</summary>
public abstract class GameTest
{
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		UnityPlayer.Reset();
		typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		UnityPlayer.buildLevel = Levels.Build;
		Console.SetOut(output);
		Load(0);
	}

	/// <summary>What was printed since the last call.</summary>
	protected string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) UnityPlayer.Frame();
	}

	protected static void Load(int level)
	{
		UnityPlayer.LoadLevel(level);
		UnityPlayer.Frame();
	}

	/// <summary>A tap, then its frame, and one more when it loaded a level.</summary>
	protected static void Tap(string method, object arg = null)
	{
		int level = UnityPlayer.loadedLevel;
		UnityPlayer.Send(method, arg);
		UnityPlayer.Frame();
		if (UnityPlayer.loadedLevel != level) UnityPlayer.Frame();
	}

	protected static GameObject Find(string name) => UnityPlayer.objects.First(o => o.name == name);
	protected static bool Active(string name) => Find(name).activeInHierarchy;

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(((System.Numerics.Vector3)(expected - actual)).Length() < 0.01f, "expected " + expected + ", got " + actual);
	}
}

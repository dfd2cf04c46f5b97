using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from a fresh engine and drives the example's scene through its console, as a
/// player would.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest ()
	{
		Engine.Reset ();
	}

	protected static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Host.Run (line);
	}

	protected static T Get<T> (string path) where T : Component
	{
		return Host.Find (path).GetComponent<T> ();
	}

	protected static string Text (string path)
	{
		return Get<UILabel> (path).text;
	}

	/// <summary>
	/// What the lines print, as the stand-in prints what has no screen here.
	/// </summary>
	protected static string Output (params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter ();
		Console.SetOut (writer);
		try {
			Run (lines);
		} finally {
			Console.SetOut (console);
		}
		return writer.ToString ();
	}
}

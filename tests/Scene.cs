using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts as a new run, from an empty PlayerPrefs, loads a scene of the example and types
// its commands.
public abstract class Scene {
	StringWriter output = new StringWriter ();

	protected Scene ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Engine.running = true;
		Console.SetOut (output);
	}

	protected static void Do (params string[] commands)
	{
		foreach (string command in commands)
			Program.Command (command);
	}

	protected static bool Shown (string name) { return GameObject.Find (name) != null; }

	protected static string Text (string name) { return GameObject.Find (name).GetComponent<UnityEngine.UI.Text> ().text; }

	// What was printed since the last call.
	protected string Printed ()
	{
		string text = output.ToString ();
		output.GetStringBuilder ().Clear ();
		return text;
	}
}

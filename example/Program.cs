// The start: loads a scene (Splash unless named) and runs the frame loop on commands read from
// standard input, one a line, printing everything the scripts log. See README.md.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		if (WWW.root == null) WWW.root = FindFolder ("stubs/www");
		Scenes.Register ();
		Host.Load (args.Length > 0 ? args [0] : "Splash");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			Console.WriteLine ("> " + line.Trim ());
			Console.WriteLine (Run (word));
		}
	}

	/// <summary>One command; returns what it prints.</summary>
	public static string Run (string[] word)
	{
		switch (word [0]) {
		case "wait":
			Host.Wait (float.Parse (word [1]));
			return "";
		case "click":
			Input.Click (float.Parse (word [1]), float.Parse (word [2]));
			Host.Wait (2 * Host.FrameTime);
			return "";
		case "key":
			Input.PressKey (Enum.Parse<KeyCode> (word [1]));
			Host.Wait (2 * Host.FrameTime);
			return "";
		case "call":
			GameObject target = GameObject.Find (word [1]);
			if (!target) return "no active object " + word [1];
			object arg = word.Length > 3 ? (int.TryParse (word [3], out int n) ? n : word [3]) : null;
			target.SendMessage (word [2], arg, SendMessageOptions.RequireReceiver);
			return "";
		case "show":
			return Show (word [1]);
		case "pref":
			return PlayerPrefs.GetString (word [1]) != "" ? PlayerPrefs.GetString (word [1]) : PlayerPrefs.GetInt (word [1]) + "";
		case "scene":
			return Application.loadedLevelName;
		default:
			return "unknown command " + word [0];
		}
	}

	static string Show (string name)
	{
		GameObject g = Host.All.FirstOrDefault (o => o.name == name);
		if (!g) return "no object " + name;
		string shown = name + (g.activeInHierarchy ? " active" : " inactive") + " at " + g.transform.localPosition;
		if (g.GetComponent<Text> ()) shown += " text \"" + g.GetComponent<Text> ().text + "\"";
		if (g.GetComponent<Image> ()) shown += " image " + g.GetComponent<Image> ().sprite + " fill " + g.GetComponent<Image> ().fillAmount;
		if (g.GetComponent<GUITexture> ()) shown += " rect " + g.GetComponent<GUITexture> ().GetScreenRect ();
		if (g.GetComponent<Animator> ()) shown += " Index " + g.GetComponent<Animator> ().GetInteger ("Index");
		// A target's hit count, as the editor's debug inspector shows it.
		foreach (Component target in new Component[] { g.GetComponent<TargetController> (), g.GetComponent<TargetController2> () })
			if (target) shown += " hits " + target.GetType ().GetField ("hits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (target);
		return shown;
	}

	/// <summary>The folder of that name beside the program or in a folder above it.</summary>
	static string FindFolder (string name)
	{
		for (DirectoryInfo dir = new DirectoryInfo (AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists (Path.Combine (dir.FullName, name))) return Path.Combine (dir.FullName, name);
		return null;
	}
}

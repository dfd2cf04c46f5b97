using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity does for the game: loads a scene and feeds it a player's input
/// (NGUI's messages), runs frames, and shows what an object holds.
/// </summary>
public static class Host
{
	public const float Frame = 0.02f;
	static GameObject root;

	public static void Run (string line)
	{
		string[] w = line.Trim ().Split (' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0].StartsWith ("#"))
			return;
		switch (w [0]) {
		case "pref":
			if (w.Length == 2) {
				if (PlayerPrefs.HasKey (w [1]))
					Console.WriteLine (Saved (w [1]));
				break;
			}
			string value = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries) [2];
			if (int.TryParse (value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
				PlayerPrefs.SetInt (w [1], i);
			else if (float.TryParse (value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
				PlayerPrefs.SetFloat (w [1], f);
			else
				PlayerPrefs.SetString (w [1], value);
			break;
		case "load":
			Load (w [1]);
			break;
		case "send":
			object[] values = w.Length > 3 ? w [3].Split (' ').Select (Parse).ToArray () : new object[0];
			if (values.Length > 1)
				Call (Find (w [1]), w [2], values);
			else
				Find (w [1]).SendMessage (w [2], values.FirstOrDefault ());
			break;
		case "move":
			float[] xyz = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries).Skip (2).Select (v => float.Parse (v, CultureInfo.InvariantCulture)).ToArray ();
			Find (w [1]).transform.position = new Vector3 (xyz [0], xyz [1], xyz [2]);
			break;
		case "activate":
			Find (w [1]).SetActive (w [2] == "on");
			break;
		case "wait":
			Wait (float.Parse (w [1], CultureInfo.InvariantCulture));
			break;
		case "show":
			Console.WriteLine (Show (Find (w [1])));
			break;
		default:
			Console.WriteLine ("unknown command: " + w [0]);
			break;
		}
	}

	/// <summary>
	/// Unloads the scene there is, as a scene change does, then builds the new one under an inactive
	/// root, wakes it and runs one frame.
	/// </summary>
	public static void Load (string scene)
	{
		Engine.Unload ();
		root = scene == "battle" ? BattleScene.Build () : MenuScene.Build ();
		root.SetActive (true);
		Engine.Step (Frame);
	}

	public static void Wait (float seconds)
	{
		for (int n = Mathf.RoundToInt (seconds / Frame); n > 0; n--)
			Engine.Step (Frame);
	}

	/// <summary>
	/// A path runs from the scene's root: "Menu/Shop/List/hp_potion".
	/// </summary>
	public static GameObject Find (string path)
	{
		string[] parts = path.Split ('/', 2);
		if (root == null || parts [0] != root.name)
			throw new ArgumentException ("no object at " + path);
		Transform t = parts.Length == 1 ? root.transform : root.transform.Find (parts [1]);
		if (t == null)
			throw new ArgumentException ("no object at " + path);
		return t.gameObject;
	}

	/// <summary>
	/// A call with several values, as another script makes it: SendMessage carries only one.
	/// </summary>
	static void Call (GameObject go, string method, object[] values)
	{
		foreach (Component c in go.GetComponents<Component> ()) {
			MethodInfo m = c.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m != null)
				m.Invoke (c, BindingFlags.DoNotWrapExceptions, null, values, null);
		}
	}

	/// <summary>
	/// The saved value as it was set: a string, an int or a float.
	/// </summary>
	static string Saved (string key)
	{
		if (PlayerPrefs.GetInt (key, 0) == PlayerPrefs.GetInt (key, 1))
			return PlayerPrefs.GetInt (key).ToString (CultureInfo.InvariantCulture);
		return PlayerPrefs.GetString (key, null) ?? PlayerPrefs.GetFloat (key).ToString (CultureInfo.InvariantCulture);
	}

	static object Parse (string v)
	{
		if (v == "true" || v == "false")
			return v == "true";
		if (int.TryParse (v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
			return i;
		if (float.TryParse (v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			return f;
		return v;
	}

	/// <summary>
	/// The object's active state, position and facing, then each component's public fields.
	/// </summary>
	public static string Show (GameObject go)
	{
		string s = go.name + " active=" + go.activeSelf + " position=" + go.transform.position + " forward=" + go.transform.forward + " scale=" + go.transform.localScale;
		foreach (Component c in go.GetComponents<Component> ()) {
			if (c is Transform)
				continue;
			s += "\n  " + c.GetType ().Name + ":";
			foreach (MemberInfo m in c.GetType ().GetMembers (BindingFlags.Public | BindingFlags.Instance)) {
				if (m.DeclaringType.Namespace == "UnityEngine")
					continue;
				if (m is FieldInfo fi)
					s += " " + m.Name + "=" + Text (fi.GetValue (c));
				else if (m is PropertyInfo p && p.CanRead && p.GetIndexParameters ().Length == 0)
					s += " " + m.Name + "=" + Text (p.GetValue (c));
			}
		}
		return s;
	}

	static string Text (object v)
	{
		if (v is UnityEngine.Object o)
			return o == null ? "null" : o.name;
		if (v is string str)
			return "\"" + str + "\"";
		if (v is IEnumerable list)
			return "[" + string.Join (", ", list.Cast<object> ().Select (Text)) + "]";
		if (v is IFormattable f)
			return f.ToString (null, CultureInfo.InvariantCulture);
		if (v is bool b)
			return b.ToString ();
		if (v != null && Attribute.IsDefined (v.GetType (), typeof (SerializableAttribute)))
			return "{" + string.Join (", ", v.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Select (fi => fi.Name + "=" + Text (fi.GetValue (v)))) + "}";
		return v == null ? "null" : v.ToString ();
	}
}

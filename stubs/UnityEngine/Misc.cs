// Stand-in for the Unity engine: PlayerPrefs in memory, JsonUtility, Application, SceneManager, LayerMask, Physics and HideInInspector.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			return prefs.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}

		/// <summary>
		/// A key set as an int reads as that number.
		/// </summary>
		public static float GetFloat (string key, float defaultValue = 0f)
		{
			if (!prefs.TryGetValue (key, out object v))
				return defaultValue;
			return v is float f ? f : v is int i ? i : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return prefs.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteKey (string key) { prefs.Remove (key); }
		public static void DeleteAll () { prefs.Clear (); }
	}

	/// <summary>
	/// Public fields (and properties) through System.Text.Json; enums as numbers.
	/// </summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson (object obj) { return JsonSerializer.Serialize (obj, obj.GetType (), options); }

		public static T FromJson<T> (string json) { return JsonSerializer.Deserialize<T> (json, options); }
	}

	/// <summary>
	/// There is no browser here: the URL is printed.
	/// </summary>
	public static class Application
	{
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL " + url); }
	}

	/// <summary>
	/// Unity's built-in layers by name; any other name gets the next free layer from 8 on its first use.
	/// </summary>
	public struct LayerMask
	{
		static readonly Dictionary<string, int> custom = new Dictionary<string, int> ();

		public int value;

		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }

		public static int NameToLayer (string layerName)
		{
			switch (layerName) {
			case "Default": return 0;
			case "TransparentFX": return 1;
			case "Ignore Raycast": return 2;
			case "Water": return 4;
			case "UI": return 5;
			}
			if (!custom.TryGetValue (layerName, out int layer))
				custom[layerName] = layer = 8 + custom.Count;
			return layer;
		}

		internal static void ResetNames () { custom.Clear (); }
	}

	public static class Physics
	{
		/// <summary>
		/// Enabled colliders of active objects whose layer is in the mask and whose position lies within radius.
		/// </summary>
		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask)
		{
			List<Collider> hits = new List<Collider> ();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0 && Vector3.Distance (go.transform.position, position) <= radius)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled)
							hits.Add (col);
			return hits.ToArray ();
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// There is no other scene here: the name is printed.
	/// </summary>
	public static class SceneManager
	{
		public static void LoadScene (string sceneName) { System.Console.WriteLine ("LoadScene " + sceneName); }
	}
}

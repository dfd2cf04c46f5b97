// Replacement for the Anti-Cheat Toolkit's ObscuredTypes: a plain int and prefs kept in PlayerPrefs, no obscuring.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int value;

		public static implicit operator int (ObscuredInt o) { return o.value; }
		public static implicit operator ObscuredInt (int value) { return new ObscuredInt { value = value }; }
		public static ObscuredInt operator ++ (ObscuredInt o) { return o.value + 1; }
		public static ObscuredInt operator -- (ObscuredInt o) { return o.value - 1; }

		public override string ToString () { return value.ToString (); }
	}

	public static class ObscuredPrefs
	{
		/// <summary>
		/// Values sit in PlayerPrefs unencrypted, unlike the real toolkit, so tests can read them
		/// with PlayerPrefs directly.
		/// </summary>
		public static int GetInt (string key, int defaultValue = 0) { return PlayerPrefs.GetInt (key, defaultValue); }
		public static void SetInt (string key, int value) { PlayerPrefs.SetInt (key, value); }
		public static bool HasKey (string key) { return PlayerPrefs.HasKey (key); }
		public static void DeleteKey (string key) { PlayerPrefs.DeleteKey (key); }
	}
}

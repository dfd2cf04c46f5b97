// Stand-in for the Unity engine: Vector3, a Quaternion that carries only a facing direction, and Mathf.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 diff = target - current;
			float dist = diff.magnitude;
			if (dist <= maxDistanceDelta || dist == 0f)
				return target;
			return current + diff / dist * maxDistanceDelta;
		}

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>
	/// Only the facing direction; a default (zero) one faces forward like identity.
	/// </summary>
	public struct Quaternion
	{
		Vector3 direction;

		internal Vector3 forward { get { return direction.magnitude == 0f ? Vector3.forward : direction; } }

		public static Quaternion identity { get { return new Quaternion { direction = Vector3.forward }; } }

		/// <summary>
		/// A zero vector normalizes to zero, which forward then reads as Vector3.forward, so the
		/// result faces like identity; Unity also returns identity there but logs a message. No up
		/// vector or roll is kept here, unlike Unity's full rotation.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward) { return new Quaternion { direction = forward.normalized }; }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int FloorToInt (float f) { return (int)Math.Floor (f); }

		/// <summary>
		/// Halves go to the even number, as in Unity.
		/// </summary>
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
	}
}

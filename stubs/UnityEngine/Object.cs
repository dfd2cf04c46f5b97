// Stand-in for the Unity engine: the base of every engine object, with Unity's null semantics, Instantiate and Destroy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// As in Unity, a destroyed object equals null.
		/// </summary>
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object exists) { return exists != null; }

		public override bool Equals (object other) { return base.Equals (other); }

		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Clones the object of a GameObject or component with its children and components (fields copied as
		/// they are), at the root, then wakes it when the original is active. A component original returns
		/// the matching component of the clone.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Component, Component> map = new Dictionary<Component, Component> ();
			GameObject clone = Clone (source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.rotation = rotation;
			if (clone.activeSelf)
				Engine.Activate (clone);
			return original is GameObject ? clone : map[(Component)original];
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Component, Component> map)
		{
			GameObject clone = new GameObject (source.name);
			clone.active = source.activeSelf;
			clone.layer = source.layer;
			clone.tag = source.tag;
			Transform t = clone.transform, s = source.transform;
			t.parentTransform = parent;
			if (parent is not null)
				parent.children.Add (t);
			t.localPosition = s.localPosition;
			t.localScale = s.localScale;
			t.rotation = s.rotation;
			map[s] = t;
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component copy = (Component)c.MemberwiseClone ();
				copy.gameObject = clone;
				copy.Cloned ();
				clone.components.Add (copy);
				map[c] = copy;
			}
			foreach (Transform child in s.children)
				Clone (child.gameObject, t, map);
			return clone;
		}

		/// <summary>
		/// At the end of the frame, or t seconds later. A GameObject goes with its children and components.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f)
		{
			if (obj)
				Engine.destroys.Add (new Engine.Scheduled { owner = obj, due = Time.time + t });
		}

		/// <summary>
		/// Nothing to do: no scene is unloaded here.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { }
	}
}

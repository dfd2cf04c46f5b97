// Stand-in for the Unity engine: Transform, the position and hierarchy of a GameObject (no rotation or scale applied to children).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// Setting it keeps localPosition and puts the child last in the new parent's list; null makes a root.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				bool was = gameObject.activeInHierarchy;
				if (parentTransform is not null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value is not null)
					value.children.Add (this);
				Engine.Changed (gameObject, was);
			}
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Vector3 forward { get { return rotation.forward; } }

		/// <summary>
		/// Follows an "a/b" path over direct children by name, inactive ones too; null when missing.
		/// </summary>
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.Find (c => c.gameObject.name == part);
				if (t is null)
					return null;
			}
			return t;
		}

		public void LookAt (Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation (worldPosition - position);
		}
	}
}

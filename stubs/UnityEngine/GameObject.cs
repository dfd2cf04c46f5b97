// Stand-in for the Unity engine: GameObject, Component, Behaviour and the scripts' base MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;
		public int layer;
		public string tag = "Untagged";

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			Engine.Changed (this, was);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				Engine.Wake (mb);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default (T);
		}

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		/// <summary>
		/// Calls the method (any access) on each MonoBehaviour of an active object, with value when it takes
		/// one parameter. Prints a line when none has it.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray ())
					if (c is MonoBehaviour && !c.destroyed && Engine.Call (c, methodName, value))
						received = true;
			if (!received)
				Console.WriteLine ("SendMessage " + methodName + " has no receiver");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		public bool CompareTag (string tag) { return gameObject.tag == tag; }

		/// <summary>
		/// Called on a fresh clone made by Instantiate, to unshare state that MemberwiseClone shares.
		/// </summary>
		internal virtual void Cloned () { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		internal override void Cloned ()
		{
			awoken = live = started = false;
		}

		/// <summary>
		/// Runs the routine to its first yield at once.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add (c);
			c.Advance ();
			return c;
		}

		public void StopCoroutine (Coroutine routine) { routine.done = true; }

		public void Invoke (string methodName, float time)
		{
			Engine.Schedule (this, time, () => Engine.Call (this, methodName, null));
		}

		public void CancelInvoke ()
		{
			foreach (Engine.Scheduled s in Engine.scheduled)
				if (s.owner == this)
					s.cancelled = true;
			Engine.scheduled.RemoveAll (s => s.cancelled);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int yieldFrame;
		internal float resumeAt;

		/// <summary>
		/// Runs to the next yield and notes what it waits for: null (or anything else) the next frame,
		/// WaitForSeconds a time, WaitForEndOfFrame the end-of-frame phase.
		/// </summary>
		internal void Advance ()
		{
			if (!routine.MoveNext ()) {
				done = true;
				return;
			}
			yieldFrame = Engine.frame;
			WaitForSeconds w = routine.Current as WaitForSeconds;
			resumeAt = w == null ? 0f : Time.time + w.seconds;
			endOfFrame = routine.Current is WaitForEndOfFrame;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }
}

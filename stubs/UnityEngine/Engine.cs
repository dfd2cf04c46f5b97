// Stand-in for the Unity engine: the frame loop that Unity runs itself (lifecycle calls, invokes, coroutines, destroys), and Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Engine
	{
		internal class Scheduled
		{
			internal Object owner;
			internal float due;
			internal Action action;
			internal bool cancelled;
		}

		/// <summary>
		/// Float time sums drift; a due time this close counts as reached.
		/// </summary>
		const float Epsilon = 1e-4f;

		internal static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> woken = new List<MonoBehaviour> ();
		internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour> ();
		internal static readonly List<Scheduled> scheduled = new List<Scheduled> ();
		internal static readonly List<Scheduled> destroys = new List<Scheduled> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>
		/// One frame: time, pending Starts, Updates, due Invokes, coroutines whose wait is over, end-of-frame
		/// coroutines, due Destroys.
		/// </summary>
		public static void Step (float deltaTime)
		{
			frame++;
			Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
			Time.time += deltaTime;

			MonoBehaviour[] starts = pendingStarts.ToArray ();
			pendingStarts.Clear ();
			foreach (MonoBehaviour mb in starts) {
				if (mb.destroyed)
					continue;
				if (!mb.enabled || !mb.gameObject.activeInHierarchy) {
					pendingStarts.Add (mb);
					continue;
				}
				mb.started = true;
				Call (mb, "Start", null);
			}

			foreach (MonoBehaviour mb in woken.ToArray ())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
					Call (mb, "Update", null);

			List<Scheduled> due = scheduled.Where (s => s.due <= Time.time + Epsilon).OrderBy (s => s.due).ToList ();
			scheduled.RemoveAll (due.Contains);
			foreach (Scheduled s in due)
				if (!s.cancelled && !s.owner.destroyed)
					s.action ();

			foreach (Coroutine c in coroutines.ToArray ())
				if (!c.done && !c.endOfFrame && frame > c.yieldFrame && c.resumeAt <= Time.time + Epsilon)
					Resume (c);
			foreach (Coroutine c in coroutines.ToArray ())
				if (!c.done && c.endOfFrame)
					Resume (c);
			coroutines.RemoveAll (c => c.done);

			due = destroys.Where (s => s.due <= Time.time + Epsilon).ToList ();
			destroys.RemoveAll (due.Contains);
			foreach (Scheduled s in due)
				DestroyNow (s.owner);
		}

		/// <summary>
		/// A scene change: destroys every object at once and clears all pending work.
		/// </summary>
		public static void Unload ()
		{
			foreach (GameObject go in objects.ToArray ())
				DestroyNow (go);
			objects.Clear ();
			woken.Clear ();
			pendingStarts.Clear ();
			scheduled.Clear ();
			destroys.Clear ();
			coroutines.Clear ();
		}

		/// <summary>
		/// Unload, then clears the frame count, time, PlayerPrefs and the custom layer names.
		/// </summary>
		public static void Reset ()
		{
			Unload ();
			frame = 0;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			PlayerPrefs.DeleteAll ();
			LayerMask.ResetNames ();
		}

		static void Resume (Coroutine c)
		{
			if (c.owner.destroyed)
				c.done = true;
			else
				c.Advance ();
		}

		internal static void Schedule (Object owner, float delay, Action action)
		{
			scheduled.Add (new Scheduled { owner = owner, due = Time.time + delay, action = action });
		}

		/// <summary>
		/// After an object's activeSelf or parent changed: wakes or puts to sleep what changed state.
		/// </summary>
		internal static void Changed (GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (!was && now)
				Activate (go);
			else if (was && !now)
				Deactivate (go);
		}

		/// <summary>
		/// Wakes an object that is active in the hierarchy: its scripts in order, then its active children.
		/// </summary>
		internal static void Activate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
					Wake (mb);
			foreach (Transform t in go.transform.children.ToArray ())
				if (t.gameObject.activeInHierarchy)
					Activate (t.gameObject);
		}

		/// <summary>
		/// Awake the first time, then OnEnable when it is not yet enabled; Start waits for the next Step.
		/// </summary>
		internal static void Wake (MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				woken.Add (mb);
				pendingStarts.Add (mb);
				Call (mb, "Awake", null);
			}
			if (!mb.live && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				mb.live = true;
				Call (mb, "OnEnable", null);
			}
		}

		/// <summary>
		/// As in Unity, a deactivated object's coroutines stop.
		/// </summary>
		static void Deactivate (GameObject go)
		{
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb) {
					mb.live = false;
					foreach (Coroutine co in coroutines)
						if (co.owner == mb)
							co.done = true;
				}
			foreach (Transform t in go.transform.children)
				Deactivate (t.gameObject);
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			if (obj is GameObject go) {
				foreach (Component c in go.components)
					Unregister (c);
				foreach (Transform t in go.transform.children.ToArray ())
					DestroyNow (t.gameObject);
				go.transform.parentTransform?.children.Remove (go.transform);
				objects.Remove (go);
			} else if (obj is Component comp) {
				Unregister (comp);
				comp.gameObject.components.Remove (comp);
			}
		}

		static void Unregister (Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) {
				woken.Remove (mb);
				pendingStarts.Remove (mb);
				foreach (Coroutine co in coroutines)
					if (co.owner == mb)
						co.done = true;
			}
		}

		/// <summary>
		/// Calls the named method (any access, on the type or its bases, taking at most one parameter) on the
		/// target; false when there is none. value is converted to the parameter's type when needed.
		/// </summary>
		internal static bool Call (object target, string name, object value)
		{
			Type type = target.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null)
				return false;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters ();
			if (ps.Length == 1) {
				Type p = ps[0].ParameterType;
				args = new[] { value == null || p.IsInstanceOfType (value) ? value : Convert.ChangeType (value, p) };
			}
			m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}
}

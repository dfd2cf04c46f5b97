// Stand-in for the Unity engine: Animator (with scene-set animation events), ParticleSystem, AudioSource, AudioClip and Collider.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps its floats and the last trigger. A clip's animation events are scene data: AddEvent registers one,
	/// and SetTrigger sends its message to this object that many seconds later.
	/// </summary>
	public class Animator : Behaviour
	{
		Dictionary<string, float> floats = new Dictionary<string, float> ();
		List<(string trigger, float time, string functionName)> events = new List<(string, float, string)> ();
		public string lastTrigger;

		internal override void Cloned ()
		{
			floats = new Dictionary<string, float> (floats);
			events = new List<(string, float, string)> (events);
		}

		public void SetFloat (string name, float value) { floats[name] = value; }

		public float GetFloat (string name) { return floats.TryGetValue (name, out float v) ? v : 0f; }

		public void SetTrigger (string name)
		{
			lastTrigger = name;
			foreach (var e in events)
				if (e.trigger == name)
					Engine.Schedule (this, e.time, () => gameObject.SendMessage (e.functionName));
		}

		public void AddEvent (string trigger, float time, string functionName) { events.Add ((trigger, time, functionName)); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play () { isPlaying = true; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip lastClip;

		public void PlayOneShot (AudioClip clip) { lastClip = clip; }
	}

	public class AudioClip : Object { }

	public class Collider : Behaviour { }
}

// Replacement for EZ Pooling: a pool per prefab that reuses despawned (inactive) instances.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
	public static class EZ_PoolManager
	{
		static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>> ();

		/// <summary>
		/// Reuses a despawned instance of the prefab, else instantiates one; returns it active at the given place.
		/// </summary>
		public static Transform Spawn (Transform prefab, Vector3 position, Quaternion rotation)
		{
			if (!pools.TryGetValue (prefab, out List<Transform> pool))
				pools[prefab] = pool = new List<Transform> ();
			pool.RemoveAll (t => t == null);
			Transform instance = pool.Find (t => !t.gameObject.activeSelf);
			if (instance == null) {
				instance = (Transform)Object.Instantiate (prefab, position, rotation);
				pool.Add (instance);
			}
			instance.position = position;
			instance.rotation = rotation;
			instance.gameObject.SetActive (true);
			return instance;
		}

		public static void Despawn (Transform instance)
		{
			instance.gameObject.SetActive (false);
		}
	}
}

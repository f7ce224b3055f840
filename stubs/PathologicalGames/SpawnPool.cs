// Replaces PoolManager's SpawnPool with the members the scripts call: the scene lists the prefabs
// it can spawn by name; instances are reused once inactive.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public List<Transform> prefabs = new List<Transform>();
		readonly Dictionary<Transform, List<Transform>> _instances = new Dictionary<Transform, List<Transform>>();

		public Transform Spawn(string prefabName, Vector3 position) { return Spawn(prefabName, position, Quaternion.identity); }
		public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation) { return Spawn(prefabName, position, rotation, null); }

		public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Spawn(prefabs.First(p => p.name == prefabName), position, rotation, parent);
		}

		/// <summary>Reuses an inactive instance or makes one, places it under parent (else the pool), activates it and broadcasts OnSpawned.</summary>
		public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
		{
			List<Transform> instances;
			if (!_instances.TryGetValue(prefab, out instances)) _instances[prefab] = instances = new List<Transform>();
			Transform instance = instances.FirstOrDefault(t => t && !t.gameObject.activeSelf);
			if (instance == null)
			{
				instance = ((GameObject)Instantiate(prefab.gameObject, position, rotation)).transform;
				instances.Add(instance);
			}
			instance.parent = parent ?? transform;
			instance.position = position;
			instance.rotation = rotation;
			instance.gameObject.SetActive(true);
			instance.gameObject.BroadcastMessage("OnSpawned");
			return instance;
		}

		public void Despawn(Transform instance) { instance.gameObject.SetActive(false); }
		public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }
		public bool IsSpawned(Transform instance) { return instance.gameObject.activeSelf; }

		IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}
	}
}

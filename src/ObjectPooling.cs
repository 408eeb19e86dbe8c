using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the copies of each pooled prefab (the power-ups) and hands an inactive one out again
/// instead of instantiating a new one.
/// </summary>
public static class ObjectPooling {

	private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> pool;
		if(!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}
		// Copies destroyed elsewhere (e.g. by a scene change) are dropped from the pool.
		pool.RemoveAll(obj => obj == null);
		for(int i = 0; i < pool.Count; i++)
		{
			if(!pool[i].activeSelf)
			{
				pool[i].transform.position = position;
				pool[i].transform.rotation = rotation;
				pool[i].SetActive(true);
				return pool[i];
			}
		}
		GameObject copy = (GameObject)Object.Instantiate(prefab, position, rotation);
		pool.Add(copy);
		return copy;
	}

	/// <summary>
	/// Deactivates the object so the next Spawn of its prefab can reuse it.
	/// </summary>
	public static void Despawn(GameObject obj)
	{
		if(obj)
			obj.SetActive(false);
	}
}

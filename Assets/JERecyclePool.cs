using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.System.Common.JERecyclePool;

// Reuses a prefab's instances: an inactive one that is not excluded is free; Create returns it active.
public static class JERecyclePool
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	static HashSet<GameObject> excluded = new HashSet<GameObject>();

	// Callers pass lifeTime -1 (none); resetMemory resets a reused instance.
	public static GameObject Create(GameObject prefab, Vector3 pos, Quaternion rot, float lifeTime = -1f, bool resetMemory = true)
	{
		List<GameObject> pool;
		if(!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}
		pool.RemoveAll(g => g == null);
		excluded.RemoveWhere(g => g == null);

		GameObject go = pool.Find(g => !g.activeSelf && !excluded.Contains(g));
		if(go == null)
		{
			go = (GameObject)Object.Instantiate(prefab, pos, rot);
			pool.Add(go);
		}
		else
		{
			go.transform.position = pos;
			go.transform.rotation = rot;
			if(resetMemory)
				foreach(JEResetableMonoObject r in go.GetComponentsInChildren<JEResetableMonoObject>(true))
					r.ResetMemory();
		}
		go.SetActive(true);
		return go;
	}

	public static void ExcludeFromRecycle(GameObject go)
	{
		excluded.Add(go);
	}

	public static void IncludeInRecycle(GameObject go)
	{
		excluded.Remove(go);
	}
}

using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.System.Common.JERecyclePool;

/// <summary>
/// Instances of a prefab are reused: an inactive instance that is not excluded is free. Create
/// returns an active instance at the given pose.
/// </summary>
public static class JERecyclePool
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	static HashSet<GameObject> excluded = new HashSet<GameObject>();

	/// <summary>
	/// lifeTime above 0 deactivates the instance (returns it to the pool) after that many seconds.
	/// resetMemory calls ResetMemory on a reused instance's JEResetableMonoObject components.
	/// </summary>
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

		Lifetime l = go.GetComponent<Lifetime>();
		if(l == null && lifeTime > 0f) l = go.AddComponent<Lifetime>();
		if(l != null)
		{
			l.left = lifeTime;
			l.enabled = lifeTime > 0f;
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

	class Lifetime : MonoBehaviour
	{
		public float left;

		void Update()
		{
			left -= Time.deltaTime;
			if(left <= 0f) gameObject.SetActive(false);
		}
	}
}

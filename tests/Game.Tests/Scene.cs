using UnityEngine;
using UnityEngine.StandIn;

// Builds test scenes in code, as the example does; each test starts from an empty scene.
public abstract class Scene
{
	protected Scene()
	{
		Host.Reset();
	}

	protected static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// A component on an inactive object, so its fields are set before Awake/OnEnable, as the inspector does.
	protected static T Off<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// An inactive reaction object: active once triggered, inactive once reset.
	protected static OnTriggerInteraction Reaction(string name)
	{
		return Off<OnTriggerInteraction>(name);
	}

	protected static void Frames(int count, float dt = 0.02f)
	{
		for (int i = 0; i < count; i++) Host.Frame(dt);
	}
}

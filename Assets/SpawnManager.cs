/*
 * Holds a static alive-zombie count and a maximum shared by all instances. OnEnable resets the
 * count, and both OnEnable and Start copy the inspector maximum into maxAlive.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour {
	public static int maxAlive = 0;
	public int maxAliveGlobally;
	private static int _aliveZombies;
	
	public static int aliveZombies {
		get {
			return _aliveZombies;
		}
		// Negative counts log an error and are clamped to zero.
		set {
			_aliveZombies = value;
			if (_aliveZombies < 0 ) {
				Debug.LogError("There are now less that zero zombies alive! This is an issue!");
				_aliveZombies = 0;
			}
		}
	}

	void OnEnable()
	{
		aliveZombies = 0;
		maxAlive = maxAliveGlobally;
	}
	

	void Start () {
		maxAlive = maxAliveGlobally;
	}
}

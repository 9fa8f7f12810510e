using UnityEngine;

public class MissileTurret : MonoBehaviour 
{	
	public GameObject missile;				// our missile
	public GameObject muzzleEffect;			// our muzzle flash effect
	
	private Transform myTarget;				// our current target
	
	public float reloadTime = 1.1f;			// time between each shot
	public float turnSpeed = 1.1f;			// rotation speed of our turret
	public float firePauseTime = 0.25f;		// time from locking onto our target and firing our turret
	
	public Transform[] muzzlePositions;		// our fire positions
	public Transform pivot_Tilt;			// turret tilt pivotion point
	public Transform pivot_Pan;				// turret pivotion point
	
	private Transform aim_Pan;				// turret pan axis
	private Transform aim_Tilt;				// tilt pan axis
	
	private float nextFireTime;				// used to store the exact time we should next fire
	
	public float spreadAmount = 0.001f;		// missile spread amount
	
	public string TriggerOnTag = "Enemy";	// our 'enemy' tag name
	
	// Use this for initialization
	void Start ()
	{
		// Helper transforms work out the target rotations without moving the turret. They are
		// created once, in Start.
		aim_Pan = new GameObject().transform;
		aim_Tilt = new GameObject().transform;
		aim_Pan.position = gameObject.transform.position;
		aim_Pan.rotation = gameObject.transform.rotation;
		aim_Tilt.position = gameObject.transform.position;
		aim_Tilt.rotation = gameObject.transform.rotation;
	}

	void OnDestroy()
	{
		if(aim_Pan != null)
			Destroy(aim_Pan.gameObject);
		if(aim_Tilt != null)
			Destroy(aim_Tilt.gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(myTarget == null)
		{
			return;
		}
		
		aim_Pan.position = gameObject.transform.position;
		aim_Tilt.position = gameObject.transform.position;
		
		// look at target
		aim_Pan.LookAt(myTarget);
		// Keeps only the yaw so the pan pivot turns horizontally. The tilt pivot gets the full
		// look rotation.
		aim_Pan.eulerAngles = new Vector3(0f,aim_Pan.eulerAngles.y,0f);
		
		aim_Tilt.LookAt(myTarget);
		
		
		// rotate the turret towards the current target
		pivot_Pan.rotation = Quaternion.Lerp(pivot_Pan.rotation,aim_Pan.rotation,Time.deltaTime*turnSpeed);
		pivot_Tilt.rotation = Quaternion.Lerp(pivot_Tilt.rotation,aim_Tilt.rotation,Time.deltaTime*turnSpeed);
		
		
		// fire
		if(Time.time >= nextFireTime)
		{
			// Fires whenever the timer is due, whether or not the pivots have finished turning.
			FireProjectile();
		}
	}
	
	
	// player entering trigger
	void OnTriggerEnter(Collider other)
	{		
		// if i already have a target then ignore this
		if(myTarget)
		{
			// The first target is kept until it leaves the trigger, and anything else that enters
			// is ignored.
			return;		
		}
		
		// if the target has the tag then set this as my target
		if(other.gameObject.tag == TriggerOnTag)
		{
			// The first shot comes after half a reload, so 1.1 gives 0.55 s.
			nextFireTime = Time.time + reloadTime * 0.5f;
			myTarget = other.gameObject.transform;
		}
	}
	
	// target leaving the trigger volume
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.transform == myTarget)
		{
			myTarget = null;
		}
	}
	
	// fire
	void FireProjectile()
	{
		if(GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().Play();
		}
		// The reload timer resets even when no muzzle is set, so the sound still plays once per
		// reload.
		nextFireTime = Time.time + reloadTime;
		
		if(muzzlePositions == null || muzzlePositions.Length <= 0)
		{
			return;
		}
		
		int index = Random.Range(0, muzzlePositions.Length);
		
		if(muzzleEffect != null)
		{
			GameObject.Instantiate(muzzleEffect, muzzlePositions[index].position, muzzlePositions[index].rotation);
		}
		
		// spawn the missile at the muzzle point
		GameObject missileObject = GameObject.Instantiate(missile, muzzlePositions[index].position, muzzlePositions[index].rotation) as GameObject;
		// The target is handed over only if the spawned prefab carries a Missile component.
		Missile spawnedMissile = missileObject != null ? missileObject.GetComponent<Missile>() : null;
		if(spawnedMissile != null)
		{
			spawnedMissile.myTarget = this.myTarget;
		}
					
	}
}

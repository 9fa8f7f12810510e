using UnityEngine;

public class Missile : MonoBehaviour
{
	public GameObject explosion;
	public Transform myTarget;
	
	public float speed = 10.0f;
	public float range = 100.0f;
	private float _distance;
	
	public string triggerOnTag = "Enemy";
			
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		float step = Time.deltaTime * speed;
		
		transform.Translate(Vector3.forward * step);
		
		// _distance adds up each frame's travel, and once it passes range the missile destroys
		// itself.
		_distance += step;
		
		// if we've travelled out of range
		if(_distance>range)
		{
			Destroy(gameObject);
		}
		
		// track target
		if(myTarget)
		{
			transform.LookAt(myTarget);	
		}
		else
		{
			// A missing or destroyed target tests false, so the missile explodes where it is.
			Explode();	
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// if we hit a target
		if(other.gameObject.tag == triggerOnTag)
		{
			Debug.Log("Missile hit" + triggerOnTag);
			Explode();
		}
	}
	
	void Explode()
	{
		if(explosion)
		{
			GameObject.Instantiate(explosion, transform.position, Quaternion.identity);
		}
		
		// destroy missile
		GameObject.Destroy(gameObject);
	}
}

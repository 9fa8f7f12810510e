/*
 * Keeps a flying enemy hovering at a random height above the terrain by easing it toward a target
 * height with a damped spring. Update picks a new target height every timeBetweenUpdates seconds
 * and clamps it to the normal band, or to a lower attack band while the attached attack is active.
 * It then steps the spring. LateUpdate tilts the body from the vertical velocity. Start and
 * OnEnable reset the target and velocity and randomize the timer, which staggers retargeting
 * between instances.
 */
using UnityEngine;

public class FlyingEnemyMovements : MonoBehaviour {

	
	float time=0;
	float timeToMove;
	Vector3 newPosition;

	Vector3 lastRequestedPosition;
	public Vector3 desiredPosition;
	float deltaDistance;

	public float maxHeight=10;
	public float minHeight=.5f;
	public float deltaChangeSpeed=2f;

	float cTimeBetween=0f;

	// Attack:
	public float attackHeightMin=.5f;
	public float attackHeightMax=1.8f;

	AttackBase attackBase;

	Vector3 velocity=Vector3.zero;
	
	public float Stiffness = 40f;
	public float Damping = 400f;
	public float Mass = 100f;
	public float timeBetweenUpdates = 5;


	void Update(){

		if(JEEnginePause.SystemPaused){
			return;
		}

		Vector3 lastPosition = transform.position;


		float terrainHeight = Globals.SampleHeight(transform.position);

		if(cTimeBetween>timeBetweenUpdates){
			cTimeBetween =0;

			float randomHeight = Random.Range(terrainHeight+minHeight,terrainHeight+maxHeight);
			desiredPosition.y = randomHeight;
		}
		cTimeBetween+=Time.deltaTime;
		

		// Only the height is steered: x and z follow the current position, so the spring never
		// pulls sideways.
		desiredPosition.x = transform.position.x;
		desiredPosition.z = transform.position.z;
		if(attackBase != null && attackBase.IsAttacking){

			if(desiredPosition.y < attackHeightMin + terrainHeight){
				desiredPosition.y = attackHeightMin + terrainHeight;
			}else if(desiredPosition.y>attackHeightMax+terrainHeight){
				desiredPosition.y = attackHeightMax + terrainHeight;
			}
		}else{
			if(desiredPosition.y<terrainHeight+minHeight){
				desiredPosition.y = terrainHeight+minHeight;
			}else if(desiredPosition.y>maxHeight+terrainHeight){
				desiredPosition.y = maxHeight+terrainHeight;
			}
		}


		// Calculate the current velocity based on the stiffness and damping
		Vector3 displacement = transform.position - desiredPosition;
		// The pull toward desiredPosition minus drag on the current velocity, divided by Mass
		// below, gives the acceleration.
		Vector3 springForce = -Stiffness * displacement - Damping * velocity;
		
		// Calculate acceleration
		Vector3 acceleration = springForce / Mass;
		float dt = Time.deltaTime;
		// Capping dt at 0.03 keeps one long frame from causing a large velocity jump.
		if(dt>0.03f) dt = 0.03f;
		
		// Use velocity to determine the new current position
		velocity += acceleration * dt;
		// Velocity is added without scaling by dt, so it acts as a displacement per frame.
		transform.position += velocity;
	}

	void LateUpdate ()
	{
		
		if(JEEnginePause.SystemPaused){
			return;
		}

		Quaternion lastRotation = transform.rotation;
		// For example, velocity.y of 0.05 gives 30 degrees; the result is clamped to ±90 and
		// negated in the Euler x angle.
		float rotAngle = Mathf.Max(Mathf.Min(velocity.y*600,90),-90);
		transform.rotation = Quaternion.Euler(-rotAngle , lastRotation.eulerAngles.y, lastRotation.eulerAngles.z );
	}

	void Start(){
		Globals.GetAttackOnObject(gameObject,out attackBase);
		desiredPosition = transform.position;
		
		velocity = Vector3.zero;
		cTimeBetween = Random.Range (0,timeBetweenUpdates);
	}
	void OnEnable(){
		desiredPosition = transform.position;
		
		velocity = Vector3.zero;
		cTimeBetween = Random.Range (0,timeBetweenUpdates);
	}
}

/*
 * Runs a flying bird that wanders around this object. On enable it gets a bird object from
 * JERecyclePool.Create and picks a target point. Each frame it turns the bird toward that point
 * and accelerates it toward the point. It picks a new point when the bird crosses a plane through
 * the target, gets within 0.5 units of it, or the parent has moved more than 3 units. The editor
 * gizmo draws that plane around the target.
 */
using UnityEngine;
using Assets.Scripts.System.Common;

public class JEBird : MonoBehaviour {
	public enum State{
		flying,
		soar
	}

	public GameObject birdPrefab;
	public float maxVelocity = 10f;
	public float sphereRadius = 10f;
	public float minGroundDistance = 2.5f;
	public float turnSpeed = 3f;
	public float acceleration = 5f;
	public float maxZRotationFactor = 0.15f;
	public float sphereHeightFactor = 1f;
	public bool allowZRotationOnPath;
	public bool trackParent = true;
	public bool allowXRotationOnPath = true;

	public AnimationClip flying;
	private Vector3 nextLocation;
	private GameObject activeBird;
	private Vector3 velocity;
	private Plane currentPlane;
	private bool currentSide;

	private Vector3 parentLastPos = Vector3.zero;

	private State currentState;

	void OnEnable() {
		activeBird = JERecyclePool.Create(birdPrefab, this.transform.position, Quaternion.identity);
		velocity = Vector3.forward;
		NewRandomLocation();
		parentLastPos = this.transform.position;
	}

	private float soarChance = 0.3f;
	public void NewRandomLocation() {
		Vector3 offset = UnityEngine.Random.insideUnitSphere * sphereRadius;
		offset.y *= sphereHeightFactor;
		// The sphere's center sits minGroundDistance + sphereRadius above this object. With radius
		// 10 and distance 2.5 the center is 12.5 up, so with a height factor of 1 the lowest point
		// is 2.5 above the object.
		nextLocation = offset + this.gameObject.transform.position + new Vector3(0,minGroundDistance + sphereRadius,0);
		// The plane passes through the target, and its normal points back toward the bird.
		// currentSide records which side the bird starts on, so a side change in Update means the
		// bird reached or overshot the target.
		currentPlane = new Plane((activeBird.transform.position - nextLocation).normalized, nextLocation);
		currentSide = currentPlane.GetSide(activeBird.transform.position );
	}

	void OnDisable() {
		if (activeBird != null) {
			activeBird.SetActive( false);
		}
	}

	void Update() {
		Vector3 toTarget = nextLocation - activeBird.transform.position;
		
		if (currentState == State.flying) {
			Quaternion lookAt = Quaternion.LookRotation(toTarget);
			Vector3 currentRot =  activeBird.transform.rotation.eulerAngles;
			float xRot = currentRot.x;
			float zRot = 0;
			if (allowXRotationOnPath) {
				xRot = lookAt.eulerAngles.x;
			}
			if (allowZRotationOnPath) {
				zRot = lookAt.eulerAngles.z;
			}
			lookAt = Quaternion.Euler( xRot, lookAt.eulerAngles.y, zRot);
			// Banks the bird in proportion to the yaw still left to turn. A 20 degree difference
			// with factor 0.15 adds a 3 degree roll.
			float deltaY = Mathf.DeltaAngle( lookAt.eulerAngles.y, currentRot.y);
			if (deltaY > 0.01f || deltaY < -0.01f) {
				lookAt *=  Quaternion.Euler(new Vector3(0,0, maxZRotationFactor * deltaY));
			}
						
			activeBird.transform.rotation = Quaternion.Slerp (activeBird.transform.rotation, lookAt, Time.deltaTime*turnSpeed);
			// Below 90% of maxVelocity the bird only accelerates and is clamped. At or above that,
			// the speed is also scaled by 0.9 after clamping. With maxVelocity 10, a speed of 9.5
			// ends at most 9, so the speed settles near the threshold rather than at the cap.
			if (velocity.magnitude < maxVelocity*0.9f) {
				velocity += toTarget.normalized * Time.deltaTime * acceleration;
				if (velocity.magnitude > maxVelocity) {
					velocity.Normalize();
					velocity *= maxVelocity;
				}
			}
			else {
				velocity += toTarget.normalized * Time.deltaTime * acceleration;
				if (velocity.magnitude > maxVelocity) {
					velocity.Normalize();
					velocity *= maxVelocity;
				}
				velocity *= 0.9f;
			}

			activeBird.GetComponentInChildren<Animation>().CrossFade(flying.name,0.1f);
		}
		activeBird.transform.position += velocity  * Time.deltaTime;
		if (currentPlane.GetSide(activeBird.transform.position ) != currentSide) {
						// we collided (heading in that direction)
			NewRandomLocation ();
		}
		else if (Vector3.Distance(nextLocation, activeBird.transform.position ) < 0.5f) {
			NewRandomLocation ();
		}
		// parentLastPos only updates past 3 units, so small moves add up until one retarget
		// happens.
		if (trackParent && Vector3.Distance(parentLastPos, this.transform.position ) > 3f) {
			parentLastPos = this.transform.position;
			NewRandomLocation ();
		}
	}

	// test suite
	void OnDrawGizmos() {
		Vector3 corner1,corner2,toCorner;
		// Crossing the normal with forward gives a zero vector when the normal equals forward, so
		// up is used then.
		if ( currentPlane.normal.normalized != Vector3.forward) {
			toCorner = Vector3.Cross(currentPlane.normal, Vector3.forward).normalized * currentPlane.normal.magnitude * 10f;
		} else {
			toCorner = Vector3.Cross(currentPlane.normal, Vector3.up).normalized * currentPlane.normal.magnitude * 10f;
		}
		corner1 = nextLocation + toCorner;
		corner2 = nextLocation - toCorner;
		// Rotating 90 degrees about the normal gives the second axis within the plane. The four
		// corners outline a square centered on the target.
		Quaternion rotation = Quaternion.AngleAxis(90f, currentPlane.normal);
		toCorner = rotation  * toCorner;
		Vector3 corner3 = nextLocation + toCorner;
		Vector3 corner4 = nextLocation - toCorner;

		Gizmos.DrawLine(corner1,corner2);
		Gizmos.DrawLine(corner3,corner4);
		Gizmos.DrawLine(corner1,corner3);
		Gizmos.DrawLine(corner3,corner2);
		Gizmos.DrawLine(corner2,corner4);
		Gizmos.DrawLine(corner4,corner1);
		Gizmos.DrawRay( nextLocation, currentPlane.normal);
	}
}

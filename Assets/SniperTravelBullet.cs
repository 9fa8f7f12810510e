/*
 * Fires pooled bullets that travel over several frames, using stepped raycasts to find what they
 * pass through. FireBullet takes a free Bullet, resets it and can mark it as tracked when the
 * owner predicts a kill on a target along the ray. Update advances each active bullet through
 * UpdateBullet and returns it to the free list once the owner's OnBulletHit or the distance limit
 * ends it. Colliders carrying JECollisionInteractionActivation are activated during raycasts and
 * deactivated again in LateUpdate. SetOwner must be called before firing, because _owner is used
 * on every update.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Base;
using Assets.Scripts.Health;
using Assets.Scripts.System.Common;

public class SniperTravelBullet : MonoBehaviour
{
	public GameObject projectile;
	public GameObject projectileFollowCam; // follows viewing cam
	
	public JEMaterialManager.MaterialDictionary MaterialDictionary = new JEMaterialManager.MaterialDictionary();
	public float bulletSpeed = 10f;
	public float maxDistance = 100f;
	public float visibleFromDistance = 8f;
	public float factorNormalDamage = 1f;
	private SniperScope _owner;
	[HideInInspector] public SniperWeapon weaponFired;
	
	public float stunTime;
	public AnimationTransition.Transitions stunTransition;
	
	public bool damageOverTime = false;
	public Globals.DamageType action;
	public JEMaterialManager.MaterialType[] affectedMaterials;
	public float TotalTime;
	public float TotalDamage;
	public float TickDamage;
	
	/// <summary>
	/// Static, so it is shared by all launchers. When false, FireBullet never starts tracking, even
	/// if the owner predicts a kill.
	/// </summary>
	public static bool allowBulletTracking = true;
	
	public Globals.DamageType tagDeath;

	public void SetOwner(SniperScope owner, SniperWeapon weapon)
	{
		this.weaponFired = weapon;
		this._owner = owner;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Per-shot state that is reused through the pool. hitObjects holds up to 100 transforms
	/// already hit, and objsHit is their count.
	/// </summary>
	public class Bullet
	{
		public SniperTravelBullet owner;
		public SniperWeapon weapon;
		public Globals.DamageType action;
		
		public GameObject projectile;
		public float distanceTraveled;
		public float speed;
		public float distanceVisible = 8f;
		public float maxDistance = 100f;
		public float damageModifier = 1f;
		public float factorNormalDamage = 1f;
		public Ray ray;
		public float lastFrameTime;
		
		public Transform[] hitObjects = new Transform[100];
		public bool detectedHitCount;
		
		public JEDamageOverTime damageOverTime;
		
		public float stunTime;
		public bool trackBullet = false;
		public RaycastHit trackHit;
		
		public AnimationTransition.Transitions stunTransition;
		
		/// <summary>
		/// Colliders this bullet has activated. They are re-activated before each update's raycasts
		/// and deactivated in LateUpdate.
		/// </summary>
		public BetterList<JECollisionInteractionActivation> _resetables = new BetterList<JECollisionInteractionActivation>();
		public int objsHit = 0;
	}
	
	/// <summary>
	/// Each bullet sits in one of these two lists. FireBullet moves it from free to active, and
	/// Update moves it back when UpdateBullet returns false.
	/// </summary>
	private BetterList<Bullet> freeBullets = new BetterList<Bullet>();
	private BetterList<Bullet> activeBullets = new BetterList<Bullet>();
	/// <summary>
	/// Scratch buffer shared by all bullets. UpdateBullet fills it, and only its first hitObjs
	/// entries are passed on as valid.
	/// </summary>
	private RaycastHit[] hits = new RaycastHit[100];

	public Bullet FireBullet(Ray ray, float speedFactor, float damageFactor, bool trackBullet = false)
	{
		if (freeBullets.size == 0)
		{
			CreateBullet();
		}
	
		var bullet = freeBullets[0];
		// Colliders left over from this bullet's previous flight are handed to commonResetables,
		// so LateUpdate deactivates them once.
		commonResetables.AddRange(bullet._resetables);
		bullet._resetables.Clear();
	
		bullet.distanceVisible = visibleFromDistance;
		bullet.detectedHitCount = false;
		bullet.distanceTraveled = 0f;
		// A damage factor that is zero or negative counts as 1.
		if (damageFactor <= 0f)
		{
			damageFactor = 1f;
		}
		bullet.damageModifier = damageFactor;
		bullet.maxDistance = this.maxDistance;
		bullet.lastFrameTime = 0f;
		bullet.factorNormalDamage = this.factorNormalDamage;
		// Example: bulletSpeed 10 and speedFactor 1.5 give speed 15, which UpdateBullet scales by
		// 100 per second.
		bullet.speed = this.bulletSpeed * speedFactor;
		bullet.action = this.action;
		bullet.owner = this;
		bullet.stunTransition = this.stunTransition;
		bullet.stunTime = this.stunTime;
		bullet.weapon = this.weaponFired;
		
		// Clears the previous flight's hits so they don't count as already hit.
		for (int i = 0; i < bullet.hitObjects.Length; i++)
		{
			bullet.hitObjects[i] = null;
		}
		bullet.objsHit = 0;

		if (damageOverTime)
		{
			if (bullet.damageOverTime == null)
			{
				// Built once per pooled bullet from the launcher's current damage-over-time
				// settings. Later shots only Reset it.
				bullet.damageOverTime = new JEDamageOverTime(this.action, this.affectedMaterials, this.TotalTime, this.TotalDamage, this.TickDamage);
			}
			bullet.damageOverTime.Reset();
		}
		
		activeBullets.Add(freeBullets[0]);
		freeBullets.RemoveAt(0);

		bullet.ray = ray;
				
		if (trackBullet)
		{
			// Checks every collider up to maxDistance. The first entry, in the order returned,
			// whose top parent has a SniperCountHit and which the owner predicts as a kill becomes
			// the follow target.
			var hits = Physics.RaycastAll(bullet.ray, maxDistance);
			trackBullet = false;
			
			if (hits != null)
			{
				trackBullet = hits.Length > 0;
			}
			
			if (trackBullet)
			{
				for (int j = 0; j < hits.Length; ++j)
				{
					var hit = hits[j];
					var hitObject = hit.collider.gameObject;

					// These launcher fields are written for each candidate before it is checked.
					// After the loop they hold the chosen hit, or the last candidate examined if
					// none was chosen.
					hitOffsetFromCollider = hit.point;
					hitOffsetFromCollider -= hitObject.transform.position;
					followTarget = hitObject;
					// Reset so the first distance comparison in UpdateBullet cannot report a miss.
					followTargetDistance = float.MaxValue;

					hitObject = hitObject.GetTopParent();


					var countHit = hitObject.GetComponent<SniperCountHit>();
					if (countHit == null)
					{
						countHit = hitObject.GetCachedComponentInChildren<SniperCountHit>();
					}

					if (countHit == null)
					{
						trackBullet = false;
					}
					else
					{
						// runs verifier to see what it does
						trackBullet = this._owner.CalculateKillFromBulletOnTarget(hitObject, bullet);
					}

					if (trackBullet && allowBulletTracking)
					{
						SetProjectile(bullet, true, ray);
						
						bullet.trackHit = hit;
						this._owner.TrackBullet(bullet);
						
						break;
					}
					else
					{
						trackBullet = false;
					}
				}
			}
		}

		bullet.trackBullet = trackBullet;

		if (!bullet.trackBullet)
		{
			SetProjectile(bullet, false, ray);
		}
		
		return bullet;
	}
	
	/// <summary>
	/// The pooled object is kept out of recycling while in flight. It stays inactive until
	/// UpdateBullet has moved it more than 0.05, and starts at the ray origin facing along the ray.
	/// </summary>
	private void SetProjectile(Bullet bullet, bool follow, Ray ray)
	{
		if (follow && projectileFollowCam != null)
		{
			bullet.projectile = JERecyclePool.Create(projectileFollowCam, Vector3.zero, Quaternion.Euler(Vector3.zero), -1, true);
		}
		else
		{
			bullet.projectile = JERecyclePool.Create(projectile, Vector3.zero, Quaternion.Euler(Vector3.zero), -1, true);
		}

		JERecyclePool.ExcludeFromRecycle(bullet.projectile);
		bullet.projectile.SetActive(false);
		bullet.projectile.transform.position = ray.origin;
		bullet.projectile.transform.rotation = Quaternion.LookRotation(ray.direction, Vector3.up);
	}

	public void CreateBullet()
	{
		var bullet = new Bullet();
		bullet.speed = this.bulletSpeed;

		freeBullets.Add(bullet);
	}
	
	private GameObject followTarget;
	private Vector3 hitOffsetFromCollider;
	private float followTargetDistance = float.MaxValue;
	[HideInInspector]
	public Camera followCam;
	private BetterList<JECollisionInteractionActivation> commonResetables = new BetterList<JECollisionInteractionActivation>();
	
	/// <summary>
	/// Moves the bullet one frame and reports hits to the owner. Returns false when the bullet
	/// should go back to the pool.
	/// </summary>
	private bool UpdateBullet(Bullet bullet)
	{
		// Untracked step is (deltaTime + lastFrameTime) × speed × 100. Example: speed 10 and
		// deltaTime 0.02 give 20 units.
		var distancePerTime = bullet.speed * 100f;
		var stepDistance = ((Time.deltaTime + bullet.lastFrameTime) * distancePerTime);
		
		if (bullet.trackBullet)
		{
			RaycastHit hit;
			var hitComing = Physics.Raycast(bullet.ray, out hit, 10f);

			if (hitComing)
			{
				_owner.HitIminent();
				// impact warning event listener
			} else if(followTarget != null)
			{
				// Steers toward the target's current position plus the offset recorded at fire
				// time, unless something lies within 10 units.
				bullet.ray.direction = followTarget.transform.position + hitOffsetFromCollider - bullet.ray.origin;
			}

			// Tracked bullets use unscaled time and the owner's speed, with a floor of 0.05.
			// Example: 0.02 × 20 × 0.5 gives 0.2 units, independent of the time scale.
			stepDistance = ((Time.unscaledDeltaTime + bullet.lastFrameTime) * 20f) * Mathf.Max(_owner.speed, 0.05f);
		}

		// With no forward step, the frame time is stored in lastFrameTime so the next positive
		// step covers it. Returning true keeps the bullet alive.
		if (stepDistance <= 0)
		{
			if (bullet.trackBullet)
			{
				bullet.lastFrameTime += Time.unscaledDeltaTime;
			}
			else
			{
				bullet.lastFrameTime += Time.deltaTime;
			}
			
			return true;
		}
		
		bullet.lastFrameTime = 0f;
		var pos = bullet.projectile.transform.position;

		bullet.ray.origin = pos;

		var dirNorm = bullet.ray.direction;

		dirNorm.Normalize();
		
		bullet.projectile.transform.rotation = Quaternion.LookRotation(dirNorm, Vector3.up);

		var i = 0;
		int hitObjs = 0;

		// These were deactivated in the last LateUpdate, so they are re-activated before
		// raycasting.
		for(int j=0;j < bullet._resetables.size;++j)
		{
			bullet._resetables[j].Activate();
		}

		// cap the raycast count per frame
		var maxRaycasts = 25;

		var remainDistance = stepDistance;
		var anyHit = false;
		
		do
		{
			anyHit = false;
			RaycastHit hit = new RaycastHit();
			
			// Counts as reaching the target when the remaining step would overshoot it, or when
			// the distance has grown more than about 11%. Example: 50 last frame and 56 now gives
			// 50.4 > 50, so the stored trackHit is used.
			if (bullet.trackBullet && followTarget != null)
			{
				float distance = Vector3.Distance(bullet.projectile.transform.position, followTarget.transform.position);

				if (distance <= remainDistance || (distance*0.9f) > followTargetDistance)
				{
					Debug.LogError("Special bullet follow miss case detected!");
					// overshot projectile
					// or
					// missed target
					hit = bullet.trackHit;
					anyHit = true;
				}

				followTargetDistance = distance;
			}

			if (!anyHit)
			{
				anyHit = Physics.Raycast(bullet.ray, out hit, remainDistance);
			}

			if (!anyHit)
			{
				break;
			}

			bool foundTarget = false;

			// Setting the distance to what remains ends the step at the target, and followTarget
			// is cleared.
			if (bullet.trackBullet && hit.collider.gameObject == followTarget)
			{
				// don't glue -- stop the damn thing!
				Debug.Log("Hit follow target");

				hit.distance = remainDistance;
				followTarget = null;
				foundTarget = true;
			}
			else
			{
				var resetable = hit.collider.gameObject.GetComponent<JECollisionInteractionActivation>();
				if(resetable != null)
				{
					resetable.Activate();
					bullet._resetables.Add(resetable);
					// continue goes to the loop condition without moving the origin or counting a
					// cast. The next cast therefore starts from the same point after activation.
					continue;
				}
			}
			
			// If other hits came first, the target hit replaces slot 0 and hitObjs stays the same.
			// Otherwise it becomes the first entry.
			if (foundTarget)
			{
				// cap raycast hit by distance
				if(hitObjs > 0)
				{
					bullet.hitObjects[bullet.objsHit] = hit.transform;
					bullet.objsHit++;
					hits[0] = hit;
				}
				else
				{
					bullet.hitObjects[bullet.objsHit] = hit.transform;
					bullet.objsHit++;
					hits[hitObjs] = hit;
					hitObjs++;
				}
			}
			else if (hitObjs > 0 && hits[hitObjs - 1].transform == hit.transform)
			{
			} else
			{
				var top = hit.transform.gameObject.GetTopParent();

				var alreadyHit = false;
				// Scans back from objsHit for the same transform, or for any earlier hit with the
				// same top parent. Each object hierarchy is therefore counted once per flight.
				for (var j = bullet.objsHit; j >= 0; j--)
				{
					if (bullet.hitObjects[j] == hit.transform)
					{
						alreadyHit = true;

						break;
					}
					else if (bullet.hitObjects[j] != null
						&& top != null
						  && bullet.hitObjects[j].gameObject.GetTopParent() == top
						)
					{
						alreadyHit = true;
						
						break;
					}
				}

				if (!alreadyHit)
				{
					bullet.hitObjects[bullet.objsHit] = hit.transform;
					bullet.objsHit++;
					hits[hitObjs] = hit;
					hitObjs++;
				}
			}

			i++;
			var raycastDist = hit.distance;
			
			// A zero-distance hit, such as one starting inside a collider, still advances 0.01 so
			// the loop makes progress.
			if (hit.distance <= 0f)
			{
				raycastDist = 0.01f;
				// super close to something, spawn the bullet even closer
			}
			
			bullet.ray.origin += raycastDist * bullet.ray.direction;
			remainDistance -= raycastDist;
		} while (i < maxRaycasts && remainDistance > 0.001f && anyHit);

		remainDistance = Mathf.Max(remainDistance, 0f);

		// Below the cap, the projectile moves the full step. At the cap it moves only the distance
		// used; for example, a step of 20 with 5 remaining moves 15.
		if (i < maxRaycasts)
		{
			bullet.projectile.transform.position = pos + stepDistance * bullet.ray.direction;
			bullet.distanceTraveled = bullet.distanceTraveled + stepDistance;
		}
		else
		{
			// did not travel as much as if it were on a virtual unlimited world
			var traveledDist = stepDistance - remainDistance;

			bullet.projectile.transform.position = pos + traveledDist * bullet.ray.direction;
			bullet.distanceTraveled = bullet.distanceTraveled + traveledDist;
		}

		if (bullet.trackBullet)
		{
			this._owner.TrackBullet(bullet);
		}

		if (bullet.distanceTraveled > 0.05f)
		{
			bullet.projectile.SetActive(true);
		}

		// The owner receives the hits and their count and writes the new damageModifier back. The
		// bullet retires if the owner returns false or maxDistance is passed.
		if (!this._owner.OnBulletHit(hits, hitObjs, bullet, bullet.damageModifier, out bullet.damageModifier, ref bullet.detectedHitCount) || (bullet.distanceTraveled > bullet.maxDistance))
		{
			return false;
		}

		return true;
	}

	private void Update()
	{
		// Iterates backwards so RemoveAt doesn't skip the next bullet.
		for (var i = activeBullets.size - 1; i >= 0; i--)
		{
			if (!UpdateBullet(activeBullets[i]))
			{
				if (activeBullets[i].trackBullet)
				{
					this._owner.TrackBulletFinished(activeBullets[i]);
				}
				
				JERecyclePool.IncludeInRecycle(activeBullets[i].projectile);

				activeBullets[i].projectile.SetActive(false);

				freeBullets.Add(activeBullets[i]);
				activeBullets.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Runs after every bullet's Update, so activated colliders are switched off until the next
	/// frame's raycasts.
	/// </summary>
	private void LateUpdate()
	{
		for (var i = activeBullets.size - 1; i >= 0; i--)
		{
			for (int j = 0; j < activeBullets[i]._resetables.size; ++j)
			{
				activeBullets[i]._resetables[j].DeActivate();
			}
		}

		for (int j = 0; j < commonResetables.size; ++j)
		{
			commonResetables[j].DeActivate();
		}
		
		commonResetables.Clear();
	}
}

using UnityEngine;

/// <summary>
/// Per-enemy settings for chasing and hitting a target; speeds, ranges and damage are tuned in the
/// inspector.
/// </summary>
public class EnemyBase : WalkBase
{
	public GameObject target;
	private int lastGridPositionX;
	private int lastGridPositionY;
	public float attackRange = 1f;
	public float walkingSpeed = 1f;
	public string TriggerOnTag = "Human";

	public float timeBetweenAttacks = 1f;
	public float lastAttackTime;

	public float damage = 10f;

	public float sightRange = 10f;  // If the player far away then then don't do anything (idle)
	
	// Anim
	public AnimationClip idleClip;
	public AnimationClip attackClip;
	public AnimationClip walkClip;
}

using UnityEngine;

// A damage source that spawns projectiles (GlaveController's bouncing glaive): each spawned
// projectile hits for damage of damageType.
public class JEDamageGroup : MonoBehaviour {
	public GameObject projectile;
	public float damage = 10f;
	public Globals.DamageType damageType;
}

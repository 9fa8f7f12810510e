using UnityEngine;

// A damage source that spawns projectiles (GlaveController's projectileCreator).
public class JEDamageGroup : MonoBehaviour {
}

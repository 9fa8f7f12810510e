/*
 * Holds one set of sniper weapon stat values as a component. The nested Info class accumulates
 * such sets: adding a component to an Info sums every numeric stat into it and switches clipReload
 * on when the component has it set.
 */
using System;
using UnityEngine;


public class JESniperWeaponAttackInfo : MonoBehaviour {
	public float damage;
    [Header("Effective damage range")]
    public float range;
    public float fireRate;
    public int zoom;
    public int clipSize;
    public float reload;
    public float stability;
    public bool clipReload;

	public void OnEnable()
	{
	}

	[Serializable]
	public class Info
	{
		public float damage;
        public float range;
        public float fireRate;
        public int zoom;
        public int clipSize;
	    public float reload;
	    public float stability;
		public bool clipReload;

		/// <summary>
		/// Changes and returns c1 itself, so info + a + b sums both into the same object.
		/// clipReload can only be turned on here, never back off.
		/// </summary>
		public static Info operator +(Info c1, JESniperWeaponAttackInfo c2)
		{
			c1.damage += c2.damage;
			c1.range += c2.range;
			c1.fireRate += c2.fireRate;
		    c1.zoom += c2.zoom;
		    c1.clipSize += c2.clipSize;
		    c1.reload += c2.reload;
		    c1.stability += c2.stability;

			if (c2.clipReload != false)
				c1.clipReload = true;
			
			return c1;
		}
	}
}

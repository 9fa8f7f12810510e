/*
 * Keeps a registry that maps weapons and bullets to their index in inspector-filled lists, so an
 * integer can stand in for the object and be turned back. Every static lookup reads Instance,
 * which is only set once Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class JEMultiplayerReferenceManager : MonoBehaviour
{
    public static JEMultiplayerReferenceManager Instance = null;
    
    public bool debug = false;

    public List<SniperWeapon> allWeapons = new List<SniperWeapon>();
    public List<SniperTravelBullet> allBullets = new List<SniperTravelBullet>();
    public List<GameObject> throwObjects = new List<GameObject>();

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Linear search returning the first matching index, or -1 when the weapon is absent.
    /// </summary>
    public static int GetIdByWeapon(SniperWeapon weapon) {
        for (int i = 0; i < Instance.allWeapons.Count; i++) {
            if (Instance.allWeapons[i] == weapon) {
                return i;
            }
        }
        return -1;
    }

    public static int GetIdByBullet(SniperTravelBullet bullet) {
        for (int i = 0; i < Instance.allBullets.Count; i++) {
            if (Instance.allBullets[i] == bullet) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// No bounds check, so -1 or any out-of-range id throws ArgumentOutOfRangeException.
    /// </summary>
    public static SniperWeapon GetWeaponById(int id) {
        return Instance.allWeapons[id];
    }

    public static SniperTravelBullet GetBulletById(int id) {
        return Instance.allBullets[id];
    }
}

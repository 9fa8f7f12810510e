using System.Collections.Generic;
using UnityEngine;

// The hero registry: heroes set up on the scene's manager, else one made on first request.
public class JETDHeroManagerLogic : MonoBehaviour {
	public List<JETDHero> heroes = new List<JETDHero>();

	static JETDHeroManagerLogic instance;
	static Dictionary<JETDHero.Heroes, JETDHero> created = new Dictionary<JETDHero.Heroes, JETDHero>();

	void Awake() {
		instance = this;
	}

	public static JETDHero GetHero(JETDHero.Heroes hero) {
		if (instance != null) {
			JETDHero found = instance.heroes.Find(h => h != null && h.hero == hero);
			if (found != null) return found;
		}
		JETDHero made;
		if (!created.TryGetValue(hero, out made)) {
			made = new JETDHero(hero);
			created.Add(hero, made);
		}
		return made;
	}
}

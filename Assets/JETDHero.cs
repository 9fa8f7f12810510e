/*
 * Tracks a hero's learned skill levels and the points spent on them; free points are Level minus
 * the costs paid. A skill's current level indexes its levels array, so MaxSkillLevel is the array
 * length minus one. UpgradeSkill charges the next level's cost, and ResetSkillPoints clears all
 * levels and refunds everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// A hero's skills: each Level gives a skill point; levels[0] of a skill is the unlearned level.
[Serializable]
public class JETDHero {
	public enum Heroes { VidaTheArcher }
	public enum Skills { Primary }

	[Serializable]
	public class Text {
		public string text = string.Empty;

		public string GetText() {
			return text;
		}
	}

	[Serializable]
	public class SkillLevelData {
		public Text title;
		public Text description;
		public int cost = 1;
	}

	[Serializable]
	public class Skill {
		public Skills skill;
		public UISprite icon;
		public SkillLevelData[] levels = new SkillLevelData[0];
	}

	public Heroes hero;
	public int Level = 1;
	public List<Skill> skills = new List<Skill>();

	Dictionary<Skills, int> skillLevels = new Dictionary<Skills, int>();
	int spentPoints;

	public JETDHero(Heroes hero) {
		this.hero = hero;
	}

	public Skill ReadSkill(Skills s) {
		return skills.Find(x => x.skill == s);
	}

	public int SkillLevel(Skills s) {
		int level;
		// A skill that was never upgraded reports level 0.
		return skillLevels.TryGetValue(s, out level) ? level : 0;
	}

	public int MaxSkillLevel(Skills s) {
		return ReadSkill(s).levels.Length - 1;
	}

	public bool IsMaxSkillLevel(Skills s) {
		return SkillLevel(s) >= MaxSkillLevel(s);
	}

	public SkillLevelData CurrentSkillLevelData(Skills s, int offset) {
		SkillLevelData[] levels = ReadSkill(s).levels;
		// The index is clamped to the array, so asking for the next level's data at max level
		// returns the last entry.
		int i = Mathf.Max(0, Mathf.Min(levels.Length - 1, SkillLevel(s) + offset));
		return levels[i];
	}

	public SkillLevelData NextSkillLevelData(Skills s) {
		return CurrentSkillLevelData(s, 1);
	}

	public float SkillLevelFactor(Skills s, int offset) {
		int max = MaxSkillLevel(s);
		// Returns level divided by max, clamped to 0..1: level 1 of max 4 gives 0.25. A skill with
		// one level entry or none gives 1.
		return max <= 0 ? 1f : Mathf.Clamp01((SkillLevel(s) + offset) / (float)max);
	}

	public int TotalSkillPoints() {
		return Level;
	}

	public int SkillPointsFree() {
		return TotalSkillPoints() - spentPoints;
	}

	public bool CanUpgradeSkill(Skills s) {
		return !IsMaxSkillLevel(s) && SkillPointsFree() >= NextSkillLevelData(s).cost;
	}

	public void UpgradeSkill(Skills s) {
		if (!CanUpgradeSkill(s)) return;
		// The cost is read before the level rises, so the price of the level being bought is the
		// one charged.
		spentPoints += NextSkillLevelData(s).cost;
		skillLevels[s] = SkillLevel(s) + 1;
	}

	public void ResetSkillPoints() {
		skillLevels.Clear();
		spentPoints = 0;
	}
}

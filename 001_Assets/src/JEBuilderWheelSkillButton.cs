using UnityEngine;

// A wheel slot that uses a hero skill: a click triggers onSkillUsed when the hero has learned it.
public class JEBuilderWheelSkillButton : JEBuilderWheelButton {
	public JETDHero.Heroes hero;
	public JETDHero.Skills skill;
	public OnTriggerInteraction onSkillUsed;

	public override bool ForceMainButtonType(out JEBuilderWheelButton.ButtonTypes bType) {
		bType = JEBuilderWheelButton.ButtonTypes.Skill;
		return true;
	}

	protected override void OnClick() {
		base.OnClick();
		if (JETDHeroManagerLogic.GetHero(hero).SkillLevel(skill) > 0) onSkillUsed.Trigger();
	}
}

using UnityEngine;

public class JETDUnitSkillUpgradeGUI : MonoBehaviour
{
	// Hero info is automatically pulled from the JETDHeroManagerLogic in hero
	public JETDHero.Heroes hero=JETDHero.Heroes.VidaTheArcher;
	// The skill to have control over
	public JETDHero.Skills skill;
	/// <summary>
	/// Indexed by the skill's current level plus one, clamped at zero, so a skill at level 2 needs
	/// player level 12 for its next level.
	/// </summary>
	public int[] levelLimits = new[]{1,5,7,12,15};
	// Controls for when the player is reading the current stats on a skill
	public ButtonClicked infoActivation;
	// Controls for when the player wants to upgrade that skill
	public ButtonClicked upgradeConfirmActivation;
	public JEConfirmDialog upgradeConfirm;
	public UILabel[] upgradeCost;
	public UILabel upgradeTitle;
	public UILabel upgradeDescription;
	public UISprite upgradeIcon;
	// Controls for displaying the current stats on a skill, and the end result for leveling
	public UILabel currentTitle;
	public UILabel currentDescription;
	public UISprite currentIcon;
	// Display the different between the current and potential results of upgrading
	public UISlider currentLevel;
	public UISlider newLevel;
	// Display state for the current skill shown
	public enum state{None,Max,Upgrade,CannotUpgrade};
	/// <summary>
	/// Remembers which event last fired, so Update raises maxLevel, onAfford or onCannotAfford once
	/// per change rather than every frame.
	/// </summary>
	state currentState=state.None;
	// Different events that can be triggered
	public OnTriggerInteraction maxLevel;
	public OnTriggerInteraction onReset;
	public OnTriggerInteraction onAfford;
	public OnTriggerInteraction onCannotAfford;
	// How many skill points the player has unallocated in this specific skill tree
	public JEConfirmDialog confirmResetAllSkills;
	public UILabel totalSkillPoints;
	public UILabel totalSkillPointsLeft;
	// Hero that's being modified
	private JETDHero heroObject;

	void Awake(){
		upgradeConfirmActivation.OnFullButtonClick+=upgradeStarted;
		upgradeConfirm.confirmEvent+=UpgradeConfirmed;
		infoActivation.OnFullButtonClick+=upgradeStarted;
		confirmResetAllSkills.confirmEvent+=ConfirmReset;
	}

	void upgradeStarted(ButtonClicked sender, bool Clicked){
		UpdateInfo();
	}

	void ConfirmReset(JEModalDialog modal){
		ResetAll(null,true);
	}

	void ResetAll(ButtonClicked sender, bool Clicked){
		// Clearing the state makes the next Update fire the matching event again, even when it
		// lands in the state it had before.
		currentState=state.None;
		// Remove all points and levels
		heroObject.ResetSkillPoints();
		onReset.Trigger();
		UpdateInfo();
	}

	/// <summary>
	/// The player level check is repeated here, so confirming with too low a level only refreshes
	/// the display.
	/// </summary>
	void UpgradeConfirmed(JEModalDialog sender){
		// Pay the stat upgrade and level up the skill
		if(heroObject.Level>=levelLimits[Mathf.Max(0,heroObject.SkillLevel(skill)+1)])
			heroObject.UpgradeSkill(skill);
		UpdateInfo();
	}

	void OnEnable(){
		// Fetched on every enable, before UpdateInfo and Update read it.
		heroObject=JETDHeroManagerLogic.GetHero(hero);
		UpdateInfo();
	}

	void UpdateInfo(){
		// Handle display updates
		currentIcon.SafeSetSprite(heroObject.ReadSkill(skill).icon);
		currentTitle.SafeSetText(heroObject.CurrentSkillLevelData(skill,0).title.GetText());
		currentDescription.SafeSetText(heroObject.CurrentSkillLevelData(skill,0).description.GetText());
		currentLevel.value=heroObject.SkillLevelFactor(skill,0);
		totalSkillPointsLeft.SafeSetText(heroObject.SkillPointsFree().ToString());
		totalSkillPoints.SafeSetText(heroObject.TotalSkillPoints().ToString());
		if(!heroObject.IsMaxSkillLevel(skill)){
			upgradeIcon.SafeSetSprite(heroObject.ReadSkill(skill).icon);
			upgradeTitle.SafeSetText(heroObject.NextSkillLevelData(skill).title.GetText());
			string reqs=string.Empty;
			// The requirement line uses NGUI colour markup, where [-] ends the colour.
			if(heroObject.Level<levelLimits[Mathf.Max(0,heroObject.SkillLevel(skill)+1)])
				reqs="\n[ff2800]Requires Level "+levelLimits[Mathf.Max(0,heroObject.SkillLevel(skill)+1)]+"[-]";
			upgradeDescription.SafeSetText(heroObject.NextSkillLevelData(skill).description.GetText()+reqs);
			upgradeCost.SafeSetUILabels(heroObject.NextSkillLevelData(skill).cost.ToString());
			newLevel.value=heroObject.SkillLevelFactor(skill,1);
		}
		else{
			// At max level the upgrade side repeats the current level, and the cost labels and
			// newLevel keep their last values.
			upgradeTitle.SafeSetText(heroObject.CurrentSkillLevelData(skill,0).title.GetText());
			upgradeDescription.SafeSetText(heroObject.CurrentSkillLevelData(skill,0).description.GetText());
		}
	}

	void Update () {
		if(heroObject.IsMaxSkillLevel(skill)){
			if(currentState!=state.Max){
				currentState=state.Max;
				maxLevel.Trigger();
			}
		}
		else{
			// Both the skill check and the player level must pass. If either fails, the state is
			// CannotUpgrade.
			if(heroObject.CanUpgradeSkill(skill)&&heroObject.Level>=levelLimits[Mathf.Max(0,heroObject.SkillLevel(skill)+1)]){
				if(currentState!=state.Upgrade){
					currentState=state.Upgrade;
					onAfford.Trigger();
				}
			}
			else{
				if(currentState!=state.CannotUpgrade){
					currentState=state.CannotUpgrade;
					onCannotAfford.Trigger();
				}
			}
		}
	}
}

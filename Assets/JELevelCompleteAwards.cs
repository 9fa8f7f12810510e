/*
 * Fires inspector-set interactions that reflect the saved result of the level found by a tag:
 * whether it was completed and how many stars it earned. This runs on enable unless a game is
 * active, or whenever LoadData is called.
 */
using UnityEngine;
using Assets.Scripts.System.Level;

public class JELevelCompleteAwards : MonoBehaviour {

		[Header("Level Tag")]
		public JETag.JETagSimple levelTag;

	public OnTriggerInteraction onHasNotCompletedLevel;
	public OnTriggerInteraction onHasCompletedLevel;

	[Header("All ontriggers are run independently of each other")]
	public OnTriggerInteraction onHasCompletedOneStar;
	public OnTriggerInteraction onHasCompletedTwoStar;
	public OnTriggerInteraction onHasCompletedThreeStar;
	public OnTriggerInteraction onNothingNew;
	public OnTriggerInteraction onNothingNewEverythingCompleted;
	public OnTriggerInteraction onFirstCompletedOneStar;
	public OnTriggerInteraction onFirstCompletedTwoStar;
	public OnTriggerInteraction onFirstCompletedThreeStar;	

	void OnEnable () {
		if(!JESniperAdditiveGameLoading.gameIsActive) { 
			LoadData();
		}
	}

	public void LoadData() {
		JELevelData.JELevelRelationData gameLevelToTrack = GlobalStatistics.levelList.GetCurrentLevel(levelTag);
		// If no level matches the tag, an error is logged and no interaction fires.
		if (gameLevelToTrack == null) {
			Debug.LogError("No level found for tag " + levelTag);
			return;
		}	
		JELevelData levelData = new JELevelData(gameLevelToTrack.levelName, gameLevelToTrack.tagName);

		if(!levelData.LevelCompleted) {
			onHasNotCompletedLevel.Trigger();
			return;
		}
			onHasCompletedLevel.Trigger();
		// Star triggers stack downward, so two stars fires the two-star then one-star
		// interactions. A completed level with any other count fires only onHasCompletedLevel.
		if(levelData.starsAchieved == 3) {
			onHasCompletedThreeStar.Trigger();
			onHasCompletedTwoStar.Trigger();
			onHasCompletedOneStar.Trigger();
		} else if(levelData.starsAchieved == 2) {
			onHasCompletedTwoStar.Trigger();
			onHasCompletedOneStar.Trigger();
		} else if(levelData.starsAchieved == 1) {
			onHasCompletedOneStar.Trigger();
		}
	}
}

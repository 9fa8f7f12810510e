using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A patrol node with optional waiting, arrival animations and a sorted list of free nearby
/// squares.
/// </summary>
public class SearchPathNode : MonoBehaviour {
    public bool wait = false;
    public OnTriggerInteraction onArrival = OnTriggerInteraction.Nothing;

    //This animations are used for the idle on arrival and performed after finshing their idle animation
    public List<AttackBase.AnimationClipTime> animationTypes = new List<AttackBase.AnimationClipTime>();
    public AttackBase.AnimationClipTime GetRandomWaitAnimation() {
        // Returns null when there are no animations, so callers must check.
        if (animationTypes == null || animationTypes.Count <= 0) {
            return null;
        }
        int index = Random.Range(0, animationTypes.Count);
        return animationTypes[index];
    }    
    public float waitAndloopAnimationFor = 1;

    //The closest nonOccupied freeLocation node to try and get to next
    public List<GridSquare> alternatives = new List<GridSquare>();
    /// <summary>
    /// The alternatives are sorted nearest first, so the first free non-wall square is the closest;
    /// if none are free, the node's own position is used.
    /// </summary>
    public Vector3 GetBestFreeLocation() {
		for (int i = 0; i < alternatives.Count; i++) {
			if (!alternatives[i].IsOccupied && !alternatives[i].IsWall) {
				Vector2 dest = new Vector2(alternatives[i].X, alternatives[i].Y);
				return GridManager.GridPositionToWorldPosition(ref dest);
			}
		}
		return gameObject.transform.position;
	}

    void Start() {
        CalculateAlternatives(Globals.GridSpacing * 2);
    }

    /// <summary>
    /// Creates alternative grid locations nearby that alternate npc's can use to get around dude's in the way!
    /// </summary>
    public void CalculateAlternatives(float size) {
        
        //Get the Start location
        float dist = (size * 2) / Globals.GridSpacing * 0.5f;

        //Half of N... find the middle and then use radius to determine outwardness
        int middle = (int)(dist + 0.5f);
        Vector3 pos = gameObject.transform.position;
        Vector2 startPos = GridManager.GetGridPositionFromPosition(ref pos);

        //Grid per second... must be consanst 
        float maxSqrMagnitude = (dist * 2) * (dist * 2);    //This number is adjusted to get a slightly better selection... the unadjusted number results in more free spaces without a clear path

        // Upper bounds are exclusive, so the search is uneven, one square wider on the negative
        // side.
        for (int i = -middle; i < middle; i++) {
            for (int j = -middle; j < middle; j++) {
                Vector2 offset = new Vector2(i, j);
                GridSquare g;
                //Check the magnitude against the dt + TryGetSquare + Wall Check. Never want to set the actual spot to be an alternative for which it would glitch the system and it not allow the bot to move at all
                if (offset.sqrMagnitude < maxSqrMagnitude) {//Make sure there isnt a bot occupying this square... never want to duplicate these calculations so only true free spaces are done
                	// Only walls are left out here; occupancy is checked later, when
                	// GetBestFreeLocation is called.
                	if (GridManager.TryGetSquare(offset+startPos, out g) && !g.IsWall) {
                		alternatives.Add(g);
                	}
                }
            }
        }

		// Uses squared distance from the start square; casting the difference to int gives a
		// correct sign for the whole-number grid distances.
		alternatives.Sort ( (g1, g2)=> {
			return (int)(Vector2.SqrMagnitude(startPos - g1.pos) - Vector2.SqrMagnitude(startPos - g2.pos));
		});
    }
}

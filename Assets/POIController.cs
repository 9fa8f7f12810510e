using UnityEngine;

/// <summary>
/// Walks an owner to one POI location, claims it, runs enter, inside and exit steps, then releases
/// it; the status goes EnRoute, Using, Complete, then back to NotStarted.
/// </summary>
public class POIController {
	private WalkBase owner;

	private Globals.POIStatus poiStatus = Globals.POIStatus.NotStarted;

	private ActionBase.POILocation location = null;
	private bool isInside = false;
	/// <summary>
	/// Starts true so the first EnRoute check runs even before a path exists.
	/// </summary>
	private bool enRouteStarted = true;

	private bool walkInside = true;

	public POIController(WalkBase wbase) {
		owner = wbase;
	}

	public Globals.POIStatus POIStatus { get { return poiStatus; } }

    /// <summary>
    /// Sets the POI target to move towards and to use once you have reached it
    /// </summary>
    /// <param name="loc">The location of the POI</param>
    public void SetPOITarget(ActionBase.POILocation loc) {

        //If the target is being cleared, release the existing one
        if (loc == null && location != null) {
            location.User = null;
            location.NeedsUpdate();
        }

        //Set a new POI target, fresh, to move towards first
        location = loc;
        // Passing null still sets the status to EnRoute, but UpdatePOI then does nothing because
        // there is no location.
        if (location != null) {
            location.ClearUpdate();
        }
        poiStatus = Globals.POIStatus.EnRoute;
        enRouteStarted = true;
 
    }

    /// <summary>
    /// Updates the POI, moving the POI on occasion and reacting to the status
    /// </summary>
    public bool UpdatePOI(float walkingSpeed, string walkAnimation) {
        
        //Only act while there is a POI
        if (location != null) {
            switch (poiStatus) {
                case Globals.POIStatus.EnRoute:
                    // Reset on every EnRoute tick so a new use always begins with the walk inside.
                    walkInside = true;
                    EnRoute();
                    break;
                case Globals.POIStatus.Using:
                    WalkingInsideHouse(walkingSpeed, walkAnimation);
                    break;
                case Globals.POIStatus.Complete:
                    // Clearing the user here lets other characters claim the location on their
                    // next check.
                    location.User = null;
                    location = null;
                    poiStatus = Globals.POIStatus.NotStarted;
                    break;

            }
            return true;
        }
        return false;
    }

    /// <summary> 
    /// Logic for entering a POI while en route
    /// </summary>
    public void EnRoute() {

        //If we have now walked a path or if there is still no path, continue with logic
        if (!owner.IsWalking || enRouteStarted) {

            //Only the first refresh is after walking, subsequent refreshes its because a path was exhausted
            enRouteStarted = false;

            //If we are close enough, enter the POI
            if (GridManager.AreLocationsOnSameGridSquare(owner.transform.position, location.Position)) {
                // Claiming only when InUse is false keeps the location to one user; a busy one
                // sends the owner on a wander of at most one square.
                if (!location.InUse) {
                    location.User = owner.gameObject;
                    poiStatus = Globals.POIStatus.Using;
                } else {
                    FindNewPath(true, 2);
                }
            }
        }
    }

    /// <summary>
    /// After finding a POI this manages the walk within the POI
    /// </summary>
    private void WalkingInsideHouse(float walkingSpeed, string animationName)
    {

        //Move inside if need be
        if (walkInside)
        {
            // Cleared while walking inside, so the Inside step only runs after the entry walk has
            // finished.
            isInside = false;
            owner.transform.LookAt(location.ReferencePosition);

            //Animation to enter POI
            if (location.Enter(owner.GetComponent<Animation>())) {
                owner.GetComponent<Animation>().CrossFade(animationName, 0.1f);

                //Walk the player a tiny amount inside the POI to charge the shot/kicks etc
                if (WalkBase.WalkInsidePOI(owner.gameObject.transform, walkingSpeed, location.ReferencePosition) < Globals.EPSILON) {
                    walkInside = false;
                }
            }

        }
        //Animate in POI
        else if (!isInside)
        {
            if (location.Inside(null))
            {
                isInside = true;
            }
        }
        //Leave the POI
        else if (location.Exit(null))
        {
            // The exit walk goes back to Position, not ReferencePosition, so the owner ends up
            // where it first claimed the spot.
            if (WalkBase.WalkInsidePOI(owner.gameObject.transform, walkingSpeed, location.Position) < Globals.EPSILON)
            {
                //Grid locations should be updated accordingly... as the bot may not be fully moved within the grid manager
                //This could just be here for safety at the moment, however as the bot could be on the way to the next closest grid square
                GridManager.Singleton.AddGameObjectToLocation(owner.transform.position, owner.gameObject);

                // Complete is handled on the next UpdatePOI, which clears the user and the
                // location.
                poiStatus = Globals.POIStatus.Complete;
                location.NeedsUpdate();
            }
        }
    }

    /// <summary>
    /// When a POI is broken find a new path to walk, POI logic should automatically get us back on course to exploring and entering POI's
    /// </summary>
    private void FindNewPath(bool forcedRandom = false, int length = 5) {
        Vector3 destination = new Vector3();
        ActionBase target = null;

        //Wander randomly for a while
        float angle = Random.Range(-120.0f, 120.0f);
        owner.transform.rotation = owner.transform.rotation * Quaternion.Euler(0, angle, 0);

        // Random.Range with ints excludes the upper bound, so with length 2 the step is always
        // exactly one grid spacing.
        destination = owner.transform.position + (owner.transform.forward * Globals.GridSpacing * Random.Range(1, length));

        //Walk to the target
        owner.SetPath(owner.transform.position, destination, target);

    }

}

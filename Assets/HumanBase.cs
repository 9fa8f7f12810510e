// A player-driven walker: with updateViaController it only follows GoToPosition orders.
public class HumanBase : WalkBase {
	public bool updateViaController;

	protected override bool SteersItself {
		get { return !updateViaController; }
	}
}

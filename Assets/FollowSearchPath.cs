/*
 * Tracks progress along a list of path nodes, with cPos as the current index. PathCompleted sets
 * the end-of-path behaviour: Patrol reverses the list, Circle rewinds it, and Single leaves it
 * unchanged.
 */
using System.Collections.Generic;

[System.Serializable]
public class FollowSearchPath {
    public enum Behaviour { Single, Patrol, Circle} //Single: Go to P1. 	Patrol: P1-P5 and back to P1	Circle: P1-P5 and P1 again
    public int cPos = 0;
    public Behaviour behvaiour = Behaviour.Single;
    public List<SearchPathNode> pathPositions = new List<SearchPathNode>();
    public float acceptanceDistance = Globals.GridSpacing * 2;

    public void PathCompleted() {
        switch (behvaiour) {
            case Behaviour.Patrol:
                ReversePath();
                break;
            case Behaviour.Circle:
                ResetPath();
                break;
        }
    }

    public void ReversePath() {
        pathPositions.Reverse();
        // Index 0 after reversing is the node just reached, so the return trip starts at 1; for
        // example A,B,C becomes C,B,A and cPos 1 targets B.
        cPos = 1;
    }

    public void ResetPath() {
        cPos = 0;
    }

    public FollowSearchPath Copy() {
        FollowSearchPath copy = new FollowSearchPath();
        copy.acceptanceDistance = this.acceptanceDistance;
        copy.behvaiour = this.behvaiour;
        copy.cPos = 0;
        // The copy gets its own list holding the same node objects, so reversing one path never
        // reorders the other.
        copy.pathPositions.AddRange(this.pathPositions);
        return copy;
    }
}

/*
 * Steers the NPC at the player on each Act call by turning it gradually and setting its rigidbody
 * velocity toward the player.
 */
using UnityEngine;

public class FSMAttackingState : FSMState
{
    public FSMAttackingState() { stateID = StateID.Attacking; }
    public override void Reason(GameObject player, GameObject npc)
    { 
    }
    public override void Act(GameObject player, GameObject npc)
    {
        Vector3 velocity = npc.GetComponent<Rigidbody>().velocity;
        Vector3 directionToTarget = player.transform.position - npc.transform.position;
        npc.transform.rotation = Quaternion.Slerp(npc.transform.rotation,
        Quaternion.LookRotation(directionToTarget), 5 * Time.deltaTime);
        // Keeps only the yaw, so a target above or below never tilts the NPC.
        npc.transform.eulerAngles = new Vector3(0, npc.transform.eulerAngles.y, 0);
        directionToTarget = directionToTarget.normalized;

        // Normalizing first gives a fixed speed of 10 whatever the distance to the player.
        velocity = directionToTarget * 10;
        npc.GetComponent<Rigidbody>().velocity = velocity;
        //Set the speed of the NPC movement
    }
}

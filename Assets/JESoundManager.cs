/*
 * Holds two nested enums classifying interaction objects and sound types, each starting with None.
 */
using UnityEngine;

public class JESoundManager : MonoBehaviour 
{
	public enum InteractionObjectType
	{
		None,
		
		ZombieSmall,
		ZombieMedium,
		ZombieLarge
	}
	
	public enum SoundType
	{
		None,
		
		ZombieWalk, 
		ZombieScream,
		ZombieTakeDamage,
		
		ChainlinkFence,
		
		Flesh
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GUI.NGUI
{
	public class JETextManager : MonoBehaviour
	{
		public static JETextManager instance;
		public string[] chatMessages;
		public LookAtTarget cameraLookAt;
				
		//The current person talking
		int mCurrentChatter;
		//The current chat message
		int mCurrentMessage;
		
		//participants in the conversation
		List<JETextDisplay> mParticipants = new List<JETextDisplay>();
	
		//mark whether anyone is in a conversation for handling the
		//targets we send
		bool mDisplay;
						
		void Awake ()
		{
			// The last instance to wake wins, and OnDestroy clears it, so callers must check for
			// null.
			instance = this;
		}
		
		void OnDestroy()
		{
			instance = null;
		}
		
		public void AddParticipant(JETextDisplay participant)
		{
			// There is no duplicate check, so adding the same display twice lists it twice.
			mParticipants.Add(participant);
		}
	
		void Update()
		{
		}
	}
}

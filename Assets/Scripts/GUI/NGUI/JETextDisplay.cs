/*
 * Creates a HUDText from prefab on first access to hudText. With useFollowTarget it is placed
 * under HUDRoot and a UIFollowTarget keeps it over textWorldLocation using HUDRoot's cameras;
 * otherwise it is parented under textWorldLocation.
 */
using UnityEngine;


namespace Assets.Scripts.GUI.NGUI{
	public class JETextDisplay : MonoBehaviour {

		public GameObject prefab;
		public GameObject textWorldLocation;
		
		HUDText mText;
		UIFollowTarget target;
		
		public bool useFollowTarget = true;
		
		public HUDText hudText
		{
			get
			{
				if (mText == null) Create();
				return mText;
			}
		}
		
		public void Create(){
			if(useFollowTarget){
				if (HUDRoot.go == null)
				{
					Debug.LogError("No HUDRoot in the scene for the text to use!");
					// Without a HUDRoot this component destroys itself and mText stays null, so
					// hudText returns null.
					Destroy(this);
					return;
				}
				
				if (mText == null)
				{
					GameObject go = NGUITools.AddChild(HUDRoot.go.gameObject, prefab);
					mText = go.GetComponentInChildren<HUDText>();
					target = go.AddComponent<UIFollowTarget>();
				}
				//Track child locations
				
				target.target = textWorldLocation.transform;
				target.special = mText;
				
				UIFollowTarget follow = HUDRoot.go.GetComponent<UIFollowTarget>();
				target.gameCamera = follow.gameCamera;
				target.uiCamera = follow.uiCamera;
			}else{
				//Track child locations
				GameObject go = NGUITools.AddChild(textWorldLocation, prefab);
				mText = go.GetComponentInChildren<HUDText>();
			}
		}
	}
}

/*
 * Gives this object's renderer its own material copy with the configured render queue, destroying
 * the copy when the object is destroyed.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
	public int renderQueue = 4000;
	
	Material mMat;
	
	void Start ()
	{
		Renderer ren = GetComponent<Renderer>();
		
		if (ren == null)
		{
			ParticleSystem ps = GetComponent<ParticleSystem>();
			
			if (ps != null)
			{
				ren = ps.GetComponent<Renderer>();
			}
		}
		
		if (ren != null)
		{
			// Copying leaves the shared material unchanged.
			mMat = new Material( ren.sharedMaterial );
			
			mMat.renderQueue = renderQueue;
			
			ren.material = mMat;
		}
	}
	
	void OnDestroy ()
	{
		if (mMat != null)
		{
			Destroy( mMat );
		}
	}
}

// Stand-in for NGUI (LookAtTarget, an example script)
using UnityEngine;

public class LookAtTarget : MonoBehaviour {
	public Transform target;
	public float speed = 8f;

	void LateUpdate() {
		if (target == null) return;
		Vector3 dir = target.position - transform.position;
		if (dir.magnitude > 0.001f)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Mathf.Clamp01(speed * Time.deltaTime));
	}
}

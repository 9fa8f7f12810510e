// Stand-in for NGUI (LookAtTarget, an example script)
using UnityEngine;

public class LookAtTarget : MonoBehaviour {
}

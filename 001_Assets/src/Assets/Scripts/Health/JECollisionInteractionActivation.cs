using UnityEngine;

namespace Assets.Scripts.Health
{
    // A see-through obstacle (fence, glass): Activate lets rays pass its collider, DeActivate makes
    // it block again.
    public class JECollisionInteractionActivation : MonoBehaviour
    {
        public void Activate()
        {
            GetComponent<Collider>().enabled = false;
        }

        public void DeActivate()
        {
            GetComponent<Collider>().enabled = true;
        }
    }
}

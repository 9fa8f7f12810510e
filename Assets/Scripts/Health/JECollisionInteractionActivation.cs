using UnityEngine;

namespace Assets.Scripts.Health
{
    // A see-through obstacle: Activate lets rays through its collider.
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

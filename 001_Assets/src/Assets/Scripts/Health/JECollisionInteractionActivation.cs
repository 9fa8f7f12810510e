using UnityEngine;

namespace Assets.Scripts.Health
{
    // A see-through obstacle (fence, glass): Activate lets bullets' rays pass its collider,
    // DeActivate makes it block again.
    public class JECollisionInteractionActivation : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        public void Activate()
        {
            SetBlocking(false);
        }

        public void DeActivate()
        {
            SetBlocking(true);
        }

        private void SetBlocking(bool blocking)
        {
            IsActive = !blocking;
            Collider c = GetComponent<Collider>();
            if (c != null)
                c.enabled = blocking;
        }
    }
}

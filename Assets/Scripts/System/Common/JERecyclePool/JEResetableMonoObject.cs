using UnityEngine;

namespace Assets.Scripts.System.Common.JERecyclePool
{
    // ResetMemory clears a pooled object's per-use state when JERecyclePool reuses it.
    public abstract class JEResetableMonoObject : MonoBehaviour
    {
        public abstract void ResetMemory();
    }
}

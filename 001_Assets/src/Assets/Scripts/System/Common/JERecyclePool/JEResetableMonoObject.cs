using UnityEngine;

namespace Assets.Scripts.System.Common.JERecyclePool
{
    /// <summary>
    /// A component of a pooled object; ResetMemory clears its per-use state when JERecyclePool
    /// hands the object out again.
    /// </summary>
    public abstract class JEResetableMonoObject : MonoBehaviour
    {
        public abstract void ResetMemory();
    }
}

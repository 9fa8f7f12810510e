/*
 * A timer polled each frame: CheckAndUpdate adds unscaled or scaled frame time while active, and
 * reports true once elapsed passes timeout. Disable makes it report false.
 */
namespace Assets.Scripts.System.Common
{
    [global::System.Serializable]
    public class JETimer
    {
        public float timeout;
        private float elapsed = 0;

        public bool ignoreTimeScale = true;

        private bool active = true;

        public JETimer() { }

        public JETimer(float timeout)
        {
            this.timeout = timeout;
        }

        public bool IsActive { get { return active; } }

        public void Start()
        {
            this.elapsed = 0;
            this.active = true;
        }

        /// <summary>
        /// This clears elapsed but leaves the active flag unchanged, while Start also reactivates
        /// the timer.
        /// </summary>
        public void Reset()
        {
            this.elapsed = 0;
        }

        public void Disable()
        {
            this.active = false;
        }

        /// <summary>
        /// Progress from 0 to 1. With timeout 2 and elapsed 0.5 this gives 0.25; a zero timeout
        /// divides by zero.
        /// </summary>
        public float Factor { get { return UnityEngine.Mathf.Min(UnityEngine.Mathf.Clamp01(elapsed / this.timeout), 1); } }
        public bool CheckAndUpdate()
        {
            if (!this.active)
            {
                return false;
            }

            // The check comes before time is added, so with timeout 1 and 0.4-second frames,
            // elapsed goes 0.4, 0.8, 1.2 and the fourth call returns true. After that, elapsed
            // stops growing and every call returns true until Start or Reset.
            if (this.elapsed > this.timeout)
                return true;

            if (this.ignoreTimeScale)
            {
                this.elapsed += UnityEngine.Time.unscaledDeltaTime;
            }
            else
            {
                this.elapsed += UnityEngine.Time.deltaTime;
            }

            return false;
        }

    }
}

/*
 * Binds a transition type to an animation state and a fade. The state's speed is fixed when the
 * transition is built, and ModifyDuration later multiplies that stored base speed by a rate.
 */
using UnityEngine;

namespace Assets.Scripts.Base
{
    // An animation state bound to a transition; its speed is clip length / duration.
    public class AnimationTransition
    {
        public enum Transitions { Idle, Walking, WalkBackwards, WeaponSwitch }

        public Transitions transitionType;
        public AnimationState animationState;
        public float duration;
        public float fade;
        private float baseSpeed = 1f;

        public AnimationTransition(Transitions transition, AnimationState state, float duration, float fade)
        {
            transitionType = transition;
            animationState = state;
            this.fade = fade;
            // Duration is made positive and at least 0.001 so the division stays finite. Example:
            // a 2-second clip with a duration of 0.5 plays at speed 4.
            this.duration = Mathf.Max(Mathf.Abs(duration), 0.001f);
            if (state != null)
                state.speed = baseSpeed = state.length / this.duration;
        }

        public void ModifyDuration(float rate)
        {
            if (animationState != null)
                animationState.speed = baseSpeed * rate;
        }
    }
}

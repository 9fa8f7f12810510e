using UnityEngine;

namespace Assets.Scripts.Base
{
    // One animation state bound to a logical transition; the duration sets the playback speed
    // (clip length / duration), ModifyDuration scales it by a rate.
    public class AnimationTransition
    {
        public enum Transitions { Idle, Walking, WalkBackwards, WeaponSwitch, Stun, Death }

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
            SetDuration(duration);
        }

        public void SetDuration(float newDuration)
        {
            duration = Mathf.Max(Mathf.Abs(newDuration), 0.001f);
            baseSpeed = animationState != null ? animationState.length / duration : 1f;
            if (animationState != null)
                animationState.speed = baseSpeed;
        }

        public void ModifyDuration(float rate)
        {
            if (animationState != null)
                animationState.speed = baseSpeed * rate;
        }
    }
}

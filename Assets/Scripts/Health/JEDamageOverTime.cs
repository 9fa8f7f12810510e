/*
 * One shot's damage over time. Apply enrols targets hit on an affected material, and Tick spreads
 * totalDamage over totalTime in chunks of tickDamage dealt to every enrolled target. Without a
 * positive tickDamage, the whole amount lands in one chunk.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Health
{
    // A shot's damage over time on the targets hit on an affected material.
    public class JEDamageOverTime
    {
        private JEMaterialManager.MaterialType[] affectedMaterials;
        private float totalTime, totalDamage, tickDamage, elapsed, dealt;
        private List<HealthBase> targets = new List<HealthBase>();

        public JEDamageOverTime(Globals.DamageType action, JEMaterialManager.MaterialType[] affectedMaterials, float totalTime, float totalDamage, float tickDamage)
        {
            this.affectedMaterials = affectedMaterials;
            this.totalTime = totalTime;
            this.totalDamage = totalDamage;
            this.tickDamage = tickDamage > 0f ? tickDamage : totalDamage;
        }

        public void Reset()
        {
            targets.Clear();
            elapsed = dealt = 0f;
        }

        // True when target is (now) taking this damage.
        public bool Apply(HealthBase target, JEMaterialManager.MaterialType material)
        {
            if (global::System.Array.IndexOf(affectedMaterials, material) < 0)
                return false;
            if (!targets.Contains(target))
                targets.Add(target);
            return true;
        }

        // False once there is nothing left to deal.
        public bool Tick(float deltaTime)
        {
            elapsed += deltaTime;
            // due is the share earned so far plus a small margin against rounding, and whole ticks
            // are paid while they fit. Example: with total 10, time 2 and tick 2.5, due is 5 after
            // 1 second, so two ticks land.
            float due = totalDamage * Mathf.Clamp01(elapsed / totalTime) + 0.0001f, tick;
            // Min makes the final tick only the remainder, so exactly totalDamage is dealt.
            while ((tick = Mathf.Min(tickDamage, totalDamage - dealt)) > 0f && dealt + tick <= due)
            {
                dealt += tick;
                foreach (HealthBase target in targets)
                    target.Damage(tick);
            }
            return targets.Count > 0 && dealt < totalDamage;
        }
    }
}

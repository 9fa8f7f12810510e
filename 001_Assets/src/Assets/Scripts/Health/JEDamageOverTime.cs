using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Base;

namespace Assets.Scripts.Health
{
    // A bullet's damage over time: targets of an affected material take tickDamage at even steps
    // until totalDamage is dealt over totalTime; their material shows the damage type meanwhile.
    public class JEDamageOverTime
    {
        public Globals.DamageType action;
        public JEMaterialManager.MaterialType[] affectedMaterials;
        public float totalTime;
        public float totalDamage;
        public float tickDamage;

        private List<HealthBase> targets = new List<HealthBase>();
        private List<JEMaterial> materials = new List<JEMaterial>();
        private float elapsed;
        private float dealt;

        public JEDamageOverTime(Globals.DamageType action, JEMaterialManager.MaterialType[] affectedMaterials, float totalTime, float totalDamage, float tickDamage)
        {
            this.action = action;
            this.affectedMaterials = affectedMaterials;
            this.totalTime = totalTime;
            this.totalDamage = totalDamage;
            this.tickDamage = tickDamage;
        }

        public bool Running
        {
            get { return targets.Count > 0 && dealt < totalDamage; }
        }

        public void Reset()
        {
            SetVisuals(false);
            targets.Clear();
            materials.Clear();
            elapsed = 0f;
            dealt = 0f;
        }

        public bool Affects(JEMaterialManager.MaterialType material)
        {
            return affectedMaterials != null && global::System.Array.IndexOf(affectedMaterials, material) >= 0;
        }

        // Starts on target when the hit material is affected.
        public void Apply(HealthBase target, JEMaterial material)
        {
            if (target == null || material == null || !Affects(material.material) || targets.Contains(target))
                return;
            targets.Add(target);
            materials.Add(material);
            material.SetState(action, true);
        }

        public void Update(float deltaTime)
        {
            if (!Running)
                return;
            elapsed += deltaTime;
            float due = totalTime > 0f ? totalDamage * Mathf.Min(1f, elapsed / totalTime) : totalDamage;
            float step = tickDamage > 0f ? tickDamage : totalDamage;
            while (dealt < totalDamage && (dealt + step <= due + 0.0001f || due >= totalDamage))
            {
                float tick = Mathf.Min(step, totalDamage - dealt);
                dealt += tick;
                foreach (HealthBase t in targets)
                {
                    if (t != null)
                        t.Damage(tick, action);
                }
            }
            if (dealt >= totalDamage)
                SetVisuals(false);
        }

        private void SetVisuals(bool enable)
        {
            foreach (JEMaterial m in materials)
            {
                if (m != null)
                    m.SetState(action, enable);
            }
        }
    }
}

/*
 * Maps damage types to effect entries on this object, switching each matching entry's GameObject
 * and trigger on or off, and can reset every entry at once.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Base
{
    public class JEMaterial : MonoBehaviour
    {
        public JEMaterialManager.MaterialType material;
        public OnTriggerInteraction onBulletImpact;
        public List<ActionEffect> effects;
        
        /// <summary>
        /// Every entry whose actionTrigger equals action is affected, so duplicate entries all
        /// fire. Enabling calls Trigger and disabling calls ResetTrigger.
        /// </summary>
        public void SetState(Globals.DamageType action, bool enable)
        {
            // A null list leaves everything unchanged.
            if (effects == null)
                return; 
            foreach (var effect in effects)
            {
                if (action != effect.actionTrigger)
                    continue;
                effect.gameObjectToActivate.SetActive(enable);
                
                if (enable)
                    effect.onTrigger.Trigger();
                else
                    effect.onTrigger.ResetTrigger();
            }
        }

        /// <summary>
        /// Unlike SetState, this ignores damage type and uses ResetTriggerInstant on all entries.
        /// </summary>
        public void ResetStates()
        {
            if (effects == null)
                return;
            foreach (var effect in effects)
            {
                effect.gameObjectToActivate.SetActive(false);
                effect.onTrigger.ResetTriggerInstant();

            }
        }

        [global::System.Serializable]
        public class ActionEffect
        {
            public Globals.DamageType actionTrigger;
            public GameObject gameObjectToActivate;
            public OnTriggerInteraction onTrigger;
        }
    }
    
}

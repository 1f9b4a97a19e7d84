/*
 * Shows an icon above a character's head for each status effect whose data names a head prefab,
 * driven by the character's effect add and remove events. Temporary effects get a lasting icon
 * kept in a list paired with its effect, while instant effects spawn a short-lived icon that is
 * not tracked. Each event first purges entries whose GameObject Unity has already destroyed, then
 * updates the list, and ShowLast leaves only the newest tracked icon visible. Drop unsubscribes
 * from both events and destroys every tracked icon.
 */
using System.Collections.Generic;
using Assets.game.util;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.character
{
    /// <summary>
    /// Head Effects
    /// </summary>
    class HeadEffects : DroppableItemBase
    {
        private CharacterView characterView;
        /// <summary>
        /// Ordered oldest to newest; the last entry is the only icon ShowLast leaves active.
        /// </summary>
        private readonly List<KeyValuePair<effect.EffectBase, GameObject>> effects = new List<KeyValuePair<effect.EffectBase, GameObject>>();
        public HeadEffects(CharacterView characterView)
        {
            this.characterView = characterView;
            // Both handlers stay subscribed until Drop removes them, so the character's effect
            // events keep calling into this object until then.
            this.characterView.character.effects.onAddEffect += this.EffectsOnAddEffect;
            this.characterView.character.effects.onRemoveEffect += this.EffectsOnRemoveEffect;
        }

        /// <summary>
        /// Linear search comparing each key to the effect with ==; returns -1 when the effect has
        /// no tracked icon, as with instant effects.
        /// </summary>
        private int GetIdx(effect.EffectBase effect)
        {
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i].Key == effect) return i;
            }
            return -1;
        }

        /// <summary>
        /// destroyed objects
        /// </summary>
        private void Clean()
        {
            for (int i = 0; i < effects.Count; i++)
            {
                // Unity overloads == so a destroyed GameObject compares equal to null; purging
                // these keeps ShowLast from calling SetActive on a destroyed object.
                if (effects[i].Value == null)
                {
                    effects.RemoveAt(i);
                    // Steps back after RemoveAt so the element that shifted into slot i is checked
                    // too.
                    i--;
                }
            }
        }

        private void ShowLast()
        {
            foreach (var pair in effects)
            {
                pair.Value.SetActive(false);
            }
            // With an empty list every icon stays hidden and nothing is shown.
            if (effects.Count > 0)
            {
                effects[effects.Count - 1].Value.SetActive(true);
            }
        }

        private void EffectsOnRemoveEffect(model.Character character, effect.EffectBase effect)
        {
            // Effects without a head prefab were never given an icon, so there is nothing to
            // remove.
            if (effect.effectData == null || string.IsNullOrEmpty(effect.effectData.prefabIconHead)) return;
            Clean();
            var idx = GetIdx(effect);
            if (idx != -1)
            {
                Object.Destroy(effects[idx].Value);
                effects.RemoveAt(idx);
            }
            ShowLast();
        }

        private void EffectsOnAddEffect(model.Character character, effect.EffectBase effect)
        {
            if (effect.effectData == null || string.IsNullOrEmpty(effect.effectData.prefabIconHead)) return;
            Clean();
            // Any inflictionType other than these two adds no icon, but ShowLast still runs.
            if (effect.effectData.inflictionType == "temporary")
            {
                var go = FXUtil.Create(effect.effectData.prefabIconHead,
                    float.MaxValue, UnityEngine.Vector2.up * effect.effectData.offsetPrefabIconHead, SpriteUtil.LAYER_HIGH_FX, parent: this.characterView.subCharacterView.mainObj);
                // Only temporary icons are stored, so only they can be found and destroyed by a
                // later remove event.
                effects.Add(new KeyValuePair<effect.EffectBase, GameObject>(effect, go));
            }
            else if (effect.effectData.inflictionType == "instant")
            {
                FXUtil.Create(effect.effectData.prefabIconHead,
                    1f, UnityEngine.Vector2.up * effect.effectData.offsetPrefabIconHead, SpriteUtil.LAYER_HIGH_FX, parent: this.characterView.subCharacterView.mainObj);
            }
            ShowLast();
        }

        public override void Drop()
        {
            // Repeated calls return at once after the first drop.
            if (dropped) return;

            this.characterView.character.effects.onAddEffect -= this.EffectsOnAddEffect;
            this.characterView.character.effects.onRemoveEffect -= this.EffectsOnRemoveEffect;
            foreach (var pair in effects)
            {
                Object.Destroy(pair.Value);
            }
            effects.Clear();
            this.characterView = null;
            base.Drop();
        }
    }
}

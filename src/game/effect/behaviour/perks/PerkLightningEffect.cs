/*
 * Periodically strikes the nearest enemy in range with lightning; the model effect is empty and
 * all work happens in the view's OnTick. Each tick finds the first enemy-layer character with
 * health within "range" of the owner. It spawns the lightning prefab at that enemy's position on
 * the FX layer. A 0.2 second timer then injures the enemy by the owner's base damage times
 * "power".
 */
using System;
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkLightningEffect : EffectBase
    {
        public PerkLightningEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            
        }

        protected override void OnCancel()
        {
            
        }

        public override bool CanApply()
        {
            return true;
        }
    }

    public class PerkLightningEffectView : EffectViewBase
    {
        /// <summary>
        /// Multiplier on the owner's base damage, read once from the effect's parameters in the
        /// constructor, as is range.
        /// </summary>
        private readonly float power;
        private readonly float range;
        public PerkLightningEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
            power = Convert.ToSingle(effect.additionParams["power"]);
            range = Convert.ToSingle(effect.additionParams["range"]);
        }

        protected override void OnApply(EffectBase obj)
        {
            
        }

        protected override void OnTick(EffectBase obj)
        {
            // Searches only the enemy collider layer; when nothing with health is in range, the
            // tick does nothing.
            var player = AIUtils.GetFirstNearWithHealth(characterView.GetPosition(), range, new [] { Layers.ENEMY_COLLIDER });
            if (player != null)
            {
                var lightingEffectGo = Object.Instantiate(ResCache.fx.Load("prefab/FX/lightning/Lightning"));
                lightingEffectGo.transform.position = player.GetPosition();
                SpriteUtil.SetLayerAndOrder(lightingEffectGo, SpriteUtil.LAYER_FX, 100);
                // Damage is worked out when the timer fires, not when the target is chosen; base
                // damage 20 with power 1.5 gives (int)30 = 30 with damage type "any".
                Timer.Create(0.2f, () =>
                {
                    player.character.subCharacter.health.Injure((int)(characterView.character.GetBaseDamage() * power), "any");
                }, this);
            }
        }

        protected override void OnCancel(EffectBase obj)
        {
        }
    }
}

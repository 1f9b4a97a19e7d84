/*
 * Gives a character an aura that, on each tick of its view, applies a configured effect to every
 * character with health on the opposing side within "distance". The model only decides which
 * characters can carry the aura. The view reads the effect name and distance and picks the target
 * layer from its owner's layer. All the work happens in the view's OnTick.
 */
using System;
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.description.effect;

namespace Assets.game.effect.behaviour.temporary
{
    class ApplyEffectAuraEffect : EffectBase
    {
        public ApplyEffectAuraEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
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
            // The aura cannot be placed on a character that refuses effects, is already dead, or
            // is a construct.
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died && !target.subCharacter.characterData.construct;
        }
    }

    class ApplyEffectAuraEffectView : EffectViewBase
    {
        private readonly float distance;
        private readonly int targetLayer;
        private readonly EffectData effectData;
        public ApplyEffectAuraEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
            effectData = DataRepo.effectCollection[effect.additionParams["effect"].ToString()];
            distance = Convert.ToSingle(effect.additionParams["distance"]);
            // Ally owners target the enemy layer; an owner on any other layer, not only enemies,
            // targets the ally layer.
            if (characterView.character.layer == Layers.ALLY_COLLIDER)
            {
                targetLayer = Layers.ENEMY_COLLIDER;
            }
            else
            {
                targetLayer = Layers.ALLY_COLLIDER;
            }
        }

        protected override void OnApply(EffectBase obj)
        {
        }

        protected override void OnTick(EffectBase obj)
        {
            
            // A dead owner stops affecting others, though the effect itself stays attached.
            if (!characterView.character.subCharacter.health.died)
            {
                var allWithHealth = AIUtils.GetAllNearWithHealth(characterView.GetPosition(), distance, new []{targetLayer});
                foreach (var cv in allWithHealth)
                {
                    // Each target is recorded as its own caster, so the applied effect does not
                    // refer back to the aura owner; the effect is applied again on every tick
                    // while the target stays in range.
                    EffectUtil.Apply(cv.character, new CommonCharacterData(cv.character.subCharacter, null), effectData);
                }
            }
        }

        protected override void OnCancel(EffectBase obj)
        {
            
        }
    }
}

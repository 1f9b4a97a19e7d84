/*
 * Temporarily moves a character to another faction. The constructor remembers its layer, apply
 * switches it with ChangeFaction, and cancel restores the remembered layer. CanApply excludes
 * bosses, champions, constructs, dead characters and those refusing effects.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.temporary
{
    public class ChangeFactionAndAIEffect : EffectBase
    {
        private readonly int oldLayer;
        public ChangeFactionAndAIEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            // Captured at construction, before apply changes it, so cancel returns the target to
            // the layer it had then.
            oldLayer = target.layer;
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            var faction = (string) additionParams["faction"];
            // Only "ally" (20) and "enemy" (21) switch faction; any other value leaves the layer
            // alone, and cancel then just sets it to the same layer again.
            if (faction == "ally")
            {
                target.ChangeFaction(20);
            }
            else if(faction == "enemy")
            {
                target.ChangeFaction(21);
            }
        }

        protected override void OnCancel()
        {
            target.ChangeFaction(oldLayer);
        }

        public override bool CanApply()
        {
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died && !target.subCharacter.characterData.construct && !target.subCharacter.characterData.boss && !target.subCharacter.characterData.champion;
        }
    }
}

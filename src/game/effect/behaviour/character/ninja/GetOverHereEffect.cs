/*
 * On apply, forwards to another effect: if "effect" is present in the parameters, the effect data
 * with that id is applied to the same target with the same caster; otherwise applying does
 * nothing. Tick and cancel are empty.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;

namespace Assets.game.effect.behaviour.character.ninja
{
    internal class GetOverHereEffect : EffectBase
    {
        public GetOverHereEffect(Character target, CommonCharacterData caster, string type, string addType,
            System.Collections.Generic.Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
            if (additionParams.ContainsKey("effect"))
            {
                string id = (string) additionParams["effect"];
                EffectUtil.Apply(target, caster, DataRepo.effectCollection[id]);
            }
        }

        protected override void OnCancel()
        {
        }

        public override bool CanApply()
        {
            // Refuses dead targets, constructs, bosses and targets that do not accept effects.
            return !target.subCharacter.health.died && !target.subCharacter.characterData.construct
                   && target.subCharacter.characterData.canApplyEffects && !target.subCharacter.characterData.boss;
        }
    }
}

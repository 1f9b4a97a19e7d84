/*
 * Effect whose apply, tick and cancel hooks are all empty, so applying it changes no state through
 * this class; CanApply never refuses.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.character.psi
{
    internal class DestroyAmmoEffect : EffectBase
    {
        public DestroyAmmoEffect(Character target, CommonCharacterData caster, string type, string addType,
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
        }

        protected override void OnCancel()
        {
        }

        public override bool CanApply()
        {
            // Accepts any target, dead or effect-immune ones included.
            return true;
        }
    }
}

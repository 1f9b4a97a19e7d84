/*
 * Marker effect for surface walking: every hook is empty, so the effect itself changes nothing and
 * the surface spawning happens in SurfaceWalkEffectView.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.effect;

namespace Assets.game.effect.behaviour.character.heckFire
{
    internal class SurfaceWalkEffect : EffectBase
    {
        public SurfaceWalkEffect(Character target, CommonCharacterData caster, string type, string addType, 
            System.Collections.Generic.Dictionary<string, object> additionParams, 
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnCancel()
        {

        }

        protected override void OnTick()
        {

        }

        protected override void OnApply()
        {
        }

        public override bool CanApply()
        {
            // Only a dead target is refused; unlike most effects here, canApplyEffects is not
            // checked.
            return !target.subCharacter.health.died;
        }
    }
}

/*
 * Passive carrier whose hooks are all empty; NecroPassiveSummonEffectView does the summoning by
 * listening for enemy deaths.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.effect;

namespace Assets.game.effect.behaviour.character.necro
{
    /// <summary>
    /// Призывает слабого мертвеца после смерти врага
    /// </summary>
    internal class NecroPassiveSummonEffect : EffectBase
    {
        public NecroPassiveSummonEffect(Character target, CommonCharacterData caster, string type, string addType,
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
            // Accepts every target unconditionally, dead or effect-immune ones included, unlike
            // the checks used by most other effects here.
            return true;
        }
    }
}

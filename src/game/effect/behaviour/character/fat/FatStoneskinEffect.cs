/*
 * Stoneskin effect whose logic is entirely ResistDamageEffect's: the constructor only forwards its
 * arguments, giving the stoneskin its own type while keeping the inherited resist behaviour.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.effect;

namespace Assets.game.effect.behaviour.character.fat
{
    public class FatStoneskinEffect : ResistDamageEffect
    {
        public FatStoneskinEffect(Character target, CommonCharacterData caster, string type, string addType, 
            System.Collections.Generic.Dictionary<string, object> additionParams, 
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }
    }
}

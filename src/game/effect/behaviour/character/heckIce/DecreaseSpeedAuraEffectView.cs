/*
 * Each tick applies the effect named by the "effect" parameter to every character with health
 * within "range" of the aura carrier on the opposing side, with the carrier as caster.
 */
using System;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.description.effect;
using Assets.game.effect;

namespace Assets.game.effect.behaviour.character.heckIce
{
    internal class DecreaseSpeedAuraEffectView : EffectViewBase
    {
        private readonly EffectData decreaseSpeedEffectData;
        private readonly float range;

        public DecreaseSpeedAuraEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
            decreaseSpeedEffectData = DataRepo.effectCollection[(string)effect.additionParams["effect"]];
            range = Convert.ToSingle(effect.additionParams["range"]);
        }

        protected override void OnApply(EffectBase obj)
        {
        }

        protected override void OnTick(EffectBase obj)
        {
            // Any carrier not on ALLY_COLLIDER aims at allies; an ally carrier aims at
            // ENEMY_COLLIDER.
            var layers = effect.target.layer != Layers.ALLY_COLLIDER ? new[] {Layers.ALLY_COLLIDER} : new[] {Layers.ENEMY_COLLIDER};
            var targets = AIUtils.GetAllNearWithHealth(characterView.GetPosition(), range, layers);
            
            // The loop variable hides the characterView field, so inside the loop it means the
            // nearby character; the carrier's position was read before the loop.
            foreach (var characterView in targets)
            {
                EffectUtil.Apply(characterView.character,
                    new CommonCharacterData(effect.target.subCharacter, null),
                    decreaseSpeedEffectData);
            }
        }

        protected override void OnCancel(EffectBase obj)
        {
        }
    }
}

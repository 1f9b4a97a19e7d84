/*
 * Leaves surfaces behind a moving character: on each tick, once the character has covered
 * "distance" since the last mark, it records a new mark and, if the "probability" roll passes,
 * builds the dynamic surface named by "surface" at its position, with the target as caster, and
 * hands it to DroppableObjectManager.
 */
using System;
using Assets.game.character;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.effect;
using Assets.game.effect.surface._base;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.effect.behaviour.character.heckFire
{
    public class SurfaceWalkEffectView : EffectViewBase
    {
        private readonly float distance;
        /// <summary>
        /// Starts at the zero vector, so the first tick measures distance from the origin.
        /// </summary>
        public Vector2 lastPosition;
        private float probability;

        public SurfaceWalkEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
            distance = Convert.ToSingle(effect.additionParams["distance"]);
            probability = Convert.ToSingle(effect.additionParams["probability"]);
        }

        protected override void OnApply(EffectBase obj)
        {
        }

        protected override void OnTick(EffectBase obj)
        {
            var dist = Vector2.Distance(characterView.GetPosition(), lastPosition);

            if (dist >= distance)
            {
                // The mark moves even when the roll fails, so each chance needs a full "distance"
                // of fresh movement.
                lastPosition = characterView.GetPosition();
                if (RandomUtil.Check(probability))
                {
                    DynamicSurfaceBase surface =
                        DynamicSurfaceFactory.Build(characterView.GetPosition(),
                                DataRepo.surfaceCollection[(string) effect.additionParams["surface"]],
                                new CommonCharacterData(effect.target.subCharacter, null));
                    DroppableObjectManager.Add(surface);
                }
            }
        }

        protected override void OnCancel(EffectBase obj)
        {
        }
    }
}

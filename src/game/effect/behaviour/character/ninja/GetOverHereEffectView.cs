/*
 * Pulls the affected character to a walkable spot in front of the caster, once, when the effect is
 * applied. Ticking and cancelling do nothing.
 */
using Assets.game.character;
using Assets.game.util;
using Pathfinding;
using UnityEngine;

namespace Assets.game.effect.behaviour.character.ninja
{
    class GetOverHereEffectView : EffectViewBase
    {
        public GetOverHereEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
        }

        protected override void OnApply(EffectBase obj)
        {
            NNConstraint nnConstraint = new NNConstraint();
            nnConstraint.walkable = true;
            // Aims 1.5 tiles ahead of the caster along its facing direction. GetNearest with the
            // walkable constraint then gives the nearest walkable node position to that point.
            Vector2 pointNearPosition = effect.caster.point + effect.caster.direction * SpriteUtil.GetTileSize() * 1.5f;
            NNInfo nearest = AstarPath.active.GetNearest((Vector3)pointNearPosition, nnConstraint);
            Vector3 position = nearest.position;
            characterView.SetPosition(position);
        }

        protected override void OnTick(EffectBase obj)
        {
        }

        protected override void OnCancel(EffectBase obj)
        {
        }
    }
}

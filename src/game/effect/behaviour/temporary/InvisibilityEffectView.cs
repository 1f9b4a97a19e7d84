/*
 * Shows invisibility by making the body sprite half transparent and clearing the character's
 * current AI target. Full white is restored only once no invisibility instance is left. The view
 * also listens for the DROP_SOME_EFFECTS global event and drops its effect when that event fires.
 */
using UnityEngine;
using Color = UnityEngine.Color;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.description.effect;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using Pathfinding;

namespace Assets.game.effect.behaviour.temporary
{
	public class InvisibilityEffectView : EffectViewBase
	{
		public InvisibilityEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
		{
			GEvent.Attach(GEventCaterories.DROP_SOME_EFFECTS, this.EffectDrop, this);
		}

		private void EffectDrop(object o)
		{
			this.effect.Drop();
		}

		protected override void OnApply(EffectBase obj)
		{
			AIUtils.ResetCurrentTarget(this.characterView.character);
			// UpdateEffectView repeats these same two steps so that the look can be reapplied.
			this.characterView.subCharacterView.bodySpriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
		}

		public override void UpdateEffectView()
		{
			AIUtils.ResetCurrentTarget(this.characterView.character);
			this.characterView.subCharacterView.bodySpriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
		}

		protected override void OnTick(EffectBase obj)
		{
		}

		protected override void OnCancel(EffectBase obj)
		{
			// This checks the shared count rather than this one instance, so an overlapping
			// invisibility keeps the sprite translucent.
			if (!this.characterView.character.effects.effectValues.ContainsKey(this.effect.type))
			{
				this.characterView.subCharacterView.bodySpriteRenderer.color = Color.white;
			}
		}
	}

}

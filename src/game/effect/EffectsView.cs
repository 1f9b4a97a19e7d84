/*
 * Keeps one view for each effect on a character. Effects already present get a view from
 * EffectFactory, which is applied at once. Effects added later get a view through onAddEffect. A
 * null from the factory means the effect has no visuals, and it is not tracked. When a tracked
 * effect drops, its view is dropped and removed. Dropping this object unhooks every handler and
 * drops all remaining views.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.common;
using Assets.game.description.effect;
using Assets.game.factory;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;

namespace Assets.game.effect
{
	public class EffectsView : DroppableItemBase
	{
		public readonly Dictionary<EffectBase, EffectViewBase> collection = new Dictionary<EffectBase, EffectViewBase>();

		protected CharacterView characterView;

		private readonly Effects effects;

		public EffectsView(Effects effects, CharacterView characterView)
		{
			this.effects = effects;
			this.characterView = characterView;
			effects.onAddEffect += this.OnAddEffect;
			foreach (EffectBase effect in effects.collection)
			{
				EffectViewBase effectViewBase = EffectFactory.Build(effect, characterView);
				if (effectViewBase != null)
				{
					effect.onDrop += this.OnDrop;
					this.collection.Add(effect, effectViewBase);
					// Effects already in the list have OnApply run on their view here; OnAddEffect
					// below does not do this and relies on the effect's own onApply event.
					effectViewBase.Apply();
				}
			}
		}

		private void OnDrop(IDroppableItem obj)
		{
			EffectBase effectBase = (EffectBase)obj;
			this.collection[effectBase].Drop();
			this.collection.Remove(effectBase);
		}

		private void OnAddEffect(Character character, EffectBase effect)
		{
			EffectViewBase effectViewBase = EffectFactory.Build(effect, this.characterView);
			if (effectViewBase != null)
			{
				effect.onDrop += this.OnDrop;
				this.collection.Add(effect, effectViewBase);
			}
		}

		public override void Drop()
		{
			if (this.dropped)
			{
				return;
			}
			foreach (KeyValuePair<EffectBase, EffectViewBase> keyValuePair in this.collection)
			{
				keyValuePair.Key.onDrop -= this.OnDrop;
				keyValuePair.Value.Drop();
			}
			this.collection.Clear();
			this.effects.onAddEffect -= this.OnAddEffect;
			this.characterView = null;
			base.Drop();
		}
	}
}

/*
 * Base for the visual side of one effect. The constructor hooks OnApply and OnTick to the effect's
 * events. Apply calls OnApply directly for the current effect. Drop runs OnCancel once and unhooks
 * both handlers.
 */
using Assets.game.character;
using Assets.game.description.effect;
using TalteRel.unityEngine.behaviour;

namespace Assets.game.effect
{
	public abstract class EffectViewBase : ControlLoopBehaviour
	{
		protected EffectBase effect;

		protected CharacterView characterView;

		protected EffectViewBase(EffectBase effect, CharacterView characterView)
		{
			this.characterView = characterView;
			this.effect = effect;
			effect.onApply += this.OnApply;
			effect.onTick += this.OnTick;
		}

		public virtual void UpdateEffectView()
		{
		}

		public void Apply()
		{
			this.OnApply(this.effect);
		}

		protected abstract void OnApply(EffectBase obj);

		protected abstract void OnTick(EffectBase obj);

		protected abstract void OnCancel(EffectBase obj);

		public override void Drop()
		{
			if (this.dropped)
			{
				return;
			}
			this.OnCancel(this.effect);
			this.effect.onApply -= this.OnApply;
			this.effect.onTick -= this.OnTick;
			this.characterView = null;
			base.Drop();
		}
	}
}

/*
 * Shows one active effect in the HUD as its atlas icon. For temporary effects it also shows a
 * countdown text that is refreshed on each tick of the effect. The tick subscription is made in
 * the constructor and removed in Drop.
 */
using Assets.game.common.sprite;
using Assets.game.effect;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.hud
{
	class EffectElementUI : GUIBehaviour
	{
		private readonly string icon;
		private Text text;
		private readonly EffectBase effect;

		public EffectElementUI(EffectBase effect, RectTransform parent) : base("prefab/ui/hud/Effect", parent)
		{
			this.effect = effect;
			icon = effect.effectData.icon;
			effect.onTickUpdate += EffectOnTickUpdate;
		}

		private void EffectOnTickUpdate(EffectBase effectBase, float f)
		{
			// Remaining time is ticksCount times tickTime minus f; for example, 5 ticks of 0.5
			// with f at 1.2 shows "1.3". Text is assigned in Create, so this relies on Create
			// having run.
			text.text = (((effectBase.ticksCount)*effectBase.tickTime)-f).ToString("F1");
		}

		public override void Create()
		{
			base.Create();

			CreateElementsMap("_");

			gameObject.GetComponent<Image>().sprite = SpriteAtlasCache.GetSprite(icon);

			text = GetElementComponent<Text>("_Cooldown");
			// Only effects whose inflictionType is "temporary" show the countdown.
			text.gameObject.SetActive(effect.inflictionType == "temporary");
		}

		public override void Drop()
		{
			if (dropped){return;}

			effect.onTickUpdate -= EffectOnTickUpdate;
			
			base.Drop();
		}
	}
}

/*
 * Shows a temporary effect on a character and a countdown bar over it. Applying the effect
 * attaches an optional particle prefab to the character's body. It also creates a progress bar
 * over the main object and registers a per-frame update. That update drains the bar over the
 * effect's full duration. Cancelling destroys the particle and drops the bar.
 */
using Assets.game.character;
using Assets.game.common;
using Assets.game.common.ui.progressBar;
using Assets.game.component;
using Assets.game.util;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.effect.behaviour.temporary {

	public class ChangeFactionAndAIEffectView : EffectViewBase {

		private GameObject particle;
		private GameObjectProgressBar progressBar;
		private float elapsed;

		public ChangeFactionAndAIEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) { }

		void CreateParticles() {
			// Any earlier particle is removed before a new one is made, so a second apply does not
			// stack them.
			Object.Destroy(particle);
			if(!string.IsNullOrEmpty(effect.effectData.particleOnCharacter)) {
				var asset = Resources.Load<GameObject>(effect.effectData.particleOnCharacter);
				particle = Object.Instantiate(asset);
				particle.name = asset.name;
				// Passing false makes the prefab keep its local offset relative to the body
				// instead of its world placement.
				particle.transform.SetParent(characterView.subCharacterView.bodyObj.transform, false);
				var autoChildOrder = particle.GetComponent<AutoChildOrder>();
				if(autoChildOrder != null) autoChildOrder.customParent = characterView.subCharacterView.bodyObj.transform;
			}
		}

		protected override void OnApply(EffectBase obj) {
			CreateParticles();
			progressBar = new GameObjectProgressBar("prefab/ui/ChargePB", CurrentCanvas.CanvasRect(), characterView.subCharacterView.mainObj);
			progressBar.Create();
			LoopOn(Loops.UPDATE, Update);
			Play();
		}

		private void Update() {
			elapsed += Time.deltaTime;
			// The value is the fraction of the duration left, where the duration is tickTime ×
			// ticksCount. For example, tickTime 0.5 and ticksCount 4 give 2 s, so after 0.5 s the
			// bar shows 0.75.
			progressBar.SetPosition(1 - elapsed / (effect.effectData.tickTime * effect.effectData.ticksCount));
		}

		protected override void OnTick(EffectBase obj) { }

		protected override void OnCancel(EffectBase obj) {
			Object.Destroy(particle);
			progressBar.Drop();
		}

	}

}

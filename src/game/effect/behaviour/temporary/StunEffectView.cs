/*
 * Shows a stun. On apply, it spawns the particle prefab named in the effect's data, if any, under
 * the body object, and disables the character controller under the "stun" key. On cancel, it
 * destroys the particle and re-enables control under the same key.
 */
using System;
using UnityEngine;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.component;
using Assets.game.description.effect;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using Pathfinding;

namespace Assets.game.effect.behaviour.temporary
{
	public class StunEffectView : EffectViewBase
	{
		private readonly CharacterView view;

		private GameObject particle;

		public StunEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
		{
			// Looks up the view for the effect's target instead of using the characterView that
			// was passed in.
			this.view = CharacterManager.GetView(effect.target);
		}

		protected override void OnApply(EffectBase obj)
		{
			if (!string.IsNullOrEmpty(this.effect.effectData.particleOnCharacter))
			{
				GameObject gameObject = Resources.Load<GameObject>(this.effect.effectData.particleOnCharacter);
				this.particle = UnityEngine.Object.Instantiate<GameObject>(gameObject);
				// Restores the prefab's name, since Instantiate adds a "(Clone)" suffix.
				this.particle.name = gameObject.name;
				this.particle.transform.SetParent(this.view.subCharacterView.bodyObj.transform, false);
				this.particle.AddComponent<AutoChildOrder>();
			}
			this.view.controller.Control(false, "stun", -1f);
		}

		protected override void OnTick(EffectBase obj)
		{
		}

		protected override void OnCancel(EffectBase obj)
		{
			UnityEngine.Object.Destroy(this.particle);
			this.view.controller.Control(true, "stun", -1f);
		}
	}
}

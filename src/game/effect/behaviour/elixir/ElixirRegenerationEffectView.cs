/*
 * While active, heals the player by power whenever a character that is not flagged main loses
 * health. OnApply hooks every existing character and, through CharacterManager.onAdd, each
 * character added later. A character's death unhooks that character, and cancel unhooks all of
 * them.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using System;
using Assets.game.description;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.component.animation;
using Assets.game.manager;
using Assets.game.character.controller;
using Assets.game.shooting.weapon._base;
using Assets.game.util;

namespace Assets.game.effect.behaviour.elixir {
	class ElixirRegenerationEffectView : EffectViewBase {
		int power;

		public ElixirRegenerationEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) {
			this.power = Convert.ToInt32(effect.additionParams["power"]);
		}

		protected override void OnApply(EffectBase obj) {
			foreach (var cView in CharacterManager.collection) {
				CharacterManagerOnAdd(cView);
			}

			CharacterManager.onAdd += this.CharacterManagerOnAdd;
		}

		void CharacterManagerOnAdd(CharacterView cView) {
			// Characters flagged main get no handlers, so their own health changes never trigger
			// healing.
			if (cView.character.main) {
				return;
			}
			cView.character.subCharacter.health.onHealthChange += this.OnHealthChange;
			cView.character.onDeath += OnDeath;
		}

		void OnDeath(SubCharacter subCharacter, string dType) {
			// Both handlers are removed from the dying character, so its later health changes are
			// ignored.
			subCharacter.parent.onDeath -= OnDeath;
			subCharacter.health.onHealthChange -= this.OnHealthChange;
		}

		void OnHealthChange(SubCharacter p1, int oldValue, int newValue, string p4, bool p5) {
			// Only decreases count, and the heal ignores the amount lost: e.g. 50 → 42 heals power
			// once.
			if (oldValue > newValue) {
				Player.character.subCharacter.health.Heal(this.power);
			}
		}

		protected override void OnTick(EffectBase obj) {
		}

		protected override void OnCancel(EffectBase obj) {
			CharacterManager.onAdd -= this.CharacterManagerOnAdd;
			// Handlers are removed from every character in the collection, including those that
			// were never hooked.
			foreach (var cView in CharacterManager.collection) {
				cView.character.subCharacter.parent.onDeath -= OnDeath;
				cView.character.subCharacter.health.onHealthChange -= this.OnHealthChange;
			}
		}
	}
}

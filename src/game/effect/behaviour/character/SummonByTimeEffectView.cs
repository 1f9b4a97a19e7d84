/*
 * Spawns allied summons around a character, one per tick, until max of them are alive, and kills
 * every remaining summon when the effect is cancelled. Each summon's death handler removes it from
 * the summons list, which frees a slot for a later tick. OnCancel unsubscribes each handler before
 * killing its summon, so the handler does not edit the list while the loop walks it.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using System;
using Assets.game.description;
using Assets.game.character.subCharacter;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.component.animation;
using Assets.game.manager;
using Assets.game.common;
using Assets.game.character.controller;
using Assets.game.shooting.weapon._base;
using Assets.game.util;

namespace Assets.game.effect.behaviour.character {
	class SummonByTimeEffectView : EffectViewBase {
		readonly string summonId;

		readonly int max;

		readonly List<SubCharacter> summons = new List<SubCharacter>();

		public SummonByTimeEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) {
			// summon is a key into DataRepo.characterCollection; max caps the number of live
			// summons.
			this.summonId = effect.additionParams["summon"].ToString();
			this.max = Convert.ToInt32(effect.additionParams["max"]);
		}

		protected override void OnApply(EffectBase obj) {
		}

		protected override void OnTick(EffectBase obj) {
			// The list grows by one on each tick and shrinks on each summon death. For example,
			// with max 2: tick 1 spawns, tick 2 spawns, and later ticks return here until one
			// summon dies.
			if (this.max == this.summons.Count) {
				return;
			}

			// Candidate spawn points around the owner's position, with 1f as the distance
			// argument.
			var positions = AIUtils.GetPositionsAround(this.characterView.GetPosition(), 1f);
			FXUtil.Create("prefab/particle/spiderGirl_skill+1", 1f, Vector3.up * 0.15f, SpriteUtil.LAYER_HIGH_FX, 0, this.characterView.subCharacterView.mainObj);
			// The summon uses the owner's hit dice and a third of the owner's base damage, and
			// SetOwner then binds its AI to this character.
			var cView = global::Assets.game.manager.CharacterManager.Add(new Character((int)Layer.Character, new SubCharacter(DataRepo.characterCollection[this.summonId]), this.characterView.character.GetHitDice()));
			cView.character.SetBaseDamage(this.characterView.character.GetBaseDamage() / 3);
			((AIControllerBase)cView.controller).SetOwner(this.characterView, false);
			// Picks a random candidate if there is one; otherwise the summon stands on the owner's
			// own position.
			if (positions.Count > 0) {
				var i = UnityEngine.Random.Range(0, positions.Count);
				cView.SetPosition(positions[i]);
				positions.RemoveAt(i);
			} else {
				cView.SetPosition(this.characterView.GetPosition());
			}
			FXUtil.Create("prefab/FX/mark", 1f, (Vector3)cView.GetPosition() + Vector3.up * 0.1f, SpriteUtil.LAYER_TILE, 100);
			// The list holds sub-characters, so SummonOnDeath receives the same object that was
			// added here and can remove it.
			cView.character.onDeath += this.SummonOnDeath;
			this.summons.Add(cView.character.subCharacter);
		}

		void SummonOnDeath(SubCharacter subCharacter, string dType) {
			subCharacter.parent.onDeath -= this.SummonOnDeath;
			this.summons.Remove(subCharacter);
		}

		protected override void OnCancel(EffectBase obj) {
			foreach (var subCharacter in this.summons) {
				subCharacter.parent.onDeath -= this.SummonOnDeath;
				subCharacter.health.Kill();
			}

			this.summons.Clear();
		}
	}
}

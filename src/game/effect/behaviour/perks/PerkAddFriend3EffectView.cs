/*
 * Gives the character a melee ally that is summoned each time it enters a level, and revives that
 * ally when an enemy dies. Applying the effect subscribes to the character's level-entry event.
 * Entering a level creates the summon beside the character and starts listening for enemy deaths.
 * An enemy death can bring back a dead summon at that enemy's position. Cancelling clears the
 * summon and removes both subscriptions.
 */
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.effect.behaviour.perks {

	class PerkAddFriend3EffectView : EffectViewBase {

		/// <summary>
		/// The current summon. Each Create call replaces it.
		/// </summary>
		CharacterView summon;

		public PerkAddFriend3EffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) { }

		protected override void OnApply(EffectBase obj) {
			characterView.character.onEnterLevel += OnEnterLevel;
		}

		void Create(Vector2 pos) {
			// The summon's hit dice are four times the owner's. For example, an owner with 3 gets
			// a summon with 12.
			summon = CharacterManager.Add(new Character(Layers.ALLY_COLLIDER, new SubCharacter(DataRepo.characterCollection["friend3_melee"], false), characterView.character.GetHitDice() * 4));
			// The summon deals a third of the owner's base damage. For example, 30 gives 10.
			summon.character.SetBaseDamage(characterView.character.GetBaseDamage() / 3);
			((AIControllerBase) summon.controller).SetOwner(characterView, false);
			var positions = AIUtils.GetPositionsAround(pos, 1);
			if(positions.Count > 0) {
				// The upper bound of Random.Range is exclusive, so the index always falls within
				// the list.
				summon.SetPosition(positions[Random.Range(0, positions.Count)]);
			} else {
				summon.SetPosition(pos);
			}
			FXUtil.Create("prefab/FX/mark", 1, summon.GetPosition(), SpriteUtil.LAYER_TILE, 100);
		}

		void OnEnterLevel() {
			Create(characterView.GetPosition());
			CharacterManager.onEnemyDeath += OnAnyEnemyDeath;
		}

		void OnAnyEnemyDeath(SubCharacter subCharacter) {
			// Each enemy counts at most once. The flag is set before the summon's state is
			// checked, so an enemy that dies while the summon is alive still uses up its chance.
			if(subCharacter.useForResurrection) return;
			subCharacter.useForResurrection = true;
			if(summon.character.subCharacter.health.died) {
				Create(CharacterManager.GetView(subCharacter.parent).GetPosition());
			}
		}

		protected override void OnTick(EffectBase obj) { }

		protected override void OnCancel(EffectBase obj) {
			summon = null;
			CharacterManager.onEnemyDeath -= OnAnyEnemyDeath;
			characterView.character.onEnterLevel -= OnEnterLevel;
		}

	}

}

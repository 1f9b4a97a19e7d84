/*
 * Gives the player mana whenever a boss loses health. The effect class itself does nothing on
 * tick, apply or cancel, and it can always apply. The view does the work. On apply, it registers
 * every boss already in CharacterManager.collection and subscribes to onAdd for bosses added
 * later. For each boss, it listens to health changes and death. On death, it unsubscribes from
 * that boss. On cancel, it unsubscribes from onAdd and from every tracked boss, then clears the
 * list.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

using Assets.game.manager;

namespace Assets.game.effect.behaviour {
	class AddManaBossHitEffect : EffectBase {
		public AddManaBossHitEffect (
			Character target,
			CommonCharacterData caster,
			string type,
			string addType,
			Dictionary<string, object> additionParams,
			string inflictionType,
			float tickTime) 
			: base (target, caster, type, addType, additionParams, inflictionType, tickTime) {
		}

		protected override void OnTick () {
		}

		protected override void OnApply () {
		}

		protected override void OnCancel () {
		}

		public override bool CanApply () {
			return true;
		}
	}

	class AddManaBossHitEffectView : EffectViewBase {
		/// <summary>
		/// Tracks every boss this view is subscribed to, so OnCancel can detach from each one.
		/// </summary>
		private readonly List<Character> bosses = new List<Character> ();

		public AddManaBossHitEffectView (EffectBase effect, CharacterView characterView) : base (effect, characterView) {
		}

		protected override void OnApply (EffectBase obj) {
			foreach (var item in CharacterManager.collection) {
				if (item.character.subCharacter.characterData.boss) {
					CharacterManagerOnAdd (item);
				}	
			}

			CharacterManager.onAdd += CharacterManagerOnAdd;
		}

		/// <summary>
		/// This method checks the boss flag again because it also serves as the onAdd handler,
		/// which receives all characters, not only bosses.
		/// </summary>
		private void CharacterManagerOnAdd (CharacterView cView) {
			if (cView.character.subCharacter.characterData.boss) {
				bosses.Add (cView.character);
				
				cView.character.subCharacter.health.onHealthChange += this.OnHealthChange;
				cView.character.onDeath += this.OnDeath;
			}
		}

		private void OnDeath (SubCharacter subCharacter, string dType) {
			subCharacter.parent.onDeath -= this.OnDeath;
			subCharacter.health.onHealthChange -= this.OnHealthChange;
			bosses.Remove (subCharacter.parent);
		}

		/// <summary>
		/// Only losses count. The int division drops remainders: a drop from 20 to 7 loses 13 and
		/// gives 2 mana. A loss under 6 gives none, and heals give none.
		/// </summary>
		private void OnHealthChange(SubCharacter p1, int oldValue, int newValue, string p4, bool p5) {
			if (oldValue > newValue) {
				Player.character.AddMana ((oldValue - newValue) / 6);
			}
		}

		protected override void OnTick (EffectBase obj) {
		}

		protected override void OnCancel (EffectBase obj) {
			CharacterManager.onAdd -= CharacterManagerOnAdd;

			foreach (var item in bosses) {
				item.subCharacter.health.onHealthChange -= this.OnHealthChange;
				item.onDeath -= this.OnDeath;
			}

			bosses.Clear();
		}
	}
}

/*
 * Completes the achievement when a champion enemy dies and the player has lost no health since a
 * champion was added. Attach must run before Detach, which unsubscribes through the character that
 * Attach stored. The handlers share two flags: getTry marks an open attempt, and fail marks an
 * attempt spoiled by damage.
 */
using Assets.game.achievement._base;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.manager;
using TalteRel.common;

namespace Assets.game.achievement{
	internal class KIllChampionWithoutInjuryAchievement:AchievementBase{
		bool getTry;
		bool fail;
		private Character character;
		public KIllChampionWithoutInjuryAchievement(RawNode node, string achievementId):base(node, achievementId){
			
		}

		public override void Check(){
		}

		public override void Attach(){
			character = Player.character;
			CharacterManager.onAdd += CharacterManagerOnAdd;
			CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
			character.onChangeHealth += CharacterOnChangeHealth;
		}

		public override void Detach(){
			CharacterManager.onAdd -= CharacterManagerOnAdd;
			CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
			character.onChangeHealth -= CharacterOnChangeHealth;
			character = null;
		}

		void CharacterManagerOnEnemyDeath(SubCharacter subCharacter){
			if (subCharacter.characterData.champion){
				getTry = false;
				if (!fail)
					Completed();
			}
		}

		void CharacterManagerOnAdd(CharacterView characterView){
			if (characterView.subCharacterView.characterData.champion){
				getTry = true;
				// A newly added champion clears any earlier failure and starts a fresh attempt.
				fail = false;
			}
		}

		void CharacterOnChangeHealth(Character p1, int oldAmount, int newAmount, string p4, bool p5){
			// Only a drop in health counts, such as 100 to 90; healing from 90 to 100 leaves the
			// attempt open.
			if (oldAmount>newAmount && getTry){
				fail = true;
				getTry = false;
			}
		}
	}
}

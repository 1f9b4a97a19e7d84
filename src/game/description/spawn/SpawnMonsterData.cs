/*
 * Reads one spawn entry: integer proportion and amount, both defaulting to 0. The monster is
 * resolved by name through DataRepo's character collection during construction, so that collection
 * must be readable first.
 */
using Assets.game.description._base;
using Assets.game.description.character;

using TalteRel.common;

namespace Assets.game.description.spawn {
	public class SpawnMonsterData : ViewData {
		public SpawnMonsterData (RawNode node) : base (node) {
			this.proportion = node.GetInt ("proportion", 0);
			this.amount = node.GetInt ("amount", 0);

			this.monster = DataRepo.characterCollection [node.GetString ("monster", string.Empty)];
		}

		public int proportion { get; private set; }
		public int amount { get; private set; }

		public CharacterData monster { get; private set; }
	}
}

/*
 * Holds one spawn point, which here consists only of its nested collection of difficulty entries.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.spawn {
	public class SpawnPointData : ViewData {
		public SpawnPointData (RawNode node) : base (node) {
			this.difficulty = new DifficultyDataCollection (node.GetNode ("difficulty", '/'));
		}

		public DifficultyDataCollection difficulty { get; private set; }
	}
}

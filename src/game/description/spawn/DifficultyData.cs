/*
 * Holds one difficulty level, which here consists only of the nested collection of monster spawn
 * entries.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.spawn {
	public class DifficultyData : ViewData {
		public DifficultyData (RawNode node) : base (node) {
			this.spawnMonsters = new SpawnMonsterDataCollection (node.GetNode ("monsters", '/'));
		}

		public SpawnMonsterDataCollection spawnMonsters { get; private set; }
	}
}

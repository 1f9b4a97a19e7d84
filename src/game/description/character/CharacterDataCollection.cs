using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.character {
	/// <summary>
	/// Builds character entries on demand from child nodes.
	/// </summary>
	public class CharacterDataCollection : ViewDataCollection<CharacterData> {
		public CharacterDataCollection (RawNode node) : base (node) {
		}

		/// <summary>
		/// Resolves the key as a child path of this node.
		/// </summary>
		protected override CharacterData Factory (string key) {
			return new CharacterData (node.GetNode (key, '/'));
		}
	}
}

/*
 * Builds each SkillData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.skills {
	public class SkillDataCollection : ViewDataCollection<SkillData> {
		public SkillDataCollection (RawNode node) : base (node) {
		}

		protected override SkillData Factory (string key) {
			return new SkillData (node.GetNode (key, '/'));
		}
	}
}

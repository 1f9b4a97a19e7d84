/*
 * Builds each SurfaceData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.surface {
	public class SurfaceDataCollection : ViewDataCollection<SurfaceData> {
		public SurfaceDataCollection (RawNode node) : base (node) {
		}

		protected override SurfaceData Factory (string key) {
			return new SurfaceData (node.GetNode (key, '/'));
		}
	}
}

/*
 * Builds each ProgressData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.progress {
    public class ProgressDataCollection : ViewDataCollection<ProgressData> {
        public ProgressDataCollection (RawNode node) : base (node) {
        }

        protected override ProgressData Factory (string key) {
            return new ProgressData (node.GetNode (key, '/'));
        }
    }
}

using TalteRel.common;

namespace Assets.game.description._base {
    /// <summary>
    /// Base of every description: the node it reads and the key it was built for. id is set by
    /// the collection that builds the record, so a record built outside a collection has none.
    /// </summary>
    public class ViewData {
        public ViewData(RawNode node) {
            this.node = node;
        }

        public string id { get; internal set; }
        public RawNode node { get; private set; }
    }
}

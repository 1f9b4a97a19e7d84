/*
 * Reads one progress entry from its node: the next difficulty and the end speech, which default to
 * 0 and empty, plus a nested collection of per-level progress entries.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.progress {
    public class ProgressData : ViewData {
        public ProgressData (RawNode node) : base (node) {
            this.nextDifficulty = node.GetInt ("next_passing", 0);
            this.speechEnd = node.GetString ("speech_end", string.Empty);

            this.levels = new LevelProgressDataCollection (node.GetNode ("levels", '/'));
        }

        public LevelProgressDataCollection levels { get; private set; }
        public int nextDifficulty { get; private set; }
        public string speechEnd { get; private set; }
    }
}

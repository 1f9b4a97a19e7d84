/*
 * Describes one step of level progression. It holds the generator and map keys, a difficulty name,
 * a progress prefab, whether the step is the last one, and an optional speech. The speech is
 * resolved through DataRepo.speechDataCollection while the step is built, so that collection must
 * be loaded first.
 */
using TalteRel.common;
using Assets.game.description._base;
using Assets.game.description.speech;
namespace Assets.game.description.progress {
    public class LevelProgressData : ViewData {
        public LevelProgressData(RawNode node) : base(node) {
            progressPrefab = node.GetString("progress_prefab", string.Empty);
            generator = node.GetString("generator", string.Empty);
            map = node.GetString("map", string.Empty);
            difficulty = node.GetString("difficulty", string.Empty);
            last = node.GetBool("last", false);

            var speech = node.GetString("speech", string.Empty);
            // A missing or empty "speech" key skips the lookup and leaves speechData null, so
            // callers must check speechData for null before using it.
            if (!string.IsNullOrEmpty(speech)) {
                speechData = DataRepo.speechDataCollection[speech];
            }
        }
        public string generator { get; private set; }
        public string map { get; private set; }
        public string difficulty { get; private set; }
        public bool last { get; private set; }

        public SpeechData speechData { get; private set; }

        public string progressPrefab { get; private set; }
    }
    public class LevelProgressDataCollection : ViewDataCollection<LevelProgressData> {
        public LevelProgressDataCollection(RawNode node) : base(node) {}
        protected override LevelProgressData Factory(string key) {
            return new LevelProgressData(node.GetNode(key, '/'));
        }
    }
}

/*
 * Holds music configuration on two levels. Each MusicLevelData owns a keyed collection of
 * MusicTrackData read from its "tracks" child, and each track has a track name and an integer
 * limit that defaults to 0. Tracks are addressed by key within their own level, because each level
 * builds a separate collection.
 */
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.music {
    public class MusicLevelData : ViewData {
        public MusicLevelData(RawNode node) : base(node) {
			musicTracks = new MusicTrackDataCollection(node.GetNode("tracks", '/'));
        }
		public MusicTrackDataCollection musicTracks { get; private set; }
    }
    public class MusicLevelDataCollection : ViewDataCollection<MusicLevelData> {
        public MusicLevelDataCollection(RawNode node) : base(node) {}
        protected override MusicLevelData Factory(string key) {
            return new MusicLevelData(node.GetNode(key, '/'));
        }
    }

    public class MusicTrackData : ViewData {
        public MusicTrackData(RawNode node) : base(node) {
			track = node.GetString("track", string.Empty);
			limit = node.GetInt("limit", 0);
        }
		public string track { get; private set; }
		public int limit { get; private set; }
    }
    public class MusicTrackDataCollection : ViewDataCollection<MusicTrackData> {
        public MusicTrackDataCollection(RawNode node) : base(node) {}
        protected override MusicTrackData Factory(string key) {
            return new MusicTrackData(node.GetNode(key, '/'));
        }
    }
}

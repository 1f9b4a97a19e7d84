/*
 * Static holder for twenty-three game data collections, each kept in a public static field shared
 * by the whole program. The class assigns none of these fields, so each one stays null until other
 * code sets it. Any caller can replace a field at any time.
 */
using Assets.game.description.chest;
using Assets.game.description.drop;
using Assets.game.description.effect;
using Assets.game.description.pedestal;
using Assets.game.description.progress;
using Assets.game.description.character;
using Assets.game.description.elixir;
using Assets.game.description.gamble;
using Assets.game.description.generation;
using Assets.game.description.items;
using Assets.game.description.map.tileSet;
using Assets.game.description.map;
using Assets.game.description.music;
using Assets.game.description.shooting.ammo;
using Assets.game.description.shooting.explosion;
using Assets.game.description.shooting.weapon;
using Assets.game.description.skills;
using Assets.game.description.speech;
using Assets.game.description.spawn;
using Assets.game.description.surface;
using Assets.game.description.wheel;
using Assets.game.description.perks;

namespace Assets.game.description {
    public static class DataRepo {
        /// <summary>
        /// Static reference fields start as null, so reading one before it is assigned and then
        /// dereferencing it throws NullReferenceException.
        /// </summary>
        public static EffectDataCollection effectCollection;
        public static CharacterDataCollection characterCollection;
        public static SpawnPointDataCollection spawnPointCollection;
        public static AmmoDataCollection ammoCollection;
        public static ExplosionDataCollection explosionCollection;
        public static WeaponDataCollection weaponCollection;
        public static RoomDataCollection roomCollection;
        /// <summary>
        /// Has the same RoomDataCollection type as roomCollection but is a separate field, so the
        /// two can hold different collections.
        /// </summary>
        public static RoomDataCollection fullMapCollection;
        public static TileSetDataCollection tileSetCollection;
        public static GenerationDataCollection generationCollection;
        public static SkillDataCollection skillCollection;
        public static SurfaceDataCollection surfaceCollection;
        public static ItemDataCollection itemCollection;
        public static DropCategoryDataCollection dropCollection;
        /// <summary>
        /// Named progress, without the Collection suffix that the other fields use, so code must
        /// refer to it by this exact name.
        /// </summary>
        public static ProgressDataCollection progress;
        public static ChestDataCollection chestCollection;
        public static PedestalDataCollection pedestalCollection;
        public static PerkDataCollection perkDataCollection;
        public static MusicLevelDataCollection musicLevelCollection;
        public static SpeechDataCollection speechDataCollection;
        public static ElixirDataCollection elixirDataCollection;
        public static GambleDataCollection gambleDataCollection;
        public static WheelDataCollection wheelDataCollection;
    }
}

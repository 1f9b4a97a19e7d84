/*
 * Reads one elixir description from a raw node into read-only properties, and ElixirDataCollection
 * creates one for each key. There is no init check, unlike EffectData, so every scalar field is
 * always assigned and a missing key falls back to an empty string, zero or false. The two string
 * arrays come straight from GetStringArray. What they hold for a missing key therefore depends on
 * that call.
 */
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.elixir {
    public class ElixirData : ViewData {
        public ElixirData(RawNode node) : base(node) {
            noUse = node.GetBool("no_use", false);
            nameId = node.GetString("name_id", string.Empty);
            descriptionId = node.GetString("description_id", string.Empty);
            prefab = node.GetString("prefab", string.Empty);
            proportion = node.GetInt("proportion", 0);
            price = node.GetInt("price", 0);
            countOfSaves = node.GetInt("count_of_saves", 0);
            modifySavesCount = node.GetInt("modify_saves_count", 0);
            noDropMasks = node.GetBool("no_drop_masks", false);
            noGivePerks = node.GetBool("no_give_perks", false);
            noDropBonuses = node.GetBool("no_drop_bonuses", false);
            modifyEnemyBaseHP = node.GetFloat("modify_enemy_base_hp", 0f);
            modifyEnemyBaseDamage = node.GetFloat("modify_enemy_base_damage", 0f);
            championEachLevel = node.GetBool("champion_each_level", false);
            // The championEachLevel flag and this list are read independently, so the config may
            // set one without the other.
            championEachLevelList = node.GetStringArray("champion_each_level_list");
            modifyRoomCount = node.GetInt("modify_room_count", 0);
            onlyMask = node.GetString("only_mask", string.Empty);
            // Effect names stay plain strings here, while PerkData resolves its effect names to
            // EffectData objects when it is built.
            effects = node.GetStringArray("effects");
        }

        public int countOfSaves { get; private set; }
        public int modifySavesCount { get; private set; }
        public bool noDropMasks { get; private set; }
        public bool noGivePerks { get; private set; }
        public bool noDropBonuses { get; private set; }
        public float modifyEnemyBaseHP { get; private set; }
        public float modifyEnemyBaseDamage { get; private set; }
        public bool championEachLevel { get; private set; }
        public string[] championEachLevelList { get; private set; }
        public int modifyRoomCount { get; private set; }
        public string onlyMask { get; private set; }
        public string[] effects { get; private set; }
        public string prefab { get; private set; }
        public int proportion { get; private set; }
        public int price { get; private set; }
        public string nameId { get; private set; }
        public string descriptionId { get; private set; }
        public bool noUse { get; private set; }
    }
    public class ElixirDataCollection : ViewDataCollection<ElixirData> {
        public ElixirDataCollection(RawNode node) : base(node) {
        }

        protected override ElixirData Factory(string key) {
            return new ElixirData(node.GetNode(key, '/'));
        }
    }
}

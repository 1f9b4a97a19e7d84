/*
 * Reads the full generation settings for one map. These are room counts for three difficulty
 * bands, item, corridor and deadlock collections, weighted chest, pedestal and wheel tables, the
 * centre and champion lists, and scalar modifiers. Weighted tables become lists of key and weight
 * pairs, converted with Convert.ToInt32, so a non-numeric weight throws. Some defaults are not
 * zero: waveCount and championsCount fall back to 1, and astarCollisionDiameter falls back to 2.4.
 * The list fields are public and initialised at declaration, so they are never null but any holder
 * can change them.
 */
using System;
using System.Collections.Generic;
using TalteRel.common;
using Assets.game.description._base;
using Assets.game.description.generation.item;
using Assets.game.description.generation.corridor;
namespace Assets.game.description.generation.map {
    public class GenerationMapData : ViewData {
        public List<string> center = new List<string>();
        /// <summary>
        /// A list of pairs rather than a dictionary; pairs are appended in the order the node's
        /// dictionary enumerates its entries.
        /// </summary>
        public List<KeyValuePair<string, int>> chestsGenerationData = new List<KeyValuePair<string, int>>();
        public List<KeyValuePair<string, int>> pedestalsGenerationData = new List<KeyValuePair<string, int>>();
        public List<KeyValuePair<string, int>> wheelGenerationData = new List<KeyValuePair<string, int>>();

        public List<string> champions = new List<string>();

        public GenerationMapData(RawNode node) : base(node) {
            hasBoss = node.GetBool("has_boss", false);
            camera = node.GetString("camera", string.Empty);
            // Defaults to 1, so a map without "wave_count" still reads as having one wave.
            waveCount = node.GetInt("wave_count", 1);
            tutorial = node.GetBool("tutorial", false);
            hub = node.GetBool("hub", false);
            defaultRoom = node.GetString("default_room", string.Empty);
            items = new GenerationItemDataCollection(node.GetNode("items", '/'));
            corridors = new GenerationCorridorDataCollection(node.GetNode("corridors", '/'));
            deadlocks = new GenerationCorridorDataCollection(node.GetNode("deadlocks", '/'));
            // The three room count arrays are read independently, and nothing here checks that
            // their lengths match.
            roomsCount = node.GetIntArray("rooms_count");
            roomsMediumCount = node.GetIntArray("rooms_med_count");
            roomsHardCount = node.GetIntArray("rooms_hard_count");
            additionChestProbability = node.GetFloat("addition_chest_probability", 0f);

            foreach (var item in node.GetNode("chests", '/').dictionary) {
                // For example, a chests node of {"a": 2, "b": 8} yields the pairs ("a", 2) and
                // ("b", 8).
                chestsGenerationData.Add(new KeyValuePair<string, int>(item.Key, Convert.ToInt32(item.Value)));
            }
            additionPedestalProbability = node.GetFloat("addition_pedestal_probability", 0f);

            foreach (var item in node.GetNode("pedestals", '/').dictionary) {
                pedestalsGenerationData.Add(new KeyValuePair<string, int>(item.Key, Convert.ToInt32(item.Value)));
            }

            foreach (var item in node.GetNode("wheels", '/').dictionary) {
                wheelGenerationData.Add(new KeyValuePair<string, int>(item.Key, Convert.ToInt32(item.Value)));
            }

            // Copying item by item has the same effect as the AddRange used for champions just
            // below.
            foreach (var item in node.GetStringArray("center")) {
                center.Add(item);
            }

            champions.AddRange(node.GetStringArray("champions"));

            addBaseDamage = node.GetInt("add_base_damage", 0);
            addHitDice = node.GetInt("add_hitdice", 0);
            // Defaults to 1 rather than 0 when "champions_count" is missing.
            championsCount = node.GetInt("champions_count", 1);
            lockRooms = node.GetBool("lock_rooms", false);
            addAmbient = node.GetIntArray("add_ambient");

            // Falls back to 2.4 rather than 0 when the key is missing.
            astarCollisionDiameter = node.GetFloat("astar_collision_diameter", 2.4f);
        }

        public GenerationItemDataCollection items { get; private set; }
        public GenerationCorridorDataCollection corridors { get; private set; }
        public GenerationCorridorDataCollection deadlocks { get; private set; }
        public int[] roomsCount { get; private set; }
        public int[] roomsMediumCount { get; private set; }
        public int[] roomsHardCount { get; private set; }
        public float additionChestProbability { get; private set; }
        public float additionPedestalProbability { get; private set; }
        public string defaultRoom { get; private set; }
        public int championsCount { get; private set; }
        public int addBaseDamage { get; private set; }
        public int addHitDice { get; private set; }
        public bool lockRooms { get; private set; }
        public int[] addAmbient { get; private set; }
        public float astarCollisionDiameter { get; private set; }
        public int waveCount { get; private set; }
        public string camera { get; private set; }
        public bool tutorial { get; private set; }
        public bool hub { get; private set; }
        public bool hasBoss { get; private set; }
    }
    public class GenerationMapDataCollection : ViewDataCollection<GenerationMapData> {
        public GenerationMapDataCollection(RawNode node) : base(node) {}
        protected override GenerationMapData Factory(string key) {
            return new GenerationMapData(node.GetNode(key, '/'));
        }
    }
}

/*
 * Checks the game's data repository: that the shipped data loads and every id it names resolves,
 * that broken JSON (in a listed file or in a packed repo.dat section) stops loading, and that
 * Locale switches language. The private Load points EngineHost's data path at a root's Assets
 * folder and runs a LoadRepoPromise to completion within Run. It returns that promise's sections
 * and clears the path again even when loading throws. The temp-folder tests write their own _data
 * folder, call Load on it and delete the folder afterwards, while the other tests read the
 * repository found by TestGame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.game.common.locale;
using Assets.game.description;
using Assets.preloader.future;
using TalteRel.common;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class DataTests {
        /// <summary>
        /// The promise is checked for isDone at once after Run, with no frames stepped, so loading
        /// must finish synchronously; clearing the data path in finally keeps a throwing load from
        /// leaving later tests pointed at a deleted temp folder.
        /// </summary>
        private static Dictionary<string, RawNode> Load(string root) {
            EngineHost.SetDataPath(Path.Combine(root, "Assets"));
            try {
                var promise = new LoadRepoPromise();
                promise.Run();
                Assert.True(promise.isDone);
                return promise.data;
            } finally {
                EngineHost.SetDataPath(null);
            }
        }

        [Fact]
        public void ShippedDataLoadsAndEveryReferenceResolves() {
            // Outside a launch, Fresh runs this same test in a new load context, where every
            // static starts anew, and answers true so this outer call ends here; inside that
            // launch it answers false and the body runs.
            if (Launch.Fresh(this)) return;
            TestGame.Boot();
            var data = Assets.game.GameGlobal.data;

            // Each character must be stored under its own id, and every weapon, skill and effect
            // it names must exist or report init; the id is the assertion message so a failure
            // names the record.
            foreach (var character in DataRepo.characterCollection) {
                Assert.Equal(character.Key, character.Value.id);
                // Either weapon slot may be null and is then skipped.
                foreach (var weapon in new[] { character.Value.defaultWeapon, character.Value.specialWeapon }) {
                    if (weapon != null) {
                        Assert.True(DataRepo.weaponCollection.Exist(weapon.id), weapon.id);
                    }
                }
                foreach (var skill in character.Value.skills) {
                    Assert.True(DataRepo.skillCollection.Exist(skill.id), skill.id);
                    foreach (var effect in skill.effectDatas) {
                        Assert.True(effect.init, effect.id);
                    }
                }
                foreach (var effect in character.Value.passiveEffects) {
                    Assert.True(effect.init, effect.id);
                }
            }

            foreach (var weapon in DataRepo.weaponCollection) {
                // Every weapon's ammo id must be an ammo record; the message is the weapon key.
                Assert.True(DataRepo.ammoCollection.Exist(weapon.Value.ammo.id), weapon.Key);
                foreach (var effect in weapon.Value.hitEffects) {
                    Assert.True(effect.init, effect.id);
                }
            }

            // Every id a record names, at any depth, is a record of its kind; every text id has its
            // three languages and every sound id a clip.
            var kinds = new Dictionary<string, string> {
                ["weapon"] = "weapons", ["special_weapon"] = "weapons", ["weapons"] = "weapons", ["ammo"] = "ammo", ["surface"] = "surfaces",
                ["explosion"] = "explosion", ["explode"] = "explosion", ["summon"] = "characters", ["summon_monster"] = "characters",
                ["summon_monster2"] = "characters", ["creatures"] = "characters", ["monster"] = "characters", ["character"] = "characters",
                ["champions"] = "characters", ["champion_each_level_list"] = "characters", ["skills"] = "skills", ["effect"] = "effects",
                ["effects"] = "effects", ["passive_effects"] = "effects", ["hit_effect"] = "effects", ["item"] = "items", ["chest"] = "chest",
                ["chests"] = "chest", ["pedestals"] = "pedestal", ["wheels"] = "wheel", ["map"] = "generation/default/maps", ["speech"] = "speech",
            };
            // Adds weapon1 to weapon6, all checked against the weapons section.
            for (int i = 1; i <= 6; i++) kinds["weapon" + i] = "weapons";
            var texts = new[] { "text_name_id", "text_description_id", "name_id", "description_id", "link_text", "text_id" };
            var sounds = new[] { "select_sound", "damage_sound", "steps_sound", "pains_sound", "deaths_sound", "random_sound", "reload", "shot_empty", "pick_up_sound", "sound_explosion", "open_chest", "create_chest", "open_pedestal", "create_pedestal" };
            // Walks raw JSON recursively, remembering the key it came from. A string is split on
            // ',' and '|', so "a,b|c" gives three ids; a list of only strings gives its items; any
            // other value gives no ids. Dictionaries descend with each child's key, and list
            // elements descend with a null key, so only strings under a named key are checked.
            void Walk(string section, object value, string key) {
                var strings = value is string one ? one.Split(',', '|') : value is List<object> list && list.TrueForAll(o => o is string) ? list.ConvertAll(o => (string) o).ToArray() : new string[0];
                if (value is Dictionary<string, object> node) {
                    // In the generation section a dictionary under a known kind key is keyed by
                    // ids, so its keys are checked as ids and it is not descended into.
                    if (key != null && kinds.TryGetValue(key, out var owner) && section == "generation") strings = node.Keys.ToArray();
                    else foreach (var child in node) Walk(section, child.Value, child.Key);
                }
                if (value is List<object> items) foreach (var child in items) Walk(section, child, null);
                foreach (var id in strings) {
                    // A null key means the top of a section or a list element; an empty id comes
                    // from a trailing or doubled separator such as "a,,b".
                    if (key == null || id == "") continue;
                    if (kinds.TryGetValue(key, out var kind)) {
                        // A kind with a slash names a section and a path inside it: key "map" and
                        // id "m1" look up "default/maps/m1" in the generation section; a plain
                        // kind such as "ammo" looks the id up directly in the section of that
                        // name.
                        Assert.True(new RawNode(data[kind.Split('/')[0]].dictionary).GetNode(kind.Contains('/') ? kind.Substring(kind.IndexOf('/') + 1) + "/" + id : id, '/').IsInit(), section + ": " + key + " " + id);
                    }
                    // A text id must have exactly three children under languages, one per
                    // language.
                    if (texts.Contains(key)) Assert.Equal(3, data["languages"].GetNode(id, '/').dictionary.Count);
                    if (sounds.Contains(key)) Assert.True(data["audio"].CheckKey(id), id);
                }
            }
            // Each listed section is walked from its root with a null key, so only ids below the
            // top level are checked.
            foreach (var section in new[] { "characters", "skills", "effects", "weapons", "ammo", "explosion", "surfaces", "items", "perks", "elixir", "spawnpoints", "generation", "progress", "pedestal", "drop", "chest", "wheel" }) {
                Walk(section, data[section].dictionary, null);
            }

            // Every level of every difficulty names its map, rooms and their tile sets.
            for (int difficulty = 0; difficulty < 3; difficulty++) {
                // Difficulties are keyed by the strings "0", "1" and "2".
                foreach (var progressLevel in DataRepo.progress[difficulty.ToString()].levels.Select(l => l.Value)) {
                    var map = DataRepo.generationCollection[progressLevel.generator].maps[progressLevel.map];
                    Assert.NotEmpty(map.center);
                    // Every room a map's centre lists must exist, have layers, and use only tile
                    // sets with at least one tile.
                    foreach (var roomId in map.center) {
                        var room = DataRepo.roomCollection[roomId];
                        Assert.True(DataRepo.roomCollection.Exist(roomId), roomId);
                        Assert.NotEmpty(room.layers);
                        foreach (var tileSet in room.tileSetStructs) {
                            Assert.True(tileSet.tileSet.tileCount > 0);
                        }
                    }
                }
            }

            foreach (var category in DataRepo.dropCollection) {
                foreach (var item in category.Value.itemDataCollection) {
                    // A drop entry must resolve to an item or a chest; the message is the entry's
                    // key.
                    Assert.True(item.Value.itemData != null || item.Value.chestData != null, item.Key);
                }
            }
            // A mask or weapon the player drops is found by its item record.
            foreach (var pedestal in DataRepo.pedestalCollection) {
                // Every pedestal's character must be the characterId of some item record.
                Assert.Contains(DataRepo.itemCollection, i => i.Value.characterId == pedestal.Value.character);
            }
            // Only usable weapons need an item record.
            foreach (var weapon in DataRepo.weaponCollection.Where(w => w.Value.usable)) {
                Assert.Contains(DataRepo.itemCollection, i => i.Value.weaponId == weapon.Key);
            }
        }

        [Fact]
        public void BadJsonStopsLoadingWithTheFileNamedInTheLog() {
            // A unique folder per run keeps concurrent runs from sharing files.
            var root = Path.Combine(Path.GetTempPath(), "data-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "_data"));
            // files.json lists two sections; broken.json is cut off after its first key, so
            // parsing it must fail.
            File.WriteAllText(Path.Combine(root, "_data", "files.json"), "{\"good\": {\"file\": \"good.json\"}, \"broken\": {\"file\": \"broken.json\"}}");
            File.WriteAllText(Path.Combine(root, "_data", "good.json"), "{\"a\": 1}");
            File.WriteAllText(Path.Combine(root, "_data", "broken.json"), "{\"a\": ");

            // Console output is captured while loading so the parse error message can be searched;
            // the original writer is put back before the folder is deleted, even if the assertion
            // fails.
            var log = new StringWriter();
            var output = Console.Out;
            Console.SetOut(log);
            try {
                Assert.ThrowsAny<Exception>(() => Load(root));
            } finally {
                Console.SetOut(output);
                Directory.Delete(root, true);
            }
            // The log must name the section that failed, not just report an error.
            Assert.Contains("Error parsing: broken", log.ToString());
        }

        [Fact]
        public void PackedRepoIsReadInsteadOfTheFileListAndABadSectionStopsTheLoad() {
            var root = Path.Combine(Path.GetTempPath(), "data-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "_data"));
            var lines = new List<string>();
            for (int i = 0; i < 10; i++) {
                lines.Add("section" + i);
                lines.Add("{\"value\": " + i + "}");
            }
            File.WriteAllLines(Path.Combine(root, "_data", "repo.dat"), lines);
            try {
                var data = Load(root);
                Assert.Equal(10, data.Count);
                // The default of -1 tells a missing value apart from 7.
                Assert.Equal(7, data["section7"].GetInt("value", -1));

                // A section that does not parse stops the load.
                lines[15] = "{\"value\": ";
                // Index 15 is 2*7+1, the JSON line of section7, now cut off.
                File.WriteAllLines(Path.Combine(root, "_data", "repo.dat"), lines);
                Assert.ThrowsAny<Exception>(() => Load(root));
            } finally {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void LocaleSwitchesLanguage() {
            // Reads the real repository without booting the game, so Locale is built by hand:
            // initialised from languages, then each languages_list entry registered with its idx,
            // name and icon, defaulting to 0 and empty strings.
            var data = Load(TestGame.RepoRoot());
            Locale.Init(data["languages"]);
            foreach (var child in data["languages_list"].GetUnsortedCollection()) {
                Locale.AddLanguage(child.Key, child.Value.GetInt("idx", 0), child.Value.GetString("name", string.Empty), child.Value.GetString("icon", string.Empty));
            }

            Locale.SetLocale("en");
            Assert.Equal("Game over", Locale.GetString("game_over"));

            Locale.SetLocale("ru");
            Assert.Equal("ru", Locale.currentLanguageCode);
            Assert.Equal("Русский", Locale.currentLanguage.name);
            Assert.Equal("Игра окончена", Locale.GetString("game_over"));

            Locale.SetLocale("de");
            Assert.Equal("Spiel vorbei", Locale.GetString("game_over"));

            // An unknown key comes back as itself.
            Assert.Equal("no_such_text", Locale.GetString("no_such_text"));
            // The three languages registered must be en, ru and de, in that key order.
            Assert.Equal(new[] { "en", "ru", "de" }, new List<string>(Locale.languages.Keys));
        }
    }
}

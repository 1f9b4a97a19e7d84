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
            if (Launch.Fresh(this)) return;
            TestGame.Boot();
            var data = Assets.game.GameGlobal.data;

            foreach (var character in DataRepo.characterCollection) {
                Assert.Equal(character.Key, character.Value.id);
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

            // Sound ids resolve to clip paths through the "audio" section.
            foreach (var character in DataRepo.characterCollection.Where(c => c.Value.selectSound != "")) {
                Assert.True(data["audio"].CheckKey(character.Value.selectSound), character.Key);
            }
            foreach (var weapon in DataRepo.weaponCollection) {
                Assert.True(DataRepo.ammoCollection.Exist(weapon.Value.ammo.id), weapon.Key);
                foreach (var effect in weapon.Value.hitEffects) {
                    Assert.True(effect.init, effect.id);
                }
                foreach (var sound in weapon.Value.randomSound) {
                    Assert.True(data["audio"].CheckKey(sound), sound);
                }
            }

            // Every level of every difficulty names its map, rooms and their tile sets.
            for (int difficulty = 0; difficulty < 3; difficulty++) {
                foreach (var progressLevel in DataRepo.progress[difficulty.ToString()].levels.Select(l => l.Value)) {
                    var map = DataRepo.generationCollection[progressLevel.generator].maps[progressLevel.map];
                    Assert.NotEmpty(map.center);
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
            foreach (var monster in DataRepo.spawnPointCollection.SelectMany(p => p.Value.difficulty).SelectMany(d => d.Value.spawnMonsters)) {
                Assert.True(DataRepo.characterCollection.Exist(monster.Value.monster.id), monster.Key);
            }

            foreach (var category in DataRepo.dropCollection) {
                foreach (var item in category.Value.itemDataCollection) {
                    Assert.True(item.Value.itemData != null || item.Value.chestData != null, item.Key);
                }
            }
            // A mask or weapon the player drops is found by its item record.
            foreach (var pedestal in DataRepo.pedestalCollection) {
                Assert.Contains(DataRepo.itemCollection, i => i.Value.characterId == pedestal.Value.character);
            }
            foreach (var weapon in DataRepo.weaponCollection.Where(w => w.Value.usable)) {
                Assert.Contains(DataRepo.itemCollection, i => i.Value.weaponId == weapon.Key);
            }
        }

        [Fact]
        public void BadJsonStopsLoadingWithTheFileNamedInTheLog() {
            var root = Path.Combine(Path.GetTempPath(), "data-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "_data"));
            File.WriteAllText(Path.Combine(root, "_data", "files.json"), "{\"good\": {\"file\": \"good.json\"}, \"broken\": {\"file\": \"broken.json\"}}");
            File.WriteAllText(Path.Combine(root, "_data", "good.json"), "{\"a\": 1}");
            File.WriteAllText(Path.Combine(root, "_data", "broken.json"), "{\"a\": ");

            var log = new StringWriter();
            var output = Console.Out;
            Console.SetOut(log);
            try {
                Assert.ThrowsAny<Exception>(() => Load(root));
            } finally {
                Console.SetOut(output);
                Directory.Delete(root, true);
            }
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
                Assert.Equal(7, data["section7"].GetInt("value", -1));

                // A section that does not parse stops the load.
                lines[15] = "{\"value\": ";
                File.WriteAllLines(Path.Combine(root, "_data", "repo.dat"), lines);
                Assert.ThrowsAny<Exception>(() => Load(root));
            } finally {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void LocaleSwitchesLanguage() {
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
            Assert.Equal(new[] { "en", "ru", "de" }, new List<string>(Locale.languages.Keys));
        }
    }
}

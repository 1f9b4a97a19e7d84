/*
 * Holds the run's player state in static members and moves it between memory and the save.
 * CreateNewGame resets the counters, sets the save limit for the difficulty, clears the stored
 * save, and builds a fresh character and hub. Save writes the character plus the run counters as
 * JSON, and Load rebuilds a character from that JSON. Both creation paths end the same way: they
 * apply the mana_boss_service effect and then build the Hub around the character. SetDifficulty
 * reads gameDifficulty, so it must run after that field is assigned.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.hub.model;
using Assets.game.shooting.model;
using TalteRel.common;
using UnityEngine;
using Assets.game.util;

namespace Assets.game
{
    public static class Player
    {
        /// <summary>
        /// Replaced by every CreateNewGame and Load; Cheat reads it to add souls.
        /// </summary>
        public static Hub hub;

        public static float luck { get; set; }
        public static Character character { get; set; }

        public static float additionChestProbability { get; set; }
        public static float additionPedestalProbability { get; set; }
        
        public static int additionPerkSelect { get; set; }
        public static int additionSelectCount { get; set; }
        public static int progress { get; set; }
        public static int prevGameDifficulty { get; set; }
        public static int gameDifficulty { get; set; }

        /// <summary>
        /// Read from PlayerPrefs on each access and 0 when the key is absent; nothing in this class
        /// writes it.
        /// </summary>
        public static int maxGameDifficulty
        {
            get
            {
                return PlayerPrefs.GetInt("MAX_DIFFICULTY", 0);
            }
        }

        /// <summary>
        /// difficulty also picks the starting sub-character: 1 and 2 select their own entries, and
        /// any other value keeps the "girl" entry.
        /// </summary>
        public static void CreateNewGame(int difficulty)
        {
            gameDifficulty = difficulty;
            additionSelectCount = 0;
            additionPerkSelect = 0;
            progress = 0;

            // The counter is zeroed before SetDifficulty sets the new cap, so a new run starts
            // with no saves used.
            SaveManager.usedSavesCount = 0;
            SetDifficulty();
            SaveManager.Delete();

            character = new Character(Layers.ALLY_COLLIDER)
            {
                main = true,
                useMana = true
            };

            var mainSubcharacter = DataRepo.characterCollection["girl"];

            if (difficulty == 1)
            {
                mainSubcharacter = DataRepo.characterCollection["girl1"];
            }
            else if (difficulty == 2)
            {
                mainSubcharacter = DataRepo.characterCollection["girl2"];
            }

            // The true flag marks this sub-character the same way Load marks the first saved one.
            character.subCharacters.AddItem(new SubCharacter(mainSubcharacter, true));
            EffectUtil.Apply(character, new CommonCharacterData(character.subCharacter, null), DataRepo.effectCollection["mana_boss_service"]);
            
            hub = new Hub(character, true);
        }

        /// <summary>
        /// Removes every effect from the current character before dropping the reference; with no
        /// character it does nothing.
        /// </summary>
        public static void CleanPlayer()
        {
            if (character != null)
            {
                character.effects.RemoveAll();
                character = null;
            }
        }

        /// <summary>
        /// A free save leaves usedSavesCount alone. Any other save adds one until the count reaches
        /// maxSavesCount, and the save is still written once the cap is hit. Example: on difficulty
        /// 1 (cap 3), a fourth paid save keeps the count at 3.
        /// </summary>
        public static void Save(bool free)
        {
            // The cast assumes Serialize returns a string-keyed dictionary; Dictionary.Add below
            // throws if that dictionary already holds either added key.
            var data = (Dictionary<string, object>)character.Serialize();
            var ts = TimeValue.GetUnixTime();

            if (!free && SaveManager.usedSavesCount < SaveManager.maxSavesCount)
            {
                SaveManager.usedSavesCount++;
            }

            data.Add("addition_select_count", additionSelectCount);
            data.Add("progress", progress);

            // Load reads back this wrapper layout: ts, used_saves, difficulty, and the character
            // data under player.
            var container = new Dictionary<string, object>();
            container.Add("ts", (long)ts);
            container.Add("used_saves", SaveManager.usedSavesCount);
            container.Add("difficulty", gameDifficulty);
            container.Add("player", data);

            var dataJs = fastJSON.JSON.Instance.ToJSON(container);

            SaveManager.Save(dataJs);
        }

        /// <summary>
        /// Maps difficulty 0 to 6 saves and 1 to 3; every other value, negatives included, gets 1.
        /// </summary>
        private static void SetDifficulty()
        {
            if (gameDifficulty == 0)
            {
                SaveManager.maxSavesCount = 6;
            }
            else if (gameDifficulty == 1)
            {
                SaveManager.maxSavesCount = 3;
            } else
            {
                SaveManager.maxSavesCount = 1;
            }
        }

        /// <summary>
        /// Rebuilds the run from the local save, with missing numeric fields falling back to 0;
        /// returns true whenever it finishes without throwing.
        /// </summary>
        public static bool Load()
        {
            // The old character's effects are removed before a new character replaces it.
            CleanPlayer();

            character = new Character(Layers.ALLY_COLLIDER)
            {
                main = true,
                useMana = true
            };

            var save = SaveManager.LoadLocalSave();
            gameDifficulty = save.GetInt("difficulty", 0);
            SaveManager.usedSavesCount = save.GetInt("used_saves", 0);

            // Runs after difficulty and used_saves are read, so the cap matches the saved run.
            SetDifficulty();

            var data = save.GetNode("player", '/');
            progress = data.GetInt("progress", 0);
            additionSelectCount = data.GetInt("addition_select_count", 0);

            character.additionBaseDamage = data.GetInt("addition_base_damage", 0);
            character.additionHitDice = data.GetInt("addition_hit_dice", 0);

            var subcharacters = data.GetNode("subcharacters", '/');
            character.subCharacters.additionCapacity = subcharacters.GetInt("addition_capacity", 0);

            // Only the first saved sub-character gets true, matching the main one built by
            // CreateNewGame.
            var first = true;
            foreach (var item in subcharacters.GetNode("items", '/').array)
            {
                var rawItem = new RawNode(item);
                var id = rawItem.GetString("id", string.Empty);
                var health = rawItem.GetInt("health", 0);

                var model = new SubCharacter(DataRepo.characterCollection[id], first);
                character.subCharacters.AddItem(model);
                // Health is set after AddItem, overwriting the value the new SubCharacter started
                // with.
                model.health.SetHealth(health, null, false);

                first = false;
            }

            // Indexing slot 0 needs at least one saved sub-character.
            character.subCharacters.Equip(character.subCharacters.collection[0]);
            character.weapons.UnEquip();

            // Walks a copy, so the enumeration stays valid if DestroyItem removes entries from the
            // weapon collection.
            foreach (var item in new List<Weapon>(character.weapons.collection))
            {
                character.weapons.DestroyItem(item);
            }

            character.mana = data.GetInt("mana", 0);

            var weapons = data.GetNode("weapons", '/');
            character.weapons.additionCapacity = weapons.GetInt("addition_capacity", 0);

            foreach (var item in weapons.GetNode("items", '/').array)
            {
                var rawItem = new RawNode(item);
                var id = rawItem.GetString("id", string.Empty);
                var ammoAmount = rawItem.GetInt("ammo_amount", 0);

                var weapon = new Weapon(DataRepo.weaponCollection[id]);
                weapon.SetAmmo(ammoAmount);
                character.weapons.AddItem(weapon);
            }

            // The saved current indices, defaulting to 0, pick the equipped weapon and
            // sub-character; each must fall within the loaded list.
            character.weapons.Equip(character.weapons.collection[weapons.GetInt("current", 0)]);
            character.subCharacters.Equip(character.subCharacters.collection[subcharacters.GetInt("current", 0)]);

            // The capacity bonuses read from the save are zeroed once every saved item and the
            // equipped slots are in place.
            character.weapons.additionCapacity = 0;
            character.subCharacters.additionCapacity = 0;

            // Perk ids missing from DataRepo are skipped without error.
            var perks = data.GetStringArray("perks");
            foreach (var perkId in perks)
            {
                if (DataRepo.perkDataCollection.Exist(perkId))
                {
                    character.AddAndApplyPerk(DataRepo.perkDataCollection[perkId]);
                    Debug.Log(DataRepo.perkDataCollection[perkId].id);
                }
            }
            
            // Applied after the perks, as in CreateNewGame.
            EffectUtil.Apply(character, new CommonCharacterData(character.subCharacter, null), DataRepo.effectCollection["mana_boss_service"]);
            
            hub = new Hub(character, false);
            
            return true;
        }
    }
}

/*
 * Holds the persistent hub state: soul stones, the ids of unlocked hub weapons and the current
 * elixir. It is loaded through SaveManager.LoadHUB and written back as JSON by Serialize. It also
 * generates the shop stock and carries out purchases, sales and gamble draws. Every change to soul
 * stones goes through ModifySoulsCount, which raises SOULS_CHANGE. Switching elixirs removes the
 * previous elixir's effects from the character before applying the new one's.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.description.elixir;
using Assets.game.description.gamble;
using Assets.game.description.items;
using Assets.game.description.shooting.weapon;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.shooting.model;
using Assets.game.util;
using fastJSON;
using TalteRel.common;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.hub.model
{
    ///ghub.
    public class Hub
    {
        private const int ELIXIR_SLOT_COUNT = 6;
        private const int WEAPON_SLOT_COUNT = 3;

        /// <summary>
        /// elixirs and weapons are the current stock, filled by the Generate methods. openWeapons
        /// lists the unlocked weapon ids and is saved.
        /// </summary>
        public List<ElixirData> elixirs = new List<ElixirData>();
        public List<WeaponData> weapons = new List<WeaponData>();
        public List<string> openWeapons = new List<string>();

        private readonly Character character;

        ///gconstructor.
        public Hub(Character character, bool newGame)
        {
            RawNode raw = SaveManager.LoadHUB();

            this.character = character;

            // When there is no saved data, soulStones stays 0 and no weapons are unlocked.
            if (raw != null)
            {
                openWeapons.AddRange(raw.GetStringArray("open_weapons"));
                soulStones = raw.GetInt("soul_stones");

                // A new game resets the elixir to "0" but keeps the saved stones and the unlocked
                // weapons.
                if (!newGame)
                {
                    SetElixir(raw.GetString("elixir"));
                }
                else
                {
                    SetElixir("0");    
                }
                
            }
            else
            {
                SetElixir("0");
            }
        }

        ///gsoul stones.
        public int soulStones { get; private set; }

        ///gelixir.
        public Elixir currentElixir { get; private set; }

        ///gbuy item.
        public void BuyItem(string type, string id, int price)
        {
            // No balance check is made here; the view checks CanBuy first. For example, 120 stones
            // and a price of 50 leave 70, and the result is saved straight away.
            ModifySoulsCount(-price);

            if (type == "elixir")
            {
                SetElixir(id);
            }else if (type == "weapon")
            {
                openWeapons.Add(id);
            }
            
            Serialize();
        }

        ///gmodify souls count.
        public void ModifySoulsCount(int amount)
        {
            // amount may be negative, and purchases pass a negated price.
            soulStones += amount;
            GEvent.Call(GEventCaterories.SOULS_CHANGE);
        }

        public ItemData PlayGamble(int price)
        {
            // With 30 stones and a price of 40, this returns null and nothing is deducted. Once
            // past this check the price is paid, even if the draw later yields nothing.
            if (soulStones - price < 0)
            {
                return null;
            }

            ModifySoulsCount(-price);

            List<KeyValuePair<GambleData, int>> gambles = new List<KeyValuePair<GambleData, int>>();

            foreach (KeyValuePair<string, GambleData> keyValuePair in DataRepo.gambleDataCollection)
            {
                gambles.Add(new KeyValuePair<GambleData, int>(keyValuePair.Value, keyValuePair.Value.proportion));
            }

            // Each gamble entry is weighted by its proportion. An entry with an empty itemType is
            // a draw that gives no prize.
            GambleData selected = RandomUtil.Proportion(gambles);

            string itemType = selected.itemType;

            if (string.IsNullOrEmpty(itemType))
            {
                return null;
            }

            string quality = RandomUtil.Proportion(selected.proportionQuality);

            List<KeyValuePair<ItemData, int>> itemList = new List<KeyValuePair<ItemData, int>>();

            foreach (KeyValuePair<string, ItemData> keyValuePair in DataRepo.itemCollection)
            {
                if (keyValuePair.Value.itemType == itemType && keyValuePair.Value.quality == quality)
                {
                    // Items that are not weapons, and weapons not sold in the hub, always qualify.
                    // A hub weapon qualifies only once its id is in openWeapons.
                    if (keyValuePair.Value.itemType != "weapon" || (keyValuePair.Value.itemType == "weapon" && !keyValuePair.Value.hub) || (keyValuePair.Value.itemType == "weapon" && keyValuePair.Value.hub && openWeapons.Contains(keyValuePair.Value.weaponId)))
                    {
                        itemList.Add(new KeyValuePair<ItemData, int>(keyValuePair.Value, 1));
                    }
                }
            }

            // This empty check runs before the elixir overrides below. An "only_" elixir therefore
            // yields its fixed mask only when some mask of the drawn quality exists.
            if (itemList.Count == 0)
            {
                return null;
            }

            if (itemType == "mask" && currentElixir.elixirId.StartsWith("only_"))
            {
                return DataRepo.itemCollection[currentElixir.elixirData.onlyMask];
            }

            if (itemType == "mask" && currentElixir.elixirData.noDropMasks)
            {
                return null;
            }

            // Every eligible item carries weight 1, so the pick among them is uniform.
            return RandomUtil.Proportion(itemList);
        }


        ///gset elixir.
        private void SetElixir(string elixirId)
        {
            // The previous elixir's effects are removed first so that they do not stack with the
            // new one's. Constructing the Elixir also updates maxSavesCount.
            if (currentElixir != null)
            {
                foreach (string effect in currentElixir.elixirData.effects)
                {
                    EffectUtil.Remove(character, DataRepo.effectCollection[effect]);
                }
            }

            currentElixir = new Elixir(elixirId);

            foreach (string effect in currentElixir.elixirData.effects)
            {
                EffectUtil.Apply(character, new CommonCharacterData(character.subCharacter, null), DataRepo.effectCollection[effect]);
            }
        }

        /// <summary>
        /// Does nothing unless the character holds a spare weapon. It destroys the current weapon,
        /// equips the first one in the collection and credits half the price, truncated: 75 gives
        /// 37.
        /// </summary>
        public void SellCurrentWeapon()
        {
            if (character.weapons.count > 1)
            {
                int price = character.weapons.current.GetPrice();

                Weapon w = character.weapons.current;
                character.weapons.DestroyItem(w);

                character.weapons.Equip(character.weapons.collection[0]);

                ModifySoulsCount((int)(price * 0.5f));
            }
        }

        public void SellCurrentMask()
        {
            if (character.subCharacters.count > 1)
            {
                int price = character.subCharacters.current.GetPrice();

                // The mask is sold by killing the current sub-character's health, and the same
                // half-price credit follows.
                character.subCharacters.current.health.Kill();

                ModifySoulsCount((int)(price * 0.5f));
            }
        }

        ///ggenerate weapons.
        public void GenerateWeapons()
        {
            weapons.Clear();

            List<KeyValuePair<WeaponData, int>> pool = new List<KeyValuePair<WeaponData, int>>();

            int itemCount = 0;

            foreach (KeyValuePair<string, ItemData> keyValuePair in DataRepo.itemCollection)
            {
                // A weapon is eligible when the item names a weapon, is sold in the hub and is not
                // yet unlocked.
                if (!string.IsNullOrEmpty(keyValuePair.Value.weaponId) && keyValuePair.Value.hub && !openWeapons.Contains(keyValuePair.Value.weaponId))
                {
                    itemCount++;
                    pool.Add(new KeyValuePair<WeaponData, int>(DataRepo.weaponCollection[keyValuePair.Value.weaponId], 1));
                }
            }

            // At most three picks, and fewer when fewer are eligible: 2 eligible weapons give 2
            // picks.
            int count = Mathf.Min(WEAPON_SLOT_COUNT, itemCount);
            for (int i = 0; i < count; i++)
            {
                WeaponData get = RandomUtil.Proportion(pool);
                weapons.Add(get);
                // Removing the picked entry from the pool prevents the same weapon from being
                // offered twice.
                for (int j = 0; j < pool.Count; j++)
                {
                    if (pool[j].Key == get)
                    {
                        pool.RemoveAt(j);
                        break;
                    }
                }
            }
        }

        ///ggenerate elixirs.
        public void GenerateElixirs()
        {
            elixirs.Clear();

            List<KeyValuePair<ElixirData, int>> pool = new List<KeyValuePair<ElixirData, int>>();

            foreach (KeyValuePair<string, ElixirData> keyValuePair in DataRepo.elixirDataCollection)
            {
                // Elixirs flagged noUse are never offered.
                if (keyValuePair.Value.noUse)
                {
                    continue;
                }

                pool.Add(new KeyValuePair<ElixirData, int>(keyValuePair.Value, keyValuePair.Value.proportion));
            }

            // Always makes six picks, removing each picked elixir from the pool so none repeats.
            for (int i = 0; i < ELIXIR_SLOT_COUNT; i++)
            {
                ElixirData get = RandomUtil.Proportion(pool);
                elixirs.Add(get);
                for (int j = 0; j < pool.Count; j++)
                {
                    if (pool[j].Key == get)
                    {
                        pool.RemoveAt(j);
                        break;
                    }
                }
            }
        }

        ///gserialize.
        public void Serialize()
        {
            // These keys are the same ones the constructor reads back through LoadHUB.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("open_weapons", openWeapons.ToArray());
            dictionary.Add("soul_stones", soulStones);
            dictionary.Add("elixir", currentElixir.elixirId);

            SaveManager.SaveHUB(JSON.Instance.ToJSON(dictionary));
        }
    }
}

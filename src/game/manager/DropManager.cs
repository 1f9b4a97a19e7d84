/*
 * Tracks the floor pickups this class spawns and decides what an enemy leaves behind when it dies.
 * Init hooks the main character's weapon and sub-character drop events, which turn a discarded
 * weapon or mask into a floor object at the character's position. It also hooks the enemy-death
 * event, which adds mana, raises the shared Player.luck and then either rolls an item drop or
 * leaves soul stones. Every floor object spawned here except chests passes through Add and stays
 * listed until its onDrop event removes it. Clear undoes Init's subscriptions and drops all
 * tracked objects, after which Init can run again.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.description;
using Assets.game.description.drop;
using Assets.game.description.items;
using Assets.game.factory;
using Assets.game.items.floor;
using Assets.game.items.floor._base;
using Assets.game.map.chest;
using Assets.game.shooting.model;
using Assets.game.util;
using TalteRel.unityEngine._base;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.manager
{
    public static class DropManager
    {
        /// <summary>
        /// Floor objects still lying on the map, used for duplicate checks and for merging soul
        /// stones.
        /// </summary>
        private static readonly List<FloorObjBase> collection = new List<FloorObjBase>();

        /// <summary>
        /// Set by Init and reset by Clear; a non-null value means the event handlers are attached.
        /// </summary>
        private static Character mainCharacter;

        public static void Init(Character character)
        {
            // Init may run only once between Clears, so the handlers are never attached twice.
            if (mainCharacter != null)
            {
                throw new Exception("error");
            }

            mainCharacter = character;

            mainCharacter.weapons.onDropItem += WeaponsOnRemoveItem;

            mainCharacter.subCharacters.onDropItem += SubCharactersOnRemoveItem;
            CharacterManager.onEnemyDeath += OnDeath;
        }

        /// <summary>
        /// Source and destination are both the character's position, so the mask lands where the
        /// character stands.
        /// </summary>
        private static void SubCharactersOnRemoveItem(SubCharacter subCharacter)
        {
            CharacterView cw = CharacterManager.GetView(mainCharacter);
            CreateFloorMask(subCharacter, cw.GetPosition(), cw.GetPosition());
        }

        private static void WeaponsOnRemoveItem(Weapon weapon)
        {
            CharacterView cw = CharacterManager.GetView(mainCharacter);
            CreateFloorWeapon(weapon, cw.GetPosition(), cw.GetPosition());
        }

        /// <summary>
        /// True when any listed floor object has the given weaponId.
        /// </summary>
        public static bool CkeckWeapon(string id)
        {
            foreach (FloorObjBase floorObjBase in collection)
            {
                if (floorObjBase.itemData.weaponId == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A zero amount spawns nothing.
        /// </summary>
        private static void DropSoulNear(int amount, Vector2 fromPosition)
        {
            if (amount == 0)
            {
                return;
            }

            // Snaps the death position to the nearest walkable pathfinding node so the stone lands
            // somewhere reachable.
            Pathfinding.NNConstraint constraint = new Pathfinding.NNConstraint();
            constraint.walkable = true;
            Pathfinding.NNInfo nnInfo = AstarPath.active.GetNearest(fromPosition, constraint);
            Vector3 position = nnInfo.position;
            foreach (FloorObjBase floorObjBase in collection)
            {
                if (floorObjBase.itemData.itemType == "soul_stone")
                {
                    // A stone within 0.3 units of that node is merged: the old one is dropped and
                    // one stone with the summed amount replaces it at the old spot, without a drop
                    // animation.
                    if (Vector2.Distance(position, floorObjBase.GetPosition()) < 0.3f)
                    {
                        SoulStoneObj soulStone = (SoulStoneObj) floorObjBase;
                        // Example: 3 new souls plus an existing stone of 4 gives 7, which picks
                        // the big soul stone sprite.
                        int am = amount + soulStone.amount;
                        Vector2 fromPos = soulStone.GetPosition();
                        soulStone.Drop();
                        SoulStoneObj floorObj = new SoulStoneObj(
                            DataRepo.itemCollection[am < 5 ? "soul_stone" : "soul_stone_big"],
                            fromPos,
                            fromPos,
                            am)
                        {
                            noDropAnimation = true
                        };
                        floorObj.Initialize();
                        DropManager.Add(floorObj);
                        // Returning at once also ends the loop over the collection just after the
                        // old stone was dropped.
                        return;
                    }
                }
            }

            // No nearby stone: the new stone flies from the death position to the snapped node.
            SoulStoneObj floorObj1 = new SoulStoneObj(DataRepo.itemCollection[amount <= 5 ? "soul_stone" : "soul_stone_big"], fromPosition, position, amount);
            floorObj1.Initialize();
            DropManager.Add(floorObj1);
        }

        /// <summary>
        /// Picks a drop category from the data repository, each paired with its proportion, then up
        /// to three times picks an item from that category and keeps the first that can spawn.
        /// </summary>
        public static void DropNear(Vector2 fromPosition)
        {
            // Category
            List<KeyValuePair<DropCategoryData, int>> categories = new List<KeyValuePair<DropCategoryData, int>>();
            foreach (KeyValuePair<string, DropCategoryData> stringDropCategoryDataKeyValuePair in DataRepo.dropCollection)
            {
                categories.Add(new KeyValuePair<DropCategoryData, int>(stringDropCategoryDataKeyValuePair.Value, stringDropCategoryDataKeyValuePair.Value.proportion));
            }

            DropCategoryData category = RandomUtil.Proportion(categories);

            // Item
            List<KeyValuePair<DropItemData, int>> items = new List<KeyValuePair<DropItemData, int>>();
            foreach (KeyValuePair<string, DropItemData> stringDropItemDataKeyValuePair in category.itemDataCollection)
            {
                items.Add(new KeyValuePair<DropItemData, int>(stringDropItemDataKeyValuePair.Value, stringDropItemDataKeyValuePair.Value.proportion));
            }

            Pathfinding.NNConstraint constraint = new Pathfinding.NNConstraint();
            constraint.walkable = true;
            Pathfinding.NNInfo nnInfo = AstarPath.active.GetNearest(fromPosition, constraint);
            Vector3 position = nnInfo.position;

            FloorObjBase floorObjBase1 = null;
            // Each failed attempt picks again from the same weighted list; if all three fail,
            // nothing drops and Player.luck is not reset.
            for (int i = 0; i < 3; i++)
            {
                if (mainCharacter.effects.effectValues.ContainsKey("perk_lucky"))
                {
                    int fore = Convert.ToInt32(mainCharacter.effects.effectValues["perk_lucky"]);
                    for (int j = 0; j < items.Count; j++)
                    {
                        KeyValuePair<DropItemData, int> pair = items[j];
                        if (pair.Key.itemData == null)
                        {
                            continue;
                        }
                        ItemData itemData = pair.Key.itemData;

                        if (itemData.id == "invulnerability" ||
                            itemData.id == "invisibility" ||
                            itemData.id == "double_damage")
                        {
                            // The list is changed in place, so the bonus adds up on every attempt:
                            // a weight of 5 with perk_lucky 10 becomes 15, then 25, then 35.
                            items[j] = new KeyValuePair<DropItemData, int>(pair.Key, pair.Value + fore);
                        }
                    }
                }

                DropItemData item = RandomUtil.Proportion<DropItemData>(items);
                // A chest goes to DroppableObjectManager instead of this collection and ends the
                // drop at once.
                if (item.chestData != null)
                {
                    ChestObj chestObj = new ChestObj(
                        item.chestData,
                        position.x,
                        position.y,
                        SpriteUtil.GetYOrder(position.y) + 1,
                        item.chestData.prefab);
                    chestObj.Animate();
                    DroppableObjectManager.Add(chestObj);
                    Player.luck = 0;
                    return;
                }

                bool itemAlReadyDropped = false;

                // Weapons and masks already lying on the floor are not dropped a second time.
                if (item.itemData.itemType == "weapon" || item.itemData.itemType == "mask")
                {
                    foreach (FloorObjBase floorObjBase in collection)
                    {
                        if (floorObjBase.itemData == item.itemData)
                        {
                            itemAlReadyDropped = true;
                            break;
                        }
                    }
                }

                if (!itemAlReadyDropped)
                {
                    FloorObjBase floorObjBase = FloorObjFactory.Build(item.itemData, fromPosition, position);
                    // The built object is kept only if its requirement and the player's CanDrop
                    // check both pass.
                    if (floorObjBase.CheckRequirement())
                    {
                        if (floorObjBase.CanDrop(Player.character))
                        {
                            floorObjBase1 = floorObjBase;
                            break;
                        }
                    }
                }
            }
            
            // Luck resets only when an item actually drops.
            if (floorObjBase1 != null)
            {
                Player.luck = 0;
                floorObjBase1.Initialize();
                DropManager.Add(floorObjBase1);
            }
        }

        /// <summary>
        /// Mana is granted even for enemies flagged noDrop.
        /// </summary>
        private static void OnDeath(SubCharacter character)
        {
            mainCharacter.AddMana(character.characterData.mana);
            if (character.characterData.noDrop)
            {
                return;
            }

            // Luck accumulates across kills until a successful item drop resets it.
            Player.luck += character.characterData.addLuck;

            Vector2 fromPosition = CharacterManager.GetView(character.parent).GetPosition();

            // A passing luck check tries an item drop; otherwise the enemy's souls drop, and an
            // item roll that fails leaves no souls.
            if (RandomUtil.Check(Player.luck))
            {
                DropNear(fromPosition);
            }
            else
            {
                DropSoulNear(character.characterData.souls, fromPosition);
            }
        }

        /// <summary>
        /// Subscribing OnDrop lets the object remove itself from the collection when dropped.
        /// </summary>
        public static void Add(FloorObjBase floorObj)
        {
            collection.Add(floorObj);
            floorObj.onDrop += OnDrop;
        }

        private static void CreateFloorWeapon(Weapon weapon, Vector2 source, Vector2 destination)
        {
            WeaponFloorObj floorObj = new WeaponFloorObj(weapon, source, destination);
            floorObj.Initialize();
            DropManager.Add(floorObj);
        }

        private static void CreateFloorMask(SubCharacter subCharacter, Vector2 source, Vector2 destination)
        {
            MaskFloorObj floorObj = new MaskFloorObj(subCharacter, source, destination);
            floorObj.Initialize();
            DropManager.Add(floorObj);
        }

        /// <summary>
        /// Only FloorObjBase instances are subscribed, so the cast holds.
        /// </summary>
        private static void OnDrop(IDroppableItem droppableItem)
        {
            collection.Remove((FloorObjBase) droppableItem);
        }

        /// <summary>
        /// Needs a prior Init, since it dereferences mainCharacter.
        /// </summary>
        public static void Clear()
        {
            mainCharacter.weapons.onDropItem -= WeaponsOnRemoveItem;
            mainCharacter.subCharacters.onDropItem -= SubCharactersOnRemoveItem;
            mainCharacter = null;
            CharacterManager.onEnemyDeath -= OnDeath;

            // Iterates a snapshot and unsubscribes first, so the loop is unaffected by the
            // collection changing; the list is emptied afterwards.
            foreach (FloorObjBase floorObjBase in new List<FloorObjBase>(collection))
            {
                floorObjBase.onDrop -= OnDrop;
                floorObjBase.Drop();
            }
            collection.Clear();
        }
    }
}

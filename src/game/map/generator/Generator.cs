/*
 * Builds a random level Map by growing outward from a center room. Each step attaches a corridor
 * and then a room to a free door, and rejects any placement whose rectangle overlaps a piece
 * already placed. After growth, every leftover door gets a dead end piece. The RoomContainer
 * wrappers in items hold each piece's tile position and door bookkeeping until Generate copies the
 * positions into the rooms. Generate then fills chest, pedestal and wheel layers from items, and
 * monsters and traps over the map's rooms. The hard and medium quotas are handed out in order by
 * GetDifficulty.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.common.locale;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.description.spawn;
using Assets.game.description.generation.item;
using Assets.game.description.generation.map;
using Assets.game.map.layer;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.map.generator
{
    public class Generator
    {
        private readonly GenerationMapData data;

        /// <summary>
        /// Quotas drawn once in Generate. They say how many main rooms get the hard ("2") and
        /// medium ("1") difficulty labels.
        /// </summary>
        private int hardRooms;
        private int mediumRooms;

        /// <summary>
        /// Working copies of the quotas. SpawnMonsters and SpawnTraps each reset them, and
        /// GetDifficulty counts them down.
        /// </summary>
        private int tmpHardRooms;
        private int tmpMediumRooms;

        /// <summary>
        /// Key passed on to the Map and used in SpawnMonsters to choose which monster table of a
        /// spawn point applies.
        /// </summary>
        private readonly string spawnPointlDifficulty;
        /// <summary>
        /// Every placed piece in placement order. Growth takes parents from the front,
        /// CheckIntersection tests against all of it, and the spawn passes scan it for layers.
        /// </summary>
        private readonly List<RoomContainer> items = new List<RoomContainer>();
        /// <summary>
        /// How many times each room item has been attached. CanUse compares this count with
        /// maxCount.
        /// </summary>
        private readonly Dictionary<GenerationItemData, int> useAmount = new Dictionary<GenerationItemData, int>();
        private readonly List<string> generatedChests = new List<string>();
        private readonly List<string> generatedPedestals = new List<string>();

        public Generator(GenerationMapData data, string spawnPointlDifficulty)
        {
            // Reseeds Unity's shared generator with a seed between 1 and 499999, drawn from its
            // current state. Every later UnityEngine.Random call, here or elsewhere, follows from
            // this seed, and the seed is not kept.
            var rndSeed = UnityEngine.Random.Range(1, 500000);
            UnityEngine.Random.InitState(rndSeed);
            this.spawnPointlDifficulty = spawnPointlDifficulty;
            this.data = data;
        }

        /// <summary>
        /// Records one more use of a room item, so CanUse can stop SelectRandomItem from choosing
        /// it once maxCount is reached.
        /// </summary>
        private void UseRoom(GenerationItemData room)
        {
            if (useAmount.ContainsKey(room))
            {
                useAmount[room]++;
            }
            else
            {
                useAmount[room] = 1;
            }
            CreateRoom(room);
        }

        private RoomContainer CreateRoom(GenerationItemData room)
        {
            return CreateRoom(room.id);
        }

        private RoomContainer CreateRoom(string id)
        {
            // In the tutorial every room id gets an underscore and the current language code
            // appended, so the collection must hold one variant per language.
            if (data.tutorial)
            {
                var code = Locale.currentLanguageCode;
                id = id+"_"+code;
            }

            RoomContainer tmp;
            var result = new RoomContainer
            {
                room = new Room(DataRepo.roomCollection[id])
            };
            tmp = result;

            // Doors are listed in east, west, north, south order. Generate relies on this order
            // when it takes index 0 as a corridor's far door.
            if (tmp.room.DoorExist("east")) tmp.freeDoorDirections.Add("east");
            if (tmp.room.DoorExist("west")) tmp.freeDoorDirections.Add("west");
            if (tmp.room.DoorExist("north")) tmp.freeDoorDirections.Add("north");
            if (tmp.room.DoorExist("south")) tmp.freeDoorDirections.Add("south");
            return tmp;
        }

        /// <summary>
        /// An item never used counts as 0 uses, so an item with maxCount 0 is never usable.
        /// </summary>
        private bool CanUse(GenerationItemData item)
        {
            var used = 0;
            if (useAmount.ContainsKey(item)) used = useAmount[item];

            return used < item.maxCount;
        }

        /// <summary>
        /// With no direction given, any room with at least one free door qualifies. Blocked
        /// directions are not considered here; GetFreeDoorDirection filters them later.
        /// </summary>
        private List<RoomContainer> GetRoomsWithFreeDoors(string doorDirection = null)
        {
            var result = new List<RoomContainer>();
            foreach (var container in items)
                if (doorDirection == null)
                {
                    if (container.freeDoorDirections.Count > 0) result.Add(container);
                }
                else
                {
                    if (container.freeDoorDirections.Contains(doorDirection)) result.Add(container);
                }

            return result;
        }

        /// <summary>
        /// In-place Fisher–Yates shuffle. Each step swaps the last unshuffled slot with a random
        /// index at or below it, since Range(0, n) excludes n and n is decremented after the call.
        /// </summary>
        public void Shuffle<T>(List<T> array)
        {
            var n = array.Count;
            while (n > 1)
            {
                var k = UnityEngine.Random.Range(0, n--);
                var temp = array[n];
                array[n] = array[k];
                array[k] = temp;
            }
        }

        /// <summary>
        /// Weighted pick. When check is true, items that reached maxCount are left out before the
        /// weights are summed.
        /// </summary>
        private GenerationItemData SelectRandomItem(List<GenerationItemData> list, bool check)
        {
            var resultList = new List<GenerationItemData>();
            var count = 0;
            foreach (var val in list)
                if (check)
                {
                    if (CanUse(val))
                    {
                        resultList.Add(val);
                        count += val.proportion;
                    }
                }
                else
                {
                    resultList.Add(val);
                    count += val.proportion;
                }

            // If every candidate was filtered out, the default room is returned without further
            // checks.
            if (resultList.Count == 0) return data.items[data.defaultRoom];
            // The roll falls in [0, count) and lands in one item's band. For proportions 3, 1 and
            // 2, count is 6: rolls 0–2 pick the first item, 3 the second, and 4–5 the third.
            var roll = UnityEngine.Random.Range(0, count);
            var bandStart = 0;
            using (var enumerator = resultList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var candidate = enumerator.Current;
                    if (roll >= bandStart && roll < bandStart + candidate.proportion) return candidate;
                    bandStart += candidate.proportion;
                }
            }

            // Reached when all proportions are zero: the roll is 0 and no empty band can contain
            // it.
            throw new Exception(" SelectRandomItem: Nothing selected");
        }

        /// <summary>
        /// Rect.Overlaps is strict, so pieces whose edges only touch do not count as intersecting.
        /// </summary>
        private bool CheckIntersection(RoomContainer roomContainer)
        {
            var rect = new Rect(roomContainer.x, roomContainer.y, roomContainer.room.width, roomContainer.room.height);
            foreach (var placed in items)
            {
                var placedRect = new Rect(placed.x, placed.y, placed.room.width, placed.room.height);
                if (placedRect.Overlaps(rect)) return true;
            }

            return false;
        }

        /// <summary>
        /// The null check guards only the west test. Null still falls through every comparison and
        /// reaches the throw, as any unknown name does.
        /// </summary>
        private string InvertDirection(string direction)
        {
            if (direction != null)
                if (direction == "west") return "east";
            if (direction == "east") return "west";
            if (direction == "south") return "north";
            if (direction == "north") return "south";
            throw new Exception("Unknow direction:" + direction);
        }

        /// <summary>
        /// Moves a piece one tile further in the given direction. South increases y, so y grows
        /// downward. An unknown direction leaves the piece unmoved.
        /// </summary>
        private void ModifyPositionByDirection(RoomContainer roomContainer, string direction)
        {
            if (direction != null)
                if (direction == "west")
                {
                    roomContainer.x--;
                }
                else if (direction == "east")
                {
                    roomContainer.x++;
                }
                else if (direction == "south")
                {
                    roomContainer.y++;
                }
                else
                {
                    if (direction != "north") return;
                    roomContainer.y--;
                }
        }

        /// <summary>
        /// Places target so that its door on the opposite side lands on the same tile as to's door
        /// in direction. For example, to at (10,5) with an east door at local (9,3) gives world
        /// tile (19,8). A target whose west door is at local (0,2) is then placed at (19,6).
        /// </summary>
        private void Connect(RoomContainer target, RoomContainer to, string direction)
        {
            var targetDirection = InvertDirection(direction);
            var doorXY = to.room.GetLocalDoorXY(direction);
            doorXY = new Vector2(doorXY.x + to.x, doorXY.y + to.y);
            var targetDoorXY = target.room.GetLocalDoorXY(targetDirection);
            target.x = (int) (doorXY.x - targetDoorXY.x);
            target.y = (int) (doorXY.y - targetDoorXY.y);
        }

        /// <summary>
        /// Returns the two layer names among Wall, Wide and Narrow other than the one given, so an
        /// entry or dead end piece keeps only the variant matching its entryType.
        /// </summary>
        private string[] GetIgnoredLayers(string layer)
        {
            if (layer == "Wall") return new[] {"Wide", "Narrow"};
            if (layer == "Wide") return new[] {"Wall", "Narrow"};
            if (layer == "Narrow") return new[] {"Wide", "Wall"};
            throw new Exception("GetIgnoredLayers layer: " + layer);
        }

        /// <summary>
        /// Free doors minus blocked ones: the sides this room may still grow from.
        /// </summary>
        private List<string> GetFreeDoorDirection(RoomContainer roomContainer)
        {
            var free = new List<string>(roomContainer.freeDoorDirections);
            foreach (var blocked in roomContainer.blockedDoorDirections) free.Remove(blocked);
            return free;
        }

        /// <summary>
        /// Marks every current free door as blocked without removing it. The doors still get dead
        /// ends later, but growth skips them until one is unblocked.
        /// </summary>
        private void BlockAllDoorDirection(RoomContainer roomContainer)
        {
            roomContainer.blockedDoorDirections.AddRange(roomContainer.freeDoorDirections);
        }

        public Map Generate()
        {
            // A positive elixir room bonus adds rooms, except on boss maps.
            var roomsCount = RandomUtil.Range(data.roomsCount, true);
            if (Player.hub.currentElixir.elixirData.modifyRoomCount > 0 && !data.hasBoss)
                roomsCount += Player.hub.currentElixir.elixirData.modifyRoomCount;

            hardRooms = RandomUtil.Range(data.roomsHardCount, true);
            mediumRooms = RandomUtil.Range(data.roomsMediumCount, true);
            var center = CreateRoom(data.center[UnityEngine.Random.Range(0, data.center.Count)]);
            // All center doors are blocked, then one random door is reopened, so the first
            // corridor always leaves through a single side.
            BlockAllDoorDirection(center);
            if (center.blockedDoorDirections.Count > 0)
                center.blockedDoorDirections.RemoveAt(
                    UnityEngine.Random.Range(0, center.blockedDoorDirections.Count));

            items.Add(center);
            center.room.main = true;
            // Each pass tries to attach one corridor and one room; a pass that finds no fit adds
            // nothing, so the level can have fewer rooms than roomsCount.
            for (var i = 0; i < roomsCount; i++)
            {
                var roomsWithFreeDoors = GetRoomsWithFreeDoors();
                var done = false;
                while (!done && roomsWithFreeDoors.Count > 0)
                {
                    // The earliest placed room that still has a free door is tried first. Rooms
                    // whose doors are all blocked yield no directions and are just removed from
                    // the candidate list.
                    var parent = roomsWithFreeDoors[0];
                    // Any non-center room tried as a parent gets the lock flag, even if nothing
                    // ends up attached to it.
                    if (parent != center) parent.room.lockedAfterEnter = data.lockRooms;
                    roomsWithFreeDoors.Remove(parent);
                    // Shuffling makes the first direction that fits a random one rather than
                    // always east.
                    var freeDoorDirection = GetFreeDoorDirection(parent);
                    Shuffle(freeDoorDirection);
                    using (var enumerator = freeDoorDirection.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var direction = enumerator.Current;
                            var corridorItems = new List<GenerationItemData>();
                            foreach (var corridorEntry in data.corridors[direction].items
                            ) corridorItems.Add(corridorEntry.Value);
                            
                            // Up to three random corridors are tried per direction before moving
                            // to the next direction. Corridor maxCount is ignored.
                            for (var j = 0; j < 3; j++)
                            {
                                var corridorItem = SelectRandomItem(corridorItems, false);
                                var corridor = CreateRoom(corridorItem);
                                Debug.Log(corridor.room.roomData.id);
                                Connect(corridor, parent, direction);
                                // Connect alone leaves the corridor sharing the parent's door
                                // tile, which overlaps the parent. Shifting one tile makes the two
                                // pieces only touch. For example, a parent spanning x 10–19 with
                                // its east door at x 19 gets a corridor starting at x 20.
                                ModifyPositionByDirection(corridor, direction);
                                if (!CheckIntersection(corridor))
                                {
                                    // The corridor's door toward the parent is now used.
                                    corridor.freeDoorDirections.Remove(InvertDirection(direction));
                                    var roomItems = new List<GenerationItemData>();
                                    // The corridor must have a second door or this index throws.
                                    // If it has more, the first remaining one in east, west,
                                    // north, south order is taken.
                                    var farDirection = corridor.freeDoorDirections[0];
                                    var facingDirection = InvertDirection(farDirection);
                                    // Keeps only room items that have a door facing back at the
                                    // corridor's far door. A throwaway container is built for each
                                    // item just to read its doors.
                                    foreach (var mapItem in data.items)
                                        if (CreateRoom(mapItem.Value).freeDoorDirections.Contains(facingDirection))
                                            roomItems.Add(mapItem.Value);
                                    
                                    // Respects maxCount. If every matching room is used up, the
                                    // default room comes back unchecked for a facing door.
                                    var roomItem = SelectRandomItem(roomItems, true);
                                    var attached = CreateRoom(roomItem);
                                    attached.room.lockedAfterEnter = data.lockRooms;
                                    Connect(attached, corridor, farDirection);
                                    ModifyPositionByDirection(attached, farDirection);
                                    // The corridor joins items before the room is tested, so the
                                    // room cannot overlap its own corridor. It is taken out again
                                    // below if the room does not fit.
                                    items.Add(corridor);
                                    if (!CheckIntersection(attached))
                                    {
                                        // Entry pieces are looked up by the corridor's entry
                                        // prefix plus a direction name. Connect needs each of them
                                        // to have a door on the side opposite that name.
                                        var entryRoom = new Room(DataRepo.roomCollection[
                                            corridorItem.entry + direction]);
                                        entryRoom.AddIgnoredLayersNames(GetIgnoredLayers(corridorItem.entryType));
                                        var farEntryRoom =
                                            new Room(DataRepo.roomCollection[
                                                corridorItem.entry + facingDirection]);
                                        farEntryRoom.AddIgnoredLayersNames(GetIgnoredLayers(corridorItem.entryType));
                                        
                                        var entry = new RoomContainer()
                                        {
                                            room = entryRoom
                                        };
                                        
                                        var farEntry = new RoomContainer()
                                        {
                                            room = farEntryRoom
                                        };
                                        
                                        // Entry pieces are not shifted: they sit on the door tiles
                                        // of the parent and of the attached room. They are never
                                        // tested for intersection but are added to items, so later
                                        // placements are checked against them.
                                        Connect(entry, parent, direction);
                                        Connect(farEntry, attached, facingDirection);
                                        // Both doors of the new link are marked used, so neither
                                        // gets a dead end.
                                        attached.freeDoorDirections.Remove(facingDirection);
                                        parent.freeDoorDirections.Remove(direction);
                                        // After each successful attach the parent stops growing.
                                        // From the fifth pass on (i > 3), a 20% roll reopens one
                                        // random blocked side so branches can form.
                                        BlockAllDoorDirection(parent);
                                        if (RandomUtil.Check(0.2f) && parent.blockedDoorDirections.Count > 0 && i>3 && parent.blockedDoorDirections.Count > 0)
                                            parent.blockedDoorDirections.RemoveAt(
                                                UnityEngine.Random.Range(0, parent.blockedDoorDirections.Count));

                                        // Clearing the corridor's doors keeps it from ever being a
                                        // parent and from getting dead ends.
                                        corridor.freeDoorDirections.Clear();
                                        items.Add(attached);
                                        attached.room.main = true;
                                        // Counts the attached room toward its maxCount.
                                        UseRoom(roomItem);
                                        items.Add(entry);
                                        items.Add(farEntry);
                                        entry.room.entry = true;
                                        farEntry.room.entry = true;
                                        entry.room.disableForMiniMap = true;
                                        farEntry.room.disableForMiniMap = true;
                                        // Entry pieces are linked to the room whose door they sit
                                        // on.
                                        parent.room.attachedRooms.Add(entry.room);
                                        attached.room.attachedRooms.Add(farEntry.room);
                                        done = true;
                                        break;
                                    }

                                    // The room did not fit, so the corridor is withdrawn and the
                                    // next try starts clean.
                                    items.Remove(corridor);
                                }
                            }

                            if (done) break;
                        }
                    }
                }
            }

            var map = new Map(data)
            {
                spawnPointlDifficulty = spawnPointlDifficulty
            };

            // Every door still in freeDoorDirections after growth, blocked or not, is piece with
            // a dead end piece joined straight to its door.
            foreach (var container in items)
            {
                // Positions are only copied into the rooms once growth is over. Until then they
                // live on the containers.
                container.room.x = container.x;
                container.room.y = container.y;
                var deadEnds = new List<RoomContainer>();
                // Entry pieces never had doors listed, so only main rooms and the center can get
                // dead ends here.
                foreach (var doorDirection in container.freeDoorDirections)
                {
                    var deadEndItems = new List<GenerationItemData>();
                    foreach (var deadEndEntry in data.deadlocks[doorDirection].items
                    ) deadEndItems.Add(deadEndEntry.Value);
                    
                    var deadEndItem = SelectRandomItem(deadEndItems, false);
                    var deadEndRoom = new Room(DataRepo.roomCollection[deadEndItem.id]);
                    deadEndRoom.AddIgnoredLayersNames(GetIgnoredLayers(deadEndItem.entryType));
                    var deadEnd = new RoomContainer()
                    {
                        room = deadEndRoom
                    };
                    // Like entry pieces, a dead end is not shifted and sits on its owner's door
                    // tile.
                    Connect(deadEnd, container, doorDirection);
                    deadEnds.Add(deadEnd);
                }

                map.AddRoom(container.room);
                foreach (var piece in deadEnds)
                {
                    piece.room.x = piece.x;
                    piece.room.y = piece.y;
                    piece.room.entry = true;
                    container.room.attachedRooms.Add(piece.room);
                    map.AddRoom(piece.room);
                }
            }

            // Chests, pedestals and wheels read layers from items. Monsters and traps go over
            // map.rooms, after every room has been added.
            SpawnChests();
            SpawnPedestals();
            SpawnWheels();
            SpawnMonsters(map);
            SpawnTraps(map);

            return map;
        }

        /// <summary>
        /// Hands out hard labels first, then medium, then "0". With 1 hard and 2 medium, successive
        /// calls return "2", "1", "1", then "0" from then on.
        /// </summary>
        private string GetDifficulty()
        {
            if (tmpHardRooms > 0)
            {
                tmpHardRooms--;
                return "2";
            }

            if (tmpMediumRooms <= 0) return "0";
            tmpMediumRooms--;
            return "1";
        }

        /// <summary>
        /// The first chest id is always drawn. A second is drawn when the combined map and player
        /// bonus probability roll succeeds.
        /// </summary>
        private void SpawnChests()
        {
            if (data.chestsGenerationData.Count <= 0) return;
            generatedChests.Add(RandomUtil.Proportion(data.chestsGenerationData));
            var rndChest = RandomUtil.Check(data.additionChestProbability + Player.additionChestProbability);
            if (rndChest) generatedChests.Add(RandomUtil.Proportion(data.chestsGenerationData));
            var chestLayers = new List<ChestLayer>();
            foreach (var container in items)
            {
                var found = container.room.FindLayers<ChestLayer>();
                // Each room may hold at most one chest layer.
                if (found.Count > 1) throw new Exception("more than one chest layer");
                if (found.Count > 0) chestLayers.Add(found[0]);
            }

            // Each chest goes to a different random layer. Ids left over once layers run out are
            // dropped, and layers left over keep a null chestId.
            foreach (var chestId in generatedChests)
            {
                if (chestLayers.Count == 0) break;
                var index = UnityEngine.Random.Range(0, chestLayers.Count);
                var currentLayer = chestLayers[index];
                chestLayers.RemoveAt(index);
                currentLayer.chestId = chestId;
            }
        }

        /// <summary>
        /// Only layers not flagged notUsed count. At most one wheel is placed, in a random room.
        /// </summary>
        private void SpawnWheels()
        {
            var wheelLayers = new List<WheelLayer>();
            foreach (var container in items)
            {
                var found = container.room.FindLayers<WheelLayer>();
                if (found.Count > 1) throw new Exception("more than one wheel layer");
                if (found.Count == 1 && !found[0].notUsed) wheelLayers.Add(found[0]);
            }

            if (wheelLayers.Count == 0) return;
            var source = new List<KeyValuePair<string, int>>(data.wheelGenerationData);
            var id = RandomUtil.Proportion(source);
            wheelLayers[UnityEngine.Random.Range(0, wheelLayers.Count)].wheelId = id;
        }

        private void SpawnPedestals()
        {
            if (data.pedestalsGenerationData.Count <= 0) return;
            var pedestals = new List<KeyValuePair<string, int>>(data.pedestalsGenerationData);
            // Drops pedestals whose character the player already has as a sub-character. The i--
            // keeps the loop on the element that shifts into the freed slot.
            foreach (var subCharacter in Player.character.subCharacters.collection)
            for (var i = 0; i < pedestals.Count; i++)
            {
                var keyValuePair = pedestals[i];
                if (subCharacter.characterData.id == DataRepo.pedestalCollection[keyValuePair.Key].character)
                {
                    pedestals.RemoveAt(i);
                    i--;
                }
            }

            generatedPedestals.Add(RandomUtil.Proportion(pedestals));
            var rndPedestal = RandomUtil.Check(data.additionPedestalProbability + Player.additionPedestalProbability);
            // The optional second pedestal is drawn from the full unfiltered list.
            if (rndPedestal) generatedPedestals.Add(RandomUtil.Proportion(data.pedestalsGenerationData));
            var pedestalLayers = new List<PedestalLayer>();
            foreach (var container in items)
            {
                var found = container.room.FindLayers<PedestalLayer>();
                if (found.Count > 1) throw new Exception("more than one pedeastal layer");
                if (found.Count > 0) pedestalLayers.Add(found[0]);
            }

            // Elixir overrides replace every drawn pedestal id. When both are set, onlyMask runs
            // last and wins.
            if (Player.hub.currentElixir.elixirData.noDropMasks)
                for (var j = 0; j < generatedPedestals.Count; j++)
                    generatedPedestals[j] = "girl_mask";

            if (!string.IsNullOrEmpty(Player.hub.currentElixir.elixirData.onlyMask))
                for (var k = 0; k < generatedPedestals.Count; k++)
                    generatedPedestals[k] = Player.hub.currentElixir.elixirData.onlyMask;

            foreach (var pedestalId in generatedPedestals)
            {
                if (pedestalLayers.Count == 0) break;
                var index = UnityEngine.Random.Range(0, pedestalLayers.Count);
                var currentLayer = pedestalLayers[index];
                pedestalLayers.RemoveAt(index);
                currentLayer.pedestalId = pedestalId;
            }
        }

        /// <summary>
        /// Main rooms keep only trap layers whose difficulty matches their label. Corridors,
        /// entries and dead ends keep every trap layer.
        /// </summary>
        private void SpawnTraps(Map map)
        {
            tmpMediumRooms = mediumRooms;
            tmpHardRooms = hardRooms;
            foreach (var room in map.rooms)
            {
                // Once anything besides the center was placed, rooms with a center id get neither
                // traps nor a difficulty label.
                if (data.center.Contains(room.roomData.id) && items.Count > 1) continue;
                if (room.main)
                {
                    var difficulty = GetDifficulty();
                    foreach (var layer in room.FindLayers<TrapLayer>())
                    {
                        if (layer.difficulty != difficulty) continue;
                        foreach (var trap in layer.traps)
                            room.traps.Add(
                                new KeyValuePair<Vector2, TrapProperties>(trap.value1, trap.value2));
                    }
                }
                else
                {
                    foreach (var layer in room.FindLayers<TrapLayer>())
                    foreach (var trap in layer.traps)
                        room.traps.Add(
                            new KeyValuePair<Vector2, TrapProperties>(trap.value1, trap.value2));
                }
            }
        }

        /// <summary>
        /// This pass and SpawnTraps reset the same counters and label the same rooms in the same
        /// order over map.rooms, so each main room gets the same label in both.
        /// </summary>
        private void SpawnMonsters(Map map)
        {
            tmpMediumRooms = mediumRooms;
            tmpHardRooms = hardRooms;
            foreach (var room in map.rooms)
            {
                // Precedence groups the center test, so a main room is skipped only when it has a
                // center id and other pieces exist.
                if (!room.main || data.center.Contains(room.roomData.id) && items.Count > 1) continue;
                var difficulty = GetDifficulty();
                foreach (var layer in room.FindLayers<SpawnPointLayer>())
                {
                    if (layer.difficulty != difficulty) continue;
                    foreach (var area in layer.GetSpawnAreas())
                    {
                        // The map-wide spawnPointlDifficulty selects the monster table of each
                        // spawn area.
                        var spawnMonsters = DataRepo.spawnPointCollection[area.id]
                            .difficulty[spawnPointlDifficulty].spawnMonsters;

                        var weights = new List<KeyValuePair<SpawnMonsterData, int>>();
                        foreach (var monster in spawnMonsters
                        ) weights.Add(
                            new KeyValuePair<SpawnMonsterData, int>(monster.Value, monster.Value.proportion));

                        if (weights.Count == 0)
                            throw new Exception("room error: " + room.roomData.id + " ,area id: " +
                                                area.id + ", difficulty: " + difficulty +
                                                ", spawnPointDifficulty: " + spawnPointlDifficulty);
                        // One monster entry is picked by proportion for the area, and it is added
                        // amount times.
                        var picked = RandomUtil.Proportion(weights);
                        for (var j = 0; j < picked.amount; j++)
                        {
                            // The empty-points check only runs when the picked amount is at least
                            // one.
                            if (area.points.Count == 0)
                                throw new Exception("area.points.Count == 0, room: " + room.roomData.id);
                            room.monsters.Add(
                                new KeyValuePair<SpawnPointLayer.SpawnPointArea, CharacterData>(area,
                                    picked.monster));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Placement wrapper around a Room. x and y are its top-left tile, freeDoorDirections holds
        /// doors not yet joined, and blockedDoorDirections holds doors growth must skip.
        /// </summary>
        internal class RoomContainer
        {
            public List<string> blockedDoorDirections = new List<string>();
            public List<string> freeDoorDirections = new List<string>();
            public Room room;
            public int x;

            public int y;
        }
    }
}

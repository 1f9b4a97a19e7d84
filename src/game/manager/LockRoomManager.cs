/*
 * Turns rooms flagged as locked-after-enter into wave fights: on the room-entry event it closes
 * the gates of the room's attached rooms, moves the characters listed by
 * AIUtils.GetAllWithHealth(20) next to the player, and spawns the room's monsters wave after wave.
 * Static fields hold the one active room, the views alive in the current wave and the wave
 * counters, so only one locked room is tracked at a time. Each spawned monster's death hook
 * removes it from the wave list. When the list empties, the next wave spawns, or after the last
 * wave the doors reopen and the room is marked completed. Attach must be called before any of this
 * runs.
 */
using System.Collections.Generic;
using Assets.game.audio;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.common.audio;
using Assets.game.description.character;
using Assets.game.map;
using Assets.game.map.layer;
using Assets.game.util;
using TalteRel.common;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.game.manager
{
    public static class LockRoomManager
    {

        /// <summary>
        /// Room being fought in. It is set on entry and cleared by UnlockRoom, so it is null while
        /// no locked fight is running.
        /// </summary>
        static Room currentRoom;
        /// <summary>
        /// Views spawned in the current wave that are still alive; an empty list in Death is the
        /// signal that the wave is over.
        /// </summary>
        static readonly List<CharacterView> spawnedInWave = new List<CharacterView>();
        /// <summary>
        /// wavesCount is the map's wave total. waveNum counts waves already started and is
        /// increased when a wave is scheduled, not when its monsters appear.
        /// </summary>
        static int wavesCount = 0;
        static int waveNum = 0;

        public static void Attach()
        {
            GEvent.Attach(GEventCaterories.ENTER_IN_ROOM, OnEnterRoom);
        }

        public static void Detach()
        {
            GEvent.Detach(GEventCaterories.ENTER_IN_ROOM, OnEnterRoom);
        }

        static void OnEnterRoom(object o)
        {
            // The event payload must be a Tuple<Map, Room>; any other object makes this cast
            // throw.
            Tuple<Map, Room> value = (Tuple<Map, Room>)o;
            Room room = value.value2;
            Map map = value.value1;
            // The wave total is read on every entry, even for rooms that will not lock.
            wavesCount = map.mapData.waveCount;
            // Completed rooms are skipped, so re-entering a cleared room never locks it again.
            if (!room.completed && room.lockedAfterEnter)
            {
                // Wave state left over from the previous fight is reset before locking.
                spawnedInWave.Clear();
                waveNum = 0;
                currentRoom = room;
                LockRoom();
                SpawnWave();
            }
        }

        /// <summary>
        /// Death hook for a wave monster. It unsubscribes itself so each character counts once,
        /// then drops the view from the wave. Example with wavesCount 2: the first wave sets
        /// waveNum to 1, and its last death sees 1 &lt; 2 and spawns wave two (waveNum 2). That
        /// wave's last death sees 2 &lt; 2 as false and unlocks. With wavesCount 0 or 1 the room
        /// unlocks after the first wave.
        /// </summary>
        static void Death(SubCharacter character, string dType)
        {
            character.parent.onDeath -= Death;
            spawnedInWave.Remove(CharacterManager.GetView(character.parent));
            if (spawnedInWave.Count == 0)
                if (waveNum < wavesCount)
                    SpawnWave();
                else
                    UnlockRoom();
        }

        static void LockRoom()
        {
            foreach (Room room in currentRoom.attachedRooms)
            {
                foreach (GameObject door in room.GetTaggedObjects("door"))
                {
                    Transform inner1 = door.transform.Find("Gate1/Inner");
                    Transform inner2 = door.transform.Find("Gate2/Inner");

                    // Gates are optional: a door may have Gate1, Gate2, both or neither, and
                    // missing ones are skipped.
                    if (inner1 != null)
                    {
                        inner1.GetComponent<Animator>().SetBool("Open", false);
                        // When closing, north doors keep Gate1 on the tile layer at order 30 while
                        // other doors move it to the high tile layer. UnlockRoom puts every Gate1
                        // back on the tile layer.
                        if (door.name.Contains("North"))
                            SpriteUtil.SetLayerAndOrder(inner1, SpriteUtil.LAYER_TILE, 30);
                        else
                            SpriteUtil.SetLayerAndOrder(inner1, SpriteUtil.LAYER_HIGH_TILE, 0);

                        inner1.Find("OnClose").gameObject.SetActive(true);
                        inner1.Find("OnOpen").gameObject.SetActive(false);
                    }
                    if (inner2 != null)
                    {
                        SpriteUtil.SetLayerAndOrder(inner2, SpriteUtil.LAYER_HIGH_TILE, 10);
                        inner2.GetComponent<Animator>().SetBool("Open", false);
                        inner2.Find("OnClose").gameObject.SetActive(true);
                        inner2.Find("OnOpen").gameObject.SetActive(false);
                    }
                }
            }
            CharacterView playerView = CharacterManager.GetView(Player.character);
            // Free spots within radius 2 of the player. Each spot is removed once used so no two
            // characters share one, and after they run out the rest are placed on the player's own
            // position.
            List<Vector2> positions = AIUtils.GetPositionsAround(playerView.GetPosition(), 2f);
            Vector2 pos;
            foreach (CharacterView view in AIUtils.GetAllWithHealth(20))
            {
                if (view == playerView) continue;
                pos = playerView.GetPosition();
                if (positions.Count > 0)
                {
                    int rnd = Random.Range(0, positions.Count);
                    pos = positions[rnd];
                    positions.RemoveAt(rnd);
                }
                // Control is switched off while the view is moved and switched back on afterwards.
                view.controller.Control(false);
                view.SetPosition(pos);
                view.controller.Control();
            }

            GlobalAudioPlayer.Play(AudioClipHelper.RepoFind("Ancient_Game_Stone_Door_Slide_1"));
        }

        static void SpawnWave()
        {
            // A room with no monster entries opens straight away.
            if (currentRoom.monsters.Count == 0)
            {
                UnlockRoom();
                return;
            }

            foreach (KeyValuePair<SpawnPointLayer.SpawnPointArea, CharacterData> pair in currentRoom.monsters)
            {
                SpawnPointLayer.SpawnPointArea area = pair.Key;
                CharacterData mobData = pair.Value;

                // One random point of each spawn area is used per wave, so each area/data pair
                // yields one monster per wave.
                int rnd = Random.Range(0, area.points.Count);
                Vector2 pos = area.points[rnd];
                // Grid point to world: room origin plus x times the sprite width and minus y times
                // the sprite height, because grid rows grow downward. For example, point (2, 3)
                // with sizes 1 gives origin + (2, -3).
                Vector2 worldPos = currentRoom.roomGroup.transform.position.ToV2() + new Vector2(pos.x * currentRoom.sprSizeX, -pos.y * currentRoom.sprSizeY);
                // The marker lasts 3 seconds, the same as the timer delay before the monster
                // appears.
                FXUtil.Create("prefab/FX/mark", 3f, worldPos, SpriteUtil.LAYER_TILE);
                Timer.Create(3f,
                    delegate ()
                    {
                        CharacterView view = SpawnUtil.Spawn(mobData, Layers.ENEMY_COLLIDER, worldPos);
                        // The view joins the wave list only when the timer fires, so during the
                        // 3-second delay the list stays empty.
                        view.character.onDeath += Death;
                        view.SetPosition(worldPos);
                        spawnedInWave.Add(view);
                    });
            }
            waveNum++;
        }

        /// <summary>
        /// Reverses LockRoom's door changes, then marks the room completed so OnEnterRoom ignores
        /// it from then on.
        /// </summary>
        static void UnlockRoom()
        {
            foreach (Room room in currentRoom.attachedRooms)
            {
                foreach (GameObject door in room.GetTaggedObjects("door"))
                {
                    Transform inner1 = door.transform.Find("Gate1/Inner");
                    Transform inner2 = door.transform.Find("Gate2/Inner");

                    if (inner1 != null)
                    {
                        inner1.GetComponent<Animator>().SetBool("Open", true);
                        SpriteUtil.SetLayerAndOrder(inner1, SpriteUtil.LAYER_TILE, 30);

                        inner1.Find("OnClose").gameObject.SetActive(false);
                        inner1.Find("OnOpen").gameObject.SetActive(true);
                    }
                    if (inner2 != null)
                    {
                        SpriteUtil.SetLayerAndOrder(inner2, SpriteUtil.LAYER_HIGH_TILE, 10);
                        inner2.GetComponent<Animator>().SetBool("Open", true);

                        inner2.Find("OnClose").gameObject.SetActive(false);
                        inner2.Find("OnOpen").gameObject.SetActive(true);
                    }
                }
            }

            GlobalAudioPlayer.Play(AudioClipHelper.RepoFind("Ancient_Game_Stone_Door_Slide_2"));
            currentRoom.completed = true;
            currentRoom = null;
        }

    }
}

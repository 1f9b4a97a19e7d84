/*
 * Builds and runs one generated level. Rooms are added with AddRoom. Draw then draws them, builds
 * an A* grid graph over the main rooms, and spawns each room's traps and monsters. Every scene
 * object it makes hangs under one "map" GameObject, so Drop can tear the level down by dropping
 * the rooms, the A* object and that group. Level flow runs on global events: a portal-spawn event
 * opens the exit portals near the player, or first stages a champion whose drop opens them, and
 * entering either portal destroys both and reports completion through onMapComplete.
 * FindNearSpawnPoint supplies the two portal positions and also puts a stray player back on the
 * map.
 */
using System;
using System.Collections.Generic;
using Assets.game.audio;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.description.generation.map;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.map.layer;
using Assets.game.util;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.utils;
using Pathfinding;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.game.map
{
	public class Map : DroppableItemBase
	{
		/// <summary>
		/// Event category fired after each room is drawn in Draw, so listeners learn each time a
		/// room is finished.
		/// </summary>
		public static string DRAW_ROOM = GEvent.GetUniqueCategory();
		private AstarPath astar;
		public Action<Map> onMapComplete;
		/// <summary>
		/// Set once a champion has been staged, so a repeated portal-spawn event cannot stage a
		/// second one.
		/// </summary>
		private bool spawnChampion;
		/// <summary>
		/// Parent of every room, portal and the A* object, so destroying it in Drop removes them
		/// together.
		/// </summary>
		private readonly GameObject mapGroup = new GameObject("map");
		public List<Room> rooms = new List<Room>();

		public Map(GenerationMapData mapData)
		{
			this.mapData = mapData;
			// Handlers are attached with this map as owner; OnSpawnPortal detaches itself after
			// staging a champion.
			GEvent.Attach(GEventCaterories.SPAWN_PORTAL, OnSpawnPortal, this);
			GEvent.Attach(GEventCaterories.ENTER_PORTAL, LevelComplete, this);
			GEvent.Attach(GEventCaterories.ENTER_HUB_PORTAL, LevelCompleteHub, this);
		}

		public GameObject portalObj { get; private set; }
		public GameObject portalHubObj { get; private set; }

		public GenerationMapData mapData { get; private set; }
		public string spawnPointlDifficulty { get; set; }

		public bool enterHub { get; private set; }

		private void LevelComplete(object obj)
		{
			// Both portals go, whichever was entered. The callback is cleared after one call, so a
			// repeated portal event cannot report completion twice.
			Object.Destroy(portalObj);
			Object.Destroy(portalHubObj);
			if (onMapComplete != null)
			{
				onMapComplete(this);
			}

			onMapComplete = null;
		}
		
			private void LevelCompleteHub(object obj)
		{
			Object.Destroy(portalObj);
			Object.Destroy(portalHubObj);
			// Set before the callback runs, so the listener can read enterHub to tell the hub exit
			// from the normal one.
			enterHub = true;
			if (onMapComplete != null)
			{
				onMapComplete(this);
			}

			onMapComplete = null;
		}

		private void SpawnChampion(string champion, Vector2 spawnPoint)
		{
			GEvent.Call(GEventCaterories.SPAWN_CHAMPION, null);
			
			// The champion appears 4 seconds after the event, when the champion portal effect
			// expires. The exit portals are placed only when the champion is dropped, and they go
			// near where the player stands at that moment, not at the champion's spawn point.
			Timer.Create(4, () =>
			{
				SpawnUtil.Spawn(champion, Layers.ENEMY_COLLIDER, spawnPoint).onDrop += item =>
				{
					
					var portals = FindNearSpawnPoint(CharacterManager.GetView(Player.character));
					portalObj = SpawnPortal(portals.Key, true);
					portalHubObj = SpawnHubPortal(portals.Value, true);
					GEvent.Call(GEventCaterories.SET_PORTAL_POINT, portals.Key);
				};
			}, this, minusOnKill: true);
		}

		/// <summary>
		/// Returns two distinct spawn points in main rooms: the one nearest the character, and the
		/// nearest one lying more than 0.6 units from that first point. The first is used for the
		/// exit portal and the second for the hub portal. Throws if an area read has no points, or
		/// if fewer than two such points exist.
		/// </summary>
		public KeyValuePair<Vector2, Vector2> FindNearSpawnPoint(CharacterView mainCharacter)
		{
			var allPoint = new List<KeyValuePair<float, Vector2>>();
			foreach (var room in rooms)
			{
				var spawnPointLayers = room.FindLayers<SpawnPointLayer>();

				foreach (var spawnPointLayer in spawnPointLayers)
				{
					// Only the first spawn point layer of a main room is read, because of the
					// break below; rooms that are not main add nothing.
					if (!room.main) continue;
					foreach (var spawnAreas in spawnPointLayer.GetSpawnAreas())
					{
						if (spawnAreas.points.Count == 0)
						{
							Debug.Log("NO SPAWN AREA POINTS");
							throw new Exception("room error: " + room.roomData.id + " ,area id: " + spawnAreas.id + ", difficulty: " + spawnPointLayer.difficulty + ", spawnPointDifficulty: " + spawnPointlDifficulty);
						}

						foreach (var areaPoint in spawnAreas.points)
						{
							var spawnPoint = new Vector2(spawnPointLayer.GetX((int) areaPoint.x + room.x), spawnPointLayer.GetY((int) areaPoint.y + room.y));
							allPoint.Add(new KeyValuePair<float, Vector2>(Vector2.Distance(mainCharacter.GetPosition(), spawnPoint), spawnPoint));
						}
					}

					break;
				}
			}

			// DistanceComparer sorts far to near, so reversing leaves the nearest point first.
			allPoint.Sort(new DistanceComparer());
			allPoint.Reverse();

			// Marks every later copy of an already seen position, so each position is kept once,
			// at its nearest slot.
			var same = new bool[allPoint.Count];
			for (var i = 0; i < allPoint.Count; i++)
			{
				if (same[i]) continue;
				for (var j = 0; j < allPoint.Count; j++)
				{
					if (i == j) continue;
					if (allPoint[i].Value == allPoint[j].Value)
					{
						same[j] = true;
					}
				}
			}

			// Example: sorted A at 1.0, B at 1.2 lying 0.5 from A, and C at 3.0 lying 2 from A
			// give p = A, C, since B is within 0.6 of A.
			var p = new List<Vector2>();
			for (var i = 0; i < allPoint.Count; i++)
			{
				if (!same[i])
				{
					if (p.Count > 0)
					{
						if (p.Count > 0 && !(Vector2.Distance(p[0], allPoint[i].Value) > 0.6f)) continue;
					}

					p.Add(allPoint[i].Value);
				}
			}

			if (p.Count < 2)
			{
				throw new Exception("points.Count < 2");
			}

			return new KeyValuePair<Vector2, Vector2>(p[0], p[1]);
		}

		private void OnSpawnPortal(object obj)
		{
			// The event argument must be the player's CharacterView.
			var mainCharacter = (CharacterView) obj;

			// No portal appears while any main room that locks on entry is not yet completed.
			foreach (var room in rooms)
			{
				if (room.main)
				{
					if (room.lockedAfterEnter && !room.completed)
					{
						return;
					}
				}
			}

			// Champions come from the current elixir when it asks for one each level, otherwise
			// from the map data. Boss, tutorial and hub maps never get one.
			if ((mapData.champions.Count > 0 || Player.hub.currentElixir.elixirData.championEachLevel) && !mapData.hasBoss && !mapData.tutorial && !mapData.hub)
			{
				if (!spawnChampion)
				{
					var champions = new List<string>();
					if (Player.hub.currentElixir.elixirData.championEachLevel)
					{
						champions.AddRange(Player.hub.currentElixir.elixirData.championEachLevelList);
					}
					else
					{
						champions.AddRange(mapData.champions);
					}

					spawnChampion = true;
					var portals = FindNearSpawnPoint(mainCharacter);
					SpawnChampionPortal(portals.Key);
					GEvent.Call(GEventCaterories.SET_CHAMPION_POINT, portals.Key);
					// After detaching, later portal-spawn events are not handled here; the exit
					// portals come from the champion's drop instead.
					GEvent.Detach(GEventCaterories.SPAWN_PORTAL, OnSpawnPortal);
					// Random.Range with ints excludes the upper bound, so any index of the list
					// can be picked.
					var champion = champions[Random.Range(0, champions.Count)];
					SpawnChampion(champion, portals.Key);
				}
			}
			else
			{
				// Only the first event places portals; later ones find portalObj set and do
				// nothing.
				if (portalObj == null)
				{
					var portals = FindNearSpawnPoint(mainCharacter);
					portalObj = SpawnPortal(portals.Key, true);
					portalHubObj = SpawnHubPortal(portals.Value, true);
					GEvent.Call(GEventCaterories.SET_PORTAL_POINT, portals.Key);
				}
			}
		}

		private void SpawnChampionPortal(Vector2 point)
		{
			var prefab = Resources.Load<GameObject>("prefab/particle/portal/ChampPortal");
			var obj = Object.Instantiate(prefab);
			SpriteUtil.SetLayerAndOrder(obj, SpriteUtil.LAYER_TILE, 10, false);
			obj.transform.position = point;
			obj.transform.SetParent(mapGroup.transform);

			GlobalAudioPlayer.Play(AudioClipHelper.RepoFind("Ancient_Game_Dungeon_Unlock_Element_4"));
			// The effect removes itself after 4 seconds, when the champion appears.
			Timer.Create(4, () => { Object.Destroy(obj); }, this, minusOnKill: true);
		}

		public GameObject SpawnPortal(Vector2 point, bool forPlayer = true)
		{
			var portalObj = Object.Instantiate(Resources.Load<GameObject>("prefab/map/Portal"));
			SpriteUtil.SetLayerAndOrder(portalObj.transform.Find("PortalParticles/PortalSpiral"), SpriteUtil.LAYER_TILE, 150, false);
			SpriteUtil.SetLayerAndOrder(portalObj.transform.Find("PortalParticles"), SpriteUtil.LAYER_TILE, 151, false);
			portalObj.transform.position = point;
			portalObj.transform.SetParent(mapGroup.transform);
			// Only a player portal is put on the PORTAL layer and plays the unlock sound.
			if (forPlayer)
			{
				portalObj.layer = Layers.PORTAL;
				GlobalAudioPlayer.Play(AudioClipHelper.RepoFind("Ancient_Game_Dungeon_Unlock_1"));
			}

			return portalObj;
		}

		private GameObject SpawnHubPortal(Vector2 point, bool forPlayer = true)
		{
			var portalHubObj = Object.Instantiate(Resources.Load<GameObject>("prefab/particle/portal/PortalHub"));
			SpriteUtil.SetLayerAndOrder(portalHubObj, SpriteUtil.LAYER_TILE, 152, false);
			portalHubObj.transform.position = point;
			portalHubObj.transform.SetParent(mapGroup.transform);
			if (forPlayer)
			{
				portalHubObj.layer = Layers.PORTAL_HUB;
				GlobalAudioPlayer.Play(AudioClipHelper.RepoFind("Ancient_Game_Dungeon_Unlock_1"));
			}

			return portalHubObj;
		}

		public void AddRoom(Room room)
		{
			rooms.Add(room);
			room.SetParent(mapGroup);
		}

		/// <summary>
		/// Returns the first room in list order whose inner area holds pos, or null.
		/// </summary>
		public Room FindRoomByInnerPosition(Vector2 pos)
		{
			foreach (var room in rooms)
			{
				if (room.ContainsInnerArea(pos))
				{
					return room;
				}
			}

			return null;
		}
		
		/// <summary>
		/// Same as FindRoomByInnerPosition, but tests the whole room area rather than its inner
		/// area.
		/// </summary>
		public Room FindRoomByPosition(Vector2 pos)
		{
			foreach (var room in rooms)
			{
				if (room.Contains(pos))
				{
					return room;
				}
			}

			return null;
		}

		/// <summary>
		/// Sizes the grid over the bounding box of the main rooms in tile units, with two nodes per
		/// tile each way, and scans it. Needs a non-empty room list, and uses the first room's
		/// sprite size for all rooms.
		/// </summary>
		private void CreatePolyNav()
		{
			var minX = int.MaxValue;
			var minY = int.MaxValue;
			var maxX = int.MinValue + 1;
			var maxY = int.MinValue + 1;
			var sprSizeX = rooms[0].sprSizeX;
			var sprSizeY = rooms[0].sprSizeY;

			foreach (var room in rooms)
			{
				if (!room.main) continue;
				if (minX > room.x) minX = room.x;
				if (minY > room.y) minY = room.y;
				if (room.x + room.width > maxX) maxX = room.x + room.width;
				if (room.y + room.height > maxY) maxY = room.y + room.height;
			}

			var prefab = Resources.Load<GameObject>("prefab/service/AStar");
			var o = Object.Instantiate(prefab);
			o.transform.SetParent(mapGroup.transform);
			astar = o.GetComponent<AstarPath>();
			astar.logPathResults = PathLog.None;
			var graph = (GridGraph) astar.graphs[0];
			graph.SetDimensions(((maxX - minX) * 2), (maxY - minY) * 2, 0.08f);
			// Room rows grow downward, so y is negated; the half-tile shift lines the grid up with
			// tile positions. Example: minX 0 and maxX 10 give 20 nodes across, centred at 4.5
			// tile widths.
			graph.center = new Vector3((minX * sprSizeX + maxX * sprSizeX) / 2 - sprSizeX / 2, (-minY * sprSizeY - maxY * sprSizeY) / 2 + sprSizeY / 2);
			// Only colliders on the wall layer block nodes.
			graph.collision.mask = 1 << Layers.WALL_COLLIDER;
			graph.collision.diameter = mapData.astarCollisionDiameter;
			AstarPath.active.Scan();
			astar.showUnwalkableNodes = false;
		}

		/// <summary>
		/// Makes every node unwalkable that is not in the same connected area as the node nearest
		/// position, so paths cannot reach sealed-off pockets. Needs CreatePolyNav to have run
		/// first.
		/// </summary>
		public void CleanUpNavMesh(Vector2 position)
		{
			var graph = (GridGraph) astar.graphs[0];
			var q = graph.GetNearest(position);
			foreach (var node in graph.nodes)
			{
				if (node.Area != q.node.Area)
				{
					node.Walkable = false;
				}
			}
		}

		/// <summary>
		/// Run step by step: each room is drawn, announced through DRAW_ROOM and followed by a
		/// 0.05-second wait. The graph is scanned only after all rooms exist, so their walls are in
		/// it, and traps and monsters come last.
		/// </summary>
		public IEnumerator<IFuture> Draw()
		{
			foreach (var room in rooms)
			{
				room.Draw();
				GEvent.Call(DRAW_ROOM, null);
				yield return FutureUtils.Wait(0.05f).Run();
			}

			CreatePolyNav();

			foreach (var room in rooms)
			{
				SpawnTraps(room);
				SpawnMonsters(room);
			}
		}

		/// <summary>
		/// Returns null for rooms that are not main. In rooms that lock after entry, only monsters
		/// marked construct are placed here.
		/// </summary>
		public List<CharacterView> SpawnMonsters(Room room)
		{
			if (!room.main) return null;

			var list = new List<CharacterView>();
			foreach (var item in room.monsters)
			{
				if (item.Value.construct || !room.lockedAfterEnter)
				{
					var area = item.Key;
					var index = Random.Range(0, area.points.Count);
					var v2 = area.points[index];
					// Area points are in tiles, with y growing downward. Example: point (3, 2)
					// with sprite size 0.16 lands 0.48 right of and 0.32 below the room origin.
					var pos = room.roomGroup.transform.position.ToV2() + new Vector2(v2.x * room.sprSizeX, -v2.y * room.sprSizeY);
					list.Add(SpawnUtil.Spawn(item.Value, Layers.ENEMY_COLLIDER, pos));
				}
			}

			return list;
		}

		private void SpawnTraps(Room room)
		{
			foreach (var item in room.traps)
			{
				// Each trap becomes a character on the enemy layer. Any controller given by
				// CharacterManager.Add is dropped and replaced with the AI named in the trap data.
				var character = new Character(Layers.ENEMY_COLLIDER, new SubCharacter(DataRepo.characterCollection[item.Value.character], false), 0);
				var view = CharacterManager.Add(character);
				if (view.controller != null)
				{
					view.controller.Drop();
				}

				view.controller = AIFactory.Build(view, item.Value.ai, item.Value.node);
				view.SetPosition(room.roomGroup.transform.position + new Vector3(item.Key.x * room.sprSizeX, -item.Key.y * room.sprSizeY, 0));
			}
		}

		/// <summary>
		/// Repeat calls return at once. The A* object is destroyed immediately; the map group is
		/// destroyed at end of frame, along with whatever still hangs under it.
		/// </summary>
		public override void Drop()
		{
			if (dropped)
			{
				return;
			}

			foreach (var room in rooms)
			{
				room.Drop();
			}

			rooms.Clear();
			Object.DestroyImmediate(astar.gameObject);
			Object.Destroy(mapGroup);
			base.Drop();
		}

		/// <summary>
		/// Orders by key from largest to smallest, the reverse of ascending order.
		/// </summary>
		internal class DistanceComparer : IComparer<KeyValuePair<float, Vector2>>
		{
			public int Compare(KeyValuePair<float, Vector2> x, KeyValuePair<float, Vector2> y)
			{
				if (x.Key < y.Key)
				{
					return 1;
				}

				if (x.Key > y.Key)
				{
					return -1;
				}

				return 0;
			}
		}
	}
}

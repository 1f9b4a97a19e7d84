/*
 * Builds one map room from RoomData. The constructor turns each visible layer into a typed layer
 * object according to its type property. Draw renders the non-ignored layers under a new
 * GameObject placed at the room's tile coordinates, and Drop tears everything down. SetParent must
 * be called before Draw, and ignored layer names only take effect if added before Draw. Door
 * queries all go through the doorLayer reference. The Contains checks convert world positions back
 * into the room's downward-growing tile space.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.game.description.character;
using Assets.game.description.map;
using Assets.game.map.layer;
using Assets.game.util;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.map
{
    public class Room : DroppableItemBase
    {
        /// <summary>
        /// Every built layer in roomData order; Draw and Drop walk it, and FindLayers filters it.
        /// </summary>
        private readonly List<LayerBase> layers = new List<LayerBase>();
        public List<Room> attachedRooms = new List<Room>();

        private GameObject parent;

        /// <summary>
        /// Substrings matched against layer names in Draw; a match skips drawing that layer, but
        /// the layer is still built and still dropped.
        /// </summary>
        public List<string> ignoredLayers = new List<string>();

        public List<KeyValuePair<SpawnPointLayer.SpawnPointArea, CharacterData>> monsters =
            new List<KeyValuePair<SpawnPointLayer.SpawnPointArea, CharacterData>>();

        public List<KeyValuePair<Vector2, TrapProperties>> traps = new List<KeyValuePair<Vector2, TrapProperties>>();
        /// <summary>
        /// Set by LayerFactory for a doors layer. If there are several, the last one wins; with
        /// none it stays null, which the door methods check.
        /// </summary>
        private DoorLayer doorLayer;

        public GameObject roomGroup { get; private set; }

        public int width { get; private set; }
        public int height { get; private set; }
        public int x { get; set; }
        public int y { get; set; }
        public float sprSizeX { get; private set; }
        public float sprSizeY { get; private set; }
        public bool main { get; set; }
        public bool entry { get; set; }
        public bool disableForMiniMap { get; set; }
        public bool lockedAfterEnter { get; set; }
        public bool completed { get; set; }
        public RoomData roomData { get; private set; }

        /// <summary>
        /// Sizes are set before LayerFactory, which passes them to every layer it builds; both
        /// sprite sizes use the same tile size.
        /// </summary>
        public Room(RoomData roomData)
        {
            this.roomData = roomData;

            var tileSize = SpriteUtil.GetTileSize();
            this.sprSizeY = tileSize;
            this.sprSizeX = tileSize;
            this.width = roomData.width;
            this.height = roomData.height;

            LayerFactory();
        }
        
        public void SetParent(GameObject parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// Matches by runtime type through as, so subclasses of T are included; returns a new list
        /// in build order, empty when nothing matches.
        /// </summary>
        public List<T> FindLayers<T>() where T : LayerBase
        {
            var finded = new List<T>();
            foreach (var layer in layers)
            {
                var needed = layer as T;
                if (needed == null) continue;
                finded.Add(needed);
            }

            return finded;
        }

        /// <summary>
        /// Lazy: nothing is searched until the result is enumerated, and tile layers without the
        /// tag yield nothing.
        /// </summary>
        public IEnumerable<GameObject> GetTaggedObjects(string tag)
        {
            var layers = FindLayers<TileLayer>();

            foreach (var layer in layers)
            {
                if (layer.taggedObjects.ContainsKey(tag))
                {
                    foreach (GameObject obj in layer.taggedObjects[tag])
                    {
                        yield return obj;
                    }
                }
            }
        }

        public void AddIgnoredLayersName(string ignored)
        {
            ignoredLayers.Add(ignored);
        }

        public void AddIgnoredLayersNames(string[] ignored)
        {
            ignoredLayers.AddRange(ignored);
        }

        private void LayerFactory()
        {
            // drawOrder is passed by ref to each TileLayer, so its value carries from one tile
            // layer into the next.
            var drawOrder = (this.entry) ? 50 : 0;

            foreach (var layerData in roomData.layers)
            {
                var visible = layerData.visible;
                // Invisible layers are never built, so they can be neither drawn nor found by
                // FindLayers.
                if (!visible) continue;

                // A layer without a type property keeps the empty string and falls into the
                // default TileLayer case, as does any unrecognised type.
                var layerType = string.Empty;

                if (layerData.PropExist("type"))
                {
                    layerType = layerData.GetPropValue<string>("type");
                }

                switch (layerType)
                {
                    case "doors":
                        doorLayer = new DoorLayer(layerData, roomData.tileSetStructs, sprSizeX, sprSizeY);
                        layers.Add(doorLayer);
                        break;
                    case "illumination":
                        layers.Add(new IlluminationLayer(layerData, roomData.tileSetStructs, sprSizeX, sprSizeY));
                        break;
                    case "wallmap":
                        layers.Add(new PolyLayer(layerData, sprSizeX, sprSizeY, Layers.WALL_COLLIDER));
                        break;
                    case "bulletmap":
                        layers.Add(new PolyLayer(layerData, sprSizeX, sprSizeY, Layers.BULLET_COLLIDER));
                        break;
                    case "surface":
                        layers.Add(new SurfaceEffectLayer(layerData, roomData.tileSetStructs, sprSizeX, sprSizeY));
                        break;
                    // A mini_map layer produces no layer object at all, unlike an unknown type.
                    case "mini_map":
                        break;
                    case "spawnpoint":
                        layers.Add(new SpawnPointLayer(layerData, roomData.tileSetStructs, sprSizeX, sprSizeY));
                        break;
                    case "trap":
                        layers.Add(new TrapLayer(layerData, roomData.tileSetStructs, sprSizeX, sprSizeY));
                        break;
                    case "startpoint":
                        layers.Add(new StartPointLayer(layerData, sprSizeX, sprSizeY));
                        break;
                    case "chest_spawn":
                        layers.Add(new ChestLayer(layerData, sprSizeX, sprSizeY));
                        break;
                    case "pedestal_spawn":
                        layers.Add(new PedestalLayer(layerData, sprSizeX, sprSizeY));
                        break;
                    case "wheel_spawn":
                        layers.Add(new WheelLayer(layerData, sprSizeX, sprSizeY));
                        break;
                    default:
                        layers.Add(new TileLayer(roomData.id, layerData, roomData.tileSetStructs, sprSizeX, sprSizeY, ref drawOrder));
                        break;
                }
            }
        }

        public bool DoorExist(string direction)
        {
            // Without a door layer, every direction reports no door.
            return this.doorLayer != null && this.doorLayer.DoorExist(direction);
        }

        public Vector2 GetLocalDoorXY(string direction)
        {
            if (doorLayer != null)
            {
                return doorLayer.GetDoorXY(direction);
            }

            return Vector2.zero;
        }

        /// <summary>
        /// active is passed straight to the door layer's SetOpen; with no door layer the call is
        /// ignored.
        /// </summary>
        public void SetDeadlockActive(string direction, bool active)
        {
            if (doorLayer != null)
            {
                doorLayer.SetOpen(direction, active);
            }
        }

        public bool IsDeadlockActive(string direction)
        {
            return doorLayer != null && doorLayer.IsOpen(direction);
        }

        /// <summary>
        /// Needs SetParent first, since the group is attached to parent's transform.
        /// </summary>
        public void Draw()
        {
            roomGroup = new GameObject($"room_{roomData.id}");
            roomGroup.transform.SetParent(parent.transform);

            foreach (var layer in layers)
            {
                var find = false;
                // This is a substring test, so an ignored entry "wall" would also skip a layer
                // named "wall_top".
                foreach (var ignored in ignoredLayers)
                {
                    if (layer.layerData.name.Contains(ignored))
                    {
                        find = true;
                        break;
                    }
                }

                if (find) continue;
                // y goes to each layer's Draw as well as into the group position below.
                layer.Draw(roomGroup, y);
            }
            // Tile y grows downward, so it is negated for world space; with tile size 1, x = 3 and
            // y = 4 put the group at (3, -4).
            roomGroup.transform.position = new Vector3(x * SpriteUtil.GetTileSize(), -y * SpriteUtil.GetTileSize());
        }

        /// <summary>
        /// Compares in tile-space units: the rect uses unflipped y, and pos.y is negated to match.
        /// With tile size 1 and a 10 by 10 room at (0, 0), world point (5, -5) is tested as (5, 5)
        /// and is inside.
        /// </summary>
        public bool Contains(Vector2 pos)
        {
            var tileSize = SpriteUtil.GetTileSize();
            var size = new Rect(x * tileSize, y * tileSize, width * tileSize, height * tileSize);

            return size.Contains(new Vector2(pos.x, -pos.y));
        }

        /// <summary>
        /// Same test with 8 tiles trimmed from every edge; a room 20 tiles wide leaves a 4-tile
        /// strip starting at x + 8.
        /// </summary>
        public bool ContainsInnerArea(Vector2 pos)
        {
            var tileSize = SpriteUtil.GetTileSize();
            var size = new Rect((x + 8) * tileSize, (y + 8) * tileSize, (width - 16) * tileSize,
                (height - 16) * tileSize);

            return size.Contains(new Vector2(pos.x, -pos.y));
        }

        /// <summary>
        /// Guarded by dropped, so repeat calls do nothing. Layers are dropped before the lists are
        /// cleared and the group destroyed, and the base Drop runs last.
        /// </summary>
        public override void Drop()
        {
            if (dropped) return;

            foreach (var layer in layers)
            {
                layer.Drop();
            }

            attachedRooms.Clear();
            layers.Clear();
            GameObject.Destroy(roomGroup);

            base.Drop();
        }
    }
}

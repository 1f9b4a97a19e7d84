/*
 * Reads a tiled room layout into objects. RoomData holds the map size, the tile size, its layers
 * and tileset references. LayerData takes one of several shapes depending on its type string,
 * GroupData holds nested layers, and LayerObject holds a rectangle or ellipse with an optional
 * polyline. Layers, objects, points and tilesets come from array children, and each element is
 * wrapped in a new RawNode. Tilesets are looked up in DataRepo while the room is built, so the
 * tileset collection must be loaded before any room.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.map
{
    public class GroupData : ViewData {
        /// <summary>
        /// The group node is itself an array of layer entries. A nested layer of type "group"
        /// builds another GroupData, so nesting is read depth first.
        /// </summary>
        public GroupData(RawNode node) : base(node) {
            layers = new List<LayerData>();
            foreach (var item in node.array) {
                layers.Add(new LayerData(new RawNode(item)));
            }
        }

        public List<LayerData> layers { get; private set; }
    }

    public class LayerObject {
        public LayerObject(RawNode node) {
            x = node.GetFloat("x", 0f);
            y = node.GetFloat("y", 0f);
            width = node.GetFloat("width", 0f);
            height = node.GetFloat("height", 0f);
            ellipse = node.GetBool("ellipse", false);
            polyline = new List<Vector2>();
            foreach (var item in node.GetNode("polyline", '/').array) {
                var point = new RawNode(item);
                // Points are stored exactly as read, with no offset by the object's x and y.
                polyline.Add(new Vector2(point.GetFloat("x", 0f), point.GetFloat("y", 0f)));
            }
        }

        public float x { get; private set; }
        public float y { get; private set; }
        public float width { get; private set; }
        public float height { get; private set; }
        public bool ellipse { get; private set; }
        public List<Vector2> polyline { get; private set; }
    }

    public class LayerData : ViewData {
        /// <summary>
        /// props holds raw property values by name and propTypes holds their type names; the two
        /// are filled from separate children, so a name may be in one and not the other.
        /// </summary>
        private readonly Dictionary<string, object> props = new Dictionary<string, object>();
        private readonly Dictionary<string, string> propTypes = new Dictionary<string, string>();

        public LayerData(RawNode node) : base(node) {
            width = node.GetInt("width", 0);
            height = node.GetInt("height", 0);
            opacity = node.GetFloat("opacity", 0f);
            type = node.GetString("type", string.Empty);
            visible = node.GetBool("visible", false);
            x = node.GetInt("x", 0);
            y = node.GetInt("y", 0);
            name = node.GetString("name", string.Empty);
            // At most one of objects, groupData and data is set, chosen by type, and the others
            // stay null. For example, "objectgroup" fills objects, "group" fills groupData, and
            // "imagelayer" fills none.
            if (type == "objectgroup") {
                objects = new List<LayerObject>();
                foreach (var item in node.GetNode("objects", '/').array) {
                    var objectNode = new RawNode(item);
                    objects.Add(new LayerObject(objectNode));
                }
            } else if (type == "group") {
                groupData = new GroupData(node.GetNode("layers", '/'));
            } else if (type != "imagelayer") {
                // Any type not named above is treated as a tile layer and its "data" is read as
                // unsigned ints.
                data = node.GetUIntArray("data");
            }
            foreach (var item in node.GetNode("propertytypes", '/').GetUnsortedCollection()) {
                var key = item.Key;
                var str = item.Value.ToString();
                // Dictionary.Add throws on a repeated name.
                propTypes.Add(key, str);
            }
            foreach (var item in node.GetNode("properties", '/').GetUnsortedCollection()) {
                var key = item.Key;
                var raw = item.Value.GetRawData();
                props.Add(key, raw);
            }
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public float opacity { get; private set; }
        public string type { get; private set; }
        public bool visible { get; private set; }
        public int x { get; private set; }
        public int y { get; private set; }
        public string name { get; private set; }
        public uint[] data { get; private set; }
        public List<LayerObject> objects { get; private set; }
        public GroupData groupData { get; private set; }

        /// <summary>
        /// Check this before GetPropValue, which throws KeyNotFoundException for a name that is not
        /// present.
        /// </summary>
        public bool PropExist(string propName) {
            return props.ContainsKey(propName);
        }

        public string GetPropType(string propName) {
            // Throws KeyNotFoundException when the name has no recorded type.
            return propTypes[propName];
        }

        public T GetPropValue<T>(string propName) {
            // Convert.ChangeType needs the stored value to be convertible. A stored 1.0 read as
            // int gives 1, while a stored "abc" read as int throws FormatException.
            return (T)Convert.ChangeType(props[propName], typeof(T));
        }
    }

    public class RoomData : ViewData {
        public RoomData(RawNode node) : base(node) {
            height = node.GetInt("height", 0);
            width = node.GetInt("width", 0);
            tileHeight = node.GetInt("tileheight", 0);
            tileWidth = node.GetInt("tilewidth", 0);
            layers = new List<LayerData>();
            foreach (var item in node.GetNode("layers", '/').array) {
                layers.Add(new LayerData(new RawNode(item)));
            }
            tileSetStructs = new List<TileSetStruct>();
            // Each tileset reference resolves its tileset from DataRepo during this loop.
            foreach (var item in node.GetNode("tilesets", '/').array) {
                tileSetStructs.Add(new TileSetStruct(new RawNode(item)));
            }
        }
        
        public int height { get; private set; }
        public int width { get; private set; }
        public int tileHeight { get; private set; }
        public int tileWidth { get; private set; }
        public List<LayerData> layers { get; private set; }
        public List<TileSetStruct> tileSetStructs { get; private set; }

    }
    public class RoomDataCollection : ViewDataCollection<RoomData> {
        public RoomDataCollection(RawNode node) : base(node) {}
        protected override RoomData Factory(string key) {
            return new RoomData(node.GetNode(key, '/'));
        }
    }
}

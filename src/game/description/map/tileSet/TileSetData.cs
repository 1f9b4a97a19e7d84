/*
 * Reads a tileset's tile size, tile count and image, plus three nested tables keyed by tile id and
 * then property name. These hold property type names, tile entries reduced to strings, and raw
 * property values. Tile ids are string keys, so callers pass them as strings. GetPropType and
 * GetPropValue throw KeyNotFoundException for an unknown id or name, while ExistPropValue and
 * TryGetProp check first. Both of those checks consult the type table, not the value table.
 */
using System;
using System.Collections.Generic;
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.map.tileSet {
	public class TileSetData : ViewData {
		private readonly Dictionary<string, Dictionary<string, object>> tileProps = new Dictionary<string, Dictionary<string, object>>();
		private readonly Dictionary<string, Dictionary<string, string>> tilePropTypes = new Dictionary<string, Dictionary<string, string>>();
		private readonly Dictionary<string, Dictionary<string, string>> tileTypes = new Dictionary<string, Dictionary<string, string>>();
		public TileSetData(RawNode node) : base(node) {
			tileWidth = node.GetInt("tilewidth", 0);
			tileHeight = node.GetInt("tileheight", 0);
			tileCount = node.GetInt("tilecount", 0);
			image = node.GetString("image", string.Empty);
			// Each tile id gets its own inner dictionary before its properties are added. A
			// repeated tile id or property name makes Add throw.
			foreach (var itemProp in node.GetNode("tilepropertytypes", '/').GetUnsortedCollection()) {
				var tileId = itemProp.Key;
				tilePropTypes.Add(tileId, new Dictionary<string, string>());
				foreach (var prop in itemProp.Value.GetUnsortedCollection()) {
					tilePropTypes[tileId].Add(prop.Key, prop.Value.ToString());
				}
			}
			foreach (var itemType in node.GetNode("tiles", '/').GetUnsortedCollection()) {
				var tileId = itemType.Key;
				tileTypes.Add(tileId, new Dictionary<string, string>());
				// Each value in a tile entry is reduced to its ToString form, so any nested
				// structure is flattened to text.
				foreach (var prop in itemType.Value.GetUnsortedCollection()) {
					tileTypes[tileId].Add(prop.Key, prop.Value.ToString());
				}
			}
			foreach (var itemProps in node.GetNode("tileproperties", '/').GetUnsortedCollection()) {
				var tileId = itemProps.Key;
				tileProps.Add(tileId, new Dictionary<string, object>());
				foreach (var prop in itemProps.Value.GetUnsortedCollection()) {
					tileProps[tileId].Add(prop.Key, prop.Value.GetRawData());
				}
			}
		}
		public int tileWidth {
			get;
			private set;
		}
		public int tileHeight {
			get;
			private set;
		}
		public int tileCount {
			get;
			private set;
		}
		public string image {
			get;
			private set;
		}
		public string GetPropType(string sprId, string propName) {
			return tilePropTypes[sprId][propName];
		}
		/// <summary>
		/// On a false result, value is default(T), for example 0 for int. On success, the raw value
		/// goes through Convert.ChangeType just as in GetPropValue.
		/// </summary>
		public bool TryGetProp<T>(string sprId, string propName, out T value) {
            T t = default(T);
            value = t;
			if (tilePropTypes.ContainsKey(sprId) && tilePropTypes[sprId].ContainsKey(propName)) {
				value = (T)Convert.ChangeType(tileProps[sprId][propName], typeof(T));
				return true;
			}
			return false;
		}
		/// <summary>
		/// Throws if either key is absent; call ExistPropValue first or use TryGetProp.
		/// </summary>
		public T GetPropValue<T>(string sprId, string propName) {
			return (T)Convert.ChangeType(tileProps[sprId][propName], typeof(T));
		}
		public bool ExistPropValue(string sprId, string propName) {
			return tilePropTypes.ContainsKey(sprId) && tilePropTypes[sprId].ContainsKey(propName);
		}
	}
	public class TileSetDataCollection : ViewDataCollection<TileSetData> {
		public TileSetDataCollection(RawNode node) : base(node) {}
		protected override TileSetData Factory(string key) {
			return new TileSetData(node.GetNode(key, '/'));
		}
	}
}

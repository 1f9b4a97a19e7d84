/*
 * Holds a gamble entry made of an item type, a proportion weight and a per-quality weight table,
 * and GambleDataCollection builds one for each key. Each value under "proportion_quality" goes
 * through Convert.ToInt32, so a non-numeric value throws and the entry is not built.
 */
using System;
using System.Collections.Generic;
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.gamble {
    public class GambleData : ViewData {
        public GambleData(RawNode node) : base(node) {
            itemType = node.GetString("type", string.Empty);
            proportion = node.GetInt("proportion", 0);
            foreach (var item in node.GetNode("proportion_quality", '/').dictionary) {
                // Convert.ToInt32 rounds a fractional double to the nearest even integer, so 2.5
                // becomes 2 and 3.5 becomes 4.
                proportionQuality.Add(item.Key, Convert.ToInt32(item.Value));
            }
        }
        public Dictionary<string, int> proportionQuality = new Dictionary<string, int>();
        public string itemType { get; private set; }
        public int proportion { get; private set; }
    }
    public class GambleDataCollection : ViewDataCollection<GambleData> {
        public GambleDataCollection(RawNode node) : base(node) {}
        protected override GambleData Factory(string key) {
            return new GambleData(node.GetNode(key, '/'));
        }
    }
}

/*
 * Turns one effect entry of a raw description node into a read-only EffectData object, and
 * EffectDataCollection builds one such object for each key by passing the child node under that
 * key to the constructor. Each field reads a named key with a fallback, so a missing key gives an
 * empty string, zero or false rather than an error. When the node reports that it is not
 * initialised, the constructor stops early. Every property except init then keeps its type
 * default, so the strings and the params dictionary stay null rather than empty.
 */
using System.Collections.Generic;
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.effect {
    public class EffectData : ViewData {
        public EffectData(RawNode node) : base(node) {
            init = node.IsInit();
            // Returning here leaves the string properties and additionParams null, not
            // string.Empty, so callers should check init before reading them.
            if (!init) {
                return;
            }
            prefabIconHead = node.GetString("prefab_icon_head", string.Empty);
            offsetPrefabIconHead = node.GetFloat("offset_prefab_icon_head", 0f);
            particleOnCharacter = node.GetString("particle_on_character", string.Empty);
            icon = node.GetString("icon", string.Empty);
            probability = node.GetFloat("probability", 0f);
            cooldown = node.GetFloat("cooldown", 0f);
            positive = node.GetBool("positive", false);
            type = node.GetString("type", string.Empty);
            addType = node.GetString("add_type", string.Empty);
            ticksCount = node.GetInt("ticks_count", 0);
            tickTime = node.GetFloat("tick_time", 0f);
            inflictionType = node.GetString("infliction_type", string.Empty);
            // Values under "params" are kept as untyped objects, and whoever reads them must
            // convert them to the type they need.
            additionParams = node.GetNode("params", '/').dictionary;
            applyTo = node.GetString("apply_to", string.Empty);
            temporaryStack = node.GetBool("temporary_stack", false);
            textNameId = node.GetString("text_name_id", string.Empty);
            textDescriptionId = node.GetString("text_description_id", string.Empty);
        }
        public string prefabIconHead { get; private set; }
        public float offsetPrefabIconHead { get; private set; }
        public string particleOnCharacter { get; private set; }
        public bool init { get; private set; }
        public bool positive { get; private set; }
        public string type { get; private set; }
        public string addType { get; private set; }
        public int ticksCount { get; private set; }
        public float tickTime { get; private set; }
        public string inflictionType { get; private set; }
        public Dictionary<string, object> additionParams { get; private set; }
        public float probability { get; private set; }
        public float cooldown { get; private set; }
        public string applyTo { get; private set; }
        public string icon { get; private set; }
        public bool temporaryStack { get; private set; }
        public string textNameId { get; private set; }
        public string textDescriptionId { get; private set; }
    }
    public class EffectDataCollection : ViewDataCollection<EffectData> {
        public EffectDataCollection(RawNode node) : base(node) {}
        /// <summary>
        /// Builds the entry for one key from the child node that this collection's node holds under
        /// that key.
        /// </summary>
        protected override EffectData Factory(string key) {
            return new EffectData(node.GetNode(key, '/'));
        }
    }
}

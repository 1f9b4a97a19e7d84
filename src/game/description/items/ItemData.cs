/*
 * Reads one item description from a raw node. It holds the presentation assets (floor prefab and
 * icon, minimap, drop and pick-up sounds), a quality and price, an item type, and ids linking the
 * item to a character, weapon or effect, plus health and ammo amounts. The linked ids stay plain
 * strings and are not looked up here, so an unknown id is not noticed while building.
 * ItemDataCollection builds one ItemData for each key.
 */
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.items {
    public class ItemData : ViewData {
        public ItemData(RawNode node) : base(node) {
            quality = node.GetString("quality", string.Empty);
            price = node.GetInt("price", 0);
            hub = node.GetBool("hub", false);
            // The config key is the lowercase "minimap", while the property is miniMap.
            miniMap = node.GetString("minimap", string.Empty);
            floorPrefab = node.GetString("floor_prefab", string.Empty);
            floorIcon = node.GetString("floor_icon", string.Empty);
            itemType = node.GetString("item_type", string.Empty);
            characterId = node.GetString("character", string.Empty);
            weaponId = node.GetString("weapon", string.Empty);
            // Kept as an id string, not resolved to an EffectData.
            effectId = node.GetString("effect", string.Empty);
            health = node.GetFloat("health", 0f);
            ammo = node.GetFloat("ammo", 0f);
            dropSound = node.GetString("drop_sound", string.Empty);
            pickUpSound = node.GetString("pick_up_sound", string.Empty);
            reqGamePassingCount = node.GetInt("req_game_passing_count", 0);
        }
        public string floorPrefab { get; private set; }
        public string floorIcon { get; private set; }
        public string itemType { get; private set; }
        public string characterId { get; private set; }
        public string weaponId { get; private set; }
        public string effectId { get; private set; }
        public float health { get; private set; }
        public float ammo { get; private set; }
        public string dropSound { get; private set; }
        public string pickUpSound {get; private set; }
        public bool hub { get; private set; }
        public string quality { get; private set; }
        public int reqGamePassingCount { get; private set; }
        public int price { get; private set; }
        public string miniMap { get; private set; }
    }
    public class ItemDataCollection : ViewDataCollection<ItemData> {
        public ItemDataCollection(RawNode node) : base(node) {}
        protected override ItemData Factory(string key) {
            return new ItemData(node.GetNode(key, '/'));
        }
    }
}

using Assets.game.audio;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.common.sprite;
using Assets.game.component.pointer;
using Assets.game.description;
using Assets.game.description.items;
using Assets.game.effect;
using Assets.game.future;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.items.floor._base {
    /// <summary>
    /// An item lying on the floor. Initialize throws it in an arc from source to destination on
    /// the dropped-item layer, where the player's trigger finds it; Pickup gives it to a character.
    /// </summary>
    public abstract class FloorObjBase : DroppableItemBase {
        private const float DROP_TIME = 0.5f;
        private const float DROP_HEIGHT = 0.3f;

        protected GameObject go;
        private IFuture dropAnimation;

        protected FloorObjBase(ItemData itemData, Vector2 source, Vector2 destination) {
            this.itemData = itemData;
            this.source = source;
            this.destination = destination;
        }

        /// <summary>
        /// The item description that matches, or null.
        /// </summary>
        protected static ItemData FindItem(System.Func<ItemData, bool> match) {
            foreach (var kv in DataRepo.itemCollection) {
                if (match(kv.Value)) return kv.Value;
            }
            return null;
        }

        public ItemData itemData { get; private set; }
        private readonly Vector2 source;
        public Vector2 destination { get; private set; }

        /// <summary>
        /// Places the item at its destination at once instead of throwing it there.
        /// </summary>
        public bool noDropAnimation { get; set; }

        /// <summary>
        /// Locale ids of the texts shown when the item is picked up or refused; none by default.
        /// </summary>
        public virtual string showUseText { get { return null; } }
        public virtual string showCantUseText { get { return null; } }

        /// <summary>
        /// Items that ask for game completions drop only once the player has completed as many.
        /// </summary>
        public bool CheckRequirement() {
            return itemData.reqGamePassingCount <= Player.maxGameDifficulty;
        }

        public virtual bool CanDrop(Character character) {
            return true;
        }

        /// <summary>
        /// Gives the item to the character; false when the character cannot take it now. By
        /// default the character gets the item's effect.
        /// </summary>
        public virtual bool Pickup(Character character) {
            EffectUtil.Apply(character, new CommonCharacterData(character.subCharacter), DataRepo.effectCollection[itemData.effectId]);
            return true;
        }

        /// <summary>
        /// Shows the pick-up effect on the character's object; none by default.
        /// </summary>
        public virtual void ApplyFX(GameObject target) {
        }

        public void Initialize() {
            go = Object.Instantiate(Resources.Load<GameObject>(itemData.floorPrefab));
            go.layer = Layers.DROPPED_ITEM;
            go.AddComponent<FloorObjectPointer>().pointer = this;
            SpriteUtil.SetLayerAndOrder(go, SpriteUtil.LAYER_OBJECT, SpriteUtil.GetYOrder(destination.y));
            if (!string.IsNullOrEmpty(itemData.floorIcon)) {
                go.transform.Find("Icon").GetComponent<SpriteRenderer>().sprite = SpriteAtlasCache.GetSprite(itemData.floorIcon);
            }

            if (noDropAnimation) {
                go.transform.position = destination;
            } else {
                go.transform.position = source;
                var middle = (source + destination) / 2 + Vector2.up * DROP_HEIGHT;
                dropAnimation = new Bezier2Future(go, source, middle, destination, DROP_TIME).Run();
            }

            if (!string.IsNullOrEmpty(itemData.dropSound)) {
                GlobalAudioPlayer.Play(AudioClipHelper.RepoFind(itemData.dropSound));
            }
            GEvent.Call(GEventCaterories.ADD_FLOOROBJ_MINIMAP, this);
        }

        public Vector2 GetPosition() {
            return go != null ? (Vector2) go.transform.position : destination;
        }

        public override void Drop() {
            if (dropped) return;
            if (go != null) {
                GEvent.Call(GEventCaterories.REMOVE_FLOOROBJ_MINIMAP, this);
                dropAnimation?.Cancel();
                Object.Destroy(go);
            }
            base.Drop();
        }
    }
}

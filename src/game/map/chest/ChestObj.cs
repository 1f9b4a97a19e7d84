/*
 * Builds a chest from a prefab: the constructor instantiates and parents it, sets layers on its
 * colliders, attaches a ChestPointer to its trigger child and announces it to the minimap. Animate
 * plays a scale-in; Open picks one item from chestData.items, drops it, locks the chest and, when
 * the prefab has an Animator, plays the open animation and a fade before calling Drop. Drop
 * removes the minimap entry, cancels running futures and destroys the object.
 */
namespace Assets.game.map.chest {
    using Assets.game.audio;
    using Assets.game.common.audio;
    using Assets.game.component.pointer;
    using Assets.game.description;
    using Assets.game.description.chest;
    using Assets.game.factory;
    using Assets.game.future;
    using Assets.game.items.floor._base;
    using Assets.game.manager;
    using Assets.game.util;
    using TalteRel.common.future;
    using TalteRel.common.future.utils;
    using TalteRel.unityEngine;
    using TalteRel.unityEngine._base;
    using System.Collections.Generic;
    using UnityEngine;

    public class ChestObj : DroppableItemBase {
        public ChestData chestData { get; private set; }

        private readonly GameObject go;
        private bool locked = false;
        private IFuture appear;

        private AudioPlayer audioPlayer;

        private readonly FutureScenario
            scenario = new FutureScenario();

        public ChestObj(ChestData chestData, float x, float y, int orderY, string prefab, GameObject parent = null) {
            this.chestData = chestData;
            var pre = Resources.Load<GameObject>(prefab);
            go = Object.Instantiate(pre);
            audioPlayer = new AudioPlayer("audio_player", go.transform);
            audioPlayer.AddNewSimpleSource("chest", 0);
            if (parent != null) go.transform.SetParent(parent.transform);
            // Local position, so x and y are relative to the parent when one is given.
            go.transform.localPosition = new Vector3(x, y);
            var render = go.GetComponent<SpriteRenderer>();
            if (render != null) SpriteUtil.SetLayerAndOrder(render, SpriteUtil.LAYER_OBJECT, orderY);
            var collider2d = go.GetComponent<Collider2D>();
            if (collider2d != null) {
                // A solid collider blocks movement as a wall; a trigger collider keeps the
                // prefab's layer.
                if (!collider2d.isTrigger) go.layer = Layers.WALL_COLLIDER;
            }
            var child = go.transform.Find("BulletCollider");
            if (child != null) child.gameObject.layer = Layers.BULLET_COLLIDER;
            var collider2 = go.transform.Find("ChestTrigger");
            if (collider2 != null) {
                collider2.gameObject.layer = Layers.CHEST;
                var pointer = collider2.gameObject.AddComponent<ChestPointer>();
                pointer.pointer = this;
            }

            GEvent.Call(GEventCaterories.ADD_CHEST_MINIMAP, this);
        }

        public Vector2 position { get { return go.transform.position; } }

        public void Animate() {
            // Cancels a running scale-in so two do not drive the same transform.
            appear?.Cancel();

            GlobalAudioPlayer.Play(AudioClipHelper.GetRandom(chestData.createChestSound));

            appear = new ScaleGameObjectEasingFunctionFuture(go, Vector3.zero, Vector3.one, EasingFunction.Ease.EaseInOutBack, 0.5f);
            appear.Run();
        }
        public void Open() {
            if (locked) return;

            audioPlayer.Play("chest", AudioClipHelper.GetRandom(chestData.openChestSound), true);

            // The nearest walkable graph position is handed to the factory alongside the chest
            // position, which may itself be unwalkable.
            var pathNN = new Pathfinding.NNConstraint();
            pathNN.walkable = true;
            Pathfinding.NNInfo nn = AstarPath.active.GetNearest(go.transform.position, pathNN);

            Vector3 vectorNNPosition = nn.position;

            // Works on a copy so chestData.items stays intact. Each pass picks a key with
            // RandomUtil.Proportion, removes the first entry with that key and builds the item;
            // the first that passes CheckRequirement and CanDrop wins. With three entries where
            // the first pick fails, the next pass chooses among the remaining two; if all fail,
            // nothing drops.
            var list = new List<KeyValuePair<string, int>>(chestData.items);
            FloorObjBase item = null;
            while (list.Count > 0) {
                var key = RandomUtil.Proportion(list);
                for (int i = 0; i < list.Count; i++) {
                    var kv = list[i];
                    if (kv.Key == key) {
                        list.RemoveAt(i);
                        break;
                    }
                }
                var obj = FloorObjFactory.Build(DataRepo.itemCollection[key], go.transform.position, vectorNNPosition);
                if (obj.CheckRequirement() && obj.CanDrop(Player.character)) {
                    item = obj;
                    break;
                }
            }
            if (item != null) {
                item.Initialize();
                DropManager.Add(item);
            }
            // Set even when no item dropped, so a second Open returns immediately.
            locked = true;

            go.GetComponent<Collider2D>().enabled = false;
            var animator = go.GetComponent<Animator>();
            // Without an Animator the chest stays visible and Drop is not called from here.
            if (animator != null) {
                // Steps run in order: the open animation, then an alpha fade from 1 to 0 over 2,
                // then Drop.
                scenario.AddFuture(new SpriteAnimationFuture(go, null, false));
                scenario.Next();
                scenario.AddFuture(new SpriteAlphaFuture(go.GetComponent<SpriteRenderer>(), 1, 0, 2));
                scenario.Next();
                scenario.ExecuteTask(Drop);
                scenario.Run();
            }
        }

        public override void Drop() {
            // Guards against a second Drop, such as one from the scenario after an external Drop.
            if (dropped)
                return;

            GEvent.Call(GEventCaterories.REMOVE_CHEST_MINIMAP, this);

            appear?.Cancel();

            scenario.Cancel();

            audioPlayer.Drop();

            Object.Destroy(go);

            base.Drop();
        }
    }
}

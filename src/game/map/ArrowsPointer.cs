/*
 * Shows arrows around the main character pointing at enemy characters. A timer created in the
 * constructor calls Check, which makes one hidden arrow per newly found living enemy; OnUpdate
 * then positions and rotates each arrow every frame. The death event destroys an enemy's arrow,
 * and Drop unsubscribes and destroys the rest.
 */
namespace Assets.game.map {
    using Assets.game.character;
    using Assets.game.character.model;
    using Assets.game.common;
    using Assets.game.manager;
    using Assets.game.util;
    using TalteRel.unityEngine;
    using TalteRel.unityEngine.behaviour;
    using TalteRel.unityEngine.loop;
    using System.Collections.Generic;
    using UnityEngine;

    class ArrowsPointer : LoopBehaviour {
        private readonly Dictionary<CharacterView, GameObject> arrows = new Dictionary<CharacterView, GameObject>();

        private CharacterView mainCharacter;

        public ArrowsPointer(CharacterView mainCharacter) {
            Timer.Create(1f, Check, this, false);
            LoopOn(Loops.UPDATE, OnUpdate);

            this.mainCharacter = mainCharacter;

            // Must be removed in Drop, since the static event would otherwise keep calling into
            // this instance.
            CharacterManager.onDeath += CharacterManagerOnEnemyDeath;
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter) {
            // The death arrives as a SubCharacter; its parent is mapped back to the view used as
            // the dictionary key.
            var view = CharacterManager.GetView(subCharacter.parent);
            if (arrows.ContainsKey(view)) {
                Object.Destroy(arrows[view]);
                arrows.Remove(view);
            }
        }

        private void OnUpdate() {
            if (arrows.Count > 0) {
                foreach (var arrow in arrows) {
                    // Мертвые не нужны
                    if (arrow.Key.subCharacterView.mainObj == null) {
                        arrow.Value.SetActive(false);
                        continue;
                    }

                    var dir = arrow.Key.GetPosition() - mainCharacter.GetPosition();
                    // Arrows show only for targets farther than 3 units and sit half a unit from
                    // the main character toward the target.
                    if (dir.magnitude > 3f) {
                        arrow.Value.SetActive(true);
                        var pos = dir.normalized * 0.5f + mainCharacter.GetPosition();
                        var angle = Vector2.SignedAngle(dir, Vector2.right);
                        // SignedAngle from dir to right is negative for targets above, so this
                        // maps it to a counterclockwise 0–360 angle: target straight up gives -90,
                        // rotation 90; straight down gives 90, rotation 270.
                        var rotation = angle > 0 ? 360 - angle : -angle;
                        arrow.Value.transform.rotation = Quaternion.Euler(0, 0, rotation);
                        arrow.Value.transform.position = pos;
                    } else {
                        arrow.Value.SetActive(false);
                    }
                }
            }
        }

        private void Check() {
            var res = new List<CharacterView>();

            foreach (var kv in CharacterManager.collection) {
                // Skips constructs, dead characters, non-enemies and views that already have an
                // arrow.
                if (!kv.character.subCharacter.characterData.construct
                    && !kv.character.subCharacter.health.died
                    && kv.character.layer == CharacterLayer.Enemy
                    && !arrows.ContainsKey(kv)) {
                    res.Add(kv);
                }
            }

            // When ten or more new enemies are found in one pass, none of them get arrows on that
            // pass.
            if (res.Count < 10) {
                foreach (var view in res) {
                    // Spawned far away at (1000, 1000) and hidden until OnUpdate places it.
                    var arrow = Object.Instantiate(ResCache.objects.Load("prefab/map/ArrowMobMap"), Vector2.one * 1000f, Quaternion.identity);
                    SpriteUtil.SetLayerAndOrder(arrow, SpriteUtil.LAYER_HIGH_TILE, 10000);
                    arrows[view] = arrow;
                    arrow.SetActive(false);
                }
            }
        }

        public override void Drop() {
            if (dropped) return;

            CharacterManager.onDeath -= CharacterManagerOnEnemyDeath;

            foreach (var view in arrows) {
                Object.Destroy(view.Value);
            }
            arrows.Clear();

            base.Drop();
        }
    }
}

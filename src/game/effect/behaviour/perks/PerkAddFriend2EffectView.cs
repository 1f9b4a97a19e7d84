/*
 * Gives the character an ally built from the "friend2_flame" entry. The ally is spawned near the
 * owner on every level entry and can return by claiming the corpse of a fallen enemy. The
 * enemy-death handler is attached only at level entry, so deaths before the first level entry are
 * not watched. OnCancel detaches both handlers and forgets the ally.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.effect.behaviour.perks {
    class PerkAddFriend2EffectView : EffectViewBase {
        private CharacterView summon;

        public PerkAddFriend2EffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) {
        }

        protected override void OnApply(EffectBase obj) {
            characterView.character.onEnterLevel += OnEnterLevel;
        }

        private void Create(Vector2 pos) {
            summon = CharacterManager.Add(new Character(Layers.ALLY_COLLIDER,
                new SubCharacter(DataRepo.characterCollection["friend2_flame"], false),
                characterView.character.GetHitDice() * 2));
            summon.character.SetBaseDamage(characterView.character.GetBaseDamage() / 3);
            ((AIControllerBase)summon.controller).SetOwner(characterView, false);

            List<Vector2> positionsAround = AIUtils.GetPositionsAround(pos,1f);
            if (positionsAround.Count > 0) {
                // One of the spots within 1 unit of pos is chosen at random. The FX mark below is
                // placed wherever the ally ends up.
                summon.SetPosition(positionsAround[Random.Range(0, positionsAround.Count)]);
            } else {
                summon.SetPosition(pos);
            }

            FXUtil.Create("prefab/FX/mark", 1f, summon.GetPosition(), SpriteUtil.LAYER_TILE, 100, null);
        }

        private void OnEnterLevel() {
            Create(characterView.GetPosition());
            CharacterManager.onEnemyDeath += OnAnyEnemyDeath;
        }

        private void OnAnyEnemyDeath(SubCharacter subCharacter) {

            if (subCharacter.useForResurrection) {
                return;
            }
            
            // Claiming happens before the alive check, so a death is used up even when no respawn
            // follows. A dead ally waits for the next unclaimed enemy death.
            subCharacter.useForResurrection = true;

            if (summon.character.subCharacter.health.died) {
                // The respawn is placed at the view of the dead enemy's parent character.
                Create(CharacterManager.GetView(subCharacter.parent).GetPosition());
            }
            
           
        }

        protected override void OnTick(EffectBase obj) {
           
        }

        protected override void OnCancel(EffectBase obj) {
            summon = null;
            CharacterManager.onEnemyDeath -= OnAnyEnemyDeath;
            characterView.character.onEnterLevel -= OnEnterLevel;
        }
    }
}

/*
 * Keeps up to three spider companions around the character. The model effect does nothing itself;
 * the view does all the work. On each level entry the view creates companions near the character
 * and then starts listening for enemy deaths. On a death it replaces companions that have died,
 * spawning the new ones at the dead enemy's position. Deaths whose useForResurrection flag is
 * already set are ignored, and each death it handles sets that flag. The summons list is shared by
 * Create, the death handler and OnCancel, which clears it and removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.effect.behaviour.perks
{
    /// <summary>
    /// Carries no logic of its own; the companion behaviour lives in the view below.
    /// </summary>
    class PerkAddFriendSpidersEffect : EffectBase
    {
        public PerkAddFriendSpidersEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
        }

        protected override void OnCancel()
        {
        }

        public override bool CanApply()
        {
            return true;
        }
    }

    class PerkAddFriendSpidersEffectView : EffectViewBase
    {
        /// <summary>
        /// Views of the companions this view has created; its count decides how many new ones
        /// Create makes.
        /// </summary>
        readonly List<CharacterView> summons = new List<CharacterView>();

        public PerkAddFriendSpidersEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
        }

        protected override void OnApply(EffectBase obj)
        {
            characterView.character.onEnterLevel += OnEnterLevel;
        }

        /// <summary>
        /// Tops the list up to three: with one companion left the loop runs for i = 1 and 2 and
        /// creates two. Each new companion gets the owner's hit dice and a third of the owner's
        /// base damage.
        /// </summary>
        void Create(Vector2 pos)
        {
            var positions = AIUtils.GetPositionsAround(pos, 1f);
            var tocreate = summons.Count;
            for (var i = tocreate; i < 3; i++)
            {
                var summon = CharacterManager.Add(new Character(Layers.ALLY_COLLIDER, new SubCharacter(DataRepo.characterCollection["spider_companion_perk"], false), characterView.character.GetHitDice()));
                summon.character.SetBaseDamage(characterView.character.GetBaseDamage() / 3);
                ((AIControllerBase)summon.controller).SetOwner(characterView, false);
                // Picks a random spot around pos and removes it so two companions never share one;
                // once the spots run out, the rest stand on pos itself.
                if (positions.Count > 0)
                {
                    var index = UnityEngine.Random.Range(0, positions.Count);
                    summon.SetPosition(positions[index]);
                    positions.RemoveAt(index);
                }
                else
                {
                    summon.SetPosition(pos);
                }
                FXUtil.Create("prefab/FX/mark", 1f, summon.GetPosition(), SpriteUtil.LAYER_TILE, 100);
                summons.Add(summon);
            }
        }

        void OnEnterLevel()
        {
            Create(characterView.GetPosition());
            CharacterManager.onEnemyDeath += OnAnyEnemyDeath;
        }

        void OnAnyEnemyDeath(SubCharacter subCharacter)
        {
            if (subCharacter.useForResurrection)
            {
                return;
            }

            subCharacter.useForResurrection = true;

            for (var i = 0; i < summons.Count; i++)
            {
                if (summons[i].character.subCharacter.health.died)
                {
                    // The i-- keeps the index on the element that shifted into the removed slot,
                    // so no entry is skipped.
                    summons.RemoveAt(i--);
                }
            }

            if (summons.Count < 3)
            {
                Create(CharacterManager.GetView(subCharacter.parent).GetPosition());
            }
        }

        protected override void OnTick(EffectBase obj)
        {
        }

        protected override void OnCancel(EffectBase obj)
        {
            summons.Clear();
            CharacterManager.onEnemyDeath -= OnAnyEnemyDeath;
            characterView.character.onEnterLevel -= OnEnterLevel;
        }
    }
}

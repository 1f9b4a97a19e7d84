/*
 * While applied, turns enemy deaths into allied summons: apply subscribes to
 * CharacterManager.onEnemyDeath and cancel unsubscribes, and each unused corpse spawns a random
 * creature from the "creatures" list near it while fewer than "max" summons are alive.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.description;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.effect.behaviour.character.necro
{
    internal class NecroPassiveSummonEffectView : EffectViewBase
    {
        private readonly string[] summonIds;
        private readonly int maxSummons;

        private readonly List<CharacterView> summons = new List<CharacterView>();

        public NecroPassiveSummonEffectView(EffectBase effect, CharacterView characterView) : base(effect,
            characterView)
        {
            maxSummons = System.Convert.ToInt32(effect.additionParams["max"]);
            summonIds = effect.additionParams["creatures"].ToString().Split('|');
        }

        protected override void OnApply(EffectBase obj)
        {
            CharacterManager.onEnemyDeath += OnAnyEnemyDeath;
        }

        private void Create(Vector2 pos)
        {
            // The third argument is twice the owner's GetHitDice(), and base damage becomes the
            // owner's divided by 3 (9 gives 3).
            var summon = CharacterManager.Add(
                new Character(Layers.ALLY_COLLIDER, new SubCharacter(DataRepo.characterCollection[RandomUtil.GetRndElement(summonIds)]),
                    characterView.character.GetHitDice() * 2));
            summon.character.SetBaseDamage(characterView.character.GetBaseDamage() / 3);
            ((AIControllerBase) summon.controller).SetOwner(characterView, true);
            
            var positions = AIUtils.GetPositionsAround(pos, 1);
            
            // A random position from GetPositionsAround(pos, 1) is used when any exist; otherwise
            // the summon appears at the corpse.
            if (positions.Count > 0)
            {
                summon.SetPosition(positions[Random.Range(0, positions.Count)]);
            }
            else
            {
                summon.SetPosition(pos);
            }
            

            summons.Add(summon);
            // Removing on death frees a slot, so the cap counts only living summons.
            summon.character.onDeath += (character, dType) => { summons.Remove(summon); };
        }

        private void OnAnyEnemyDeath(SubCharacter subCharacter)
        {
            if (subCharacter.useForResurrection) return;
            // The corpse is flagged before the cap check, so a death seen while at the cap is
            // consumed and cannot summon later.
            subCharacter.useForResurrection = true;
            
            if (summons.Count < maxSummons)
            {
                Create(CharacterManager.GetView(subCharacter.parent).GetPosition());
            }
        }

        protected override void OnTick(EffectBase obj)
        {
        }

        protected override void OnCancel(EffectBase obj)
        {
            // Must pair with the subscription in OnApply, or the handler keeps firing after the
            // effect ends.
            CharacterManager.onEnemyDeath -= OnAnyEnemyDeath;
        }
    }
}

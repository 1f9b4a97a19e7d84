/*
 * Periodically summons helper monsters around this character. Every fifth Logic call with a
 * target, if the target is seen in attack range, no cooldown is running and fewer than four
 * summons are alive, it faces the target and queues a summon action whose onSummon callback spawns
 * a random number of monsters, then starts a cooldown timer that clears itself. Otherwise it moves
 * and waits 0.3 seconds if AIUtils.NearestMove returns false. The summons list follows the
 * monsters through their onDrop events, and the cooldown pauses while this character has lost
 * control.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.model;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.common;
using TalteRel.unityEngine;
using UnityEngine;
using Timer = TalteRel.unityEngine.Timer;

namespace Assets.game.character.controller.ai.enemy.passiveSummoner
{
    public class AIPassiveSummonerPhase : AIPhaseBase
    {
        private readonly AIPassiveSummonerDataDescription rawData;
        private int seeTargetCounter;

        /// <summary>
        /// Summons that have not been dropped yet. The cap of four is checked before each batch, so
        /// a batch can go past it: with 3 alive and a roll of 2, five exist.
        /// </summary>
        private readonly List<CharacterView> summons = new List<CharacterView>();
        /// <summary>
        /// Non-null while the summon cooldown runs; its callback sets it back to null, which allows
        /// summoning again.
        /// </summary>
        private Timer nextSummon;

        public AIPassiveSummonerPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIPassiveSummonerDataDescription(node);
            AddServiceAction(new AISearchTargetAction(data, rawData.findRange));
        }

        private void Summon(Vector2 pos)
        {
            var monster = DataRepo.characterCollection[rawData.summonedMonster];
            var character = new Character(Layers.ENEMY_COLLIDER, new SubCharacter(monster, false));
            var summon = CharacterManager.Add(character);
            // Summons deal a third of the summoner's base damage, e.g. base damage 30 gives 10.
            summon.character.SetBaseDamage(data.self.character.GetBaseDamage() / 3);
            summon.SetPosition(pos);
            summons.Add(summon);
            // Removing on drop keeps summons.Count equal to the live summons the cap in Logic
            // counts.
            summon.onDrop += item => { summons.Remove(summon); };
        }


        public override void OnLooseControl()
        {
            if (nextSummon != null)
            {
                nextSummon.Pause();
            }

            base.OnLooseControl();
        }

        public override void OnEnableControl()
        {
            if (nextSummon != null)
            {
                nextSummon.Resume();
            }

            base.OnEnableControl();
        }

        public override void Logic()
        {
            seeTargetCounter++;
            if (data.target == null || seeTargetCounter % 5 != 0)
            {
                return;
            }

            if (AIUtils.SeeTargetInRange(data.self, data.target, rawData.attackDistance) && nextSummon == null)
            {
                if (summons.Count < 4)
                {
                    if (!AIUtils.NearestMove(rawData, data, data.startLocation, this))
                    {
                        data.SetCurrentDirectionToTarget(this);
                        var summonCount = RandomUtil.Range(rawData.summonMonsterCount);
                        var action = new AISummonAction(data, 10);
                        // summonCount is rolled now, but the monsters appear only when the action
                        // raises onSummon. Each one takes a random spot from the positions around
                        // the summoner, or the summoner's own position when none come back.
                        action.onSummon += () =>
                        {
                            for (var i = 0; i < summonCount; i++)
                            {
                                var positions = AIUtils.GetPositionsAround(data.self.GetPosition());
                                if (positions.Count > 0)
                                {
                                    Summon(positions[Random.Range(0, positions.Count)]);
                                }
                                else
                                {
                                    Summon(data.self.GetPosition());
                                }
                            }
                        };
                        AddInterruptAction(action);
                        // The cooldown starts when the action is queued, not when the monsters
                        // appear.
                        nextSummon = Timer.Create(RandomUtil.Range(rawData.nextSummonTimeRange), () =>
                        {
                            nextSummon = null;
                        }, this, true);
                    }
                }
                else
                {
                    if (!AIUtils.NearestMove(rawData, data, data.startLocation, this, true, false))
                    {
                        AddInterruptAction(new AIWaitAction(0.3f));
                    }
                }
            }
            else
            {
                if (!AIUtils.NearestMove(rawData, data, data.startLocation, this, true, false))
                {
                    AddInterruptAction(new AIWaitAction(0.3f));
                }
            }
        }
    }
}

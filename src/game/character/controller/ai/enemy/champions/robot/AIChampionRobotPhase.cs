/*
 * Adds a looping random skill use on top of the move-and-shoot behaviour. A coroutine started in
 * the constructor waits skillTimerTick, uses skill 0 with probability skill0Probability, then
 * starts a fresh copy of itself. Death or Drop cancels whichever run is current.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.enemy.moveAndShot;
using Assets.game.character.model;
using Assets.game.util;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller.ai.enemy.champions.robot
{
    public class AIChampionRobotPhase : AIMoveAndShotPhase
    {
        private readonly AIChampionDataDescription rawData;
        private IFuture coroutine;

        public AIChampionRobotPhase(AIWorkObject data, RawNode node) : base(data, node)
        {
            rawData = new AIChampionDataDescription(node);
            coroutine = FutureUtils.Coroutine(SkillCorutine).Run();
            data.self.character.onDeath += OnDeath;
        }

        private IEnumerator<IFuture> SkillCorutine()
        {
            yield return FutureUtils.Wait(rawData.skillTimerTick).Run();
            if (RandomUtil.Check(rawData.skill0Probability))
            {
                data.self.character.subCharacter.skills.Get(0).Use();
            }

            // Restarting instead of looping inside one run keeps the coroutine field pointing at
            // the live run, which is the one OnDeath and Drop cancel.
            coroutine = FutureUtils.Coroutine(SkillCorutine).Run();
        }


        private void OnDeath(SubCharacter obj, string dType)
        {
            coroutine.Cancel();
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            data.self.character.onDeath -= OnDeath;
            coroutine.Cancel();
            base.Drop();
        }
    }
}

/*
 * Drives a mage that attacks by placing explosive marks around itself. Every fifth Logic call with
 * a target, if it sees the target in attack range and AIUtils.Move returns false, it faces the
 * target, plays its attack animation and sound and places the marks; out of sight it moves and
 * waits 0.3 seconds if that move call returns false. Each mark is registered with the droppable
 * object manager and tracked in pentas until it drops. The sound's future is kept as well, so
 * losing control or being dropped clears every remaining mark and stops the sound.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.shooting.magic;
using Assets.game.shooting.model;
using Assets.game.util;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine._base;
using Pathfinding;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.radialMage
{
    public class AIRadialMagePhase : AIPhaseBase
    {
        private readonly AIRadialMageDataDescription rawData;
        private readonly List<PentaMarkObject> pentas = new List<PentaMarkObject>();
        private int seeTargetCounter;
        private IFuture soundFuture;

        public AIRadialMagePhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIRadialMageDataDescription(node);
            AddServiceAction(new AISearchTargetAction(data, rawData.findRange));
        }

        private void SetMarks(float timeToExplode)
        {
            var selfPos = data.self.GetPosition();
            for (var i = 0; i < rawData.marksCount; i++)
            {
                // Each mark goes a random distance from the mage along a random angle, then snaps
                // to the nearest walkable pathfinding node.
                var angle = Random.Range(0, 360);
                // Float Random.Range, e.g. bounds 1 and 3 give any distance from 1 to 3.
                var dist = Random.Range(rawData.marksDistanceRange[0], rawData.marksDistanceRange[1]);
                var x = Mathf.Cos(angle) * dist + selfPos.x;
                var y = Mathf.Sin(angle) * dist + selfPos.y;
                var constraint = new NNConstraint();
                constraint.walkable = true;
                var node = AstarPath.active.GetNearest(new Vector2(x, y), constraint);
                var position = node.position;
                var pentaMark =
                    new PentaMarkObject(position, timeToExplode,
                        DataRepo.explosionCollection[rawData.explosion],
                        new CommonCharacterData(data.self.character.subCharacter, (Weapon) null));
                DroppableObjectManager.Add(pentaMark);
                pentas.Add(pentaMark);
                // Drop notifications remove the mark from pentas, so the list holds only marks
                // still in play.
                pentaMark.onDrop += PentaMarkOnDrop;
            }
        }

        private void PentaMarkOnDrop(IDroppableItem droppableItem)
        {
            // Only PentaMarkObject instances subscribe this handler, so the cast always holds.
            pentas.Remove((PentaMarkObject) droppableItem);
        }

        public override void Logic()
        {
            seeTargetCounter++;
            if (data.target == null || seeTargetCounter % 5 != 0)
            {
                return;
            }

            if (AIUtils.SeeTargetInRange(data.self, data.target, rawData.attackDistance))
            {
                if (!AIUtils.Move(rawData, data, data.startLocation, this))
                {
                    data.SetCurrentDirectionToTarget(this);
                    data.self.subCharacterView.customAnimator.attack = true;
                    if (!string.IsNullOrEmpty(data.self.character.subCharacter.characterData.damageSound))
                    {
                        var clip = AudioClipHelper.RepoFind(data.self.character.subCharacter.characterData
                            .damageSound);
                        soundFuture = data.self.subCharacterView.audioPlayer.Play("0", clip);
                    }

                    var action = new AIWaitAnimationAction(data, 3);
                    // onEnd clears the attack flag set above once the animation wait finishes.
                    action.onEnd += a => { data.self.subCharacterView.customAnimator.attack = false; };
                    AddInterruptAction(action);
                    // Marks explode after three lengths of the attack clip for the current facing,
                    // e.g. a 0.5 clip gives 1.5.
                    var l = data.self.subCharacterView.customAnimator
                        .GetLength("attack_" + data.self.subCharacterView.customAnimator.direction);
                    SetMarks(l * 3);
                }
            }
            else
            {
                if (!AIUtils.Move(rawData, data, data.startLocation, this, true, false))
                {
                    AddInterruptAction(new AIWaitAction(0.3f));
                }
            }
        }

        private void ClearPentas()
        {
            // Handlers are detached before Drop so that PentaMarkOnDrop does not remove items from
            // pentas during the foreach; the list is cleared afterwards instead.
            foreach (var pentaMarkObject in pentas)
            {
                pentaMarkObject.onDrop -= PentaMarkOnDrop;
                pentaMarkObject.Drop();
            }

            pentas.Clear();
            if (soundFuture != null)
            {
                soundFuture.Cancel();
                soundFuture = null;
            }
        }

        /// <summary>
        /// Marks and sound do not outlast a loss of control.
        /// </summary>
        public override void OnLooseControl()
        {
            ClearPentas();
            base.OnLooseControl();
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            ClearPentas();
            base.Drop();
        }
    }
}

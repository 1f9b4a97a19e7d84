/*
 * Boss-three phase that drops explosive marks around the target. On the first Logic call with a
 * target, it plays the attack animation at double speed, optionally plays the damage sound, and
 * waits on an animation action. That action places one mark per cycle, marksCount times. Each mark
 * is a PentaMarkObject snapped to a walkable A* node and tracked in a list until it drops. The
 * phase ends 2 seconds after the last cycle, and Drop removes any marks still alive.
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
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss3 {
    class AIBoss3Phase3 : AIPhaseBase {
        private readonly AIBoss3DescriptionData description;
        /// <summary>
        /// Marks still alive. Entries leave through PentaMarkOnDrop or ClearPentas.
        /// </summary>
        private readonly List<PentaMarkObject> pentas = new List<PentaMarkObject>();
        /// <summary>
        /// Makes Logic start the mark sequence once. It is cleared only after a target was found,
        /// so Logic retries until one exists.
        /// </summary>
        private bool once = true;

        public AIBoss3Phase3(AIWorkObject data, AIBoss3DescriptionData description, float time) : base(data) {
            this.description = description;
            this.AddServiceAction(new AISearchTargetAction(data, description.findRange, 0.3f));
        }

        private void SetMarks(float timeToExplode) {
            Vector2 position = this.data.target.GetPosition();
            // Candidate spots within 2 of the target. When none come back, the mark falls back to
            // the target's own position.
            List<Vector2> positionsAround = AIUtils.GetPositionsAround(position, 2);
            Pathfinding.NNConstraint nnConstraint = new Pathfinding.NNConstraint {
                walkable = true
            };
            Vector2 bound = position;
            if (positionsAround.Count > 0) {
                bound = positionsAround[Random.Range(0, positionsAround.Count)];
            }
            // Snaps the chosen point to the nearest walkable graph node, so the mark sits on
            // ground the pathfinder treats as walkable.
            Pathfinding.NNInfo nearestPosition = AstarPath.active.GetNearest(bound, nnConstraint);
            Vector3 nodePosition = nearestPosition.position;
            // The explosion is looked up by the description's explosion key, and the boss's
            // sub-character is set as the owner.
            PentaMarkObject penta = new PentaMarkObject(nodePosition, timeToExplode,
                DataRepo.explosionCollection[
                    this.description.explosion],
                new CommonCharacterData(this.data.self.character.subCharacter, null));
            DroppableObjectManager.Add(penta);
            this.pentas.Add(penta);
            // The handler removes the mark from the list when the mark drops on its own.
            penta.onDrop += this.PentaMarkOnDrop;
        }

        private void PentaMarkOnDrop(IDroppableItem droppableItem) {
            this.pentas.Remove((PentaMarkObject) droppableItem);
        }

        public override void Logic() {
            if (!this.once) {
                return;
            }
            if (this.data.target != null) {
                this.data.SetCurrentDirectionToTarget(this);
                this.data.self.subCharacterView.customAnimator.attack = true;
                this.data.self.subCharacterView.customAnimator.SetAnimatorSpeed(2);
                // The animation wait runs marksCount cycles. With marksCount 3, three marks are
                // placed, each with a 1-second fuse.
                AIWaitAnimationAction action = new AIWaitAnimationAction(this.data,
                    this.description.marksCount, false);        
                if (!string.IsNullOrEmpty(this.data.self.character.subCharacter.characterData.damageSound)) {
                    AudioClip audioClip = AudioClipHelper.RepoFind(this.data.self.character.subCharacter.characterData.damageSound);
                    this.data.self.subCharacterView.audioPlayer.Play("0", audioClip);
                }
                action.onEachCycle += () => {
                    this.SetMarks(1);
                };
                // Restores normal attack animation speed before scheduling the end of the phase.
                action.onEnd += (actions) => {
                    this.data.self.subCharacterView.customAnimator.attack = false;
                    this.data.self.subCharacterView.customAnimator.SetAnimatorSpeed(1); 
                    // The phase is marked done 2 seconds after the last cycle.
                    Timer.Create(2, () => {
                        this.isDone = true;
                    }, this, true);
                };
                this.AddInterruptAction(action);
                this.once = false;
            }
        }

        void ClearPentas() {
            // Each handler is detached before Drop, so PentaMarkOnDrop cannot remove items from
            // the list while this foreach walks it.
            foreach (PentaMarkObject penta in this.pentas) {
                penta.onDrop -= this.PentaMarkOnDrop;
                penta.Drop();
            }
            this.pentas.Clear();
        }

        public override void Drop() {
            if (this.dropped) {
                return;
            }
            this.ClearPentas();
            base.Drop();
        }
    }
}

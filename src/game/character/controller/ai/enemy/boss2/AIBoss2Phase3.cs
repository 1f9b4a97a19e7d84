/*
 * Runs a scripted boss-two move with weapon 3. A coroutine slides the boss back to its start
 * location with its collider off, then spins it with a rotate action while firing for one second,
 * then pauses one second and marks the phase done. Logic reads the startFire flag the coroutine
 * sets. While the flag is on, Logic holds the weapon key down. While it is off, Logic releases the
 * key and leaves shadow after-images as the boss moves. Drop cancels the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.subCharacter;
using Assets.game.effect.behaviour.character.fast;
using Assets.game.future;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.game.character.controller.ai.enemy.boss2 {
    class AIBoss2Phase3 : AIPhaseBase {
        private AIBoss2DataDescription description;

        private IFuture future;
        private bool lockLogic;
        private Vector2 lastPosition;
        private bool fire;
        private bool startFire;

        public AIBoss2Phase3(AIWorkObject data, AIBoss2DataDescription description) : base(data) {
            data.self.character.weapons.Equip(data.self.character.weapons.collection[3]);
            this.description = description;
            // Started at construction. The future is kept so Drop can cancel the sequence part
            // way.
            this.future = FutureUtils.Coroutine(this.C0).Run();
        }

        private void MakeShadow(Vector2 position) {
            DroppableObjectManager.Add(new FastShadowObject(this.data.self.subCharacterView.bodySpriteRenderer.sprite,
                this.data.self.subCharacterView.bodySpriteRenderer.material, this.data.self.subCharacterView.wasFlip, position));
        }

        private IEnumerator<IFuture> C0() {
            // Seeds the shadow trail from the position where the slide begins.
            this.lastPosition = this.data.self.GetPosition();
            // The collider is off while the boss glides back to startLocation and is switched on
            // once it arrives.
            this.data.self.subCharacterView.collider.enabled = false;
            yield return new TranslateLocalSpeedFuture(this.data.self.subCharacterView.mainObj, this.data.startLocation, 2).Run();
            this.data.self.subCharacterView.collider.enabled = true;
            yield return FutureUtils.Wait(0.5f).Run();
            // Random.Range with int arguments excludes the upper bound, so the rotation starts
            // from a whole value 0 to 7. -360 is passed as the second argument.
            AIRotateAction aiRotateAction = new AIRotateAction(this.data, Random.Range(0, 8), -360);
            this.AddAction(aiRotateAction);
            // startFire is set through SyncHelper on the UPDATE loop instead of directly from the
            // coroutine.
            SyncHelper.Add(() => {
                this.startFire = true;
            }, Loops.UPDATE);
            yield return FutureUtils.Wait(1).Run();
            this.RemoveAction(aiRotateAction);
            // Clearing the flag makes the next Logic call release the weapon key.
            this.startFire = false;
            yield return FutureUtils.Wait(1).Run();
            this.isDone = true;
        }

        protected void StartFire() {
            this.data.self.subCharacterView.WeaponKeyDown();
            this.fire = true;
        }

        protected void StopFire() {
            if (this.fire) {
                this.fire = false;
                this.data.self.subCharacterView.WeaponKeyUp();
            }
            
        }
        
        /// <summary>
        /// Logic runs every tick and switches between firing and trailing shadows based on
        /// startFire.
        /// </summary>
        public override void Logic() {
            if (this.startFire) {
                // WeaponKeyDown is sent on every Logic tick while the flag is on, not just once.
                this.StartFire();
            } else {
                // StopFire sends WeaponKeyUp only when fire is set, so the key is released once
                // however many ticks pass.
                this.StopFire();
                Vector2 currentPosition = this.data.self.GetPosition();
                float distance = Vector2.Distance(currentPosition, this.lastPosition);
                // Leaves a shadow each time the boss has moved more than 1.25 tiles since the last
                // shadow, drawn 0.18 units above it. With a tile size of 1 that is one shadow per
                // 1.25 units of travel, mainly during the slide.
                if (distance > SpriteUtil.GetTileSize() * 1.25f) {
                    this.MakeShadow(currentPosition + Vector2.up * 0.18f);
                    this.lastPosition = currentPosition;
                }
            }
        }

        public override void Drop() {
            if (this.dropped) {
                return;
            }
            
            // Cancelling keeps the sequence from toggling fire or setting isDone after the phase
            // is dropped.
            if (this.future != null) {
                this.future.Cancel();
            }
            
            base.Drop();
        }
    }
}

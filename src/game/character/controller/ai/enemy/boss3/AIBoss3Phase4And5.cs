/*
 * Boss-three summon phase, used for phase 4 or phase 5 depending on useSecondMonster. With a
 * target, Logic turns the boss toward it, plays the attack animation at double speed for three
 * cycles, and optionally plays the damage sound. When the animation ends it spawns a wave of
 * monsters at random spots around the boss and marks the phase done. Summoned characters are
 * tracked in a list until they drop.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.model;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss3 {
    class AIBoss3Phase4And5 : AIPhaseBase {
        private readonly bool useSecondMonster;
        private readonly AIBoss3DescriptionData description;
        /// <summary>
        /// Living summons. Each removes itself from the list when dropped.
        /// </summary>
        private List<CharacterView> summons = new List<CharacterView>();

        public AIBoss3Phase4And5(AIWorkObject data, AIBoss3DescriptionData description, bool useSecondMonster, float time) : base(data) {
            this.useSecondMonster = useSecondMonster;
            this.description = description;
            this.AddServiceAction(new AISearchTargetAction(data, description.findRange, 0.3f));
        }

        private void Summon(Vector2 pos, string summonedMonster) {

            // Builds a new character from the characterCollection entry named by summonedMonster
            // and registers it with CharacterManager.
            CharacterView summon = CharacterManager.Add(
                new Assets.game.character.model.Character(
                    21,
                    new SubCharacter(DataRepo.characterCollection[summonedMonster]), 0
                )
            );
            summon.SetPosition(pos);
            // Shows the mark effect at the spawn point on the tile layer.
            FXUtil.Create("prefab/FX/mark", 1, pos, SpriteUtil.LAYER_TILE, 100);
            summons.Add(summon);
            // The lambda captures this summon, so the right entry leaves the list when it drops.
            summon.onDrop += item => { summons.Remove(summon);};

        }
        public override void Logic() {
            // Stops any new animation from being queued once the summon has finished.
            if (this.isDone) {
                return;
            }
            if (this.data.target != null) {
                this.data.SetCurrentDirectionToTarget(this);
                this.data.self.subCharacterView.customAnimator.attack = true;
                this.data.self.subCharacterView.customAnimator.SetAnimatorSpeed(2);
                // Three animation cycles make the wind-up before the wave appears.
                AIWaitAnimationAction action = new AIWaitAnimationAction(this.data,
                    3, false);        
                if (!string.IsNullOrEmpty(this.data.self.character.subCharacter.characterData.damageSound)) {
                    AudioClip audioClip = AudioClipHelper.RepoFind(this.data.self.character.subCharacter.characterData.damageSound);
                    this.data.self.subCharacterView.audioPlayer.Play("0", audioClip);
                }
                action.onEnd += (actions) => {
                    this.data.self.subCharacterView.customAnimator.SetAnimatorSpeed(1); 
                    this.data.self.subCharacterView.customAnimator.attack = false;

                    string monster;
                    if (this.useSecondMonster) {
                        // In phase 5 one type is drawn from summonedMonster2 per wave, and every
                        // monster in that wave is that type.
                        int index = Random.Range(0, this.description.summonedMonster2.Length);
                        monster = this.description.summonedMonster2[index];
                    } else {
                        monster = this.description.summonedMonster;
                    }
                    // The count comes from summonMonster2Count in phase 5 and from
                    // summonMonsterCount in phase 4, drawn by RandomUtil.Range.
                    int count = RandomUtil.Range(this.useSecondMonster ? this.description.summonMonster2Count : this.description.summonMonsterCount, false);
                    for (int index = 0; index < count; index++) {
                        // Spots within 3 of the boss are fetched again for each monster. With
                        // none, the monster spawns on the boss's own position.
                        List<Vector2> positionsAround = AIUtils.GetPositionsAround(this.data.self.GetPosition(), 3);
                        if (positionsAround.Count > 0) {
                            this.Summon(positionsAround[Random.Range(0, positionsAround.Count)], monster);
                        }
                        else {
                            this.Summon(this.data.self.GetPosition(), monster);
                        }
                    }
                    
                    // isDone is set only here, so the controller moves to the next scheduled phase
                    // right after the wave.
                    this.isDone = true;
                };
                this.AddInterruptAction(action);
            }
        }
    }
}

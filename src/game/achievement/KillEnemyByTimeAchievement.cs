/*
 * Completes when the enemy with enemyId is killed within time seconds of being added. Adding the
 * enemy resets the timer and opens an attempt, and the per-frame Update adds frame time while an
 * attempt is open. The enemy's death closes the attempt and completes if the total is at most
 * time. Check also closes any open attempt, and nothing here is saved.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using TalteRel.unityEngine.loop;
using UnityEngine;
using Assets.game.character;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    public class KillEnemyByTimeAchievement : AchievementBase
    {
        private readonly float time;
        private readonly string enemyId;
        private float counter;
        private bool getTry;

        public KillEnemyByTimeAchievement(RawNode node, float time, string enemyId, string achievementId) :
            base(node, achievementId)
        {
            this.enemyId = enemyId;
            this.time = time;
            global = true;
        }

        public override void Check()
        {
            getTry = false;
        }

        public override void Attach()
        {
            Assets.game.manager.CharacterManager.onAdd += CharacterManagerOnAdd;
            Assets.game.manager.CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            if (!getTry)
                return;
            // Time.deltaTime is the seconds since the previous frame, so counter holds the seconds
            // elapsed since the enemy was added.
            counter += Time.deltaTime;
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            if (subCharacter.characterData.id != enemyId || !getTry)
                return;
            getTry = false;
            // With time 30, a kill at 29.5 seconds completes; at 31 seconds the kill only closes
            // the attempt, and further kills before the next add are ignored.
            if (counter <= time) 
                Completed();
        }

        private void CharacterManagerOnAdd(CharacterView subCharacterView)
        {
            if (subCharacterView.subCharacterView.characterData.id != enemyId)
                return;
            counter = 0;
            getTry = true;
        }

        public override void Detach()
        {
            Assets.game.manager.CharacterManager.onAdd -= CharacterManagerOnAdd;
            Assets.game.manager.CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
        }
    }
}

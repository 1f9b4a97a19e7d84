/*
 * Single melee hit. On the first Update where a living target is within attackRange of the walker
 * position, it plays the character's damage sound, injures the target once and optionally applies
 * an effect. The action finishes after waitAfter seconds counted from its first Update, whether or
 * not the hit landed.
 */
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.description.effect;
using Assets.game.effect;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    public class AIMeleeAttackAction : AIActionBase
    {
        private readonly string damageType;
		private readonly float[] damageRange;
        private readonly AIWorkObject data;
        private readonly float attackRange;
        private float waitAfter;
        /// <summary>
        /// Set on the hit, so the target is injured at most once per action.
        /// </summary>
        private bool once;
        private EffectData effectData;

		public AIMeleeAttackAction(AIWorkObject data, float attackRange, string damageType, float[] damageRange, float waitAfter = 0, EffectData effectData = null)
        {
            this.effectData = effectData;
            this.waitAfter = waitAfter;
            this.attackRange = attackRange;
            this.damageType = damageType;
            this.damageRange = damageRange;
            this.data = data;
        }

        private void PlayShotSound()
        {
            if (!string.IsNullOrEmpty(data.self.character.subCharacter.characterData.damageSound))
            {
                var clip = AudioClipHelper.RepoFind(data.self.character.subCharacter.characterData.damageSound);
                data.self.subCharacterView.audioPlayer.Play("0", clip, true);
            }
        }

        public override void Update()
        {
            if (!once)
            {
                if (data.target != null)
                {
                    if (!data.target.character.subCharacter.health.died)
                    {
                        var dist = Vector2.Distance(data.target.GetPosition(), data.walker.position);
                        if (dist <= attackRange)
                        {
                            once = true;
                            PlayShotSound();
			    // damageRange holds a [min, max] multiplier on the attacker's base damage,
			    // truncated to int; for example, a range of 0.5 to 1 with base damage 10 gives 5
			    // to 10.
			    int damage = (int)(Random.Range (damageRange [0], damageRange [1]) * data.self.character.GetBaseDamage());
			    data.target.character.subCharacter.health.Injure (damage, damageType);
                            if (effectData != null)
                                EffectUtil.Apply(data.target.character, 
                                                 new CommonCharacterData(data.self.character.subCharacter), 
                                                 effectData);
                        }
                    }
                }
            }
            waitAfter -= Time.deltaTime;
            // The countdown runs on every Update, hit or not; a waitAfter of 0 ends the action as
            // soon as any frame time has passed.
            if (waitAfter < 0)
                isDone = true;
        }

        public override void OnLooseControl()
        {

        }

        public override void OnEnableControl()
        {

        }
    }
}

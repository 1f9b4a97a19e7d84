/*
 * Base for character skills: it holds the skill's data and owning sub-character, times the
 * cooldown from the last successful use, spends mana, and raises events that let callers react to
 * each outcome. A use goes either straight through Use or, when the data sets a pre-use time,
 * through PreUse and then repeated PreuseUpdate calls that call Use once the delay runs out.
 * Subclasses supply the effect in OnUse and any extra conditions in CanUse. Subclasses that set
 * useKeyUp also get an onUseUp event when the key is released.
 */
using System;
using Assets.game.character.model;
using Assets.game.common.locale;
using Assets.game.component.text;
using Assets.game.description.skills;
using Assets.game.manager;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.skills
{
    public abstract class SkillBase
    {
        public SubCharacter character { get; private set; }
        public SkillData skillData { get; private set; }
        public DateTime useTime { get; private set; }

        public event Action<SkillBase> onCooldown;
        public event Action<SkillBase> onNotEnoughMana;
        public event Action<SkillBase> onUse;
        public event Action<SkillBase> onUseUp;

        /// <summary>
        /// Seconds left before the skill is ready; zero or negative means ready. With cooldownTime
        /// 10 and a use 3 seconds ago it gives 7. After ResetCooldown the time elapsed since
        /// DateTime.MinValue is huge, so the value is far below zero.
        /// </summary>
        public float cooldown
        {
            get
            {
                return skillData.cooldownTime - (float)(DateTime.Now - useTime).TotalSeconds;
            }
        }

        public float preuseActivateSkillTimestamp { get; private set; }

        public bool useLoopSound { get; protected set; }

        protected SkillBase(SubCharacter character, SkillData skillData)
        {
            this.character = character;
            this.skillData = skillData;
            ResetCooldown();
        }

        public void ResetCooldown()
        {
            useTime = DateTime.MinValue;
        }

        protected bool useKeyUp;

        /// <summary>
        /// Raises onUseUp only when a subclass has set useKeyUp.
        /// </summary>
        public virtual void UseOnKeyUp()
        {
            if (onUseUp != null && useKeyUp)
            {
                onUseUp(this);
            }
        }

        private bool preuse;
        /// <summary>
        /// Passing true arms a delayed use only if no delay is pending, the data has a positive
        /// preUseTime, and the skill could be used right now. Passing false cancels a pending
        /// delay. The delay is measured in Unity game time, unlike the wall-clock cooldown.
        /// </summary>
        public void PreUse(bool set)
        {
            if (set && !preuse && skillData.preUseTime > 0 && CanUse() && cooldown <= 0)
            {
                preuse = true;
                preuseActivateSkillTimestamp = Time.time + skillData.preUseTime;
                GEvent.Call(GEventCaterories.SKILL_PREUSE_ON, this);
            }

            if (!set && preuse)
            {
                preuse = false;
                GEvent.Call(GEventCaterories.SKILL_PREUSE_OFF, this);
            }
        }

        /// <summary>
        /// Has to be polled, since it fires only when called at or after the stored timestamp. Use
        /// may still fail at that point, and its result is discarded.
        /// </summary>
        public void PreuseUpdate()
        {
            if (preuse && Time.time >= preuseActivateSkillTimestamp)
            {
                preuse = false;
                GEvent.Call(GEventCaterories.SKILL_PREUSE_OFF, this);
                Use();
            }
        }

        /// <summary>
        /// Checks run first, then mana is spent, then the cooldown starts, so a failed check costs
        /// nothing and leaves the cooldown untouched. onCooldown fires both when CanUse rejects the
        /// skill and when the cooldown is still running.
        /// </summary>
        public bool Use()
        {
            if (!CanUse(true) || cooldown > 0)
            {
                if (onCooldown != null)
                {
                    onCooldown(this);
                }
                return false;
            }

            if (character.parent.useMana)
            {
                if (character.parent.mana < skillData.cost)
                {
                    if (onNotEnoughMana != null)
                    {
                        onNotEnoughMana(this);
                    }
                    FloatingTextUtil.Create(Locale.GetString("not_enough_rage"), Color.white, 200, 1, CharacterManager.GetView(character.parent).subCharacterView.mainObj);
                    return false;
                }

                character.parent.AddMana(-skillData.cost);
            }

            useTime = DateTime.Now;

            if (onUse != null)
            {
                onUse(this);
            }

            OnUse();

            return true;
        }

        public abstract void OnUse();
        public abstract bool CanUse(bool showWarning = false);
    }
}

/*
 * Counts health-change events on the player's character that arrive while a stone-skin effect is
 * active on it, and completes once the count reaches amount. Attach wires up the character's
 * health event and the two global effect events. The apply and cancel handlers flip the active
 * flag, and the health handler counts only while that flag is set. The counter is read from the
 * node and written back by Serialize, so progress carries over between sessions; the flag is not
 * saved and starts false.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using TalteRel.unityEngine;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class AbsorbFatDamageAchievement : AchievementBase
    {
        private readonly int amount;
        private int counter;
        /// <summary>
        /// True between an apply event and a cancel event whose object is the attached character.
        /// </summary>
        private bool state;
        private Character character;

        public AbsorbFatDamageAchievement(RawNode node, int amount, string achievementId) : base(node, achievementId)
        {
            this.amount = amount;
            counter = node.GetInt("counter");
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.onChangeHealth += CharacterOnChangeHealth;
            GEvent.Attach(GEventCaterories.FAT_STONE_SKIN_APPLY, OnEffectApply);
            GEvent.Attach(GEventCaterories.FAT_STONE_SKIN_CANCEL, OnEffectCancel);
        }

        private void CharacterOnChangeHealth(Character p1, int p2, int p3, string p4, bool p5)
        {
            if (!state)
                return;
            // Every call counts, whether health rose or fell; with amount 5 and a saved counter of
            // 3, two calls under the effect make 5 and complete.
            counter++;
            UpdateState();
            if (counter >= amount)
                Completed();
        }

        private void OnEffectCancel(object obj)
        {
            // The payload is typed object, so this is a reference comparison with the attached
            // character.
            if (character == obj)
                state = false;
        }

        private void OnEffectApply(object obj)
        {
            if (character == obj)
                state = true;
        }

        public override void Detach()
        {
            character.onChangeHealth -= CharacterOnChangeHealth;
            GEvent.Detach(GEventCaterories.FAT_STONE_SKIN_APPLY, OnEffectApply);
            GEvent.Detach(GEventCaterories.FAT_STONE_SKIN_CANCEL, OnEffectCancel);
            character = null;
        }

        public override object Serialize()
        {
            var dict = Dict(base.Serialize());
            dict.Add("counter", counter);
            return dict;
        }
    }
}

/*
 * Counts enemy deaths that happen while the player's character has the weapon with weaponId as its
 * current weapon, and completes once amount is reached. The counter is restored from the node and
 * saved back by Serialize.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class KillEnemiesByWeaponAchievement : AchievementBase
    {
        public int counter;
        private readonly int amount;
        private readonly string weaponId;

        public KillEnemiesByWeaponAchievement(RawNode node, string weaponId, int amount, string achievementId) :
            base(node, achievementId)
        {
            this.weaponId = weaponId;
            this.amount = amount;
            counter = node.GetInt("counter");
            global = true;
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            Assets.game.manager.CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            // The weapon is read at the moment of death, and any enemy id counts; with amount 3
            // and a counter of 2, one more kill with that weapon current completes.
            if (Player.character.weapons.current.weaponData.id != weaponId)
                return;
            counter++;
            UpdateState();
            if (counter >= amount)
                Completed();
        }

        public override void Detach()
        {
            Assets.game.manager.CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
        }

        public override object Serialize()
        {
            var obj = Dict(base.Serialize());
            obj.Add("counter", counter);
            return obj;
        }
    }
}

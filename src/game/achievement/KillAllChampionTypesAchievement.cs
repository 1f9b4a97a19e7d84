/*
 * Records the ids of champion enemies killed and completes once every champion entry in the
 * character collection has been killed. The list starts from the node's saved types, grows on each
 * new champion death, and is saved by Serialize.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.game.achievement._base;
using Assets.game.description;
using TalteRel.common;
using Assets.game.manager;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class KillAllChampionTypesAchievement : AchievementBase
    {
        private readonly List<string> types = new List<string>();

        public KillAllChampionTypesAchievement(RawNode node, string achievementId) : base(node, achievementId)
        {
            types.AddRange(node.GetStringArray("types"));
            global = true;
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            if (!subCharacter.characterData.champion)
                return;
            // A repeat kill skips the notification but still runs the scan below.
            if (!types.Contains(subCharacter.characterData.id))
            {
                types.Add(subCharacter.characterData.id);
                UpdateState();
            }

            // With champions x and y in the collection and types holding x, killing y adds it, the
            // scan finds nothing missing and the achievement completes.
            foreach (var valuePair in DataRepo.characterCollection)
            {
                if (valuePair.Value.champion && !types.Contains(valuePair.Key))
                    return;
            }

            Completed();
        }

        public override void Detach()
        {
            CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
        }

        public override object Serialize()
        {
            var obj = Dict(base.Serialize());
            obj.Add("types", types.ToArray());
            return obj;
        }
    }
}

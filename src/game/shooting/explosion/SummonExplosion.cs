/*
 * Spawns summon_count characters of the summon type around the explosion point on the owner's
 * layer, then drops itself. Spots come from positions at the configured distance around the
 * centre. A positive life_time limits how long each summon lives.
 */
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.description.shooting.explosion;
using Assets.game.manager;
using Assets.game.shooting.explosion._base;
using UnityEngine;

namespace Assets.game.shooting.explosion
{
    internal class SummonExplosion : ExplosionBase
    {
        private readonly int summonAmount;
        private readonly string summonId;
        private readonly float distance;
        private readonly float lifeTime;

        public SummonExplosion(Vector2 position, ExplosionData explosionData, CommonCharacterData commonCharacterData,
            int finalDamage) : base(position, explosionData, commonCharacterData, finalDamage)
        {
            summonAmount = explosionData.node.GetInt("summon_count");
            summonId = explosionData.node.GetString("summon");
            distance = explosionData.node.GetFloat("distance");
            lifeTime = explosionData.node.GetFloat("life_time");
        }

        public override void Explode()
        {
            SoundPlay(AudioClipHelper.GetRandom(explosionData.soundExplosion));

            var points = AIUtils.GetPositionsAround(position, distance);
            for (int i = 0; i < summonAmount; i++)
            {
                var p = position;
                // Each chosen spot is removed, so summons take distinct spots until the spots run
                // out; after that, the rest appear at the explosion centre.
                if (points.Count > 0)
                {
                    var ind = Random.Range(0, points.Count);
                    p = points[ind];
                    points.RemoveAt(ind);
                }

                var cd = DataRepo.characterCollection[summonId];
                var ch = new Character(commonCharacterData.layer, new SubCharacter(cd), cd.hitDice * cd.hitDicesCount);
                var ci = CharacterManager.Add(ch);
                // Summons get one sixth of the owner's damage as their base damage.
                ci.character.SetBaseDamage(commonCharacterData.damage / 6);
                ci.SetPosition(p);
                // Lifetime is set only for a positive life_time.
                if (lifeTime > 0)
                    ci.subCharacterView.Lifetime(lifeTime);
            }

            Drop();
        }
    }
}

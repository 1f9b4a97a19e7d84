/*
 * Reads melee settings from the config node on top of the shared AI settings: attack cooldown
 * (default 0), damage type (default empty), damage values and an optional effect.
 */
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.description;
using Assets.game.description.effect;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.moveAndHit
{
    public class AIMoveAndHitDataDescription : AIWorkObjectDescription
    {
        public float attackCooldown { get; private set; }


        public string damageType { get; private set; }


        public float[] damage { get; private set; }

        public EffectData effect { get; private set; }

        public AIMoveAndHitDataDescription(RawNode node) : base(node)
        {
            attackCooldown = node.GetFloat("attack_cooldown", 0);
            damageType = node.GetString("damage_type", string.Empty);
            damage = node.GetFloatArray("damage");
            var effectID = node.GetString("effect", string.Empty);
            // An empty or missing effect id leaves effect null and skips the effect collection
            // lookup.
            if (!string.IsNullOrEmpty(effectID))
            {
                effect = DataRepo.effectCollection[effectID];
            }
        }
    }
}

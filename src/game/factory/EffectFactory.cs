/*
 * Maps effect type strings to classes in two directions. One Build makes the gameplay effect that
 * acts on a target character; the other makes the view that shows an existing effect on a
 * character view. A type with both a logic class and a view needs a case in each switch, while
 * many types, such as modify_speed or resist, have a logic class and no view. The view builder
 * returns null for types it does not list, while the effect builder throws, so callers of the view
 * builder have to handle null.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.effect;
using Assets.game.effect.behaviour;
using Assets.game.effect.behaviour.character;
using Assets.game.effect.behaviour.character.fast;
using Assets.game.effect.behaviour.character.fat;
using Assets.game.effect.behaviour.character.heckFire;
using Assets.game.effect.behaviour.character.heckIce;
using Assets.game.effect.behaviour.character.knight;
using Assets.game.effect.behaviour.character.necro;
using Assets.game.effect.behaviour.character.ninja;
using Assets.game.effect.behaviour.character.psi;
using Assets.game.effect.behaviour.character.samurai;
using Assets.game.effect.behaviour.constant;
using Assets.game.effect.behaviour.dot;
using Assets.game.effect.behaviour.elixir;
using Assets.game.effect.behaviour.instant;
using Assets.game.effect.behaviour.perks;
using Assets.game.effect.behaviour.temporary;

namespace Assets.game.factory {
    /// <summary>
    /// Holds no state: both overloads only select a class and forward their arguments.
    /// </summary>
    static class EffectFactory {
        /// <summary>
        /// The type is read from an already built effect, so a view is chosen only after the other
        /// overload has made the effect. The character view is forwarded to the view alongside the
        /// effect.
        /// </summary>
        public static EffectViewBase Build(EffectBase effect, CharacterView characterView) {
            // These 28 type strings are each also a case in the effect overload below, so every
            // type with a view also has a logic class.
            switch(effect.type) {
                case "perk_lightning":
                    return new PerkLightningEffectView(effect, characterView);
                // dot_cold, dot_acid and dot_fire share one view class, just as they share
                // DamageOverTimeEffect below. The effect object passed in carries the type string
                // that separates them.
                case "dot_cold":
                    return new DamageOverTimeEffectView(effect, characterView);
                case "dot_acid":
                    return new DamageOverTimeEffectView(effect, characterView);
                case "dot_fire":
                    return new DamageOverTimeEffectView(effect, characterView);
                case "fast_dash":
                    return new FastDashEffectView(effect, characterView);
                case "fat_stoneskin":
                    return new FatStoneskinEffectView(effect, characterView);
                case "surface_walk":
                    return new SurfaceWalkEffectView(effect, characterView);
                case "decrease_speed_aura":
                    return new DecreaseSpeedAuraEffectView(effect, characterView);
                case "impulse":
                    return new ImpulseEffectView(effect, characterView);
                case "stun":
                    return new StunEffectView(effect, characterView);
                case "invisibility":
                    return new InvisibilityEffectView(effect, characterView);
                case "knight_shield":
                    return new KnightShieldEffectView(effect, characterView);
                case "change_faction_and_ai":
                    return new ChangeFactionAndAIEffectView(effect, characterView);
                case "ninja_spirit":
                    return new NinjaSpiritEffectView(effect, characterView);
                case "get_over_here":
                    return new GetOverHereEffectView(effect, characterView);
                // The four friend-adding perks each have their own view class, matching their four
                // effect classes.
                case "perk_add_friend1":
                    return new PerkAddFriend1EffectView(effect, characterView);
                case "perk_add_friend2":
                    return new PerkAddFriend2EffectView(effect, characterView);
                case "perk_add_friend3":
                    return new PerkAddFriend3EffectView(effect, characterView);
                case "perk_add_friend_spiders":
                    return new PerkAddFriendSpidersEffectView(effect, characterView);
                case "samurai_whirlwind":
                    return new SamuraiWhirlwindEffectView(effect, characterView);
                case "apply_effect_aura":
                    return new ApplyEffectAuraEffectView(effect, characterView);
                // "mana_boss_service" builds AddManaBossHitEffectView, the view for
                // AddManaBossHitEffect.
                case "mana_boss_service":
                    return new AddManaBossHitEffectView(effect, characterView);
                case "summon_by_time":
                    return new SummonByTimeEffectView(effect, characterView);
                case "necro_passive_summon":
                    return new NecroPassiveSummonEffectView(effect, characterView);
                case "hit_shock":
                    return new HitShockEffectView(effect, characterView);
                case "elixir_regeneration":
                    return new ElixirRegenerationEffectView(effect, characterView);
                case "destroy_ammo":
                    return new DestroyAmmoEffectView(effect, characterView);
                case "shadow_walk":
                    return new ShadowWalkEffectView(effect, characterView);
            }
            // Types with a logic class but no view reach this line and return null. Examples are
            // free_action, modify_speed, resist, explosion, elixir_dot and every fake type.
            return null;
        }

        /// <summary>
        /// All seven arguments are forwarded in the same order to every constructor. Because type
        /// is passed too, classes shared by several strings, such as DamageOverTimeEffect and
        /// FakeEffect, receive the string that selected them.
        /// </summary>
        public static EffectBase Build(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) {
            // Matching is exact and case-sensitive; a null type matches no case and reaches the
            // throw at the end.
            switch(type) {
                case "surface_walk":
                    return new SurfaceWalkEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // free_action, modify_speed, resist, stun_resist and area_ammo_slow have no view
                // case, so asking the other overload for their view yields null.
                case "free_action":
                    return new FreeActionEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "modify_speed":
                    return new ModifySpeedEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "decrease_speed_aura":
                    return new DecreaseSpeedAuraEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // The three damage-over-time types build the same class and differ here only in
                // the type string it receives.
                case "dot_cold":
                    return new DamageOverTimeEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "dot_acid":
                    return new DamageOverTimeEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "dot_fire":
                    return new DamageOverTimeEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "fat_stoneskin":
                    return new FatStoneskinEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // resist builds ResistDamageEffect and stun_resist builds StunResistEffect, two
                // distinct classes.
                case "resist":
                    return new ResistDamageEffect(target, caster, type, addType, additionParams,
                        inflictionType, tickTime);
                case "impulse":
                    return new ImpulseEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "stun":
                    return new StunEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "stun_resist":
                    return new StunResistEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "area_ammo_slow":
                    return new AreaAmmoSlowEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "fast_dash":
                    return new FastDashEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "knight_shield":
                    return new KnightShieldEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // Eight fake types build one FakeEffect. Nothing else in this switch tells them
                // apart, so each keeps its identity only through the type string it is given.
                case "fast_fake_speedup":
                case "fast_fake_modify_distance":
                case "fast_fake_modify_damage":
                case "fake_acid_modify_appearance":
                case "fake_frost_modify_appearance":
                case "fake_fire_modify_appearance":
                case "berserk_fake":
                case "fake_passive_effect_stun":
                    return new FakeEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "change_faction_and_ai":
                    return new ChangeFactionAndAIEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "invisibility":
                    return new InvisibilityEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // Each modify_ string builds its own class. ModifyFireRateEffect,
                // ModifyFireRateMeleeEffect, ModifyFireRateRangeSingleEffect and
                // ModifyQueueFireRateEffect are four separate classes, and none of these types has
                // a view.
                case "modify_base_damage":
                    return new ModifyBaseDamageEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "modify_hit_dice":
                    return new ModifyHitDiceEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "modify_accuracy":
                    return new ModifyAccuracyEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "modify_fire_rate":
                    return new ModifyFireRateEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "modify_fire_rate_melee":
                    return new ModifyFireRateMeleeEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "modify_fire_rate_range_single":
                    return new ModifyFireRateRangeSingleEffect(target, caster, type,
                        addType, additionParams, inflictionType, tickTime);
                case "modify_queue_fire_rate":
                    return new ModifyQueueFireRateEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // perk_increase_ammo_capacity, perk_capacity_mask and perk_capacity_weapon map to
                // three separate classes.
                case "perk_increase_ammo_capacity":
                    return new PerkIncreaseAmmoCapacityEffect(target, caster, type,
                        addType, additionParams, inflictionType, tickTime);
                case "perk_regeneration":
                    return new PerkRegenerationEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_ammo_back_after_kill":
                    return new PerkAmmoBackAfterKillEffect(target, caster, type,
                        addType, additionParams, inflictionType, tickTime);
                case "perk_capacity_mask":
                    return new PerkCapacityMaskEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_capacity_weapon":
                    return new PerkCapacityWeaponEffect(target, caster, type,
                        addType, additionParams, inflictionType, tickTime);
                // "perk_decrease_enemy_health" builds PerkDecreaseEnemyGenerationHealthEffect.
                case "perk_decrease_enemy_health":
                    return new PerkDecreaseEnemyGenerationHealthEffect(target, caster,
                        type, addType, additionParams, inflictionType, tickTime);
                case "perk_safe_death":
                    return new PerkSafeDeathEffect(target, caster, type, addType, additionParams,
                        inflictionType, tickTime);
                // "perk_lucky_chest" and "perk_lucky_mask" build the Addition classes.
                // "perk_lucky", further down, is a separate case with its own class.
                case "perk_lucky_chest":
                    return new PerkAdditionChestEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_lucky_mask":
                    return new PerkAdditionMaskEffect(target, caster, type, addType, additionParams,
                        inflictionType, tickTime);
                case "perk_modify_mana_limit":
                    return new PerkModifyManaLimitEffect(target, caster, type, addType, additionParams,
                        inflictionType, tickTime);
                // "perk_fast_metabolism" builds PerkModifyHealthPotionEffect. Likewise,
                // "perk_supply" builds PerkModifyBoxAmmoEffect, "perk_jet_thrust" builds
                // PerkModifyAmmoSpeedEffect and "perk_cooling" builds PerkColdWeaponEffect.
                case "perk_fast_metabolism":
                    return new PerkModifyHealthPotionEffect(target, caster, type,
                        addType, additionParams, inflictionType, tickTime);
                case "perk_ambulance":
                    return new PerkAmbulanceEffect(target, caster, type, addType, additionParams,
                        inflictionType, tickTime);
                case "perk_supply":
                    return new PerkModifyBoxAmmoEffect(target, caster, type, addType, additionParams,
                        inflictionType, tickTime);
                case "perk_jet_thrust":
                    return new PerkModifyAmmoSpeedEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_cooling":
                    return new PerkColdWeaponEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // "perk_perk_selection" builds PerkAdditionPerkSelect, whose name lacks the Effect
                // suffix the other classes share.
                case "perk_perk_selection":
                    return new PerkAdditionPerkSelect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_little_patience":
                    return new PerkLittlePatienceEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // Each friend-adding perk has its own class here and its own view class in the
                // other overload.
                case "perk_add_friend1":
                    return new PerkAddFriend1Effect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_add_friend2":
                    return new PerkAddFriend2Effect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_add_friend3":
                    return new PerkAddFriend3Effect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_add_friend_spiders":
                    return new PerkAddFriendSpidersEffect(target, caster, type,
                        addType, additionParams, inflictionType, tickTime);
                // "explosion" builds an ExplosionEffect on the target character. It is a different
                // class from the RadialExplosion and SummonExplosion that ExplosionFactory makes,
                // and it has no view case.
                case "explosion":
                    return new ExplosionEffect(target, caster, type, addType, additionParams, inflictionType, tickTime);
                case "ninja_spirit":
                    return new NinjaSpiritEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "get_over_here":
                    return new GetOverHereEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "samurai_whirlwind":
                    return new SamuraiWhirlwindEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "apply_effect_aura":
                    return new ApplyEffectAuraEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // "mana_boss_service" builds AddManaBossHitEffect, matching the view case of the
                // same string.
                case "mana_boss_service":
                    return new AddManaBossHitEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "summon_by_time":
                    return new SummonByTimeEffect(target, caster, type, addType, additionParams,
                        inflictionType, tickTime);
                case "necro_passive_summon":
                    return new NecroPassiveSummonEffect(target, caster, type,
                        addType, additionParams, inflictionType, tickTime);
                case "hit_shock":
                    return new HitShockEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // elixir_dot has no view case, while elixir_regeneration below has one.
                case "elixir_dot":
                    return new ElixirDotEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "elixir_regeneration":
                    return new ElixirRegenerationEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                // Of the last three perks only perk_lightning has a view. Case order has no effect
                // because each string appears once.
                case "perk_lightning":
                    return new PerkLightningEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_more_rage":
                    return new PerkMoreRageEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "perk_lucky":
                    return new PerkLuckyEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "destroy_ammo":
                    return new DestroyAmmoEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
                case "shadow_walk":
                    return new ShadowWalkEffect(target, caster, type, addType,
                        additionParams, inflictionType, tickTime);
            }

            // Every unmatched type throws here, unlike the view overload's null. A null type gives
            // the message "Unknow type: " with nothing after it.
            throw new System.Exception("Unknow type: " + type);
        }
    }
}

/*
 * Turns a skill record into the concrete skill object for a character, choosing the class only by
 * the string id in the data. Build is a single switch in which several ids share one class:
 * champion and regular variants, and skills of different characters, run the same code and differ
 * only through the SkillData values passed along. The character and the data go unchanged to the
 * chosen constructor. An id with no case throws, so every skill id used in data needs a matching
 * case here.
 */
using System;
using Assets.game.character.model;
using Assets.game.description.skills;
using Assets.game.skills;
using Assets.game.skills.berserk;
using Assets.game.skills.samurai;
using Assets.game.skills.bomber;
using Assets.game.skills.fast;
using Assets.game.skills.fat;
using Assets.game.skills.heck;
using Assets.game.skills.knight;
using Assets.game.skills.ninja;
using Assets.game.skills.beholder;
using Assets.game.skills.psi;
using Assets.game.skills.robot;
using Assets.game.skills.spiderGirl;
using Assets.game.skills.summon;
using Assets.game.skills.swat;
using Assets.game.skills.weapon;

namespace Assets.game.factory
{
    public static class SkillFactory
    {

        /// <summary>
        /// Reads skillData.id, so skillData must not be null; character is not checked here and
        /// goes straight into the constructor. Matching is exact and case-sensitive, so "Fast_Dash"
        /// or an id with a trailing space falls through to the throw.
        /// </summary>
        public static SkillBase Build(SubCharacter character, SkillData skillData)
        {
            switch (skillData.id)
            {
                // Five dash ids, some belonging to other characters, all build FastDashSkill; any
                // difference between them has to come from their SkillData.
                case "fast_dash":
                case "champion_fast_dash":
                case "champion_heak_dash":
                case "heak_dash":
                case "girl_dash":
                    return new FastDashSkill(character, skillData);
                // fat_weapon and fast_weapon have their own classes, while champion_fat_weapon and
                // champion_fast_weapon below fall into the shared WeaponSkill group.
                case "fat_weapon":
                    return new FatWeaponSkill(character, skillData);
                case "fast_weapon":
                    return new FastWeaponSkill(character, skillData);
                // The largest group: seventeen ids, from several characters, all build the generic
                // WeaponSkill.
                case "champion_fast_weapon":
                case "champion_fat_weapon":
                case "champion_poison_weapon":
                case "champion_heck_fire_weapon":
                case "champion_heck_ice_weapon":
                case "heck_fire_weapon":
                case "heck_ice_weapon":
                case "heck_weapon":
                case "psychic_weapon":
                case "swat_weapon":
                case "knight_weapon":
                case "poison_weapon":
                case "clown_weapon_change":
                case "ninja_weapon":
                case "beholder_weapon":
                case "necro_poison_gun":
                case "samurai_weapon":
                    return new WeaponSkill(character, skillData);
                // The champion and regular speed skills share HeckIncreaseSpeedSkill.
                case "champion_heck_increase_speed":
                case "heck_increase_speed":
                    return new HeckIncreaseSpeedSkill(character, skillData);
                case "ninja_spirit":
                case "necro_spirit":
                    return new NinjaSpiritSkill(character, skillData);
                case "champion_fat_stoneskin":
                case "fat_stoneskin":
                case "spider_girl_stoneskin":
                    return new FatStoneskinSkill(character, skillData);
                case "swat_shield":
                    return new SwatShieldSkill(character, skillData);
                // Five summon ids build the general SummonSkill; ghouls and spiders have their own
                // summon classes below.
                case "champion_clown_manequin":
                case "champion_robot_turrel":
                case "clown_manequin":
                case "robot_turrel":
                case "organic_turel":
                    return new SummonSkill(character, skillData);			
                case "champion_summon_ghoul":
                case "summon_ghoul":
                case "summon_necro":
                    return new SummonGhoulSkill(character, skillData);
                case "summon_spiders":
                    return new SummonSpiderSkill(character, skillData);
                // explode_spiders is a separate id with its own class, not a variant of
                // summon_spiders.
                case "explode_spiders":
                    return new ExplodeSpidersSkill(character, skillData);
                case "robot_eat_weapon":
                    return new RobotEatWeaponSkill(character, skillData);
                case "bomber_explode":
                    return new BomberBombExplodeSkill(character, skillData);
                case "bomber_bomb":
                    return new BomberBombSkill(character, skillData);
                case "knight_shield":
                    return new KnightShieldSkill(character, skillData);
                case "champion_berserk_rage":
                case "berserk_rage":
                    return new BerserkRageSkill(character, skillData);
                case "champion_berserk_whirlwind":
                case "berserk_whirlwind":
                    return new BerserkWhirlwindSkill(character, skillData);
                case "beholder_area_slow":
                    return new BeholderSlowAreaSkill(character, skillData);
                case "samurai_whirlwind":
                    return new SamuraiWhirlwindSkill(character, skillData);
                case "destroy_ammo":
                    return new DestroyAmmoSkill(character, skillData);
                    
            }
            // Reached only when no case returned. The message carries the offending id, and
            // callers never receive a null skill.
            throw new Exception("SkillFactory::Build Unknow id: " + skillData.id);
        }
    }
}

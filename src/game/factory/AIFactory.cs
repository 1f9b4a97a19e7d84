/*
 * Picks the AI controller that drives a character from the "type" string of its controller data
 * node. The one-argument Build reads that node from the character's sub character data and hands
 * it, with its type, to the three-argument Build. That overload maps each known type string to one
 * controller class and gives it the character and the same node. A null or unrecognised type
 * yields an AIEmpty controller rather than an exception.
 */
using Assets.game.character.controller.ai.enemy.boss1;
using Assets.game.character.controller.ai.enemy.boss2;
using Assets.game.character.controller.ai.enemy.boss3;
using Assets.game.character.controller.ai.enemy.champions.fast;
using Assets.game.character.controller.ai.enemy.champions.fat;
using Assets.game.character.controller.ai.enemy.champions.robot;
using Assets.game.character.controller.ai.enemy.moveAndHit;
using Assets.game.character.controller.ai.enemy.moveAndShot;
using Assets.game.character.controller.ai.enemy.moveStopShot;
using Assets.game.character.controller.ai.enemy.moveStopShotAnimation;
using Assets.game.character.controller.ai.enemy.passiveSummoner;
using Assets.game.character.controller.ai.enemy.radialMage;
using Assets.game.character.controller.ai.enemy.trap;
using Assets.game.character.controller.ai.ally.clownMannequin;
using Assets.game.character.controller.ai.ally.moveAndHit;
using Assets.game.character.controller.ai.ally.moveAndHitMeleeWeapon;
using Assets.game.character.controller.ai.ally.moveAndShot;
using TalteRel.common;

namespace Assets.game.factory {
    public static class AIFactory {
        public static Assets.game.character.controller._base.CharacterControllerBase Build(
            Assets.game.character.CharacterView character) {
            // Convenience entry point: the controller node and its type both come from the
            // character itself, with string.Empty given to GetString as the fallback for the type.
            RawNode controller = character.subCharacterView.characterData.controller;
            return Build(character, controller.GetString("type",
                string.Empty), character.subCharacterView.characterData.controller);
        }

        public static Assets.game.character.controller._base.CharacterControllerBase Build(
            Assets.game.character.CharacterView character, string type, RawNode node) {
            // A null type skips the switch and reaches the AIEmpty fallback, so direct callers of
            // this overload may pass null.
            if(type != null) {
                // Matching is exact and case-sensitive. Several strings do not echo their class
                // names: "ai_boss3" builds AIFinalBossController and "ai_succubus_rokurokubi"
                // builds AIBossSuccubusController. "ai_move_and_shot" builds the stop-and-shoot
                // controller, while "ai_shot_while_run" builds AIMoveAndShotController.
                switch(type) {
                    case "ai_boss2":
                        return new AIBoss2Controller(character, node);
                    case "ai_boss3":
                        return new AIFinalBossController(character, node);
                    case "ai_passive_summoner":
                        return new AIPassiveSummonerController(character, node);
                    case "ai_trap_shot":
                        return new AITrapController(character, node);
                    case "ai_shooting_ally":
                        return new AIMoveAndShotAllyController(character, node);
                    case "ai_melee_ally":
                        return new AIMoveAndHitAllyController(character, node);
                    case "ai_melee_ally_weapon":
                        return new AIMoveAndHitMeleeWeaponAllyController(character, node);
                    case "ai_move_and_shot":
                        return new AIMoveStopShotController(character, node);
                    case "ai_move_and_shot_animation":
                        return new AIMoveStopShotAnimationController(character, node);
                    case "ai_shot_while_run":
                        return new AIMoveAndShotController(character, node);
                    case "ai_melee_while_run":
                        return new AIMoveAndHitController(character, node);
                    case "ai_manequin":
                        return new AIClownMannequinController(character, node);
                    case "ai_succubus_rokurokubi":
                        return new AIBossSuccubusController(character, node);
                    case "ai_radial_mage":
                        return new AIRadialMageController(character, node);
                    case "ai_champion_fast":
                        return new AIChampionFastController(character, node);
                    case "ai_champion_fat":
                        return new AIChampionFatController(character, node);
                    case "ai_champion_robot":
                        return new AIChampionRobotController(character, node);
                }
            }

            // Reached for null or unmatched types. Unlike every controller above, AIEmpty is given
            // only the character and not the node.
            return new Assets.game.character.controller.ai.AIEmpty(character);
        }
    }
}

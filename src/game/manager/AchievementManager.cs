/*
 * Keeps the game's achievement objects in one list, restores each one's saved state from
 * PlayerPrefs when Init builds them, and writes that state back whenever an UPDATE_ACHIEVEMENT
 * event carries an achievement. Saving is split across threads: Serialize runs in the event
 * handler, the JSON conversion runs on the executor, and the PlayerPrefs write is queued through
 * SyncHelper onto the UPDATE loop. A COMPLETE_ACHIEVEMENT event removes the achievement from the
 * list, and the loops also skip any entry whose completed flag is set. Init comes first, then the
 * Attach variants, Check and Detach during play, and UnInit last, which detaches the events, drops
 * what remains and stops the executor.
 */
using System.Collections.Generic;
using fastJSON;
using Assets.game.achievement;
using Assets.game.achievement._base;
using TalteRel.common;
using TalteRel.common.thread;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.manager {
    public static class AchievementManager {
        /// <summary>
        /// Shared list read by every loop below; it shrinks as achievements complete and is emptied
        /// by UnInit.
        /// </summary>
        public static List<AchievementBase> achievements = new List<AchievementBase>();

        /// <summary>
        /// Reads one achievement's stored state from the key ACHIEVEMENT_ plus its id, the same key
        /// OnAchievementUpdate writes. A missing key yields the literal {}, so a never-saved
        /// achievement starts from an empty JSON object.
        /// </summary>
        static RawNode GetNode(string id) {
            var store = PlayerPrefs.GetString("ACHIEVEMENT_" + id, "{}");

            return new RawNode(JSON.Instance.Parse(store));
        }
        
        /// <summary>
        /// One executor shared by all update events; it is created with the class, UnInit shuts it
        /// down, and Init does not create a new one.
        /// </summary>
        private static IExecutor executor = new SingleThreadExecutor(System.Threading.ThreadPriority.Normal);

        /// <summary>
        /// Hooks the two events before filling the list. It only appends, so it expects an empty
        /// list as left by UnInit; running it twice without UnInit would hold each achievement
        /// twice.
        /// </summary>
        public static void Init() {
            GEvent.Attach(GEventCaterories.UPDATE_ACHIEVEMENT, OnAchievementUpdate);
            GEvent.Attach(GEventCaterories.COMPLETE_ACHIEVEMENT, OnAchievementComplete);
            
            // Each entry gets its saved node from GetNode and the same id, so the save key and the
            // id kept by the achievement match. The other arguments are per-type settings, such as
            // the enemy id or the limits 20, 25 and 50 given to KillEnemyByTimeAchievement below.
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_NO_SAVES), "boss3", "no_saves", AchievementID.ELIXIR_NO_SAVES));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_ADD_SAVES_1), "boss3", "add_saves_1", AchievementID.ELIXIR_ADD_SAVES_1));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_ADD_SAVES_2), "boss3", "add_saves_2", AchievementID.ELIXIR_ADD_SAVES_2));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_ADD_SAVES_3), "boss3", "add_saves_3", AchievementID.ELIXIR_ADD_SAVES_3));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_ROOM_COUNT_3), "boss3", "room_count_3", AchievementID.ELIXIR_ROOM_COUNT_3));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_NO_PERKS), "boss3", "no_perks", AchievementID.ELIXIR_NO_PERKS));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.PASS_GAME_ONLY_GIRL_0), "boss3", "no_masks", AchievementID.PASS_GAME_ONLY_GIRL_0));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_NO_BONUSES), "boss3", "no_bonuses", AchievementID.ELIXIR_NO_BONUSES));
            achievements.Add(new PassGameElixirOnlyMaskAchievement(GetNode(AchievementID.ELIXIR_ONLY_MASK), "boss3", AchievementID.ELIXIR_ONLY_MASK));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_CHAMPIONS), "boss3", "champions", AchievementID.ELIXIR_CHAMPIONS));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_BLEEDING), "boss3", "bleeding", AchievementID.ELIXIR_BLEEDING));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_ASCETIC), "boss3", "ascetic", AchievementID.ELIXIR_ASCETIC));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_FAT_ENEMY), "boss3", "fat_enemy", AchievementID.ELIXIR_FAT_ENEMY));
            achievements.Add(new PassGameWithElixirAchievement(GetNode(AchievementID.ELIXIR_STRONG_ENEMY), "boss3", "strong_enemy", AchievementID.ELIXIR_STRONG_ENEMY));
            achievements.Add(new CharacterEquipWeaponAchievement(GetNode(AchievementID.SWAT_EQUIP_WEAPON), "swat", "club", AchievementID.SWAT_EQUIP_WEAPON));
            achievements.Add(new CharacterEquipWeaponAchievement(GetNode(AchievementID.NINJA_EQUIP_WEAPON), "ninja", "suriken", AchievementID.NINJA_EQUIP_WEAPON));
            achievements.Add(new DeathByDamageTypeAchievement(GetNode(AchievementID.FIRE_HECK_DEATH), "heckFire", "fire", AchievementID.FIRE_HECK_DEATH));
            achievements.Add(new DeathByDamageTypeAchievement(GetNode(AchievementID.FROST_HECK_DEATH), "heckIce", "cold", AchievementID.FROST_HECK_DEATH));
            achievements.Add(new KIllEnemyWithoutInjuryAchievement(GetNode(AchievementID.KILL_SUCCUBUS_WITHOUT_INJURY), "sukub_rokurokubi", AchievementID.KILL_SUCCUBUS_WITHOUT_INJURY));
            achievements.Add(new KIllEnemyWithoutInjuryAchievement(GetNode(AchievementID.KILL_BOSS2_WITHOUT_INJURY), "boss2", AchievementID.KILL_BOSS2_WITHOUT_INJURY));
            achievements.Add(new KIllEnemyWithoutInjuryAchievement(GetNode(AchievementID.KILL_BOSS3_WITHOUT_INJURY), "boss3", AchievementID.KILL_BOSS3_WITHOUT_INJURY));
            achievements.Add(new KillEnemyAchievement(GetNode(AchievementID.KILL_SUCCUBUS), "sukub_rokurokubi", AchievementID.KILL_SUCCUBUS));
            achievements.Add(new KillEnemyAchievement(GetNode(AchievementID.KILL_BOSS2), "boss2", AchievementID.KILL_BOSS2));
            achievements.Add(new KillEnemyAchievement(GetNode(AchievementID.KILL_BOSS3), "boss3", AchievementID.KILL_BOSS3));
            achievements.Add(new KillEnemyByTimeAchievement(GetNode(AchievementID.KILL_SUCCUBUS_BY_TIME), 20f, "sukub_rokurokubi", AchievementID.KILL_SUCCUBUS_BY_TIME));
            achievements.Add(new KillEnemyByTimeAchievement(GetNode(AchievementID.KILL_BOSS2_BY_TIME), 25f, "boss2", AchievementID.KILL_BOSS2_BY_TIME));
            achievements.Add(new KillEnemyByTimeAchievement(GetNode(AchievementID.KILL_BOSS3_BY_TIME), 50f, "boss3", AchievementID.KILL_BOSS3_BY_TIME));
            achievements.Add(new OpenEndingAchievement(GetNode(AchievementID.OPEN_FIRST_ENDING), 0, AchievementID.OPEN_FIRST_ENDING));
            achievements.Add(new OpenEndingAchievement(GetNode(AchievementID.OPEN_SECOND_ENDING), 1, AchievementID.OPEN_SECOND_ENDING));
            achievements.Add(new OpenEndingAchievement(GetNode(AchievementID.OPEN_THIRD_ENDING), 2, AchievementID.OPEN_THIRD_ENDING));
            achievements.Add(new PassLevelWithoutInjuryAchievement(GetNode(AchievementID.PASS_LEVEL_WITHOUT_INJURY), AchievementID.PASS_LEVEL_WITHOUT_INJURY));
            achievements.Add(new StayAliveAchievement(GetNode(AchievementID.STAY_ALIVE), AchievementID.STAY_ALIVE));
            achievements.Add(new ReflectKnightAchievement(GetNode(AchievementID.KNIGHT_REFLECT), AchievementID.KNIGHT_REFLECT));
            achievements.Add(new RobotEatPistolAchievement(GetNode(AchievementID.ROBOT_EAT_PISTOL), AchievementID.ROBOT_EAT_PISTOL));
            achievements.Add(new KillEnemiesByWeaponAchievement(GetNode(AchievementID.KILL_ENEMIES_BY_WEAPON), "chainsaw", 66, AchievementID.KILL_ENEMIES_BY_WEAPON));
            achievements.Add(new PassGameWithoutMaskLoseAchievement(GetNode(AchievementID.PASS_GAME_WITHOUT_MASK_LOSE_0), 0, 0, "boss3", AchievementID.PASS_GAME_WITHOUT_MASK_LOSE_0));
            achievements.Add(new PassGameWithoutMaskLoseAchievement(GetNode(AchievementID.PASS_GAME_WITHOUT_MASK_LOSE_1), 1, 0, "boss3", AchievementID.PASS_GAME_WITHOUT_MASK_LOSE_1));
            achievements.Add(new PassGameWithoutMaskLoseAchievement(GetNode(AchievementID.PASS_GAME_WITHOUT_MASK_LOSE_2), 2, 0, "boss3", AchievementID.PASS_GAME_WITHOUT_MASK_LOSE_2));
            achievements.Add(new PassGameForTimeAchievement(GetNode(AchievementID.PASS_GAME_FOR_TIME_0), 0, 0, 1800, "boss3", AchievementID.PASS_GAME_FOR_TIME_0));
            achievements.Add(new PassGameForTimeAchievement(GetNode(AchievementID.PASS_GAME_FOR_TIME_1), 1, 0, 1800, "boss3", AchievementID.PASS_GAME_FOR_TIME_1));
            achievements.Add(new PassGameForTimeAchievement(GetNode(AchievementID.PASS_GAME_FOR_TIME_2), 2, 0, 1800, "boss3", AchievementID.PASS_GAME_FOR_TIME_2));
            achievements.Add(new LoseMaskButNotDiedAchievement(GetNode(AchievementID.LOSE_MASK_BUT_NOT_DIED), 10, AchievementID.LOSE_MASK_BUT_NOT_DIED));
            achievements.Add(new DestroyDecorAchievement(GetNode(AchievementID.DESTROY_DECOR), 6666, AchievementID.DESTROY_DECOR));
            achievements.Add(new CollectAllWeaponsAchievement(GetNode(AchievementID.COLLECT_ALL_WEAPONS), AchievementID.COLLECT_ALL_WEAPONS));
            achievements.Add(new CollectAllMasksAchievement(GetNode(AchievementID.COLLECT_ALL_MASKS), AchievementID.COLLECT_ALL_MASKS));
            achievements.Add(new KIllChampionWithoutInjuryAchievement(GetNode(AchievementID.KILL_CHAMPION_WITHOUT_INJURY), AchievementID.KILL_CHAMPION_WITHOUT_INJURY));
            achievements.Add(new KillAllChampionTypesAchievement(GetNode(AchievementID.KILL_ALL_CHAMPION_TYPES), AchievementID.KILL_ALL_CHAMPION_TYPES));
            achievements.Add(new AbsorbFatDamageAchievement(GetNode(AchievementID.ABSORB_FAT), 66, AchievementID.ABSORB_FAT));

        }

        /// <summary>
        /// After removal, Check, Attach, Detach and AttachGlobal no longer reach this achievement,
        /// and UnInit will not Drop it. The cast throws if the event payload is not an
        /// AchievementBase.
        /// </summary>
        private static void OnAchievementComplete(object obj) {
            var achievement = (AchievementBase) obj;
            
            achievements.Remove(achievement);
        }

        private static void OnAchievementUpdate(object obj) {
            var achievement = (AchievementBase) obj;

            // Serialize runs here, on the thread that raised the event, so the state is captured
            // at event time and only the conversion to text happens later.
            var graph = achievement.Serialize();

            executor.Execute(() => {

                var json = JSON.Instance.ToJSON(graph);

                // The PlayerPrefs write is posted to the UPDATE loop through SyncHelper instead of
                // running on the executor thread; the key matches the one GetNode reads.
                SyncHelper.Add(() => {
                    PlayerPrefs.SetString("ACHIEVEMENT_" + achievement.achievementId, json);
                }, Loops.UPDATE);
            });
            
            
        }
        
        /// <summary>
        /// Attaches only global achievements that are not completed. Attach and Detach skip global
        /// ones, so these stay attached across those calls.
        /// </summary>
        public static void AttachGlobal() {
            foreach (var simpleAchievement in achievements) {
                if(simpleAchievement.global && !simpleAchievement.completed) simpleAchievement.Attach();
            }
        }

        public static void Check() {
            // Iterates a copy so the list may change while achievements are checked, for example
            // when OnAchievementComplete removes one, without breaking the enumeration.
            var cloned = new List<AchievementBase>(achievements);

            foreach (var simpleAchievement in cloned) {
                if (!simpleAchievement.completed) simpleAchievement.Check();
            }
        }
        
        /// <summary>
        /// Counterpart of Detach: both act on the same subset, non-global and not completed, so a
        /// pair of calls attaches and then detaches the same achievements unless one completes in
        /// between.
        /// </summary>
        public static void Attach() {
            foreach (var simpleAchievement in achievements) {
                if (simpleAchievement.completed || simpleAchievement.global) continue;
                simpleAchievement.Attach();
            }
        }
        
        public static void Detach() {
            foreach (var simpleAchievement in achievements) {
                if (simpleAchievement.global || simpleAchievement.completed) continue;
                simpleAchievement.Detach();
            }
        }
        
        /// <summary>
        /// Events are detached before the achievements are dropped, so neither handler runs again
        /// for this manager; on the shared executor, Join is called before Shutdown.
        /// </summary>
        public static void UnInit() {
            GEvent.Detach(GEventCaterories.UPDATE_ACHIEVEMENT, OnAchievementUpdate);
            GEvent.Detach(GEventCaterories.COMPLETE_ACHIEVEMENT, OnAchievementComplete);

            foreach (var achievement in achievements) {
                achievement.Drop();
            }

            achievements.Clear();

            executor.Join();
            executor.Shutdown();
        }
    }
}

/*
 * Event category keys, each assigned from its own GEvent.GetUniqueCategory call when the class is
 * first used. The strings have no meaning of their own; code elsewhere passes them to GEvent to
 * tag what is being raised or listened for, grouped here by topic: souls, skill pre-use, minimap
 * markers, subcharacters, portals, controls, achievements, health and ammo, and restarting the
 * game.
 */
using TalteRel.unityEngine;

namespace Assets.game {
    /// <summary>
    /// Static field initializers run in textual order, so GetUniqueCategory is called once per
    /// field, top to bottom. Moving a field changes the order of those calls.
    /// </summary>
    public static class GEventCaterories {
        public static string SOULS_CHANGE = GEvent.GetUniqueCategory();



        /// <summary>
        /// These two categories come as a pair: one for turning the skill pre-use state on and one
        /// for turning it off.
        /// </summary>
        public static string SKILL_PREUSE_ON = GEvent.GetUniqueCategory();
        public static string SKILL_PREUSE_OFF = GEvent.GetUniqueCategory();
        
        public static string SHOW_MINI_MAP = GEvent.GetUniqueCategory();
        
        public static string ADD_SUBCHARACTER = GEvent.GetUniqueCategory();
        public static string REMOVE_SUBCHARACTER = GEvent.GetUniqueCategory();

        /// <summary>
        /// Portal and champion point categories follow, together with the categories for entering a
        /// normal portal and the hub portal.
        /// </summary>
        public static string SPAWN_PORTAL = GEvent.GetUniqueCategory();
        public static string SET_PORTAL_POINT = GEvent.GetUniqueCategory();
        public static string SET_CHAMPION_POINT = GEvent.GetUniqueCategory();
        public static string ENTER_PORTAL = GEvent.GetUniqueCategory();
        public static string ENTER_HUB_PORTAL = GEvent.GetUniqueCategory();


        /// <summary>
        /// Each minimap object kind (pedestal, floor object, chest) gets separate add and remove
        /// categories.
        /// </summary>
        public static string ADD_PEDESTAL_MINIMAP = GEvent.GetUniqueCategory();
        public static string REMOVE_PEDESTAL_MINIMAP = GEvent.GetUniqueCategory();

        public static string ADD_FLOOROBJ_MINIMAP = GEvent.GetUniqueCategory();
        public static string REMOVE_FLOOROBJ_MINIMAP = GEvent.GetUniqueCategory();

        public static string ADD_CHEST_MINIMAP = GEvent.GetUniqueCategory();
        public static string REMOVE_CHEST_MINIMAP = GEvent.GetUniqueCategory();

        public static string SHOW_E = GEvent.GetUniqueCategory();
        public static string SHOW_E1 = GEvent.GetUniqueCategory();

        public static string ENTER_IN_ROOM = GEvent.GetUniqueCategory();
        public static string USE_JOYSTICK = GEvent.GetUniqueCategory();

        public static string CURRENT_CONTROL = GEvent.GetUniqueCategory();
        public static string UPDATE_CUSTOM_CONTROLS_TEXT = GEvent.GetUniqueCategory();


        public static string SPAWN_CHAMPION = GEvent.GetUniqueCategory();
        public static string DROP_SOME_EFFECTS = GEvent.GetUniqueCategory();

        public static string UPDATE_ACHIEVEMENT = GEvent.GetUniqueCategory();
        public static string COMPLETE_ACHIEVEMENT = GEvent.GetUniqueCategory();

        public static string DESTROY_DECOR = GEvent.GetUniqueCategory();

        public static string FAT_STONE_SKIN_APPLY = GEvent.GetUniqueCategory();
        public static string FAT_STONE_SKIN_CANCEL = GEvent.GetUniqueCategory();

        public static string END_CURRENT_SPEECH = GEvent.GetUniqueCategory();
        public static string REPAINT_HEALH_BAR = GEvent.GetUniqueCategory();


        public static string REPLENISH_LIFE = GEvent.GetUniqueCategory();
        public static string REPLENISH_AMMO = GEvent.GetUniqueCategory();

        public static string RESTART_GAME = GEvent.GetUniqueCategory();
    }
}

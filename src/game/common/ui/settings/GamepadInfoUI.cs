/*
 * Shows a gamepad button reference panel under a given parent and tells its owner when it should
 * close. Create builds the element map, starts a per-frame update, subscribes to joystick on/off
 * events and fills every label from the current locale. Closing always goes through the exit
 * callback: Escape or the joystick cancel control in OnUpdate, or a USE_JOYSTICK event reporting
 * the gamepad was turned off, invokes it and then clears it. The panel never drops itself; its
 * owner does that in response to exit.
 */
using Assets.game.common.locale;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.common.ui.settings
{
    class GamepadInfoUI : GUIBehaviour
    {
        /// <summary>
        /// Cleared right after it fires, so a second Escape press or event does nothing until the
        /// owner assigns it again.
        /// </summary>
        public System.Action exit;

        public GamepadInfoUI(RectTransform parent) : base("prefab/ui/GamepadInfo", parent)
        {

        }

        public override void Create()
        {
            base.Create();
            // Must run before OnChangeLocale at the end of Create, because every label is looked
            // up by its "_" element name.
            CreateElementsMap("_");

            LoopOn(Loops.UPDATE, OnUpdate);
            Play();

            // joystick
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);

            // Called once directly so the labels are filled on creation, not only on a later
            // language change.
            OnChangeLocale();
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<UnityEngine.UI.Text>("_RTtext").text = Locale.GetString("gamepad_RTtext");
            GetElementComponent<UnityEngine.UI.Text>("_RBtext").text = Locale.GetString("gamepad_RBtext");
            GetElementComponent<UnityEngine.UI.Text>("_Xtext").text = Locale.GetString("gamepad_Xtext");
            GetElementComponent<UnityEngine.UI.Text>("_Ytext").text = Locale.GetString("gamepad_Ytext");
            GetElementComponent<UnityEngine.UI.Text>("_Btext").text = Locale.GetString("gamepad_Btext");
            GetElementComponent<UnityEngine.UI.Text>("_Atext").text = Locale.GetString("gamepad_Atext");
            GetElementComponent<UnityEngine.UI.Text>("_Rtext").text = Locale.GetString("gamepad_Rtext");
            GetElementComponent<UnityEngine.UI.Text>("_STARTtext").text = Locale.GetString("gamepad_STARTtext");
            GetElementComponent<UnityEngine.UI.Text>("_LTtext").text = Locale.GetString("gamepad_LTtextt");
            GetElementComponent<UnityEngine.UI.Text>("_LBtext").text = Locale.GetString("gamepad_LBtext");
            GetElementComponent<UnityEngine.UI.Text>("_Ltext").text = Locale.GetString("gamepad_Ltext");
            GetElementComponent<UnityEngine.UI.Text>("_MENUtext").text = Locale.GetString("gamepad_MENUtext");
            base.OnChangeLocale();
        }

        void EnableJoystick(object obj)
        {
            // The USE_JOYSTICK payload is a boxed bool; any other payload type makes this cast
            // throw.
            var use = (bool)obj;

            // Only switching away from the gamepad closes the panel; a true value leaves it open.
            if (use == false)
            {
                exit?.Invoke();
                exit = null;
            } 
        }

        void OnUpdate()
        {
            // Polled every frame through the UPDATE loop registered in Create.
            if (InputManager.GetKeyDown(KeyCode.Escape) || InputManager.CheckJoystickControl("cancel", 1, 0.8f, 0.2f, 0.2f))
            {
                exit?.Invoke();
                exit = null;
            }
        }
    }
}

/*
 * Gameplay options panel: three toggles that write straight into GameSettings, and a language
 * selector that cycles through the locale table's keys and applies the choice at once. Create
 * wires the toggles and language arrows, starts a per-frame update, applies the current joystick
 * mode and subscribes to joystick-mode and current-control events. In joystick mode, pointer
 * raycasts on the controls are switched off, and the language changes with the horizontal stick
 * while "_Lang" is the control reported by CURRENT_CONTROL. Escape or the joystick cancel control
 * hands back through exit; Drop removes the button and toggle listeners before the base teardown.
 */
using Assets.game.common.locale;
using Assets.game.component.ui;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.game.common.ui.settings
{
    public class GameplaySettingsUI : GUIBehaviour
    {
        /// <summary>
        /// Position of the active language in languageList; NextLang and PrevLang wrap it at both
        /// ends.
        /// </summary>
        int currentLangIdx = 0;

        public System.Action exit = null;

        private MyToggle showDamage;
        private MyToggle shakeScreen;
        private MyToggle floatingCamera;
        private MyButton langBtn;
        private MyButton crosshairBtn;

        /// <summary>
        /// Set by OnSelectControl to mark which of "_Lang" or "_Crosshair" has focus; OnUpdate acts
        /// only on lang.
        /// </summary>
        private bool lang = false;
        private bool crosshair = false;
        private Button prevLang;
        private Button nextLang;

        /// <summary>
        /// Filled once in Create from Locale.languages.Keys, so cycling follows the order those
        /// keys enumerate.
        /// </summary>
        private readonly List<string> languageList = new List<string>();

        public GameplaySettingsUI(RectTransform parent) : base("prefab/ui/options/GameplaySettings", parent)
        {
            
        }

        /// <summary>
        /// With use true, every control's graphics and label texts stop receiving raycasts so the
        /// pointer can't press them, and focus goes to the shake toggle to give the gamepad a
        /// starting selection; false restores raycasts without changing selection.
        /// </summary>
        void EnableJoystick(object obj)
        {
            var use = (bool)obj;
            langBtn.targetGraphic.raycastTarget = !use;
            crosshairBtn.targetGraphic.raycastTarget = !use;
            showDamage.targetGraphic.raycastTarget = !use;
            showDamage.graphic.raycastTarget = !use;
            showDamage.targetText.GetComponent<UnityEngine.UI.Text>().raycastTarget = !use;
            shakeScreen.targetGraphic.raycastTarget = !use;
            shakeScreen.graphic.raycastTarget = !use;
            shakeScreen.targetText.GetComponent<UnityEngine.UI.Text>().raycastTarget = !use;
            floatingCamera.targetGraphic.raycastTarget = !use;
            floatingCamera.graphic.raycastTarget = !use;
            floatingCamera.targetText.GetComponent<UnityEngine.UI.Text>().raycastTarget = !use;

            if (use == true)
            {
                shakeScreen.Select();
            }
        }

        public override void Create()
        {    
            base.Create();
            CreateElementsMap("_");

            // The listener is attached before isOn is set, so with standard Toggle behaviour a
            // saved value that differs from the prefab's state fires the handler and writes the
            // same value back.
            showDamage = GetElementComponent<MyToggle>("_ShowDamageToggle");
            showDamage.onValueChanged.AddListener(OnShowDamage);
            showDamage.isOn = GameSettings.showDamage;

            shakeScreen = GetElementComponent<MyToggle>("_ShakeToggle");
            shakeScreen.onValueChanged.AddListener(OnShakeScreen);
            shakeScreen.isOn = GameSettings.shakeScreen;

            floatingCamera = GetElementComponent<MyToggle>("_FloatingCameraToggle");
            floatingCamera.onValueChanged.AddListener(OnFloatingCamera);
            floatingCamera.isOn = GameSettings.floatingCamera;

            langBtn = GetElementComponent<MyButton>("_Lang");
            crosshairBtn = GetElementComponent<MyButton>("_Crosshair");

            LoopOn(Loops.UPDATE, OnUpdate);
            Play();

            languageList.AddRange(Assets.game.common.locale.Locale.languages.Keys);
            // If the current code is not in the list, IndexOf gives -1; NextLang then moves to 0
            // and PrevLang goes to -2 and wraps to the last entry, so both still reach a valid
            // index.
            currentLangIdx = languageList.IndexOf(Locale.currentLanguageCode);
            // Shows the language's display name rather than its code.
            SetLang(Locale.currentLanguage.name);

            prevLang = GetElementComponent<Button>("_LangPrev");
            prevLang.onClick.AddListener(PrevLang);
            nextLang = GetElementComponent<Button>("_LangNext");
            nextLang.onClick.AddListener(NextLang);

            // joystick
            EnableJoystick(InputManager.useJoystick);
            // The direct call above sets the initial state; this subscription follows later mode
            // switches.
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);

            // select btn
            GEvent.Attach(GEventCaterories.CURRENT_CONTROL, OnSelectControl, this);
            // Fills the labels once on creation.
            OnChangeLocale();
        }

        void OnFloatingCamera(bool arg0)
        {
            GameSettings.floatingCamera = arg0;
            // Unlike the other two toggles, this one also broadcasts FLOATING_CAMERA with the new
            // value so listeners can react immediately.
            GEvent.Call("FLOATING_CAMERA", arg0);
        }

        void OnShakeScreen(bool state)
        {
            GameSettings.shakeScreen = state;
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<Text>("_FloatingCameraLabel").text = Locale.GetString("gameplay_floating_camera");
            GetElementComponent<Text>("_ShakeLabel").text = Locale.GetString("gameplay_shake_screen");
            GetElementComponent<Text>("_DamageLabel").text = Locale.GetString("gameplay_floating_damage");
            GetElementComponent<Text>("_Lang").text = Locale.GetString("gameplay_language");
            GetElementComponent<Text>("_Crosshair").text = Locale.GetString("gameplay_crosshair");

            base.OnChangeLocale();
        }

        void OnShowDamage(bool state)
        {
            GameSettings.showDamage = state;
        }

        void NextCrosshair()
        {
            
        }

        void PrevCrosshair()
        {
           
        }

        void SetLang(string langName)
        {
            GetElementComponent<Text>("_LangSelect").text = langName;
        }

        /// <summary>
        /// With three languages, index 2 becomes 3, equals Count and wraps to 0. The new code is
        /// applied to Locale, saved in GameSettings.locale, and the label is refreshed from
        /// Locale.currentLanguage.
        /// </summary>
        void NextLang()
        {
            currentLangIdx++;
            if(currentLangIdx == languageList.Count)
            {
                currentLangIdx = 0;
            }

            Assets.game.common.locale.Locale.SetLocale(languageList[currentLangIdx]);
            GameSettings.locale = languageList[currentLangIdx];
            SetLang(Locale.currentLanguage.name);
        }

        /// <summary>
        /// Mirror of NextLang: from index 0 it goes to -1 and wraps to Count - 1.
        /// </summary>
        void PrevLang()
        {
            currentLangIdx--;
            if (currentLangIdx < 0)
            {
                currentLangIdx = languageList.Count - 1;
            }

            Assets.game.common.locale.Locale.SetLocale(languageList[currentLangIdx]);
            GameSettings.locale = languageList[currentLangIdx];
            SetLang(Locale.currentLanguage.name);
        }

        void OnSelectControl(object obj)
        {
            // The payload is the newly selected GameObject; both flags are cleared first, so
            // focusing any other control stops stick-driven language changes.
            var thisObject = (GameObject)obj;

            lang = false;
            crosshair = false;

            if (thisObject.name == "_Lang")
            {
                lang = true;
            }

            if (thisObject.name == "_Crosshair")
            {
                crosshair = true;
            }
        }

        void OnUpdate()
        {
            // Returns early so no language change is processed in the frame the panel is leaving.
            if (InputManager.GetKeyDown(KeyCode.Escape) || InputManager.CheckJoystickControl("cancel", 1, 0.8f, 0.2f, 0.2f))
            {
                exit();
                exit = null;
                return;
            }

            if (lang)
            {
                // Right on the horizontal stick steps forward through the list, left steps back.
                if (InputManager.GetAxisPressDown("Joystick Horizontal", 0.8f, 0.2f))
                {
                    NextLang();
                }

                if (InputManager.GetAxisPressDown("Joystick Horizontal", -0.8f, -0.2f))
                {
                    PrevLang();
                }
            }
        }

        public override void Drop()
        {
            // The guard makes repeated Drop calls harmless.
            if (dropped) return;

            nextLang.onClick.RemoveAllListeners();
            prevLang.onClick.RemoveAllListeners();

            showDamage.onValueChanged.RemoveAllListeners();
            shakeScreen.onValueChanged.RemoveAllListeners();
            floatingCamera.onValueChanged.RemoveAllListeners();

            base.Drop();
        }
    }
}

/*
 * Builds the control remapping panel: ControlSettingsUI makes one ControlButtonUI row per
 * InputManager control, and each row edits its own KeySettings object. Clicking a row raises
 * MAP_KEY, which locks and pauses the panel while the row waits for a key or a scroll. The row
 * then raises MAP_KEY_COMPLETE with itself, and the panel unbinds any other row that holds the
 * same binding. On Escape the panel saves every row to InputManager only if all of them are bound.
 */
using System;
using System.Collections.Generic;
using Assets.game.common.locale;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.game.common.ui.settings
{
    class ControlButtonUI : GUIBehaviour
    {
        /// <summary>
        /// Event categories shared by every row and the panel; the MAP_KEY payload is the control
        /// name string, and the MAP_KEY_COMPLETE payload is the row itself.
        /// </summary>
        public static string MAP_KEY = GEvent.GetUniqueCategory();
        public static string MAP_KEY_COMPLETE = GEvent.GetUniqueCategory();
        public string control;
        Button key0;
        Text key0Text;
        /// <summary>
        /// Pending binding for this control; it is written to InputManager only by
        /// ControlSettingsUI on a valid Escape.
        /// </summary>
        public InputManager.KeySettings localKeySettings;

        /// <summary>
        /// Axes that can be bound besides keys; an axis binding is taken once its value passes
        /// ±0.5.
        /// </summary>
        static string[] axises = new string[]
        {
             "Mouse ScrollWheel"
        };


        public ControlButtonUI(string control, RectTransform parent) : base("prefab/ui/options/ButtonContainer", parent)
        {
            this.control = control;
            localKeySettings = new InputManager.KeySettings(InputManager.GetKeySettings(control));
        }

        /// <summary>
        /// Rereads the binding from InputManager; the default button calls this after
        /// InputManager.Reset.
        /// </summary>
        public void SetDefault()
        {
            localKeySettings = new InputManager.KeySettings(InputManager.GetKeySettings(control));
            UpdateKey();
        }

        /// <summary>
        /// Label text from before a capture started, restored if the capture is cancelled with
        /// Escape.
        /// </summary>
        string lastCode;
        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");

            key0Text = GetElementComponent<Text>("_Key0Text");
            key0 = GetElementComponent<Button>("_Key0");
            key0.onClick.AddListener(delegate
            {
                // The row shows ??? while listening; Play here pairs with Pause in CallComplete
                // around the capture.
                lastCode = key0Text.text;
                key0Text.text = "???";
                GEvent.Call(MAP_KEY, control);                
                Play();
            });
            UpdateKey();


            LoopOn(Loops.UPDATE, OnUpdate);
            OnChangeLocale();
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<Text>("_ButtonText").text = Locale.GetString("key_" + control.ToUpper());
            base.OnChangeLocale();
        }

        public void UpdateKey()
        {
            // A key takes priority over an axis, and keyCode 0 marks no key. An axis shows with
            // its sign, e.g. Mouse ScrollWheel with sign -1 reads -Mouse ScrollWheel; a binding
            // with neither reads ???.
            if (localKeySettings.keyCode != 0)
            {
                key0Text.text = localKeySettings.GetKeyCodeName();
            }
            else if (!string.IsNullOrEmpty(localKeySettings.axis))
            {
                string prefix = string.Empty;
                if (localKeySettings.axisSign > 0)
                {
                    prefix = "+";
                }
                if (localKeySettings.axisSign < 0)
                {
                    prefix = "-";
                }
                key0Text.text = prefix + localKeySettings.axis;
            }
            else
            {
                key0Text.text = "???";
            }


        }

        void CallComplete()
        {
            Pause();
            GEvent.Call(MAP_KEY_COMPLETE, this);
        }

        void OnUpdate()
        {
            if (Input.anyKey)
            {
                // Escape is checked first, so it cancels the capture and can never itself be
                // bound.
                if (InputManager.GetKeyDown(KeyCode.Escape))
                {
                    key0Text.text = lastCode;
                    CallComplete();
                    return;
                }
                foreach (var keyCode in Enum.GetValues(typeof(KeyCode)))
                {

                    if (InputManager.GetKeyDown((KeyCode)keyCode))
                    {
                        // Joystick key codes are ignored, and the row keeps listening without
                        // completing.
                        if (((KeyCode)keyCode).ToString().ToLower().Contains("joystick"))
                        {
                            return;
                        }

                        localKeySettings.keyCode = (KeyCode)keyCode;
                        localKeySettings.axis = string.Empty;
                        localKeySettings.axisSign = 0;

                        UpdateKey();

                        CallComplete();
                        return;
                    }
                }

            }

            // Axes are polled outside the anyKey check, so a scroll can bind even with no key
            // held.
            foreach (var axis in axises)
            {
                float value = InputManager.GetAxis(axis);
                if (value < -0.5f || value > 0.5f)
                {
                    // keyCode 0 clears the key, so UpdateKey shows the axis instead.
                    localKeySettings.keyCode = (KeyCode)0;
                    localKeySettings.axis = axis;
                    localKeySettings.axisSign = value > 0 ? 1 : -1;

                    UpdateKey();

                    CallComplete();
                }
            }
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            key0.onClick.RemoveAllListeners();

            base.Drop();
        }
    }

    public class ControlSettingsUI : GUIBehaviour
    {
        Button defaultBtn;
        public Action exit;
        readonly List<ControlButtonUI> list = new List<ControlButtonUI>();
        public ControlSettingsUI(RectTransform parent) : base("prefab/ui/options/ControlSettings", parent)
        {
            // Attached in the constructor, so the panel listens for captures before Create builds
            // the rows.
            GEvent.Attach(ControlButtonUI.MAP_KEY, OnKeyMap, this);
            GEvent.Attach(ControlButtonUI.MAP_KEY_COMPLETE, OnKeyMapComplete, this);
            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
        }


        void OnUpdate()
        {
            // The first unbound row blocks leaving: the error shows for three seconds and nothing
            // is saved. Only when every row passes IsGood are all rows written back and saved
            // together.
            if (InputManager.GetKeyDown(KeyCode.Escape))
            {
                foreach (var item in list)
                {
                    if (!item.localKeySettings.IsGood())
                    {
                        GetElement("_ErrorText").SetActive(true);

                        GetElementComponent<Text>("_ErrorText").text = Locale.GetString("need_bind_key");

                        Timer.Create(3f, delegate { GetElement("_ErrorText").SetActive(false); }, this, true);

                        return;
                    }
                }

                foreach (var item in list)
                {
                    InputManager.SetKeySettings(item.control, item.localKeySettings);
                }

                InputManager.Save();

                exit();
                exit = null;
            }
        }

        void OnKeyMapComplete(object obj)
        {
            GetElement("_Lock").SetActive(false);
            GetElement("_BindKeyText").SetActive(false);
            GetElement("_DefaultButton").SetActive(true);

            var target = (ControlButtonUI)obj;
            foreach (var item in list)
            {
                if (target == item)
                {
                    continue;
                }

                // Duplicates are resolved by clearing any other row with an equal binding. For
                // example, binding jump to Space while use holds Space leaves use at ???, and
                // Escape then refuses to save until use is rebound.
                if (item.localKeySettings.Compare(target.localKeySettings))
                {
                    item.localKeySettings.keyCode = 0;
                    item.localKeySettings.axisSign = 0;
                    item.localKeySettings.axis = string.Empty;
                    item.UpdateKey();
                }
            }
            Play();
        }

        void OnKeyMap(object obj)
        {
            GetElement("_Lock").SetActive(true);

            GetElement("_BindKeyText").SetActive(true);
            // The {0} placeholder in the localized text takes the control name in upper case.
            GetElementComponent<Text>("_BindKeyText").text = Locale.GetString("bind_key").Replace("{0}", ((string)obj).ToUpper());

            GetElement("_DefaultButton").SetActive(false);

            // Paused while a row captures input; Play in OnKeyMapComplete resumes it.
            Pause();
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");

            CreateList();

            GetElement("_Lock").SetActive(false);
            GetElement("_BindKeyText").SetActive(false);

            defaultBtn = GetElementComponent<Button>("_DefaultButton");
            defaultBtn.onClick.AddListener(delegate
            {
                // Resets the live settings first, so each row's SetDefault rereads the reset
                // values; nothing is saved until Escape.
                InputManager.Reset();
                foreach (var item in list)
                {
                    item.SetDefault();
                }
            });

            GetElement("_ErrorText").SetActive(false);
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);
            OnChangeLocale();
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<Text>("_ErrorText").text = Locale.GetString("control_error_text");
            GetElementComponent<Text>("_DefaultText").text = Locale.GetString("control_default_button_text");
            base.OnChangeLocale();
        }

        void EnableJoystick(object obj)
        {
            bool en = (bool)obj;
            // Switching to the joystick closes the panel through exit without saving pending rows.
            if (en)
            {
                exit();
                exit = null;
            }
        }

        void AddKey(string control)
        {
            var button = new ControlButtonUI(control, GetElementComponent<RectTransform>("_ControlList"));
            list.Add(button);
            button.Create();
        }

        void CreateList()
        {
            var index = 0;
            foreach (var item in InputManager.GetAllKeys())
            {
                index++;
                AddKey(item.Key);
            }

            // Each row is given 100 units of height, e.g. 8 controls make both containers 800
            // tall.
            GetElementComponent<RectTransform>("_ControlContent").sizeDelta = new Vector2(0, index * 100);

            var rt = GetElementComponent<RectTransform>("_ControlList");
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, index * 100);
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            foreach (var item in list)
            {
                item.Drop();
            }
            list.Clear();


            defaultBtn.onClick.RemoveAllListeners();
            exit = null;
            base.Drop();
        }
    }
}

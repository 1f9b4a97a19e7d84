/*
 * A video options panel that stages changes to resolution, fullscreen, cursor lock, vsync and
 * brightness and commits them to Screen, QualitySettings and GameSettings only when Apply is
 * pressed. The constructor collects resolutions that are unique by "width x height" and selects
 * the one that matches the current screen. Create wires the controls and sets their initial
 * values, then hides Apply, so that only later edits reveal it through ShowApply. The focused
 * control, reported by the CURRENT_CONTROL event, lets horizontal joystick input cycle resolutions
 * or nudge brightness on each frame. Escape or "cancel" invokes exit and then clears it.
 */
using System;
using System.Collections.Generic;
using Assets.game.common.locale;
using Assets.game.component.input;
using Assets.game.component.ui;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.EventSystems;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

namespace Assets.game.common.ui.settings
{
    class VideoSettingsUI : GUIBehaviour
    {
        /// <summary>
        /// Must be assigned before the panel can receive Escape or "cancel", because OnUpdate
        /// invokes it directly.
        /// </summary>
        public Action exit;
        private Button resButtonPrev;
        private Button resButtonNext;
        private readonly List<Resolution> resolutions = new List<Resolution>();
        /// <summary>
        /// Resolution entries that differ only in refresh rate produce the same name, so only the
        /// first of them is kept; for example, 1920x1080 at 60 Hz and at 144 Hz both give "1920 x
        /// 1080".
        /// </summary>
        private readonly HashSet<string> resolutionsNames = new HashSet<string>();
        /// <summary>
        /// Index into resolutions; it stays 0 if the current screen size is not in the list.
        /// </summary>
        private int currentResolution;
        /// <summary>
        /// Resolution chosen with the arrows but not yet applied.
        /// </summary>
        private Resolution tempResolution;
        /// <summary>
        /// Pixel width of the brightness bar background, set by AddVolume; Draw and Draw1 scale the
        /// filled bar against it.
        /// </summary>
        private int size;
        private MyToggle vSync;
        private MyToggle lockCursor;
        private MyToggle fullscreen;
        private bool vSyncState;
        private Button applyBtn;
        /// <summary>
        /// resolution and brightness are true while that control has focus, and they gate the
        /// joystick handling in OnUpdate.
        /// </summary>
        private bool resolution;
        private bool brightness;
        /// <summary>
        /// Pending brightness in the range 0 to 1, written to GameSettings only by OnApply.
        /// </summary>
        private float brightnessValue;
        public VideoSettingsUI(RectTransform parent) : base("prefab/ui/options/VideoSettings", parent)
        {
            foreach (Resolution resolution in Screen.resolutions)
            {
                if (!resolutionsNames.Contains(GetStringResolution(resolution)))
                {
                    resolutions.Add(resolution);
                    resolutionsNames.Add(GetStringResolution(resolution));                    
                }
            }

            for (int i = 0; i < resolutions.Count; i++)
            {
                // Compares against the same "w x h" text that GetStringResolution builds.
                if (Screen.width + " x " + Screen.height == GetStringResolution(resolutions[i]))
                {
                    currentResolution = i;
                    break;
                }
            }

            GEvent.Attach(GEventCaterories.CURRENT_CONTROL, OnSelectControl, this);
        }

        /// <summary>
        /// Both flags are cleared first, so at most one control is editable by joystick; a null
        /// selection leaves the flags unchanged.
        /// </summary>
        private void OnSelectControl(object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = (GameObject) obj;
            resolution = false;
            brightness = false;
            if (go.name == "_Resolution")
            {
                resolution = true;
            }
            if (go.name == "_BrightnessText")
            {
                brightness = true;
            }
        }

        private string GetStringResolution(Resolution resolution)
        {
            return resolution.width + " x " + resolution.height;
        }

        /// <summary>
        /// Runs with InputManager.useJoystick at creation and on each USE_JOYSTICK event. In
        /// joystick mode it turns off pointer raycasts on the controls so the mouse cannot pick
        /// them, and it moves focus to the fullscreen toggle.
        /// </summary>
        private void EnableJoystick(object obj)
        {
            bool value = (bool) obj;
            fullscreen.targetGraphic.raycastTarget =
            fullscreen.graphic.raycastTarget =
            fullscreen.targetText.GetComponent<Text>().raycastTarget = !value;
            lockCursor.targetGraphic.raycastTarget =
            lockCursor.graphic.raycastTarget =
            lockCursor.targetText.GetComponent<Text>().raycastTarget = !value;
            GetElementComponent<Button>("_Resolution").targetGraphic.raycastTarget = !value;
            vSync.targetGraphic.raycastTarget =
            vSync.graphic.raycastTarget =
            vSync.targetText.GetComponent<Text>().raycastTarget = !value;
            GetElementComponent<Button>("_BrightnessText").targetGraphic.raycastTarget = !value;
            GetElementComponent<Image>("_BrightnessBack").raycastTarget = !value;
            applyBtn.targetGraphic.raycastTarget =
            applyBtn.GetComponent<Image>().raycastTarget = !value;
            if (value)
            {
                fullscreen.Select();
            }
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");
            resButtonNext = GetElementComponent<Button>("_ResolutionNext");
            resButtonPrev = GetElementComponent<Button>("_ResolutionPrev");
            resButtonNext.onClick.AddListener(ResNext);
            resButtonPrev.onClick.AddListener(ResPrev);
            brightnessValue = GameSettings.brightness;
            // AddVolume also sets size, which Draw and Draw1 need.
            AddVolume("_Brightness", OnDragBrightness, GameSettings.brightness);           
            lockCursor = GetElementComponent<MyToggle>("_LockCursorToggle");
            lockCursor.onValueChanged.AddListener(OnLockCursor);
            vSync = GetElementComponent<MyToggle>("_VSyncToggle");
            fullscreen = GetElementComponent<MyToggle>("_FullScreenToggle");
            fullscreen.onValueChanged.AddListener(OnFullscreen);
            applyBtn = GetElementComponent<Button>("_ApplyButton");
            applyBtn.onClick.AddListener(OnApply);
            // Must come after the toggle and applyBtn lookups, because EnableJoystick uses all of
            // them.
            EnableJoystick(InputManager.useJoystick);
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);
            vSync.onValueChanged.AddListener(OnChangeVSync);
            // SetResolution sets fullscreen.interactable, so it must follow the fullscreen lookup.
            SetResolution(resolutions[currentResolution]);
            vSync.isOn = vSyncState = QualitySettings.vSyncCount != 0;
            fullscreen.isOn = GameSettings.screenMode;
            lockCursor.isOn = GameSettings.lockedCursor;
            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
            // The listeners are added before the isOn assignments above, so those assignments can
            // call ShowApply; Apply is hidden after them.
            GetElement("_ApplyButton").SetActive(false);
            OnChangeLocale();
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<Text>("_FullScreenLabel").text = Locale.GetString("video_fullscreen_text");
            GetElementComponent<Text>("_LockCursorLabel").text = Locale.GetString("video_lockcursor_text");
            GetElementComponent<Text>("_Resolution").text = Locale.GetString("video_resolution_text");
            GetElementComponent<Text>("_VSyncLabel").text = Locale.GetString("video_vsync_text");
            GetElementComponent<Text>("_BrightnessText").text = Locale.GetString("video_brightness_text");
            GetElementComponent<Text>("_ApplyText").text = Locale.GetString("video_apply_btn_text");
            base.OnChangeLocale();
        }

        private void OnLockCursor(bool arg0)
        {
            ShowApply();
        }

        private void OnFullscreen(bool arg0)
        {
            ShowApply();
        }

        private void OnChangeVSync(bool arg0)
        {
            vSyncState = arg0;
            ShowApply();
        }

        /// <summary>
        /// Called by both the click and the drag handlers of the brightness bar.
        /// </summary>
        private void OnDragBrightness(GameObject go, PointerEventData args, string prefix)
        {
            float normalizedValue = Draw(go, args, prefix);
            brightnessValue = normalizedValue;
            ShowApply();
        }

        /// <summary>
        /// Maps the pointer x to a fill width. With size 200, the bar centre at screen x 500, scale
        /// 1 and the pointer at 550: mid is 100, fromCenter is 50, value is 150, and the result is
        /// 0.75, shown as "75%". The transform position is taken as the bar's centre.
        /// </summary>
        private float Draw(GameObject go, PointerEventData args, string prefix)
        {
            var rect = go.GetComponent<RectTransform>().sizeDelta;
            var mid = rect.x/2;
            var fromCenter = args.position.x - go.transform.position.x;
            int value = (int)(mid + (fromCenter / go.transform.localScale.x));
            RectTransform appliedSizeDelta = GetElementComponent<RectTransform>(prefix + "Value");
            // Clamping to 0..size pins clicks past either end to 0% or 100%.
            int rightClampedValue = Mathf.Clamp(value, 0, size);
            appliedSizeDelta.sizeDelta = new Vector2(rightClampedValue, appliedSizeDelta.sizeDelta.y);
            float normalizedValue = ((float)rightClampedValue)/(float) size;
            GetElementComponent<Text>(prefix + "%").text = (int) (normalizedValue * 100) + "%";
            return normalizedValue;;
        }

        /// <summary>
        /// Redraws the bar from a normalized value without a pointer event; the joystick brightness
        /// steps use it.
        /// </summary>
        private void Draw1(string prefix, float value)
        {
            RectTransform appliedSizeDelta = GetElementComponent<RectTransform>(prefix + "Value");
            appliedSizeDelta.sizeDelta = new Vector2(value * size, appliedSizeDelta.sizeDelta.y);
            GetElementComponent<Text>(prefix + "%").text = (int)(value * 100) + "%";
        }

        private void ShowApply()
        {
            GetElement("_ApplyButton").SetActive(true);
        }

        /// <summary>
        /// Sizes the fill from value, shows the percentage, and adds click and drag handlers to the
        /// background. The handlers forward prefix, so the shared method knows which "Value" and
        /// "%" elements to update.
        /// </summary>
        private void AddVolume(string prefix, Action<GameObject, PointerEventData, string> method, float value)
        {
            RectTransform back = GetElement(prefix + "Back").GetComponent<RectTransform>();
            size = (int)back.sizeDelta.x;
            MouseDragEvents mouseDrag = back.gameObject.AddComponent<MouseDragEvents>();
            MouseClickEvents mouseClick = back.gameObject.AddComponent<MouseClickEvents>();
            RectTransform appliedSizeDelta = GetElementComponent<RectTransform>(prefix + "Value");
            appliedSizeDelta.sizeDelta = new Vector2((int)(value * size), appliedSizeDelta.sizeDelta.y);
            GetElementComponent<Text>(prefix + "%").text = (int)(value * 100) +"%";
            mouseClick.onPointDown += (g, a) => { method(g, a, prefix); };
            mouseDrag.onDrag += (g, a) => { method(g, a, prefix); };
        }

        private void SetResolution(Resolution resolution)
        {            
            GetElementComponent<Text>("_ResolutionSelect").text = GetStringResolution(resolution);
            tempResolution = resolution;
            // Fullscreen can only be toggled when the candidate matches the native resolution.
            fullscreen.interactable = resolution.width == GameSettings.nativeWidth &&
                                      resolution.height == GameSettings.nativeHeight;
        }

        private void OnApply()
        {
            // Moves focus to the fullscreen toggle before the Apply button is deactivated below.
            fullscreen.Select();
            QualitySettings.vSyncCount = !vSyncState ? 0 : 1;
            // A fullscreen flag left on from an earlier native resolution is ignored when the
            // toggle is not interactable.
            bool value = fullscreen.interactable && fullscreen.isOn;
            Screen.SetResolution(tempResolution.width, tempResolution.height, value);
            GetElement("_ApplyButton").SetActive(false);
            GameSettings.screenMode = value;
            GameSettings.lockedCursor = lockCursor.isOn;
            GameSettings.brightness = brightnessValue;
            GameSettings.SetAmbientLight(0, 0, 0);
        }

        private void ResPrev()
        {
            // Steps backward and wraps from index 0 to the last entry.
            currentResolution--;
            if (currentResolution < 0)
            {
                currentResolution = resolutions.Count - 1;
            }
            Resolution resolution = resolutions[currentResolution];
            SetResolution(resolution);
            ShowApply();           
        }

        private void ResNext()
        {
            // Steps forward and wraps past the last entry back to 0.
            currentResolution++;
            if (currentResolution == resolutions.Count)
            {
                currentResolution = 0;
            }
            Resolution resolution = resolutions[currentResolution];
            SetResolution(resolution);
            ShowApply();            
        }


        private void OnUpdate()
        {
            if (InputManager.GetKeyDown(KeyCode.Escape) || InputManager.CheckJoystickControl("cancel"))
            {
                exit();
                exit = null;
                // Returns early so no joystick editing runs in the frame the panel is exited.
                return;
            }
            if (InputManager.useJoystick && resolution)
            {
                // A positive deflection calls ResPrev and a negative one calls ResNext.
                if (InputManager.GetAxisPressDown("Joystick Horizontal", 0.8f, 0.2f))
                {
                    ResPrev();
                }
                if (InputManager.GetAxisPressDown("Joystick Horizontal", -0.8f, -0.2f))
                {
                    ResNext();
                }
            }          
            if (InputManager.useJoystick && brightness)
            {
                // Each frame the stick is held past 0.5 adds 0.01 while the value is below 1, so
                // going from 0 to 1 takes about 100 frames.
                if (InputManager.GetAxis("Joystick Horizontal") > 0.5f)
                {
                    float value = brightnessValue;
                    if (value < 1.0f)
                    {
                        value += 0.01f;
                    }
                    else
                    {
                        value = 1.0f;
                    }
                    brightnessValue = value;
                    Draw1("_Brightness", value);
                    ShowApply();
                }
                // The mirror case lowers brightness by 0.01 per frame while the value is above 0.
                if (InputManager.GetAxis("Joystick Horizontal") < -0.5f)
                {
                    float value = brightnessValue;
                    if (value > 0.0f)
                    {
                        value -= 0.01f;
                    }
                    else
                    {
                        value = 0.0f;
                    }
                    brightnessValue = value;
                    Draw1("_Brightness", value);
                    ShowApply();
                }
            }
        }

        /// <summary>
        /// Removes the listeners added in Create and clears exit, so no callback runs after the
        /// panel is gone.
        /// </summary>
        public override void Drop()
        {
            if (dropped)
                return;
            resButtonPrev.onClick.RemoveAllListeners();
            resButtonNext.onClick.RemoveAllListeners();
            applyBtn.onClick.RemoveAllListeners();
            lockCursor.onValueChanged.RemoveAllListeners();
            fullscreen.onValueChanged.RemoveAllListeners();
            vSync.onValueChanged.RemoveAllListeners();
            exit = null;
            base.Drop();
        }
    }
}

/*
 * Lets the player set total, effects and music volume by dragging on three bars or by holding the
 * joystick's horizontal axis. Changes go only to the three working fields and the bars, and reach
 * GameSettings and AudioPlayer when the Apply button, shown after the first change, is pressed. In
 * joystick mode the CURRENT_CONTROL event keeps current on the row being adjusted. Escape or
 * joystick cancel leaves through exit without applying.
 */
using System;
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.component.input;
using Assets.game.component.ui;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Assets.game.common.ui.settings
{
    class AudioSettingsUI : GUIBehaviour

    {
        /// <summary>
        /// Supplied by the owner; invoked on Apply or on cancel and then set to null.
        /// </summary>
        public Action exit;
        /// <summary>
        /// Bar background width in pixels, shared by all three rows; each AddVolume overwrites it,
        /// so every bar is drawn and read against the last row's width.
        /// </summary>
        private int size;
        private MyButton applyButton;
        /// <summary>
        /// Prefix of the row that joystick input adjusts, such as _Total, _SFX or _Music.
        /// </summary>
        private string current;
        /// <summary>
        /// Working copies edited by the UI; GameSettings is untouched until OnApply.
        /// </summary>
        float musicVolume, fxVolume, totalVolume;

        public AudioSettingsUI(RectTransform parent) : base("prefab/ui/options/AudioSettings", parent)
        {
        }

        /// <summary>
        /// Receives the USE_JOYSTICK payload as a boxed bool. In joystick mode the label buttons
        /// stop catching raycasts and the total row is selected, so axis input has a target row.
        /// </summary>
        void EnableJoystick(object obj)
        {
            bool en = (bool)obj;

            GetElementComponent<MyButton>("_TotalText").targetGraphic.raycastTarget = !en;
            GetElementComponent<MyButton>("_SFXText").targetGraphic.raycastTarget = !en;
            GetElementComponent<MyButton>("_MusicText").targetGraphic.raycastTarget = !en;
            if (en)
            {
                GetElementComponent<MyButton>("_TotalText").Select();
                current = "_Total";
            }
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");
            totalVolume = GameSettings.totalVolume;
            fxVolume = GameSettings.sfxVolume;
            musicVolume = GameSettings.musicVolume;
            AddVolume("_Total", OnDragTotal, GameSettings.totalVolume);
            AddVolume("_SFX", OnDragSFX, GameSettings.sfxVolume);
            AddVolume("_Music", OnDragMusic, GameSettings.musicVolume);

            LoopOn(Loops.UPDATE, OnUpdate);
            
            Play();
            applyButton = GetElementComponent<MyButton>("_ApplyButton");
            applyButton.onClick.AddListener(OnApply);
            applyButton.gameObject.SetActive(false);

            EnableJoystick(InputManager.useJoystick);
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);
            GEvent.Attach(GEventCaterories.CURRENT_CONTROL, OnSelectControl, this);
            OnChangeLocale();

            if (InputManager.useJoystick)
            {
                GetElementComponent<MyButton>("_TotalText").Select();
            }
        }

        void OnApply()
        {
            GameSettings.musicVolume = musicVolume;
            GameSettings.sfxVolume = fxVolume;
            GameSettings.totalVolume = totalVolume;

            // Each library gets its own volume scaled by the total, e.g. music 0.5 with total 0.8
            // plays at 0.4.
            AudioPlayer.SetVolume(EAudioLibrary.MUSIC, GameSettings.musicVolume * GameSettings.totalVolume);
            AudioPlayer.SetVolume(EAudioLibrary.SOUND, GameSettings.sfxVolume * GameSettings.totalVolume);

            exit();
            exit = null;
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<MyButton>("_TotalText").SetText(Locale.GetString("audio_total_text"), true);
            GetElementComponent<MyButton>("_SFXText").SetText(Locale.GetString("audio_sfx_text"), true);
            GetElementComponent<MyButton>("_MusicText").SetText(Locale.GetString("audio_music_text"), true);
            base.OnChangeLocale();
        }

        void OnSelectControl(object obj)
        {
            if (obj == null)
            {
                return;
            }

            GameObject go = (GameObject)obj;
            // Maps a selected label to its row prefix, e.g. _SFXText becomes _SFX, matching the
            // names ChangeVolume and Draw1 expect.
            current = go.name.Replace("Text", string.Empty);
        }

        void AddVolume(string prefix, Action<GameObject, PointerEventData, string> method, float value)
        {
            var back = GetElement(prefix + "Back").GetComponent<RectTransform>();
            size = (int)back.sizeDelta.x;

            MouseDragEvents dragEvent = back.gameObject.AddComponent<MouseDragEvents>();
            MouseClickEvents downEvent = back.gameObject.AddComponent<MouseClickEvents>();

            var valueObj = GetElementComponent<RectTransform>(prefix + "Value");
            // The value bar's width is the volume times the bar width, e.g. 0.6 of 200 px is 120
            // px, and the label shows the truncated percentage.
            valueObj.sizeDelta = new Vector2((int)(value * size), valueObj.sizeDelta.y);

            GetElementComponent<Text>(prefix + "%").text = (int)(value * 100) + "%";

            // Pointer down and drag both route to the same handler, so a single click jumps the
            // volume to the clicked point.
            downEvent.onPointDown += delegate (GameObject go, PointerEventData args)
            {
                method(go, args, prefix);
            };

            dragEvent.onDrag += delegate (GameObject go, PointerEventData args)
            {
                method(go, args, prefix);
            };
        }

        float Draw(GameObject go, PointerEventData args, string prefix)
        {
            // Converts the pointer to a distance from the bar's left edge, assuming a centred
            // pivot: half the width plus the offset from the centre, divided by scale. With width
            // 200, scale 1 and the pointer 50 px right of centre, x is 150, giving 0.75 and 75%.
            int x = (int)((go.GetComponent<RectTransform>().sizeDelta.x) / 2 + ((args.position.x - go.transform.position.x) / go.transform.localScale.x));
            var valueObj = GetElementComponent<RectTransform>(prefix + "Value");

            int width = Mathf.Clamp(x, 0, size);

            valueObj.sizeDelta = new Vector2(width, valueObj.sizeDelta.y);

            float vol = (float)width / size;
            GetElementComponent<Text>(prefix + "%").text = (int)(vol * 100) + "%";

            return vol;
        }

        void Draw1(string prefix, float value)
        {
            var valueObj = GetElementComponent<RectTransform>(prefix + "Value");
            valueObj.sizeDelta = new Vector2(value * size, valueObj.sizeDelta.y);

            GetElementComponent<Text>(prefix + "%").text = (int)(value * 100) + "%";
        }

        void OnDragMusic(GameObject go, PointerEventData args, string prefix)
        {
            applyButton.gameObject.SetActive(true);
            float vol = Draw(go, args, prefix);
            musicVolume = vol;

        }

        void OnDragSFX(GameObject go, PointerEventData args, string prefix)
        {
            applyButton.gameObject.SetActive(true);
            float vol = Draw(go, args, prefix);
            fxVolume = vol;
        }

        void OnDragTotal(GameObject go, PointerEventData args, string prefix)
        {
            applyButton.gameObject.SetActive(true);
            float vol = Draw(go, args, prefix);
            totalVolume = vol;
        }

        /// <summary>
        /// Moves the selected row's volume by half a unit per second of unscaled time, so a full
        /// sweep takes two seconds. The range check runs before the step, so one step can pass 1 or
        /// 0 slightly before the next frame pins it, e.g. 0.99 plus 0.5*0.033 reaches about 1.006.
        /// </summary>
        float ChangeVolume(int sign)
        {

            float volume;
            if (current == "_Total")
            {
                volume = totalVolume;
            }
            else if (current == "_SFX")
            {
                volume = fxVolume;
            }
            else
            {
                volume = musicVolume;
            }


            if (sign > 0)
            {
                if (volume < 1)
                    volume += 0.5f * Time.unscaledDeltaTime;
                else
                    volume = 1;
            }
            else
            {

                if (volume > 0)
                    volume -= 0.5f * Time.unscaledDeltaTime;
                else
                    volume = 0;
            }

            if (current == "_Total")
            {
                totalVolume = volume;
            }
            else if (current == "_SFX")
            {
                fxVolume = volume;
            }
            else
            {
                musicVolume = volume;
            }

            return volume;
        }

        void OnUpdate()
        {
            // Cancel leaves without applying, so the working values are discarded.
            if (InputManager.GetKeyDown(KeyCode.Escape) || InputManager.CheckJoystickControl("cancel", 1, 0.8f, 0.2f, 0.2f))
            {
                exit();
                exit = null;
                return;
            }
            if (InputManager.useJoystick)
            {
                // With the axis held past half, the volume changes every frame and the Apply
                // button appears.
                if (InputManager.GetAxis("Joystick Horizontal") > 0.5f)
                {
                    applyButton.gameObject.SetActive(true);
                    Draw1(current, ChangeVolume(1));
                }

                if (InputManager.GetAxis("Joystick Horizontal") < -0.5f)
                {
                    applyButton.gameObject.SetActive(true);
                    Draw1(current, ChangeVolume(-1));
                }
            }
            
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            applyButton.onClick.RemoveAllListeners();
            exit = null;
            base.Drop();
        }
    }
}

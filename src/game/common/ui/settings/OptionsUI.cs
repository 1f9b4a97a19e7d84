/*
 * Pause options menu that stops game time while open and switches between a main button list and
 * sub-panels. A StateMachine over Options drives it: each main button sets a state, that state's
 * enter handler builds the matching sub-panel with an exit callback that sets Main again, and the
 * leave handler drops it. The constructor mutes audio channels 0 and 1 and Create sets
 * Time.timeScale to 0; Drop undoes both. Exit and Restart open confirmation dialogs, and while
 * either dialog reference is set, the update loop and both buttons ignore input. In the Control
 * state, joystick users get GamepadInfoUI instead of ControlSettingsUI.
 */
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.component.ui;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.game.section;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.common.ui.settings
{
    public class OptionsUI : GUIBehaviour
    {
        private MyButton restartBtn;
        private MyButton controlBtn;
        private MyButton videoBtn;
        private MyButton audioBtn;
        private MyButton exitBtn;
        private MyButton gameplayBtn;

        private ControlSettingsUI controlSettings;
        private AudioSettingsUI audioSettings;
        private VideoSettingsUI videoSettings;
        private GameplaySettingsUI gameplaySettings;

        private GamepadInfoUI gamepadInfo;

        /// <summary>
        /// modal is the exit-to-start confirmation and modal1 the restart confirmation; a non-null
        /// value means that dialog is open, as checked by IsModalExist.
        /// </summary>
        private ModalWindow modal;
        private ModalWindow modal1;

        /// <summary>
        /// When false, Create hides both the Exit and Restart buttons.
        /// </summary>
        private bool showExit;

        readonly StateMachine<Options> stateMachine = new StateMachine<Options>(Options.Main);
       
        public OptionsUI(RectTransform parent, bool showExit = true) : base("prefab/ui/options/OptionsRoot", parent)
        {
            stateMachine.Add(Options.Main, OnEnterMain, OnLeaveMain);
            stateMachine.Add(Options.Control, OnEnterControl, OnLeaveControl);
            stateMachine.Add(Options.Video, OnEnterVideo, OnLeaveVideo);
            stateMachine.Add(Options.Audio, OnEnterSound, OnLeaveSound);
            stateMachine.Add(Options.Gameplay, OnEnterGameplay, OnLeaveGameplay);

            this.showExit = showExit;

            // Both channels stay muted until Drop unmutes them.
            AudioPlayer.Mute(0, true);
            AudioPlayer.Mute(1, true);
        }

        IFuture OnLeaveGameplay()
        {
            gameplaySettings.Drop();
            return null;
        }

        private void OnEnterGameplay(object obj)
        {
            // Clears the main button's highlight before the sub-panel takes over.
            gameplayBtn.DeSelect();
            // Parented to this menu's rectTransform; its exit sets Main, whose transition runs
            // OnLeaveGameplay and drops it.
            gameplaySettings = new GameplaySettingsUI(rectTransform);
            gameplaySettings.exit = delegate ()
            {
                stateMachine.SetState(Options.Main);
            };
            gameplaySettings.Create();
        }

        void OnExit()
        {
            // Ignored while any confirmation dialog is up, so only one dialog is built at a time.
            if (IsModalExist()) return;

            // Main buttons stay disabled while the dialog is shown; the No handler re-enables
            // them.
            EnableAllButton(false);

            modal = new ModalWindow("startgame_exit_text", true, CurrentCanvas.CanvasRect());
            modal.SetTextYes("modal_yes_text"); modal.SetTextNo("modal_no_text");
            modal.Create();
            // Confirming drops this menu first, restoring time scale and audio, then switches to
            // the Start section.
            modal.onYes += delegate (object o) {
                   Drop();
                   SectionSwitcher.Switch(Section.Start, true);
            };
            modal.onNo += delegate (object o) {
                modal = null;
                EnableAllButton(true);
                // After cancelling, gamepad users get focus back on Exit; otherwise its highlight
                // is cleared.
                if (InputManager.useJoystick)
                {
                    exitBtn.Select();
                }
                else
                {
                    exitBtn.DeSelect();
                }
            };
            ModalWindowsManager.AddWindow(modal);
        }

        /// <summary>
        /// Lock(true) stops the six main buttons' images from receiving raycasts, used in joystick
        /// mode so the pointer can't press them.
        /// </summary>
        void Lock(bool l)
        {
            GetElementComponent<UnityEngine.UI.Image>("_Restart").raycastTarget = !l;
            GetElementComponent<UnityEngine.UI.Image>("_Control").raycastTarget = !l;
            GetElementComponent<UnityEngine.UI.Image>("_Audio").raycastTarget = !l;
            GetElementComponent<UnityEngine.UI.Image>("_Video").raycastTarget = !l;
            GetElementComponent<UnityEngine.UI.Image>("_Exit").raycastTarget = !l;
            GetElementComponent<UnityEngine.UI.Image>("_Gameplay").raycastTarget = !l;
        }

        void EnableAllButton(bool enable)
        {
            controlBtn.enabled = enable;
            videoBtn.enabled = enable;
            audioBtn.enabled = enable;
            exitBtn.enabled = enable;
            gameplayBtn.enabled = enable;
            restartBtn.enabled = enable;

            // In joystick mode the Control button ends up disabled whatever enable is.
            if (InputManager.useJoystick)
            {
                controlBtn.enabled = false;
            } 
        }

        void EnableJoystick(object obj)
        {
            var use = (bool)obj;

            Lock(use);
            // On every mode change the Control label is reset to white and the Control button
            // re-enabled; the "_Joystick" element is shown only in joystick mode.
            GetElementComponent<UnityEngine.UI.Text>("_ControlText").color = Color.white;
            controlBtn.enabled = true;

            if (use == true)
            {
                videoBtn.Select();
            }

            GetElement("_Joystick").SetActive(use);
        }

        IFuture OnLeaveMain()
        {
            GetElement("_Main").SetActive(false);
            return null;
        }

        private void OnEnterMain(object obj)
        {
            GetElement("_Main").SetActive(true);

            // Returning to Main gives gamepad users focus on Video as a starting point for
            // navigation.
            if (InputManager.useJoystick)
            {
                videoBtn.Select();
            }
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");

            GetElement("_Main").SetActive(true);
           
            controlBtn = GetElementComponent<MyButton>("_Control");
            controlBtn.onClick.AddListener(delegate () {
                stateMachine.SetState(Options.Control);
                }
            );

            audioBtn = GetElementComponent<MyButton>("_Audio");
            audioBtn.onClick.AddListener(delegate () {
                stateMachine.SetState(Options.Audio);
                }
            );

            videoBtn = GetElementComponent<MyButton>("_Video");
            videoBtn.onClick.AddListener(delegate () {
                stateMachine.SetState(Options.Video);
            });

            exitBtn = GetElementComponent<MyButton>("_Exit");
            exitBtn.onClick.AddListener(OnExit);
            // Exit and Restart are hidden together by showExit; their listeners are attached
            // either way.
            exitBtn.gameObject.SetActive(showExit);

            restartBtn = GetElementComponent<MyButton>("_Restart");
            restartBtn.onClick.AddListener(Restart);
            restartBtn.gameObject.SetActive(showExit);

            gameplayBtn = GetElementComponent<MyButton>("_Gameplay");
            gameplayBtn.onClick.AddListener(delegate () {
                stateMachine.SetState(Options.Gameplay);
                }
            );

            //joystick
            EnableJoystick(InputManager.useJoystick);
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);

            LoopOn(Loops.UPDATE, OnUpdate);
            // GamepadInfoUI and GameplaySettingsUI call Play directly in Create, while this menu
            // queues Play on the UPDATE loop.
            SyncHelper.Add(delegate {
                // play on next frame
                base.Play();
            }, Loops.UPDATE);

            OnChangeLocale();

            if (InputManager.useJoystick)
            {
                videoBtn.Select();
            }

            // Pauses scaled game time until Drop sets it back to 1.
            Time.timeScale = 0;
        }

        bool IsModalExist()
        {
            return (modal != null || modal1 != null);
        }

        void Restart()
        {
            if (IsModalExist()) return;

            EnableAllButton(false);
         
            modal1 = new ModalWindow("restart_game", true, CurrentCanvas.CanvasRect());
            modal1.SetTextYes("modal_yes_text"); modal1.SetTextNo("modal_no_text");
            modal1.Create();
            // Confirming drops the menu, which unpauses and unmutes, then raises RESTART_GAME with
            // no payload; No clears modal1 and re-enables the buttons.
            modal1.onYes += delegate (object o) {
                Drop();

                GEvent.Call(GEventCaterories.RESTART_GAME, null);
            };
            modal1.onNo += delegate (object o) {
                modal1 = null;
                EnableAllButton(true);
            };
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<MyButton>("_Restart").SetText(Locale.GetString("main_option_restart_text"), true);
            GetElementComponent<MyButton>("_Video").SetText(Locale.GetString("main_option_video_text"), true);
            GetElementComponent<MyButton>("_Audio").SetText(Locale.GetString("main_option_audio_text"), true);
            GetElementComponent<MyButton>("_Control").SetText(Locale.GetString("main_option_control_text"), true);
            GetElementComponent<MyButton>("_Gameplay").SetText(Locale.GetString("main_option_gameplay_text"), true);

            GetElementComponent<MyButton>("_Exit").SetText(Locale.GetString("main_option_exit_text"), true);


            base.OnChangeLocale();
        }

       

        void OnUpdate()
        {
            // While a dialog is open, Escape and cancel do nothing here.
            if (IsModalExist()) return;

            if (InputManager.GetKeyDown(KeyCode.Escape) || InputManager.CheckJoystickControl("cancel", 1, 0.8f, 0.2f, 0.2f) || InputManager.CheckJoystickControl("cancel1", 1, 0.8f, 0.2f, 0.2f))
            {
                // Escape, "cancel" or "cancel1" closes the whole menu only from Main; panels such
                // as GameplaySettingsUI and GamepadInfoUI check the same input themselves and call
                // their exit.
                if (stateMachine.currentState == Options.Main)
                {
                    Drop();
                }
            }
        }

        IFuture OnLeaveSound()
        {
            audioSettings.Drop();
            return null;
        }

        void OnEnterSound(object obj)
        {
            audioBtn.DeSelect();
            audioSettings = new AudioSettingsUI(rectTransform);
            audioSettings.exit = delegate ()
            {
                stateMachine.SetState(Options.Main);
            };
            audioSettings.Create();
        }

        IFuture OnLeaveVideo()
        {
            videoSettings.Drop();
            return null;
        }

        void OnEnterVideo(object obj)
        {
            videoBtn.DeSelect();
            videoSettings = new VideoSettingsUI(rectTransform);
            videoSettings.exit = delegate ()
            {
                stateMachine.SetState(Options.Main);
            };
            videoSettings.Create();
        }

        IFuture OnLeaveControl()
        {   
            // Only one of controlSettings or gamepadInfo was created on entry, depending on
            // joystick mode, so each is checked and both are cleared afterwards.
            if(controlSettings != null) controlSettings.Drop();
            controlSettings = null;

            if (gamepadInfo != null) gamepadInfo.Drop();
            gamepadInfo = null;

            return null;
        }

        void OnEnterControl(object obj)
        {
            controlBtn.DeSelect();

            // Chosen on each entry: gamepad users get the button label reference, others the
            // ControlSettingsUI.
            if (InputManager.useJoystick)
            {
                gamepadInfo = new GamepadInfoUI(rectTransform);
                gamepadInfo.exit = delegate () { stateMachine.SetState(Options.Main); };
                gamepadInfo.Create();
                
            } else
            {
                controlSettings = new ControlSettingsUI(rectTransform);
                controlSettings.exit = delegate () { stateMachine.SetState(Options.Main); };
                controlSettings.Create();
            }       
        }

        public override void Drop()
        {
            // The guard keeps a second Drop from unmuting again or removing listeners twice.
            if (dropped) return;
            AudioPlayer.Mute(0, false);
            AudioPlayer.Mute(1, false);

            controlBtn.onClick.RemoveAllListeners();
            audioBtn.onClick.RemoveAllListeners();
            videoBtn.onClick.RemoveAllListeners();
            exitBtn.onClick.RemoveAllListeners();
            gameplayBtn.onClick.RemoveAllListeners();


            // An open control or audio sub-panel is dropped together with the menu.
            if (controlSettings != null) controlSettings.Drop();
            if (audioSettings != null) audioSettings.Drop();

            // Restores normal game speed paused in Create.
            Time.timeScale = 1;

            base.Drop();
        }
    }
}

/*
 * Builds and drives the start menu. The constructor looks up four named buttons, wires each click
 * to a handler, and shows the resume button only when a save exists. Handlers open nested screens
 * (options, difficulty select, confirmation modals) and hide or disable the menu while those
 * screens are open. The menu is restored from their onDrop or onNo callbacks. A USE_JOYSTICK event
 * switches between mouse and pad use by hiding the cursor, blocking raycasts and selecting a
 * button. Drop detaches the click listeners and closes a difficulty screen that is still open.
 */
using Assets.game.common;
using Assets.game.common.locale;
using Assets.game.common.ui;
using Assets.game.common.ui.settings;
using Assets.game.component.ui;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.game.section.start.ui
{
    internal class StartGameUI : GUIBehaviour
    {
        private readonly MyButton startButton;
        private readonly MyButton resumeButton;
        private readonly MyButton optionButton;
        private readonly MyButton exitButton;
        private OptionsUI options;
        private DifficultySelectUI difficultySelect;


        public StartGameUI(GameObject go) : base(go)
        {
            // Must run first: every later lookup by element name, here and in Lock and
            // EnableJoystick, depends on the map this builds.
            CreateElementsMap("_");
            startButton = GetElementComponent<MyButton>("_ButtonNewGame");
            startButton.onClick.AddListener(OnNewGame);

            resumeButton = GetElementComponent<MyButton>("_Resume");
            resumeButton.onClick.AddListener(OnResumeGame);
            // With no save there is nothing to resume, so the whole resume element is deactivated.
            GetElement("_Resume").SetActive(SaveManager.SaveExist());

            exitButton = GetElementComponent<MyButton>("_ButtonExit");
            exitButton.onClick.AddListener(OnExit);

            optionButton = GetElementComponent<MyButton>("_Option");
            optionButton.onClick.AddListener(OnOption);

            // Applies the current input mode once, then subscribes with this view as owner so that
            // later USE_JOYSTICK events run the same setup again.
            EnableJoystick(InputManager.useJoystick);
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);

            SetLocale();
        }

        private void SetLocale()
        {
            startButton.SetText(Locale.GetString("startgame_newgame_text"));
            resumeButton.SetText(Locale.GetString("startgame_resume_text"));
            optionButton.SetText(Locale.GetString("startgame_option_text"));
            exitButton.SetText(Locale.GetString("startgame_exit_text"));
        }

        protected override void OnChangeLocale()
        {
            // Reapplies the four localized button captions when the language changes, before the
            // base class handling runs.
            SetLocale();
            base.OnChangeLocale();
        }

        private void EnableJoystick(object obj)
        {
            // The event payload must be a boxed bool; any other type makes this unboxing cast
            // throw.
            var enable = (bool) obj;
            // In joystick mode the cursor is hidden and Lock turns off raycasting on the four
            // button images, so mouse clicks no longer reach them; the _Joystick element is shown
            // instead.
            Cursor.visible = !enable;
            Lock(enable);
            GetElement("_Joystick").SetActive(enable);
            // Only entering joystick mode sets focus: start is selected and the others are
            // cleared, so exactly one button is highlighted. Leaving joystick mode changes no
            // selection.
            if (enable)
            {
                startButton.Select();
                resumeButton.DeSelect();
                optionButton.DeSelect();
                exitButton.DeSelect();
            }
        }

        private void OnResumeGame()
        {
            Player.Load();
            SectionSwitcher.Switch(Section.GamePlay, true);
        }

        private void OnOption()
        {
            // The menu is hidden while the options screen is up; onDrop, called when that screen
            // goes away, shows the menu again and, in joystick mode, returns focus to the option
            // button.
            gameObject.SetActive(false);
            optionButton.DeSelect();
            options = new OptionsUI(CurrentCanvas.CanvasRect(), false);
            options.Create();
            options.onDrop += item =>
            {
                gameObject.SetActive(true);
                if (InputManager.useJoystick)
                    optionButton.Select();
            };
        }

        private void OnExit()
        {
            // The exit confirmation reuses the exit button's caption key, and only its yes
            // callback is set, which quits the application.
            var eep = new ModalWindow("startgame_exit_text", true, CurrentCanvas.CanvasRect());
            eep.SetTextYes("modal_yes_text");
            eep.SetTextNo("modal_no_text");
            eep.Create();
            eep.onYes += o => { Application.Quit(); };

            ModalWindowsManager.AddWindow(eep);
        }

        /// <summary>
        /// True makes the four button images ignore raycasts so the pointer cannot hit them; false
        /// restores them.
        /// </summary>
        private void Lock(bool l)
        {
            GetElementComponent<Image>("_Resume").raycastTarget = !l;
            GetElementComponent<Image>("_ButtonNewGame").raycastTarget = !l;
            GetElementComponent<Image>("_Option").raycastTarget = !l;
            GetElementComponent<Image>("_ButtonExit").raycastTarget = !l;
        }

        /// <summary>
        /// Toggles the MyButton components themselves, unlike Lock, which only affects raycasting
        /// on their images; this freezes the menu while a modal or the difficulty screen is open.
        /// </summary>
        private void EnabledButtons(bool enabled)
        {
            startButton.enabled = enabled;
            resumeButton.enabled = enabled;
            optionButton.enabled = enabled;
            exitButton.enabled = enabled;
        }

        private void OnNewGame()
        {
            // With a save present, a new game first asks for confirmation: yes opens difficulty
            // selection, no re-enables the menu and focuses start. Without a save, difficulty
            // selection opens at once.
            if (SaveManager.SaveExist())
            {
                EnabledButtons(false);
                startButton.DeSelect();
                var ss = new ModalWindow("start_new_game_text", true, rectTransform);
                ss.SetTextYes("modal_yes_text");
                ss.SetTextNo("modal_no_text");
                ss.Create();
                ss.onYes += o =>
                {
                    EnabledButtons(false);
                    difficultySelect = new DifficultySelectUI(CurrentCanvas.CanvasRect());
                    difficultySelect.Create();
                    difficultySelect.onDrop += item =>
                    {
                        // Clearing the field when the screen closes keeps Drop from dropping it a
                        // second time.
                        difficultySelect = null;
                        EnabledButtons(true);
                    };
                    ModalWindowsManager.AddWindow(difficultySelect);
                };
                ss.onNo += o =>
                {
                    EnabledButtons(true);
                    startButton.Select();
                };
                ModalWindowsManager.AddWindow(ss);
            }
            else
            {
                difficultySelect = new DifficultySelectUI(CurrentCanvas.CanvasRect());
                difficultySelect.Create();
                EnabledButtons(false);
                difficultySelect.onDrop += item =>
                {
                    difficultySelect = null;
                    EnabledButtons(true);
                };
                ModalWindowsManager.AddWindow(difficultySelect);
            }
        }

        public override void Drop()
        {
            if (dropped)
                return;

            startButton.onClick.RemoveAllListeners();
            exitButton.onClick.RemoveAllListeners();
            optionButton.onClick.RemoveAllListeners();
            resumeButton.onClick.RemoveAllListeners();

            // A difficulty screen that is still open when the menu goes away is closed with it.
            if (difficultySelect != null)
                difficultySelect.Drop();

            base.Drop();
        }
    }
}

/*
 * Plays a dialogue as a chain of scenes looked up by key in speechData, starting with "0". Each
 * scene's localized text appears one character at a time on a real-time timer, with a random
 * keystroke sound per character. Game time is frozen while the dialogue is shown and restored in
 * Drop, which is why every timer here uses real time. A left click or "use" first completes the
 * current text and then advances to the scene named by nextScene. Once the text is complete, a
 * one-shot timer advances after autoSwitchTime; "cancel", the skip button or an empty nextScene
 * closes the UI.
 */
using System.Collections.Generic;
using Assets.game.audio;
using Assets.game.common.locale;
using Assets.game.common.sprite;
using Assets.game.component.input;
using Assets.game.description.speech;
using Assets.game.manager.inputManager;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.common.ui
{
    public class SpeechUI : GUIBehaviour
    {
        private readonly SpeechData speechData;
        /// <summary>
        /// Scene on screen; its nextScene key decides what SwitchNext shows.
        /// </summary>
        private SpeechSceneData current; 
        /// <summary>
        /// showText fires once per character and nextScene is the one-shot auto-advance timer.
        /// ShowScene drops both so that timers from the previous scene cannot fire into the new
        /// one.
        /// </summary>
        private Timer showText;
        private Timer nextScene;

        private Text text;
        private Button skipSpeech;
        /// <summary>
        /// Index in rawTextArray of the next character to reveal.
        /// </summary>
        private int textOffset;
        private char[] rawTextArray;
        private string rawText;
        /// <summary>
        /// False while characters are still being revealed; Update uses it to choose between
        /// completing the text and advancing.
        /// </summary>
        private bool fullText;       
        private static readonly List<string> keysStrokeList = new List<string>
        {
            "audio/typing_keystroke_single_soft_01",
            "audio/typing_keystroke_single_soft_02",
            "audio/typing_keystroke_single_soft_03",
            "audio/typing_keystroke_single_soft_04",
            "audio/typing_keystroke_single_soft_05"
        };

        public SpeechUI(SpeechData speechData, RectTransform parent) : base("prefab/ui/Speech", parent)
        {
            this.speechData = speechData;
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");
            skipSpeech = GetElementComponent<Button>("_SkipButton");
            skipSpeech.onClick.AddListener(ClickSkip);
            // text must be looked up before ShowScene, which clears and fills it.
            text = GetElementComponent<Text>("_Text");
            ShowScene(speechData.speechScenes["0"]);
            // Pauses scaled game time; the real-time timers still run, so the dialogue keeps
            // playing.
            Time.timeScale = 0.0f;
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown((int) MouseButton.LEFT_BUTTON) || InputManager.CheckJoystickControl("use"))
            {
                if (!fullText)
                {
                    ShowAll();
                }
                else
                {
                    SwitchNext();
                }
            }
            if (InputManager.CheckJoystickControl("cancel"))
            {
                Drop();
            }
        }

        private void ClickSkip()
        {
            Drop();
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<Text>("_Skip").text = Locale.GetString("speech_skip");
            base.OnChangeLocale();
        }

        private void ShowScene(SpeechSceneData speechSceneData)
        {
            current = speechSceneData;
            if (showText != null)
            {
                showText.Drop();
            }
            if (nextScene != null)
            {
                nextScene.Drop();
            }
            textOffset = 0;
            text.text = string.Empty;
            // Localized strings hold a literal backslash-n, which is turned into a real line break
            // before display.
            rawText = Locale.GetString(current.textId).Replace("\\n", "\n");
            rawTextArray = rawText.ToCharArray();
            fullText = false;
            // Image paths starting with "@" come from SpriteAtlasCache, and all others are loaded
            // from Resources.
            GetElementComponent<Image>("_Icon").sprite = !current.image.StartsWith("@") ? Resources.Load<Sprite>(current.image) : SpriteAtlasCache.GetSprite(current.image);
            GetElementComponent<Text>("_Name").text = Locale.GetString(current.nameId);
            // The interval is 1/textSpeed seconds, so a textSpeed of 20 reveals one character
            // every 0.05 s.
            showText = Timer.CreateRealtime(1.0f/current.textSpeed, OnShowSymbol, this, false);
        }

        private void SwitchNext()
        {
            // A null or empty nextScene marks the last scene, so advancing ends the dialogue.
            if (string.IsNullOrEmpty(current.nextScene))
            {
                Drop();
                return;
            }
            ShowScene(speechData.speechScenes[current.nextScene]);
        }

        private void OnNextScene()
        {
            SwitchNext();
        }

        /// <summary>
        /// Skips the rest of the reveal and reaches the same end state as OnShowSymbol's final
        /// branch: full text, fullText set and the auto-advance timer started.
        /// </summary>
        private void ShowAll()
        {
            if (showText != null)
            {
                showText.Drop();
            }
            fullText = true;
            nextScene = Timer.CreateRealtime(current.autoSwitchTime, OnNextScene, this, true);
            text.text = rawText;
        }

        private void OnShowSymbol()
        {
            if (textOffset < rawTextArray.Length)
            {
                // Appends one character per tick, so a 40-character line at textSpeed 20 takes
                // about 2 s.
                text.text += rawTextArray[textOffset];
                textOffset++;
                // Picks one of the five keystroke clips at random; Random.Range with ints excludes
                // the upper bound.
                GlobalAudioPlayer.Play(Resources.Load<AudioClip>(keysStrokeList[Random.Range(0, keysStrokeList.Count)]));
            }
            else
            {
                // The text is exhausted, so the character timer stops and the auto-advance
                // countdown begins.
                if (showText != null)
                {
                    showText.Drop();
                }
                fullText = true;
                nextScene = Timer.CreateRealtime(current.autoSwitchTime, OnNextScene, this, true);
            }
        }

        public override void Drop()
        {
            // The dropped guard makes sure timeScale and the listeners are reset only once.
            if (dropped)
                return;
            Time.timeScale = 1.0f;
            skipSpeech.onClick.RemoveAllListeners();
            base.Drop();
        }
    }
}

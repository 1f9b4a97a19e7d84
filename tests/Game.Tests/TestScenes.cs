/*
 * Builds the scenes the engine host loads by name and the screen prefabs the game's sections look
 * up, using Art, PrefabArt and Child from the shared set-up. Scenes registers a builder for each
 * of the Start, GamePlay, Perks, Comix and EndGame scenes. Each builder lays down Common's camera,
 * event system and canvas, then adds that scene's section component. Boot calls ScreenArt before
 * it loads Start, so the screens find their prefabs while the game starts. EnterLevel, Click and
 * SkipSpeech then drive a booted game through the host's frames and the buttons shown on screen,
 * and Level and Middle read back where the player is.
 */
using System.Linq;
using System.Reflection;
using Assets.game;
using Assets.game.character;
using Assets.game.manager;
using Assets.game.map;
using Assets.game.section;
using Assets.game.section._base;
using Assets.game.section.comix;
using Assets.game.section.endGame;
using Assets.game.section.gameplay;
using Assets.game.section.perks;
using Assets.game.section.start;
using Assets.preloader;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
    /// <summary>
    /// The scenes and the screens' prefabs as the game's assets hold them.
    /// </summary>
    internal static partial class TestGame {
        // What every scene of the game holds beside its section: the canvas, the camera and the
        // event system that selects controls.
        private static GameObject Common() {
            // Tagged MainCamera so lookups of the main camera find it; the canvas is returned so
            // callers can hang their menus under it, and the scenes without menus discard it.
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        }

        /// <summary>
        /// Each name becomes a child with an Image and a MyButton, plus a Text child under it; for
        /// example "_Resume" under StartMenu gives StartMenu/_Resume and StartMenu/_Resume/Text.
        /// </summary>
        private static void MenuButtons(GameObject root, params string[] names) {
            foreach (var name in names) {
                Art(root, name + ":Image,MyButton", name + "/Text:Text");
            }
        }

        // A settings toggle: its checkmark graphic and its caption, as the asset links them.
        private static void Toggles(GameObject root, params string[] names) {
            // Names come in pairs, toggle then label, so the loop steps by two; the label is a
            // sibling of the toggle under root, not its child.
            for (int i = 0; i < names.Length; i += 2) {
                Art(root, names[i] + ":Image", names[i] + "/Checkmark:Image", names[i + 1] + ":Text");
                // Art must run first: it puts the Image on Checkmark, which GetComponent then
                // finds and MyToggle takes as its graphic.
                var toggle = Child(root, names[i]).AddComponent<Assets.game.component.ui.MyToggle>();
                toggle.graphic = Child(root, names[i] + "/Checkmark").GetComponent<Image>();
                toggle.targetText = Child(root, names[i + 1]);
            }
        }

        /// <summary>
        /// The scenes as the host registers them, with the scene objects the game looks up.
        /// </summary>
        internal static void Scenes() {
            // The full Start scene: the Preloader that boots the game, a canvas with the start
            // menu's joystick marker and four buttons, and the StartSection that runs the menu.
            EngineHost.RegisterScene("Start", () => {
                new GameObject("Preloader").AddComponent<Preloader>();
                var canvas = Common();
                Art(new GameObject("!AudioSource"), ":AudioSource");
                Art(new GameObject("!VideoPlayer"), ":VideoPlayer");
                Art(canvas, "StartMenu/_Joystick");
                MenuButtons(Child(canvas, "StartMenu"), "_ButtonNewGame", "_Resume", "_Option", "_ButtonExit");
                new GameObject("StartSection").AddComponent<StartSection>();
            });
            // The gameplay scene holds only the common objects and its section; the section builds
            // the level itself.
            EngineHost.RegisterScene("GamePlay", () => {
                Common();
                new GameObject("GamePlaySection").AddComponent<GamePlaySection>();
            });
            EngineHost.RegisterScene("Perks", () => {
                var canvas = Common();
                // The perks screen's save dialog and perk list. These buttons are plain Buttons,
                // unlike the MyButtons that MenuButtons adds.
                Art(canvas, "SaveDialog/_ButtonYes:Image,Button", "SaveDialog/_ButtonNo:Image,Button", "SaveDialog/_Floppy/FloppyImage:Image", "SaveDialog/_FloppyContainer",
                    "SaveDialog/_JoystickYes", "SaveDialog/_JoystickNo", "SaveDialog/_SaveGameText:Text", "SaveDialog/_SaveWarning:Text", "SaveDialog/_TextYes:Text",
                    "SaveDialog/_TextNo:Text", "SaveDialog/Image:Image", "Splash", "PerkScreen/_PerkList:RectTransform", "PerkScreen/_PerkDescription:Text");
                new GameObject("PerksSection").AddComponent<PerksSection>();
            });
            EngineHost.RegisterScene("Comix", () => {
                Common();
                new GameObject("ComixSection").AddComponent<ComixSection>();
            });
            EngineHost.RegisterScene("EndGame", () => {
                Common();
                new GameObject("EndGameSection").AddComponent<EndGameSection>();
            });
        }

        // The screens' prefabs: the named children and parts each screen looks up.
        internal static void ScreenArt() {
            // A root-level part such as ":Image" goes on the prefab itself; every other entry
            // names a child path.
            PrefabArt("prefab/ui/Disclaimer", "_DisclaimerText:Text");
            PrefabArt("prefab/ui/Difficulty", "_Root");
            PrefabArt("prefab/ui/DifficultyElement", ":Image", "_ButtonImage:Image,Button", "_Joystick", "_ImageBorder", "_DifficultyName:Text", "_DifficultyDescription:Text");
            Ui("prefab/ui/LoadingSplash", "_PB/Candle", "_Demons/Demon", "_Loading:Text");
            // Both minimaps have the same layout, so one list of parts serves them both.
            foreach (var map in new[] { "MiniMap", "FullMiniMap" }) Ui("prefab/ui/miniMap/" + map, "_Content:RectTransform", "_Character:RectTransform", "_Portal:RectTransform", "_FOW:RawImage");
            Ui("prefab/ui/miniMap/MiniMapItem", ":Image");
            // The HUD's parts, each a direct child of the HUD root, including a cheat input field.
            Ui("prefab/ui/hud/HUD2", "_BossLife", "_BossLifeBar:Image", "_CurrentWeapon", "_EvilComes", "_HudWeaponPannelBackground:Image", "_JoystickUse",
                "_Lives:Text", "_MasksRoot:RectTransform", "_RageBar:Image", "_SkillsRoot:RectTransform", "_Splash", "_WeaponRoot:RectTransform", "_IconWeapon:Image",
                "_IconWeaponStroke:Image", "_Effects:RectTransform", "_PositiveEffects:RectTransform", "_NegativeEffects:RectTransform", "_EDescription:Text",
                "_TextAmmoCount:Text", "_TextSoulCount:Text", "_E:RectTransform", "Cheat:InputField");
            Ui("prefab/ui/hud/Mask", "root", "_BorderDisable", "_BorderEnable", "_IconDisable", "_Icon:Image", "_MaskHpBar:RectTransform");
            Ui("prefab/ui/hud/Skill", "_JoystickLB", "_JoystickRB", "_SkillActive:Image", "_SkillBorderBlack", "_SkillBorderWhite", "_SkillLocked:Image", "_TextCooldown:Text");
            Ui("prefab/ui/hud/Weapon", "_Container", "_IconWeapon:Image", "_IconWeaponStroke:Image", "_border:Image", "_TextAmmoCount:Text");
            Ui("prefab/ui/hud/Effect", ":Image", "_Cooldown:Text");
            Ui("prefab/ui/Tooltip", "_Text:Text", "_Title:Text");
            Ui("prefab/ui/GameOver", ":Image", "_Image:Image", "_GameOverText:Text", "_PressKeyText:Text", "_RoadmapText:Text");
            // The inventory: its tabs, the lists they fill, the texts of the item shown.
            Ui("prefab/ui/inventory/Inventory", "_ButtonMasks:Image,Button", "_ButtonWeapon:Image,Button", "_ButtonStore:Image,Button", "_ExitButton:Image,Button",
                "_DropButton:Image,Button", "_TextBtnMasks:Text", "_TextBtnWeapon:Text", "_TextBtnStore:Text", "_Joystick", "_ScrollViewUndergound",
                "_WeaponContainer", "_InventoryWeaponsList:RectTransform", "_WeaponScrollView/_WeaponContent:RectTransform", "_WeaponName:Text", "_WeaponDPS:Text",
                "_WeaponDescription:Text,ContentSizeFitter", "_SBWeapon:Scrollbar", "_MaskContainer", "_InventoryMaskList:RectTransform", "_MaskScrollView",
                "_MaskContent:RectTransform", "_SkillList:RectTransform", "_MaskName:Text", "_MaskText:Text", "_NoMask:Text", "_SBMask:Scrollbar",
                "_PerkContainer", "_InventoryPerkList:RectTransform", "_PerkText:Text", "_NoPerk:Text");
            // Weapon and mask slots in the inventory share one layout, as do passive and active
            // skill items on the next line.
            foreach (var item in new[] { "WeaponItem", "MaskItem" }) Ui("prefab/ui/inventory/" + item, "_Background:Image,Button", "_ItemIcon:Image", "_ItemIconEmpty", "_ItemSelect");
            foreach (var item in new[] { "PassiveSkillItem", "ActiveSkillItem" }) Ui("prefab/ui/inventory/" + item, "_Button:Image,Button", "_Image:Image", "_Text:Text");
            Ui("prefab/ui/Speech", "_SkipButton:Image,Button", "_Icon:Image", "_Name:Text", "_Skip:Text", "_Text:Text");
            // The overheat, charge and reload bars share a fill image and a dot. WorldArt
            // registers ChargePB again, with only its fill image.
            foreach (var bar in new[] { "OverheatPB", "ChargePB", "ReloadPB" }) Ui("prefab/ui/" + bar, "_ProgressBar:Image", "_ReloadDot:RectTransform");
            // This prefab and GamepadInfo below hold nothing but the RectTransform that Ui gives
            // them.
            Ui("prefab/window/modal/ModalWindowInjection");
            Ui("prefab/window/modal/ModalWindow", "_Text:Text", "_TextYes:Text", "_TextNo:Text", "_Yes:Image,Button", "_No:Image,Button", "_JoystickYes", "_JoystickNo");
            // The options menu root has six menu buttons, each with its Text child.
            EngineHost.RegisterPrefab("prefab/ui/options/OptionsRoot", p => {
                Art(p, ":RectTransform", "_Joystick", "_Main", "_ControlText:Text");
                MenuButtons(p, "_Audio", "_Control", "_Exit", "_Gameplay", "_Restart", "_Video");
            });
            EngineHost.RegisterPrefab("prefab/ui/options/AudioSettings", p => {
                Art(p, ":RectTransform");
                Art(p, "_ApplyButton:Image,MyButton", "_ApplyButton/Text:Text", "_MusicText:Text,MyButton", "_SFXText:Text,MyButton", "_TotalText:Text,MyButton");
                // Each volume bar has a back image, a value image and a percent text; for example
                // "_SFX" gives _SFXBack, _SFXValue and _SFX%.
                foreach (var v in new[] { "_Total", "_SFX", "_Music" }) Art(p, v + "Back:Image", v + "Value:Image", v + "%:Text");
            });
            EngineHost.RegisterPrefab("prefab/ui/options/VideoSettings", p => {
                Art(p, ":RectTransform", "_BrightnessBack:Image", "_BrightnessValue:Image", "_Brightness%:Text", "_ApplyText:Text", "_ResolutionSelect:Text",
                    "_ResolutionNext:Image,Button", "_ResolutionPrev:Image,Button", "_ApplyButton:Image,Button", "_BrightnessText:Text,Button", "_Resolution:Text,Button");
                // Three toggle and label pairs; the labels are siblings of their toggles.
                Toggles(p, "_FullScreenToggle", "_FullScreenLabel", "_LockCursorToggle", "_LockCursorLabel", "_VSyncToggle", "_VSyncLabel");
            });
            EngineHost.RegisterPrefab("prefab/ui/options/GameplaySettings", p => {
                Art(p, ":RectTransform", "_LangNext:Image,Button", "_LangPrev:Image,Button", "_LangSelect:Text", "_Crosshair:Text,MyButton", "_Lang:Text,MyButton");
                Toggles(p, "_FloatingCameraToggle", "_FloatingCameraLabel", "_ShakeToggle", "_ShakeLabel", "_ShowDamageToggle", "_DamageLabel");
            });
            Ui("prefab/ui/options/ControlSettings", "_BindKeyText:Text", "_DefaultButton:Image,Button", "_DefaultText:Text", "_ErrorText:Text", "_Lock", "_ControlContent:RectTransform", "_ControlList:RectTransform");
            Ui("prefab/ui/options/ButtonContainer", "_Key0:Image,Button", "_Key0Text:Text", "_ButtonText:Text");
            Ui("prefab/ui/GamepadInfo");
            Ui("prefab/ui/FloatingText", "Text:Text");
            foreach (var info in new[] { "ShopInfo", "ShopInfo1", "ShopInfo2" }) Ui("prefab/ui/shop/" + info, "_Name:Text", "_Description:Text", "_DPS:Text", "_Price:Text");
            foreach (var bubble in new[] { "SpeechBubble", "SpeechBubble1", "SpeechBubble2" }) Ui("prefab/ui/shop/" + bubble, "_Text:Text");
            Ui("prefab/ui/progress/ProgressUI", "_Container", "_ProgressGirl:RectTransform");
            foreach (var level in new[] { "level", "hub" }) Ui("prefab/ui/progress/" + level);
            Ui("prefab/ui/perk/PerkImage", ":Image", "_Joystick", "_PerkOutline:Image", "_PerkIcon:Image", "_Shadow:Image");
            // Each of the five comic pages has five panels; panel i has its text inside its field,
            // for example _comics_field_3/_comics_text_3.
            foreach (var page in new[] { "start_1", "start_2", "fin_1", "fin_2", "fin_3" }) {
                EngineHost.RegisterPrefab("prefab/comics/Comics_" + page, p => {
                    for (int i = 1; i <= 5; i++) Art(p, "_comics_" + i, "_comics_field_" + i + "/_comics_text_" + i + ":Text");
                });
            }
        }

        // A screen's prefab: a UI object holding the named parts.
        private static void Ui(string path, params string[] parts) {
            // The root gets its RectTransform before the listed parts; for example Ui("x",
            // "_Text:Text") becomes PrefabArt("x", ":RectTransform", "_Text:Text").
            PrefabArt(path, new[] { ":RectTransform" }.Concat(parts).ToArray());
        }

        // Clicks the shown button of that name, as the player does.
        internal static void Click(string name) {
            // Single throws unless exactly one active and enabled button has that name, so a click
            // on a hidden button, or on a name two shown buttons share, fails the test.
            Object.FindObjectsOfType<Button>().Single(b => b.name == name && b.isActiveAndEnabled).onClick.Invoke();
        }

        // The middle of a room of the level, in world units.
        internal static Vector2 Middle(Room room) {
            // The room's tile coordinates are scaled by the tile size. The y value is negated, so
            // rows further down the map lie lower in world space.
            var tile = Assets.game.util.SpriteUtil.GetTileSize();
            // For example, with a tile of 0.16 a room at x 10, width 6, y 4 and height 6 gives (13
            // × 0.16, −7 × 0.16) = (2.08, −1.12).
            return new Vector2((room.x + room.width / 2) * tile, -(room.y + room.height / 2) * tile);
        }

        // The level the gameplay section plays.
        internal static Map Level() {
            // Reads the private map field of the current section by reflection; the current
            // section must be the GamePlaySection, or GetValue throws.
            return (Map) typeof(GamePlaySection).GetField("map", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SectionBase.current);
        }

        /// <summary>
        /// After the boot: the player's level entered as the menus enter it, frames run until the
        /// gameplay section has generated and drawn it and put the player at the start point.
        /// </summary>
        internal static Map EnterLevel(out CharacterView player) {
            // Registered again here, so the GamePlay scene exists even when Boot registered only
            // the plain Start scene.
            Scenes();
            SectionSwitcher.Switch(Section.GamePlay, true);
            player = null;
            // Level generation takes several frames, so this polls for up to 600 frames until the
            // character manager holds a view of the player's character.
            for (int i = 0; i < 600 && player == null; i++) {
                EngineHost.RunFrames(1);
                player = CharacterManager.GetView(Player.character);
            }
            // A further 0.2 s, rounded up to whole frames, passes so the section can finish
            // placing and drawing the player before the assert and the skip.
            EngineHost.RunFrames(Frames(0.2f));
            Assert.NotNull(player);
            SkipSpeech();
            return Level();
        }

        // The player skips the speech a level or the hub opens with, if it has one, and has the
        // control back 0.1 s later.
        internal static void SkipSpeech() {
            // Every active button named _SkipButton is clicked, and each click is followed by 0.2
            // s of frames. If no speech is showing, nothing is clicked and no frames run.
            foreach (var skip in Object.FindObjectsOfType<Button>()) {
                if (skip.name != "_SkipButton" || !skip.isActiveAndEnabled) continue;
                skip.onClick.Invoke();
                EngineHost.RunFrames(Frames(0.2f));
            }
        }

        /// <summary>
        /// A first launch of the program, its Start scene as the host loads it, then the world's
        /// prefabs.
        /// </summary>
        internal static void Play(string dir) {
            // Boot with menus, so the Start scene holds the full start menu. WorldArt runs after
            // the boot because it reads the DataRepo collections that the boot loads.
            Boot(dir, true);
            WorldArt();
        }
    }
}

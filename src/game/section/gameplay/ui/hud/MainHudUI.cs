/*
 * Builds the in-game HUD for one main character and keeps it in sync by subscribing to that
 * character's sub-character, weapon, effect and mana events, plus global game events and character
 * spawns. OnInitialize must run first: it maps the prefab's "_" elements, draws the initial state
 * through the same handlers the events later call, and attaches the remaining listeners. The HUD
 * tracks one sub-character as current (for health and ammo) and at most one boss at a time. A
 * weapon-selection mode swaps the normal panels for a list of weapon elements. Drop detaches every
 * listener and drops the child elements it created.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter.character;
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.common.sprite;
using Assets.game.common.ui.tooltip;
using Assets.game.description.character;
using Assets.game.description.effect;
using Assets.game.description.shooting.weapon;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.game.shooting.model;
using Assets.game.skills;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.hud {
    public class MainHudUI : GUIBehaviour {
        private readonly Character mainCharacter;

        /// <summary>
        /// One pair per sub-character, in the order of mainCharacter.subCharacters.collection, so
        /// masks[0] is the first member; sizes are measured from it.
        /// </summary>
        private readonly List<KeyValuePair<SubCharacter, MaskElementUI>> masks =
            new List<KeyValuePair<SubCharacter, MaskElementUI>>();

        /// <summary>
        /// Shares its keys with effectsTooltips: every effect added here also gets a tooltip there,
        /// and both entries are removed together.
        /// </summary>
        private readonly Dictionary<EffectBase, EffectElementUI> effects =
            new Dictionary<EffectBase, EffectElementUI>();

        private readonly Dictionary<EffectBase, Tooltip<EffectData>> effectsTooltips =
            new Dictionary<EffectBase, Tooltip<EffectData>>();

        private readonly List<SkillElementUI> skills = new List<SkillElementUI>();
        private readonly List<WeaponElementUI> weapons = new List<WeaponElementUI>();
        /// <summary>
        /// Set in OnEquipSubCharacter and read by UpdateAmmo and OnEquipWeapon, so a sub-character
        /// must be equipped before any weapon is drawn.
        /// </summary>
        private SubCharacter currentSubCharacter;
        private Text ammoText;
        private Tooltip<WeaponData> tooltipWeapon;
        private SubCharacter boss;

        public MainHudUI(Character mainCharacter, RectTransform parent) : base("prefab/ui/hud/HUD2", parent) {
            this.mainCharacter = mainCharacter;
            mainCharacter.subCharacters.onAddItem += OnAddCharacter;
            mainCharacter.subCharacters.onDropItem += OnRemoveCharacter;
            mainCharacter.subCharacters.onDestroyItem += OnRemoveCharacter;
            mainCharacter.subCharacters.onEquipItem += OnEquipSubCharacter;
            mainCharacter.subCharacters.onUnEquipItem += OnUnEquipSubCharacter;

            mainCharacter.weapons.onEquipItem += OnEquipWeapon;
            mainCharacter.weapons.onUnEquipItem += OnUnEquipWeapon;
            mainCharacter.effects.onAddEffect += OnAddEffect;
            mainCharacter.effects.onRemoveEffect += OnRemoveEffect;
            mainCharacter.changeMana += OnChangeMana;
            GEvent.Attach(GEventCaterories.SOULS_CHANGE, OnSoulsChange, this);
        }

        /// <summary>
        /// True while the weapon-selection list is shown; only WeaponControl changes it.
        /// </summary>
        public bool weaponControl { get; private set; }

        private void OnSoulsChange(object obj) {
            GetElementComponent<Text>("_TextSoulCount").text = Player.hub.soulStones.ToString();
        }

        /// <summary>
        /// Only the first boss seen is tracked: while boss is non-null, any later boss views are
        /// ignored until OnBossDeath clears the field.
        /// </summary>
        private void CharacterManagerOnAdd(CharacterView characterView) {
            if (boss == null && characterView.character.subCharacter.characterData.boss) {
                if (!string.IsNullOrEmpty(characterView.character.subCharacter.characterData.selectSound)) {
                    var audioClip =
                        AudioClipHelper.RepoFind(characterView.character.subCharacter.characterData.selectSound);

                    characterView.subCharacterView.audioPlayer.Play("0", audioClip, true);
                }

                boss = characterView.character.subCharacter;
                GetElement("_BossLife").SetActive(true);
                // Fill is current over maximum health, e.g. 250 of 1000 gives 0.25; integers are
                // cast to float so the division does not truncate to 0.
                GetElementComponent<Image>("_BossLifeBar").fillAmount = (float) boss.health.healthAmount /
                                                                        (float) boss.health.GetMaxHealth();

                // These two subscriptions are undone either in OnBossDeath or, if the boss
                // outlives the HUD, in Drop.
                boss.health.onHealthChange += OnBossHealthChange;
                boss.parent.onDeath += OnBossDeath;
            }
        }

        private void OnBossHealthChange(SubCharacter subCharacter, int oldAmount, int newAmount, string p4, bool p5) {
            GetElementComponent<Image>("_BossLifeBar").fillAmount = (float) subCharacter.health.healthAmount /
                                                                    (float) subCharacter.health.GetMaxHealth();
        }

        /// <summary>
        /// Detaches from the tracked boss and clears it so a later boss passed to
        /// CharacterManagerOnAdd can be tracked.
        /// </summary>
        private void OnBossDeath(SubCharacter obj, string dType) {
            boss.health.onHealthChange -= OnBossHealthChange;
            boss.parent.onDeath -= OnBossDeath;
            boss = null;
            GetElement("_BossLife").SetActive(false);
        }

        private void OnSpawnChampion(object obj) {
            GetElement("_EvilComes").SetActive(true);
            // The banner hides itself after 4 seconds through a timer bound to this HUD.
            Timer.Create(4f, delegate {
                GetElement("_EvilComes").SetActive(false);
            }, this, true);
        }

        /// <summary>
        /// Shows the prompt through the bool overload, which sets the generic text, then replaces
        /// that text only when exactly one of the five checked flags is set and it is portal or
        /// hubPortal.
        /// </summary>
        private void ShowEButton(ButtonEFlags flags, bool up) {
            ShowEButton(flags.IsSet(), up);
            // With a joystick no key name is shown; otherwise the "use" key code is cast to a
            // char, so with Unity's KeyCode.E (value 101) this gives " e", upper-cased to " E".
            var button = InputManager.useJoystick
                ? string.Empty
                : " " + System.Convert.ToChar(InputManager.GetKeySettings("use").keyCode);

            if (flags.portal && !flags.chest && !flags.floorObj && !flags.hubPortal && !flags.pedestal) {
                GetElementComponent<Text>("_EDescription").text =
                    Locale.GetString("press_button_portal").Replace("{0}", button.ToUpper());
            }

            if (!flags.portal && !flags.chest && !flags.floorObj && flags.hubPortal && !flags.pedestal) {
                GetElementComponent<Text>("_EDescription").text =
                    Locale.GetString("press_button_hub_portal").Replace("{0}", button.ToUpper());
            }
        }

        private void ShowEButton(bool show, bool up) {
            var rectTransform = GetRectTransform("_E");
            rectTransform.gameObject.SetActive(show);

            if (show) {
                // The up flag picks the higher of the two anchored positions.
                rectTransform.anchoredPosition = !up ? new Vector2(0, 132) : new Vector2(0, 852);
            }

            GetElement("_JoystickUse").SetActive(InputManager.useJoystick);
            var button = InputManager.useJoystick
                ? string.Empty
                : " " + System.Convert.ToChar(InputManager.GetKeySettings("use").keyCode);

            // The key text is substituted into the localized "{0}" placeholder; the flags overload
            // may overwrite this text right after.
            GetElementComponent<Text>("_EDescription").text =
                Locale.GetString("press_button").Replace("{0}", button.ToUpper());
        }

        public void WeaponControl(bool control) {
            // Requests that do not change the current mode return early, so the list is never
            // created twice or deleted when it does not exist.
            if (weaponControl && control) {
                return;
            }

            if (weaponControl == false && control == false) {
                return;
            }


            GetElement("_SkillsRoot").SetActive(!control);
            GetElement("_CurrentWeapon").SetActive(!control);
            GetElement("_MasksRoot").SetActive(!control);
            GetElement("_Lives").SetActive(!control);
            GetElement("_RageBar").SetActive(!control);
            GetElement("_WeaponRoot").SetActive(control);
            GetElement("_Splash").SetActive(control);

            // Entering the mode builds the list and calls the controller with false under the
            // "weapon_select" key; leaving drops the list and calls it with true under the same
            // key.
            if (control) {
                CreateWeaponList();
                CharacterManager.GetView(mainCharacter).controller.Control(false, "weapon_select", -1f);
            } else {
                DeleteWeaponList();
                CharacterManager.GetView(mainCharacter).controller.Control(true, "weapon_select", -1f);
            }

            // Stored last, so the early-return checks above compare against the previous mode.
            weaponControl = control;
        }


        /// <summary>
        /// Non-current weapons are added first, then the current weapon last, marked selected; each
        /// element reports choices back through SelectWeapon.
        /// </summary>
        private void CreateWeaponList() {
            var parentRoot = GetElementComponent<RectTransform>("_WeaponRoot");

            for (var index = 0; index < mainCharacter.weapons.collection.Count; index++) {
                var weapon = mainCharacter.weapons.collection[index];
                if (weapon == mainCharacter.weapons.current) continue;

                var weaponElementUI = new WeaponElementUI(weapon, parentRoot);
                weaponElementUI.Create();
                weaponElementUI.onSelect = SelectWeapon;
                weapons.Add(weaponElementUI);
            }

            var currentWeapon = mainCharacter.weapons.current;
            var currentWeaponElementUI = new WeaponElementUI(currentWeapon, parentRoot);
            currentWeaponElementUI.Create();
            currentWeaponElementUI.Select(true);
            currentWeaponElementUI.onSelect = SelectWeapon;
            weapons.Add(currentWeaponElementUI);
        }

        /// <summary>
        /// Equips the chosen weapon, which raises the weapons onEquipItem event handled by
        /// OnEquipWeapon; close also leaves selection mode, dropping this list.
        /// </summary>
        private void SelectWeapon(Weapon weapon, bool close) {
            mainCharacter.weapons.Equip(weapon);
            if (close) {
                this.WeaponControl(false);
            }
        }


        /// <summary>
        /// Drops every element before clearing, so the next CreateWeaponList starts from an empty
        /// list.
        /// </summary>
        private void DeleteWeaponList() {
            foreach (var weapon in weapons) {
                weapon.Drop();
            }

            weapons.Clear();
        }

        private void SetMana() {
            // Bar fill is mana over the mana limit, e.g. 30 of 120 gives 0.25.
            GetElementComponent<Image>("_RageBar").fillAmount =
                (float) mainCharacter.mana / (float) mainCharacter.GetManaLimit();
        }

        private void OnChangeMana(int oldValue, int newValue) {
            SetMana();
        }

        private void OnRemoveEffect(Character character, EffectBase effectBase) {
            // Uses the same filter as OnAddEffect, so effects that were never drawn (no data or no
            // icon) and unknown keys are ignored.
            if (effectBase.effectData == null || string.IsNullOrEmpty(effectBase.effectData.icon) ||
                !effects.ContainsKey(effectBase)) {
                return;
            }

            var effectElementUI = effects[effectBase];
            effectElementUI.Drop();
            effects.Remove(effectBase);
            // Indexed without a check, which relies on OnAddEffect always adding the tooltip
            // together with the element.
            effectsTooltips[effectBase].Drop();
            effectsTooltips.Remove(effectBase);
        }

        private void OnAddEffect(Character character, EffectBase effectBase) {
            if (effectBase.effectData == null || string.IsNullOrEmpty(effectBase.effectData.icon)) {
                return;
            }

            // Positive effects go into one container and all others into the negative one.
            var gameObject = GetElement(effectBase.effectData.positive ? "_PositiveEffects" : "_NegativeEffects");

            var effectElementUI = new EffectElementUI(effectBase, GUIUtils.RectTransform(gameObject));
            effectElementUI.Create();
            // Dictionary.Add throws if the same effect instance is added again before
            // OnRemoveEffect removes it.
            effects.Add(effectBase, effectElementUI);

            var tooltip = new Tooltip<EffectData>(effectBase.effectData, CurrentCanvas.CanvasRect());
            effectsTooltips.Add(effectBase, tooltip);
            tooltip.Create();
            tooltip.Attach(effectElementUI.gameObject);
            // The text is looked up each time the tooltip is about to show, so it reflects the
            // locale at that moment.
            tooltip.onPreShow += self =>
                tooltip.SetText(Locale.GetString(effectBase.effectData.textNameId),
                    Locale.GetString(effectBase.effectData.textDescriptionId));
        }

        /// <summary>
        /// Rebuilds the effect icons from scratch: drops all elements and tooltips, clears both
        /// dictionaries, then replays OnAddEffect for every effect the character currently has.
        /// </summary>
        private void UpdateEffects() {
            foreach (var effectElementUI in new List<EffectElementUI>(effects.Values)) {
                effectElementUI.Drop();
            }

            effects.Clear();
            foreach (var effectUI in effectsTooltips.Values) {
                effectUI.Drop();
            }

            effectsTooltips.Clear();
            foreach (var effectBase in mainCharacter.effects.collection) {
                OnAddEffect(mainCharacter, effectBase);
            }
        }

        /// <summary>
        /// Undoes the ammo subscription that OnEquipWeapon placed on this weapon.
        /// </summary>
        private void OnUnEquipWeapon(Weapon weapon) {
            weapon.onAmmoAmountChange -= Shot;
        }

        private void UpdateAmmo(Weapon weapon) {
            // The count is blanked when the weapon's capacity is negative or the current
            // sub-character's special weapon has a negative ammo amount; otherwise it reads like
            // "7/12".
            if (weapon.GetCapacity() < 0 || (currentSubCharacter.characterData.specialWeapon != null &&
                                             currentSubCharacter.characterData.specialWeapon.ammoAmount < 0)) {
                ammoText.text = string.Empty;
            }
            else {
                ammoText.text = weapon.ammoAmount + "/" + weapon.GetCapacity();
            }
        }

        private void Shot(Weapon weapon, int oldAmmo, int newAmmo) {
            UpdateAmmo(weapon);
        }

        private void OnEquipWeapon(Weapon weapon) {
            // A special weapon, when present, takes the icon slot instead of the weapon just
            // equipped, but the ammo listener below still goes on the equipped weapon.
            var special = currentSubCharacter.parent.weapons.special;
            DrawWeapon(special == null ? weapon : special);
            weapon.onAmmoAmountChange += Shot;
        }

        private void DrawWeapon(Weapon weapon) {
            // The previous tooltip is dropped first so the weapon panel keeps a single tooltip.
            if (tooltipWeapon != null) tooltipWeapon.Drop();
            var imageWeapon = GetElementComponent<Image>("_IconWeapon");
            imageWeapon.sprite = SpriteAtlasCache.GetSprite(weapon.weaponData.icon);
            imageWeapon.SetNativeSize();

            var imageWeaponStroke = GetElementComponent<Image>("_IconWeaponStroke");
            // The stroke image uses the same icon sprite as the main image, both resized to the
            // sprite's native size.
            imageWeaponStroke.sprite = SpriteAtlasCache.GetSprite(weapon.weaponData.icon);
            imageWeaponStroke.SetNativeSize();

            tooltipWeapon = new Tooltip<WeaponData>(weapon.weaponData, CurrentCanvas.CanvasRect());
            tooltipWeapon.Create();
            tooltipWeapon.Attach(GetElement("_HudWeaponPannelBackground"));
            tooltipWeapon.onPreShow += delegate(Tooltip<WeaponData> tooltip) {
                tooltipWeapon.SetText(Locale.GetString(tooltip.bindingObject.textNameId),
                    Locale.GetString(tooltip.bindingObject.textDescriptionId));
            };

            UpdateAmmo(weapon);
        }

        /// <summary>
        /// Drops the skill elements built for this sub-character and stops its health updates.
        /// </summary>
        private void OnUnEquipSubCharacter(SubCharacter subCharacter) {
            foreach (var skillElementUI in this.skills) {
                skillElementUI.Drop();
            }

            this.skills.Clear();
            subCharacter.health.onHealthChange -= OnHealthChange;
        }

        private void OnEquipSubCharacter(SubCharacter subCharacter) {
            var index = 0;
            foreach (var skillBase in subCharacter.skills.collection) {
                // Skill elements are numbered from 0 in the order of the sub-character's skill
                // collection.
                var skillElement = new SkillElementUI(index++, skillBase, GetRectTransform("_SkillsRoot"));
                skillElement.Create();
                this.skills.Add(skillElement);
            }

            // Highlights the mask of mainCharacter.subCharacter, not necessarily the argument.
            SelectCurrentMask();

            subCharacter.health.onHealthChange += OnHealthChange;

            // Assigned before DrawWeapon because UpdateAmmo, called from it, reads
            // currentSubCharacter.
            currentSubCharacter = subCharacter;
            DrawWeapon(subCharacter.parent.weapons.GetCurrentOrSpecial());
        }

        /// <summary>
        /// Disables every mask, then enables only the one whose sub-character is the main
        /// character's current one.
        /// </summary>
        private void SelectCurrentMask() {
            foreach (var subCharacterMaskElementUIPair in masks) {
                subCharacterMaskElementUIPair.Value.Disable();
                if (subCharacterMaskElementUIPair.Key == mainCharacter.subCharacter) {
                    subCharacterMaskElementUIPair.Value.Enable();
                }
            }

            // With two or more masks, the first mask's "root" child is scaled to half size.
            if (masks.Count > 1) {
                masks[0].Value.RootScale(0.5f);
            }
        }


        /// <summary>
        /// Shows the summed health of all sub-characters, clamped at zero; e.g. 3, 2 and -1 show 4,
        /// while a total of -5 shows 0.
        /// </summary>
        private void SetHealth() {
            var memberHealth = 0;
            foreach (var subCharacter in mainCharacter.subCharacters.collection) {
                memberHealth += subCharacter.health.healthAmount;
            }

            GetElementComponent<Text>("_Lives").text = Mathf.Max(memberHealth, 0).ToString();
        }

        private void OnHealthChange(SubCharacter obj, int oldValue, int newValue, string type, bool critical) {
            SetHealth();
        }


        private void OnRemoveCharacter(SubCharacter subCharacter) {
            UpdateMasks();
        }

        private void ClearMasks() {
            foreach (var keyValuePair in this.masks) {
                keyValuePair.Value.Drop();
            }

            this.masks.Clear();
        }

        private void SetHealthPosition(float x) {
            var healthText = GetElementComponent<Text>("_Lives");
            var anchoredPosition = healthText.GetComponent<RectTransform>().anchoredPosition;
            healthText.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, anchoredPosition.y);
        }

        /// <summary>
        /// Recreates one mask per sub-character, then repositions the health text and effects,
        /// refreshes health and re-highlights the current mask; the sizing steps read masks[0], so
        /// at least one sub-character is required.
        /// </summary>
        private void UpdateMasks() {
            ClearMasks();

            foreach (var subCharacter in mainCharacter.subCharacters.collection) {
                var ui = new MaskElementUI(subCharacter, GetRectTransform("_MasksRoot"));
                masks.Add(new KeyValuePair<SubCharacter, MaskElementUI>(subCharacter, ui));
                ui.Create();
            }

            // The health text is centred under the masks: 3 masks 80 units wide put it at x = 3 *
            // 80 / 2 = 120.
            SetHealthPosition(mainCharacter.subCharacters.count * masks[0].Value.GetElementSize() / 2f);
            SetHealth();
            SelectCurrentMask();
            EffectsPosition();
        }

        private void EffectsPosition() {
            var rectTransform = GetElementComponent<RectTransform>("_Effects");
            // The effects row starts one mask width past the masks: 3 masks 80 units wide give x =
            // (3 + 1) * 80 = 320.
            rectTransform.anchoredPosition = new Vector2(
                (mainCharacter.subCharacters.count + 1) * masks[0].Value.GetElementSize(),
                rectTransform.anchoredPosition.y);
        }


        private void OnAddCharacter(SubCharacter subCharacter) {
            UpdateMasks();
        }

        protected override void OnInitialize() {
            // Builds the lookup used by every GetElement call, so it must come before any element
            // access.
            CreateElementsMap("_");
            ammoText = GetElementComponent<Text>("_TextAmmoCount");
            GetElement("_BossLife").SetActive(false);
            GetElementComponent<Text>("_TextSoulCount").text = Player.hub.soulStones.ToString();
            // Each call rebuilds the full mask list, so the last pass leaves one mask per
            // sub-character.
            foreach (var subCharacter in mainCharacter.subCharacters.collection) {
                OnAddCharacter(subCharacter);
            }

            // Equipping the sub-character first sets currentSubCharacter, which OnEquipWeapon
            // reads on the next line.
            OnEquipSubCharacter(mainCharacter.subCharacter);

            OnEquipWeapon(mainCharacter.weapons.current);

            UpdateEffects();

            SetHealth();
            SetMana();

            GetElement("_WeaponRoot").SetActive(false);
            GetElement("_Splash").SetActive(false);
            ShowEButton(false, false);

            GEvent.Attach(GEventCaterories.SPAWN_CHAMPION, OnSpawnChampion, this);

            GEvent.Attach(GEventCaterories.REPAINT_HEALH_BAR, delegate { SetHealth(); }, this);

            // Bosses already present are checked before subscribing to onAdd, so one spawned
            // earlier is still picked up.
            foreach (var characterView in CharacterManager.collection) {
                if (characterView.character.subCharacter.characterData.boss) {
                    CharacterManagerOnAdd(characterView);
                }
            }

            CharacterManager.onAdd += CharacterManagerOnAdd;
            EffectsPosition();

            GEvent.Attach(GEventCaterories.SHOW_E,
                flag => { ShowEButton((ButtonEFlags) flag, true); }, this);
            GEvent.Attach(GEventCaterories.SHOW_E1,
                flag => { ShowEButton((bool) flag, false); }, this);
        }

        /// <summary>
        /// The dropped guard makes repeated calls harmless; everything attached in the constructor
        /// and OnInitialize is detached here before the base drop.
        /// </summary>
        public override void Drop() {
            if (dropped) return;

            if (boss != null) {
                boss.health.onHealthChange -= OnBossHealthChange;
                boss.parent.onDeath -= OnBossDeath;
            }

            if (tooltipWeapon != null) tooltipWeapon.Drop();
            ClearMasks();
            foreach (var skillElementUI in this.skills) {
                skillElementUI.Drop();
            }

            this.skills.Clear();
            CharacterManager.onAdd -= CharacterManagerOnAdd;
            // Only the current weapon's ammo listener is removed here; other weapons had theirs
            // removed in OnUnEquipWeapon.
            mainCharacter.weapons.current.onAmmoAmountChange -= Shot;
            mainCharacter.subCharacters.onAddItem -= OnAddCharacter;
            mainCharacter.subCharacters.onDropItem -= OnRemoveCharacter;
            mainCharacter.subCharacters.onDestroyItem -= OnRemoveCharacter;
            mainCharacter.subCharacters.onEquipItem -= OnEquipSubCharacter;
            mainCharacter.subCharacters.onUnEquipItem -= OnUnEquipSubCharacter;

            mainCharacter.weapons.onEquipItem -= OnEquipWeapon;
            mainCharacter.weapons.onUnEquipItem -= OnUnEquipWeapon;

            mainCharacter.effects.onAddEffect -= OnAddEffect;
            mainCharacter.effects.onRemoveEffect -= OnRemoveEffect;

            mainCharacter.changeMana -= OnChangeMana;

            if (currentSubCharacter != null) {
                currentSubCharacter.health.onHealthChange -= OnHealthChange;
            }

            foreach (var effectElementUI in new List<EffectElementUI>(effects.Values)) {
                effectElementUI.Drop();
            }

            effects.Clear();
            foreach (var effectUI in effectsTooltips.Values) {
                effectUI.Drop();
            }

            effectsTooltips.Clear();
            base.Drop();
        }
    }
}

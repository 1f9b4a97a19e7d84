/*
 * Runs the inventory screen, which pauses play. Construction takes input control from the main
 * character and sets the time scale to zero, and Drop gives both back. The mask, weapon and perk
 * tabs are states of a StateMachine. Each enter handler shows its panels and rebuilds the shared
 * itemList of widgets, and each exit handler hides everything through UnselectAll. Clicking a
 * widget fills the detail panel, and the drop button removes the selected weapon or mask from the
 * character and rebuilds the list. OnUpdate, looped after Create, maps the escape key and joystick
 * input onto the same buttons and widgets.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.common.locale;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.description.effect;
using Assets.game.description.skills;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.game.shooting.model;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.inventory
{
    public class InventoryUI : GUIBehaviour
    {
        //state machine
        internal enum InventoryState
        {
            None,
            Mask,
            Weapon,
            Perk
        }

        //buttons
        private readonly Character mainCharacter;
        private Button btnMask, btnWeapon, btnStore;
        private List<Button> mainButtons = new List<Button>();
        /// <summary>
        /// mainButtonIdx indexes mainButtons for joystick tab cycling, and currentIdx is the
        /// joystick cursor into itemList.
        /// </summary>
        private int mainButtonIdx, currentIdx;
        private Button btnDrop, btnExit;
        /// <summary>
        /// These hold the last selected weapon and mask widgets, and OnDropButton drops the one
        /// that matches the current state.
        /// </summary>
        private InventoryItemUI selectedWeapon;
        private InventoryItemUI selectedMask;

        /// <summary>
        /// Holds only the current tab's widgets, including empty-slot placeholders that are plain
        /// ItemUI. Each rebuild drops and clears it first.
        /// </summary>
        private readonly List<ItemUI> itemList = new List<ItemUI>();
        private readonly List<InventorySkillItemUI> skillItemList = new List<InventorySkillItemUI>();

        /// <summary>
        /// The machine starts in None, so the first SetState(Mask) in Create enters the mask tab.
        /// </summary>
        private readonly StateMachine<InventoryState> stateMachine =
            new StateMachine<InventoryState>(InventoryState.None);

        public InventoryUI(Character mainCharacter, RectTransform parent) : base("prefab/ui/inventory/Inventory",
            parent)
        {
            this.mainCharacter = mainCharacter;

            stateMachine.Add(InventoryState.Weapon, OnEnterWeapon, OnExitWeapon);
            stateMachine.Add(InventoryState.Mask, OnEnterMask, OnExitMask);
            stateMachine.Add(InventoryState.Perk, OnEnterPerk, OnExitPerk);

            // Input is disabled under the "inventory" key and time is frozen before Create runs.
            // Drop reverses both using the same key.
            CharacterManager.GetView(mainCharacter).controller.Control(false, "inventory");
            Time.timeScale = 0f;
        }

        private void UnselectAll()
        {
            // Greys all three tab buttons and hides every tab panel. Each exit handler calls this
            // so the next tab starts from a blank screen.
            var normalcolor = new Color32(200, 200, 200, 255);
            btnMask.image.color = normalcolor;
            btnStore.image.color = normalcolor;
            btnWeapon.image.color = normalcolor;

            GetElement("_WeaponContainer").SetActive(false);
            GetElement("_MaskContainer").SetActive(false);
            GetElement("_PerkContainer").SetActive(false);
            GetElement("_ScrollViewUndergound").SetActive(false);
            GetElement("_InventoryWeaponsList").SetActive(false);
            GetElement("_InventoryMaskList").SetActive(false);
            GetElement("_InventoryPerkList").SetActive(false);
        }

        private void CleanItemList()
        {
            // Each widget is dropped before the list is cleared, so its UI object is released and
            // not just the reference.
            foreach (var item in itemList)
                item.Drop();
            itemList.Clear();
        }

        private IFuture OnExitPerk()
        {
            // Shows the drop button again, because OnEnterPerk hides it and perks cannot be
            // dropped.
            GetElement("_DropButton").SetActive(true);
            UnselectAll();
            return null;
        }

        private void OnEnterPerk(object obj)
        {
            // Clears the text so an empty perk list shows no stale description.
            GetElementComponent<Text>("_PerkText").text = string.Empty;

            GetElement("_DropButton").SetActive(false);
            GetElement("_ScrollViewUndergound").SetActive(true);
            GetElement("_InventoryPerkList").SetActive(true);
            GetElement("_PerkContainer").SetActive(true);
            btnStore.image.color = Color.white;

            var container = GetRectTransform("_InventoryPerkList");

            CleanItemList();

            GetElement("_NoPerk").SetActive(mainCharacter.perks.Count == 0);

            foreach (var item in mainCharacter.perks)
            {
                // Perks are stored as keys and resolved to display data through
                // DataRepo.perkDataCollection.
                var itemUI = new InventoryItemUI(DataRepo.perkDataCollection[item], container);
                itemUI.Create();
                itemUI.onClick = OnPerkClick;

                itemList.Add(itemUI);
            }

            // Clicking the first widget fills the description at once. With no perks, only the
            // _NoPerk label is visible.
            if (itemList.Count > 0)
                itemList[0].Click();
        }

        private void OnPerkClick(InventoryItemUI obj)
        {
            UnselectAllItems();
            obj.Select();

            GetElementComponent<Text>("_PerkText").text = Locale.GetString(obj.perkData.linkText);
        }

        private void UnselectAllItems()
        {
            foreach (var item in itemList)
                item.UnSelect();
        }

        private IFuture OnExitMask()
        {
            UnselectAll();
            return null;
        }

        private void UpdateMaskList()
        {
            var container = GetRectTransform("_InventoryMaskList");

            CleanItemList();

            // A sub-character count of one counts as having no masks. The scroll view, name and
            // drop button are hidden, _NoMask is shown, and no widgets are built.
            var isEnableView = mainCharacter.subCharacters.count > 1;

            GetElement("_NoMask").SetActive(mainCharacter.subCharacters.count == 1);
            GetElement("_DropButton").SetActive(isEnableView);
            GetElement("_MaskScrollView").SetActive(isEnableView);
            GetElement("_MaskName").SetActive(isEnableView);

            if (mainCharacter.subCharacters.count == 1)
                return;

            // Every capacity slot gets a widget: filled slots show their sub-character unless it
            // is flagged initial, and the remaining slots get "mask" placeholders. For example,
            // with capacity 3, count 2 and entry 0 initial, the list holds one mask widget and
            // then one placeholder.
            var capacity = mainCharacter.subCharacters.startCapacity + mainCharacter.subCharacters.additionCapacity;

            for (var i = 0; i < capacity; i++)
                if (i < mainCharacter.subCharacters.count)
                {
                    var subCharacter = mainCharacter.subCharacters.collection[i];
                    if (subCharacter.initial)
                        continue;

                    var itemUI = new InventoryItemUI(subCharacter, container);
                    itemUI.Create();
                    itemUI.onClick = OnMaskClick;
                    itemList.Add(itemUI);
                }
                else
                {
                    var itemUI = new ItemUI("mask", container);
                    itemUI.Create();
                    itemList.Add(itemUI);
                }
        }

        private void OnMaskClick(InventoryItemUI obj)
        {
            UnselectAllItems();
            obj.Select();
            // Remembered so the drop button knows which sub-character to remove.
            selectedMask = obj;

            UpdateMaskInfo(obj.subCharacter.characterData);
        }

        private void ClearSkillItemList()
        {
            foreach (var skillItem in skillItemList)
                skillItem.Drop();
            skillItemList.Clear();
        }

        private void UpdateMaskInfo(CharacterData characterData)
        {
            // Skills are cleared before the single-mask check, so that case leaves an empty skill
            // list.
            ClearSkillItemList();

            if (mainCharacter.subCharacters.count == 1)
                return;

            GetElementComponent<Text>("_MaskText").text = Locale.GetString(characterData.textDescriptionId);
            GetElementComponent<Text>("_MaskName").text = Locale.GetString(characterData.textNameId);

            var skillsContainer = GetRectTransform("_SkillList");

            foreach (var passive in characterData.passiveEffects)
            {
                // Passives and skills without an icon get no entry in the skill list.
                if (string.IsNullOrEmpty(passive.icon))
                    continue;

                var item = new InventorySkillItemUI(passive, skillsContainer);
                item.Create();
                (item.rectTransform).SetParent(skillsContainer.transform);
                skillItemList.Add(item);
            }

            foreach (var skill in characterData.skills)
            {
                if (string.IsNullOrEmpty(skill.icon))
                    continue;

                var item = new InventorySkillItemUI(skill, skillsContainer);
                item.Create();
                (item.rectTransform).SetParent(skillsContainer.transform);
                skillItemList.Add(item);
            }

            // Forcing a canvas update makes layout positions current before the content is
            // measured. The content height becomes the distance from the top to the bottom of the
            // skill list: a list at y = -300 with height 200 gives 500.
            Canvas.ForceUpdateCanvases();
            var sizedelta = GetRectTransform("_MaskContent").sizeDelta;
            GetRectTransform("_MaskContent").sizeDelta =
                new Vector2(sizedelta.x, -skillsContainer.anchoredPosition.y + skillsContainer.sizeDelta.y);
        }

        private void OnEnterMask(object obj)
        {
            GetElement("_ScrollViewUndergound").SetActive(true);
            GetElement("_InventoryMaskList").SetActive(true);
            GetElement("_MaskContainer").SetActive(true);
            btnMask.image.color = Color.white;

            UpdateMaskList();
            // First shows the equipped sub-character's info. Clicking the first widget then
            // replaces it with that mask's info when a widget exists.
            UpdateMaskInfo(mainCharacter.subCharacter.characterData);

            if (itemList.Count > 0)
                itemList[0].Click();
        }

        private IFuture OnExitWeapon()
        {
            UnselectAll();
            return null;
        }

        private void UpdateWeaponList()
        {
            // The drop button appears only while the character holds more than one weapon.
            GetElement("_DropButton").SetActive(mainCharacter.weapons.count > 1);

            var container = GetRectTransform("_InventoryWeaponsList");

            CleanItemList();

            var capacity = mainCharacter.weapons.startCapacity + mainCharacter.weapons.additionCapacity;

            for (var i = 0; i < capacity; i++)
                if (i < mainCharacter.weapons.count)
                {
                    var weapon = mainCharacter.weapons.collection[i];
                    var itemUI = new InventoryItemUI(weapon, container);
                    itemUI.Create();
                    itemUI.onClick = OnWeaponClick;
                    itemList.Add(itemUI);

                    // The widget for the weapon in hand starts selected and becomes the drop
                    // target.
                    if (weapon == mainCharacter.weapons.current)
                    {
                        selectedWeapon = itemUI;
                        itemUI.Select();
                    }
                }
                else
                {
                    var itemUI = new ItemUI("weapon", container);
                    itemUI.Create();
                    itemList.Add(itemUI);
                }

            var weaponInHand = mainCharacter.weapons.current;
            // The shown DPS is the weapon's dps times the character's base damage, so 2.5 × 4
            // displays as 10.0.
            UpdateWeaponInfo(weaponInHand.weaponData.textNameId,
                weaponInHand.weaponData.dps * mainCharacter.GetBaseDamage(),
                weaponInHand.weaponData.textDescriptionId);
        }

        private void UpdateWeaponInfo(string weaponName, float dps, string description)
        {
            GetElementComponent<Text>("_WeaponName").text = Locale.GetString(weaponName);
            GetElementComponent<Text>("_WeaponDPS").text = "DPS: <color=red> " + dps.ToString("F1") + "</color>";
            GetElementComponent<Text>("_WeaponDescription").text = Locale.GetString(description);

            // Sums the heights of every ContentSizeFitter child in the weapon scroll view to size
            // the content, then scrolls back to the top.
            var scrollViewSizeDelta = 0f;
            foreach (var csf in GetElement("_WeaponScrollView").GetComponentsInChildren<ContentSizeFitter>())
                scrollViewSizeDelta += csf.gameObject.GetComponent<RectTransform>().sizeDelta.y;
            var content = GetRectTransform("_WeaponContent");
            content.sizeDelta = new Vector2(content.sizeDelta.x, scrollViewSizeDelta);
            content.anchoredPosition = Vector2.zero;
        }

        private void OnWeaponClick(InventoryItemUI item)
        {
            foreach (var itemUI in itemList)
                itemUI.UnSelect();

            // The clicked weapon becomes the drop target. Equipping is left to OnDropButton.
            selectedWeapon = item;
            selectedWeapon.Select();

            UpdateWeaponInfo(item.weapon.weaponData.textNameId,
                item.weapon.weaponData.dps * mainCharacter.GetBaseDamage(),
                item.weapon.weaponData.textDescriptionId);
        }

        private void OnEnterWeapon(object obj)
        {
            GetElement("_ScrollViewUndergound").SetActive(true);
            GetElement("_InventoryWeaponsList").SetActive(true);
            GetElement("_WeaponContainer").SetActive(true);
            btnWeapon.image.color = Color.white;

            UpdateWeaponList();
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");

            btnExit = GetElementComponent<Button>("_ExitButton");
            btnExit.onClick.AddListener(Drop);

            btnMask = GetElementComponent<Button>("_ButtonMasks");
            // Each tab button only changes the state, and the handlers registered in the
            // constructor do the panel work.
            btnMask.onClick.AddListener(() => stateMachine.SetState(InventoryState.Mask));

            btnWeapon = GetElementComponent<Button>("_ButtonWeapon");
            btnWeapon.onClick.AddListener(() => stateMachine.SetState(InventoryState.Weapon));

            btnStore = GetElementComponent<Button>("_ButtonStore");
            btnStore.onClick.AddListener(() => stateMachine.SetState(InventoryState.Perk));

            mainButtons.Add(btnMask);
            mainButtons.Add(btnWeapon);
            mainButtons.Add(btnStore);

            btnDrop = GetElementComponent<Button>("_DropButton");
            btnDrop.onClick.AddListener(OnDropButton);

            // Hides all panels before the first state change, so the screen opens on the mask tab
            // alone.
            UnselectAll();
            stateMachine.SetState(InventoryState.Mask);

            LoopOn(Loops.UPDATE, OnUpdate);
            SyncHelper.Add(Play, Loops.UPDATE);

            EnableJoystick(InputManager.useJoystick);
            // Re-applies the joystick layout whenever the joystick-use event fires while the
            // screen is open.
            GEvent.Attach(GEventCaterories.USE_JOYSTICK, EnableJoystick, this);

            OnChangeLocale();
        }

        protected override void OnChangeLocale()
        {
            GetElementComponent<Text>("_TextBtnMasks").text = Locale.GetString("inventory_mask_btn_text");
            GetElementComponent<Text>("_TextBtnWeapon").text = Locale.GetString("inventory_weapon_btn_text");
            GetElementComponent<Text>("_TextBtnStore").text = Locale.GetString("inventory_perk_btn_text");
            GetElementComponent<Text>("_NoMask").text = Locale.GetString("inventory_nomask_text");
            GetElementComponent<Text>("_NoPerk").text = Locale.GetString("inventory_noperk_text");

            base.OnChangeLocale();
        }

        /// <summary>
        /// In joystick mode, the exit button is hidden. The drop button's image and Button are
        /// disabled, but its object stays active, so the activeSelf check in OnUpdate still lets
        /// the "next mask" control drop items. Switching to joystick also resets the cursor and
        /// invokes the first tab button (masks).
        /// </summary>
        private void EnableJoystick(object obj)
        {
            var use = (bool) obj;
            GetElement("_ExitButton").SetActive(!use);
            GetElementComponent<Image>("_DropButton").enabled = !use;
            GetElementComponent<Button>("_DropButton").enabled = !use;
            GetElement("_Joystick").SetActive(use);

            if (use)
            {
                currentIdx = 0;

                if (itemList.Count > 0)
                    itemList[0].Click();

                mainButtons[0].onClick.Invoke();
                mainButtonIdx = 0;
            }
        }

        private void OnUpdate()
        {
            //escape
            if (InputManager.GetKeyDown(KeyCode.Escape) ||
                InputManager.CheckJoystickControl("inventory", 1, 0.8f, 0.2f) ||
                InputManager.CheckJoystickControl("cancel", 1, 0.8f, 0.2f))
            {
                // Returns at once so no further input is handled after the screen is dropped.
                Drop();
                return;
            }

            //drop button
            if (InputManager.CheckJoystickControl("next mask", 1, 0.8f, 0.2f) && btnDrop.gameObject.activeSelf)
                btnDrop.onClick.Invoke();

            //Main Button Control
            if (InputManager.CheckJoystickControl("skill 1", 1, 0.8f, 0.2f))
            {
                // skill 1 and skill 2 cycle the tabs backward and forward with wraparound in the
                // order masks, weapons, perks. From index 0, stepping back reaches 2 (perks). Each
                // switch also resets the cursor and clicks the first widget.
                mainButtonIdx--;
                if (mainButtonIdx < 0)
                    mainButtonIdx = mainButtons.Count - 1;

                mainButtons[mainButtonIdx].onClick.Invoke();
                currentIdx = 0;
                if (itemList.Count > 0)
                    itemList[0].Click();
            }

            if (InputManager.CheckJoystickControl("skill 2", 1, 0.8f, 0.2f))
            {
                mainButtonIdx++;
                if (mainButtonIdx == mainButtons.Count)
                    mainButtonIdx = 0;

                mainButtons[mainButtonIdx].onClick.Invoke();
                currentIdx = 0;
                if (itemList.Count > 0)
                    itemList[0].Click();
            }

            //item scroll
            if (itemList.Count > 0)
            {
                //up vertical
                if (InputManager.GetAxis("Joystick Vertical Smooth") > 0.5f)
                {
                    // Time is frozen, so scrolling uses unscaled time at 400 units per second.
                    // Only the mask and weapon tabs set a scrollbar, so on the perk tab nothing
                    // moves. Scrolling stops at scrollbar value 0 or 1.
                    RectTransform content = null;
                    Scrollbar scrollbar = null;

                    if (stateMachine.Check(InventoryState.Mask))
                    {
                        content = GetElementComponent<RectTransform>("_MaskContent");
                        scrollbar = GetElementComponent<Scrollbar>("_SBMask");
                    }

                    if (stateMachine.Check(InventoryState.Weapon))
                    {
                        content = GetElementComponent<RectTransform>("_WeaponContent");
                        scrollbar = GetElementComponent<Scrollbar>("_SBWeapon");
                    }

                    if (scrollbar != null && scrollbar.value > 0)
                        content.anchoredPosition = new Vector2(0f,
                            content.anchoredPosition.y + 400f * Time.unscaledDeltaTime);
                }

                //down vertical
                if (InputManager.GetAxis("Joystick Vertical Smooth") < -0.5f)
                {
                    RectTransform content = null;
                    Scrollbar scrollbar = null;

                    if (stateMachine.Check(InventoryState.Mask))
                    {
                        content = GetElementComponent<RectTransform>("_MaskContent");
                        scrollbar = GetElementComponent<Scrollbar>("_SBMask");
                    }

                    if (stateMachine.Check(InventoryState.Weapon))
                    {
                        content = GetElementComponent<RectTransform>("_WeaponContent");
                        scrollbar = GetElementComponent<Scrollbar>("_SBWeapon");
                    }

                    if (scrollbar != null && scrollbar.value < 1)
                        content.anchoredPosition = new Vector2(0f,
                            content.anchoredPosition.y - 400f * Time.unscaledDeltaTime);
                }

                if (InputManager.GetAxisPressDown("Joystick Horizontal", 0.8f, 0.2f))
                {
                    // The cursor wraps before reaching placeholders. Weapons and perks wrap at
                    // their count, and masks wrap one earlier than the sub-character count: with 3
                    // sub-characters the cursor cycles 0, 1.
                    currentIdx++;
                    if (stateMachine.Check(InventoryState.Mask) &&
                        currentIdx == mainCharacter.subCharacters.count - 1)
                        currentIdx = 0;
                    if (stateMachine.Check(InventoryState.Weapon) && currentIdx == mainCharacter.weapons.count)
                        currentIdx = 0;
                    if (stateMachine.Check(InventoryState.Perk) && currentIdx == mainCharacter.perks.Count)
                        currentIdx = 0;

                    itemList[currentIdx].Click();
                }

                if (InputManager.GetAxisPressDown("Joystick Horizontal", -0.8f, -0.2f))
                {
                    // Stepping left from 0 jumps to the last real widget: count − 2 for masks and
                    // count − 1 for weapons and perks.
                    currentIdx--;
                    if (stateMachine.Check(InventoryState.Mask) && currentIdx < 0)
                        currentIdx = mainCharacter.subCharacters.count - 2;
                    if (stateMachine.Check(InventoryState.Weapon) && currentIdx < 0)
                        currentIdx = mainCharacter.weapons.count - 1;
                    if (stateMachine.Check(InventoryState.Perk) && currentIdx < 0)
                        currentIdx = mainCharacter.perks.Count - 1;

                    itemList[currentIdx].Click();
                }
            }
        }

        private void OnDropButton()
        {
            if (stateMachine.currentState == InventoryState.Weapon)
            {
                // Drops the selected weapon only when another remains, then equips the last weapon
                // in the collection. The list is rebuilt, which also reselects the weapon in hand,
                // and the cursor is reset.
                if (mainCharacter.weapons.collection.Count > 1)
                {
                    mainCharacter.weapons.DropItem(selectedWeapon.weapon);
                    mainCharacter.weapons.Equip(mainCharacter.weapons.collection[mainCharacter.weapons.count - 1]);

                    UpdateWeaponList();

                    currentIdx = 0;

                    if (itemList.Count > 0)
                        itemList[0].Click();
                }
            }
            else if (stateMachine.currentState == InventoryState.Mask && selectedMask != null)
            {
                // Needs a selected mask. After the drop, the last sub-character is equipped and
                // selectedMask is cleared, because the rebuild destroys its widget.
                mainCharacter.subCharacters.DropItem(selectedMask.subCharacter);
                mainCharacter.subCharacters.Equip(
                    mainCharacter.subCharacters.collection[mainCharacter.subCharacters.count - 1]);
                selectedMask = null;

                UpdateMaskList();

                currentIdx = 0;

                if (itemList.Count > 0)
                    itemList[0].Click();
            }
        }

        public override void Drop()
        {
            // The guard makes repeated calls, such as escape followed by the exit button, run only
            // once.
            if (dropped)
                return;

            btnExit.onClick.RemoveAllListeners();
            btnMask.onClick.RemoveAllListeners();
            btnStore.onClick.RemoveAllListeners();
            btnWeapon.onClick.RemoveAllListeners();
            btnDrop.onClick.RemoveAllListeners();

            CleanItemList();
            ClearSkillItemList();

            // Restores normal time and returns input under the same "inventory" key used at
            // construction.
            Time.timeScale = 1f;
            CharacterManager.GetView(mainCharacter).controller.Control(true, "inventory");

            base.Drop();
        }
    }


    /// <summary>
    /// Base list widget, used as-is for empty slots. "weapon" and "mask" map to slot prefabs, and
    /// any other string is taken as the prefab path. Click, Select and UnSelect do nothing here, so
    /// placeholders in itemList ignore the calls InventoryUI makes on every entry.
    /// </summary>
    public class ItemUI : GUIBehaviour
    {
        public ItemUI(string typeOrPrefab, RectTransform parent) : base(string.Empty, parent)
        {
            if (typeOrPrefab == "weapon") prefabPath = "prefab/ui/inventory/WeaponItem";
            else if (typeOrPrefab == "mask") prefabPath = "prefab/ui/inventory/MaskItem";
            else prefabPath = typeOrPrefab;
        }

        protected override void OnInitialize()
        {
            CreateElementsMap("_");

            // The icon is hidden when the prefab has one, so an empty slot shows no icon.
            if (Exist("_ItemIcon"))
                GetElement("_ItemIcon").gameObject.SetActive(false);
        }

        public virtual void Click()
        {
        }

        public virtual void Select()
        {
        }

        public virtual void UnSelect()
        {
        }
    }
}

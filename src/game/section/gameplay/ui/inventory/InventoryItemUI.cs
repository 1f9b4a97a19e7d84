/*
 * Inventory slot for one weapon, sub-character or perk, chosen by the constructor that is used.
 * Each constructor picks the prefab and the icon path. OnInitialize then sets the icon, hooks the
 * background button to onClick and builds a localized tooltip for whichever model is set. Click
 * and the button both call onClick, Select and UnSelect toggle the highlight, and Drop releases
 * the tooltips and the click listeners.
 */
using System;
using Assets.game.common.locale;
using Assets.game.character.model;
using Assets.game.common;
using Assets.game.common.sprite;
using Assets.game.common.ui.tooltip;
using Assets.game.description.character;
using Assets.game.description.perks;
using Assets.game.shooting.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.inventory {
    public class InventoryItemUI : ItemUI {
        public Weapon weapon { get; private set; }
        public SubCharacter subCharacter { get; private set; }
        public PerkData perkData { get; private set; }
        private Button select;

        public Action<InventoryItemUI> onClick;

        /// <summary>
        /// Atlas path of the icon: the weapon icon, the character icon or the perk's miniImage,
        /// depending on the constructor.
        /// </summary>
        public string sprPath;

        public InventoryItemUI(Weapon weapon, RectTransform parent) : base("prefab/ui/inventory/WeaponItem", parent) {
            this.weapon = weapon;
            this.sprPath = weapon.weaponData.icon;
        }

        public InventoryItemUI(SubCharacter subCharacter, RectTransform parent) : base("prefab/ui/inventory/MaskItem", parent) {
            this.subCharacter = subCharacter;
            this.sprPath = subCharacter.characterData.characterIcon;
        }

        public InventoryItemUI(PerkData perkData, RectTransform parent) : base("prefab/ui/inventory/MaskItem", parent) {
            this.perkData = perkData;
            this.sprPath = perkData.miniImage;
        }

        protected override void OnInitialize() {
            CreateElementsMap("_");

            SetImage(SpriteAtlasCache.GetSprite(sprPath));

            // For a sub-character the empty placeholder is hidden, and the tooltip is attached to
            // _Background instead of the root object.
            if (subCharacter != null) {
                GetElement("_ItemIconEmpty").SetActive(false);

                tooltipCharacter = new Tooltip<CharacterData>(subCharacter.characterData, CurrentCanvas.CanvasRect());
                tooltipCharacter.Create();
                tooltipCharacter.Attach(GetElement("_Background"));
                tooltipCharacter.onPreShow += (self) => {
                    tooltipCharacter.SetText(Locale.GetString(subCharacter.characterData.textNameId), Locale.GetString(subCharacter.characterData.textDescriptionId));
                };
            }

            if (weapon != null) {
                GetElement("_ItemIconEmpty").SetActive(false);

                tooltipWeapon = new Tooltip<Assets.game.description.shooting.weapon.WeaponData>(weapon.weaponData, CurrentCanvas.CanvasRect());
                tooltipWeapon.Create();
                tooltipWeapon.Attach(gameObject);
                tooltipWeapon.onPreShow += (self) => {
                    tooltipWeapon.SetText(Locale.GetString(weapon.weaponData.textNameId), Locale.GetString(weapon.weaponData.textDescriptionId));
                };
            }

            // A perk leaves _ItemIconEmpty as the prefab has it. Its tooltip has an empty title
            // and uses linkText as the body.
            if (perkData != null) {
                tooltipPerk = new Tooltip<PerkData>(perkData, CurrentCanvas.CanvasRect());
                tooltipPerk.Create();
                tooltipPerk.Attach(gameObject);
                tooltipPerk.onPreShow += (self) => {
                    tooltipPerk.SetText(string.Empty, Locale.GetString(perkData.linkText));
                };
            }
        }

        public override void Click() {
            // Calls onClick directly, so a listener must be assigned first.
            onClick(this);
        }

        public override void Select() {
            GetElement("_ItemSelect").gameObject.SetActive(true);
        }

        public override void UnSelect() {
            GetElement("_ItemSelect").gameObject.SetActive(false);
        }

        private void SetImage(Sprite spr) {
            GetElementComponent<Image>("_ItemIcon").sprite = spr;
            // SetNativeSize runs after the sprite is assigned so the size matches the new sprite.
            GetElementComponent<Image>("_ItemIcon").SetNativeSize();

            select = GetElementComponent<Button>("_Background");
            // The lambda reads onClick at click time, so a listener assigned after initialization
            // is still used.
            select.onClick.AddListener(() => { onClick(this); });
        }

        /// <summary>
        /// Only the tooltip for the model that was set is created; the others stay null, which is
        /// why Drop checks each one.
        /// </summary>
        private Tooltip<CharacterData> tooltipCharacter;
        private Tooltip<Assets.game.description.shooting.weapon.WeaponData> tooltipWeapon;
        private Tooltip<PerkData> tooltipPerk;

        public override void Drop() {
            if (dropped) {
                return;
            }

            if (tooltipCharacter != null) {
                tooltipCharacter.Drop();
            }

            if (tooltipWeapon != null) {
                tooltipWeapon.Drop();
            }

            if (tooltipPerk != null) {
                tooltipPerk.Drop();
            }

            onClick = null;
            // select is set in SetImage during OnInitialize, and here it loses the lambda added
            // there.
            select.onClick.RemoveAllListeners();

            base.Drop();
        }
    }
}

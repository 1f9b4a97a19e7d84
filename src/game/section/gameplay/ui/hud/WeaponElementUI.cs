/*
 * HUD row for one weapon. It shows the weapon icon and its stroke at native size plus an ammo
 * count, scales the container up on hover and back on exit, and reports clicks through onSelect.
 * After initialization the owner can read ySize, which is the prefab's LayoutElement minHeight,
 * and call Select to colour the border.
 */
using System;
using Assets.game.component.input;
using Assets.game.common.sprite;
using Assets.game.shooting.model;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.hud {
    public class WeaponElementUI : GUIBehaviour {
        public Weapon weapon { get; private set; }
        public float ySize { get; private set; }

        private Text ammoText;

        /// <summary>
        /// On a click it is invoked with this row's weapon and true. Drop clears it.
        /// </summary>
        public Action<Weapon, bool> onSelect;

        public WeaponElementUI(Weapon weapon, RectTransform parent) : base("prefab/ui/hud/Weapon", parent) {
            this.weapon = weapon;
        }

        protected override void OnInitialize() {
            CreateElementsMap("_");

            ammoText = GetElementComponent<Text>("_TextAmmoCount");
            var iconWeapon = GetElementComponent<Image>("_IconWeapon");
            iconWeapon.sprite = SpriteAtlasCache.GetSprite(this.weapon.weaponData.icon);
            iconWeapon.SetNativeSize();

            var iconWeaponStroke = GetElementComponent<Image>("_IconWeaponStroke");
            iconWeaponStroke.sprite = SpriteAtlasCache.GetSprite(this.weapon.weaponData.icon);
            iconWeaponStroke.SetNativeSize();

            // Valid only after OnInitialize has run; before that it is 0.
            ySize = gameObject.GetComponent<LayoutElement>().minHeight;

            // The ammo text is written once here; UpdateAmmo is private and this is its only call.
            UpdateAmmo();

            var mouse = GetElement("_Container").AddComponent<MousePointerEvents>();
            mouse.onPointerEnter += OnPointerEnter;
            mouse.onPointerExit += OnPointerExit;

            var mouseClick = GetElement("_Container").AddComponent<MouseClickEvents>();
            mouseClick.onPointerClick += OnPointerClick;
        }

        private void OnPointerClick(GameObject go, PointerEventData pointerEventData) {
            if (onSelect != null) {
                onSelect(this.weapon, true);
            }
        }

        private void OnPointerExit(GameObject go, PointerEventData pointerEventData) {
            iTween.ScaleTo(go, Vector3.one, 0.2f);
        }

        private void OnPointerEnter(GameObject go, PointerEventData pointerEventData) {
            iTween.ScaleTo(go, Vector3.one * 1.1f, 0.2f);
        }


        private void UpdateAmmo() {
            // A negative capacity leaves the text empty. Otherwise it reads "ammo/capacity", for
            // example "12/30".
            if (weapon.GetCapacity() < 0) {
                ammoText.text = string.Empty;
                return;
            }

            ammoText.text = weapon.ammoAmount + "/" + weapon.GetCapacity();
        }

        public void Select(bool select) {
            // Green when selected, white otherwise.
            GetElementComponent<Image>("_border").color = !select ? Color.white : Color.green;
        }

        public override void Drop() {
            if (dropped) {
                return;
            }

            // The listener is released so the dropped row holds no reference to its owner.
            onSelect = null;

            base.Drop();
        }
    }
}

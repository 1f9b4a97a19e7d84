/*
 * Draws one party member's portrait: its icon, a health bar, a highlight state and a tooltip with
 * localized name and description. The health listener is attached in the constructor and removed
 * in Drop, while the bar width and tooltip are created in OnInitialize and the tooltip is dropped
 * in OnUninitialize. MainHudUI calls Enable or Disable to highlight the current member and reads
 * GetElementSize to lay out the row.
 */
using Assets.game.character.model;
using Assets.game.common;
using Assets.game.common.locale;
using Assets.game.common.sprite;
using Assets.game.common.ui.tooltip;
using Assets.game.description.character;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.section.gameplay.ui.hud {
    public class MaskElementUI : GUIBehaviour {
        private readonly SubCharacter subCharacter;
        /// <summary>
        /// Full width of the health bar, captured at initialization; it stays 0 until then.
        /// </summary>
        private float length;
        private Tooltip<CharacterData> tooltip;

        public MaskElementUI(SubCharacter subCharacter, RectTransform parent) : base(
            "prefab/ui/hud/Mask", parent) {
            this.subCharacter = subCharacter;
            subCharacter.health.onHealthChange += OnHealthChange;
        }

        public void RootScale(float value) {
            // Scales the child named "root", not this element itself.
            gameObject.transform.Find("root").localScale = Vector3.one * value;
        }

        public void Enable() {
            GetElement("_IconDisable").SetActive(false);
            GetElement("_BorderEnable").SetActive(true);
            GetElement("_BorderDisable").SetActive(false);
        }

        public void Disable() {
            GetElement("_IconDisable").SetActive(true);
            GetElement("_BorderEnable").SetActive(false);
            GetElement("_BorderDisable").SetActive(true);
        }

        protected override void OnInitialize() {
            CreateElementsMap("_");
            GetElementComponent<Image>("_Icon").sprite =
                SpriteAtlasCache.GetSprite(subCharacter.characterData.characterIcon);

            length = GetElementComponent<RectTransform>("_MaskHpBar").rect.width;
            // Health changes that arrive before this point are skipped by RepaintBar, so the bar
            // is drawn once here with the current values.
            RepaintBar(subCharacter.health.GetMaxHealth(), subCharacter.health.healthAmount);
            tooltip = new Tooltip<CharacterData>(subCharacter.characterData, CurrentCanvas.CanvasRect());
            tooltip.Create();
            tooltip.Attach(gameObject);
            tooltip.onPreShow += self =>
                tooltip.SetText(Locale.GetString(subCharacter.characterData.textNameId),
                    Locale.GetString(subCharacter.characterData.textDescriptionId));
        }

        private void OnHealthChange(SubCharacter character, int oldAmount, int newAmount, string damageType,
            bool isCritical) {
            // Negative health is clamped to 0 so the bar width never goes below zero.
            RepaintBar(subCharacter.health.GetMaxHealth(), Mathf.Max(newAmount, 0));
        }

        public float GetElementSize() {
            // Uses the root rect's width, which MainHudUI uses as the spacing unit for masks.
            return rectTransform.sizeDelta.x;
        }

        /// <summary>
        /// Bar width is current over max times the full width, e.g. 30 of 120 health on a 200-unit
        /// bar gives 50; nothing is drawn while length is 0 or less.
        /// </summary>
        private void RepaintBar(int max, int current) {
            if (length <= 0f) {
                return;
            }

            var downbar = GetElementComponent<RectTransform>("_MaskHpBar");
            downbar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (float) current / (float) max * length);
        }

        protected override void OnUninitialize() {
            tooltip.Drop();
            base.OnUninitialize();
        }

        public override void Drop() {
            if (dropped) return;
            subCharacter.health.onHealthChange -= OnHealthChange;
            base.Drop();
        }
    }
}
